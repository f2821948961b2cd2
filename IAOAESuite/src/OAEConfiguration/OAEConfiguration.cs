using System;
using System.Collections.Generic;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace OAEConfiguration
{
    /// <summary>
    /// The OAE suite's configuration.
    /// </summary>
    public class OAEConfiguration : IConfiguration
    {
        /// <summary>Gets the exe's name without extension; it is also the process name.</summary>
        public string SuiteApplicationName => "IAOAESuite";

        /// <inheritdoc/>
        public string SuiteName => "IA OAE Suite";

        /// <inheritdoc/>
        public Version SuiteVersion { get; } = new Version(1, 0, 0, 0);

        /// <inheritdoc/>
        public Version BuildVersion => typeof(OAEConfiguration).Assembly.GetName().Version;

        /// <inheritdoc/>
        public DevelopmentState DevelopmentState => DevelopmentState.Release;

        /// <inheritdoc/>
        public NoahConfiguration NoahConfiguration { get; } = new NoahConfiguration(0x00120034, "IAOAESuite.exe", "IAOAESuiteButton.dll", "Noah3Server.exe");

        /// <inheritdoc/>
        public IEnumerable<ModuleId> AvailableModuleIds { get; } = new[] { ModuleId.DPOAE, ModuleId.TEOAE };

        /// <inheritdoc/>
        public FirmwareControl FirmwareControl { get; } = new FirmwareControl();
    }
}
