namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// Source of an output channel.
    /// </summary>
    public enum OutputChannel
    {
        Biological,
        Simulated
    }
}
