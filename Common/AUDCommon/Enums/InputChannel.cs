namespace ZALNERO.AUD.AUDCommon.Enums
{
    /// <summary>
    /// Source of an input channel.
    /// </summary>
    public enum InputChannel
    {
        Microphone,
        Disk1
    }
}
