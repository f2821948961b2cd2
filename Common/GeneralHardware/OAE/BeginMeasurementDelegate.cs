namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The measurement began.</summary>
    public delegate void BeginMeasurementDelegate(int value);
}
