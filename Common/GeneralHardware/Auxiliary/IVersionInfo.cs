using System;

namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The versions the hardware reports.</summary>
    public interface IVersionInfo
    {
        Version HardwareVersion { get; }
        Version FirmwareVersion { get; }
    }
}
