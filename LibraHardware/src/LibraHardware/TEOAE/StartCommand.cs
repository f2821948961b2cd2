namespace ZALNERO.Libra.Common.LibraHardware.TEOAE
{
    /// <summary>
    /// The payload of Command.TEOAEStartStop.
    /// </summary>
    internal enum StartCommand
    {
        Stop = 0,
        Pause = 1,
        Resume = 2,
        Extend = 3,
    }
}
