using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>The versions the hardware reports.</summary>
    public interface IVersionInfo
    {
        Version HardwareVersion { get; }
        Version FirmwareVersion { get; }
        IEnumerable<string> AdditionalVersions { get; }
        Version ReadAdditionalVersion(string name);
    }
}
