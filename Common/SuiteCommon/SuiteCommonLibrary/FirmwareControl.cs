using System;
using System.Collections.Generic;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary
{
    /// <summary>
    /// The firmware parts a suite expects, by name and version.
    /// </summary>
    public class FirmwareControl
    {
        /// <summary>Gets the firmware parts and their versions.</summary>
        public List<Tuple<string, Version>> Versions { get; } = new List<Tuple<string, Version>>();
    }
}
