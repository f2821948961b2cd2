namespace ZALNERO.Common.GeneralHardware.Common
{
    /// <summary>A transducer output of the hardware.</summary>
    public enum OutputTransducer
    {
        ProbeMic,
        Ipsi,
        Contra,
        ExternalLeft,
        ExternalRight,
    }
}
