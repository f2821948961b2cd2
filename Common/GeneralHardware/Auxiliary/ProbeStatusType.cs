namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The signal the probe status monitor checks with.</summary>
    public enum ProbeStatusType
    {
        Noise,
        Sig,
        IMP44,
    }
}
