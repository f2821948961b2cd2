namespace Seldavex.Common.HardwareTools.Auxillary
{
    /// <summary>The order in which actions run after a DSP boot.</summary>
    public enum BootPriority
    {
        High,
        Normal,
        Low,
    }
}
