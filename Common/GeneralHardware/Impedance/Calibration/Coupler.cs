namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>A calibration coupler.</summary>
    public enum Coupler
    {
        Cc2,
    }
}
