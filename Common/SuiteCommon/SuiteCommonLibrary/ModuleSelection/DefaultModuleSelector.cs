using System.Collections.Generic;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection
{
    /// <summary>
    /// Chooses the module a suite starts with: the default choice.
    /// </summary>
    public class DefaultModuleSelector
    {
        /// <summary>
        /// Picks the first of the suite's modules.
        /// </summary>
        public ModuleId SelectModule(IEnumerable<ModuleId> moduleIds)
        {
            return moduleIds.First();
        }
    }
}
