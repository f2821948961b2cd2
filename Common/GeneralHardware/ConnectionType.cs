using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>How the hardware is connected; a simulated link reports the default, Serial.</summary>
    [Flags]
    public enum ConnectionType
    {
        Serial = 0,
        Usb = 1,
        Wireless = 2,
        Offline = 4,
    }
}
