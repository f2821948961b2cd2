namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Where a value is against its limits.</summary>
    public enum ErrorRange
    {
        Ok,
        MinLimit,
        MaxLimit,
    }
}
