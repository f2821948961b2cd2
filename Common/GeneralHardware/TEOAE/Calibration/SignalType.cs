namespace ZALNERO.Common.GeneralHardware.TEOAE.Calibration
{
    /// <summary>A TEOAE calibration signal.</summary>
    public enum SignalType
    {
        Linear,
        NonLinear,
    }
}
