namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>On which side of the norm a value is.</summary>
    public enum ErrorRange
    {
        Below,
        Above,
    }
}
