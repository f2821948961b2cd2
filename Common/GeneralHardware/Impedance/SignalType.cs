namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>An impedance stimulus or calibration signal.</summary>
    public enum SignalType
    {
        PureTone,
        NBNoise,
        EcklyedChirp,
        WBR,
        SoundFile,
        On,
        Rms,
        Ntd,
        Cailbretor,
        Trigger,
    }
}
