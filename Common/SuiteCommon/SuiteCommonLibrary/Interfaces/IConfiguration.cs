using System;
using System.Collections.Generic;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces
{
    /// <summary>
    /// A suite's fixed configuration.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>Gets the suite's name as shown to the user.</summary>
        string SuiteName { get; }

        /// <summary>Gets the suite's version.</summary>
        Version SuiteVersion { get; }

        /// <summary>Gets the build's version.</summary>
        Version BuildVersion { get; }

        /// <summary>Gets the release stage.</summary>
        DevelopmentState DevelopmentState { get; }

        /// <summary>Gets the Noah registration data.</summary>
        NoahConfiguration NoahConfiguration { get; }

        /// <summary>Gets the modules the suite offers.</summary>
        IEnumerable<ModuleId> AvailableModuleIds { get; }

        /// <summary>Gets the firmware parts the suite expects.</summary>
        FirmwareControl FirmwareControl { get; }
    }
}
