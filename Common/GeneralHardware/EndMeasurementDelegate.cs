namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>A measurement ended with an error code.</summary>
    public delegate void EndMeasurementDelegate(int errorCode);
}
