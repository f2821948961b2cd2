using System;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>How the hardware is connected; a simulated link reports the default, Serial.</summary>
    [Flags]
    public enum ConnectionType
    {
        Offline = 0,
        Serial = 1,
        Usb = 2,
        Wireless = 4,
    }
}
