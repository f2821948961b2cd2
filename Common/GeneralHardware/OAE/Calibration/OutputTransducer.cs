namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>A DPOAE probe output.</summary>
    public enum OutputTransducer
    {
        ProbeIpsi,
        ProbeCh2,
    }
}
