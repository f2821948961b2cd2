namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>On which side of the norm a value is; each side has two names.</summary>
    public enum ErrorRange
    {
        Below,
        Above,
        ToLow = Below,
        ToHigh = Above,
    }
}
