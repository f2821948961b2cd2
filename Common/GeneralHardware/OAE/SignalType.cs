namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>A DPOAE calibration signal.</summary>
    public enum SignalType
    {
        PureTone,
    }
}
