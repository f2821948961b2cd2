namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>The calibration signal; each has two names.</summary>
    public enum SignalType
    {
        Reference,
        Stimulus,
        ReferenceTone = Reference,
        Click = Stimulus,
    }
}
