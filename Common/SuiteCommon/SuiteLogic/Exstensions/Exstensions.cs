using System.Collections.Generic;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware;

namespace ZALNERO.SuiteCommon.SuiteLogic.Exstensions
{
    /// <summary>
    /// Module lists for licensing.
    /// </summary>
    public static class Exstensions
    {
        /// <summary>
        /// The modules each kind of instrument runs; the Libra runs the OAE modules.
        /// </summary>
        private static readonly Dictionary<HardwareId, ModuleId[]> SupportedModules = new Dictionary<HardwareId, ModuleId[]>
        {
            { HardwareId.Libra, new[] { ModuleId.Suite, ModuleId.DPOAE, ModuleId.TEOAE } },
        };

        /// <summary>
        /// Leaves out the ids that name no module.
        /// </summary>
        public static IEnumerable<ModuleId> SkipFakeModules(this IEnumerable<ModuleId> moduleIds)
        {
            return moduleIds.Where(id => id != ModuleId.Unspecified);
        }

        /// <summary>
        /// Keeps the modules the kind of instrument runs.
        /// </summary>
        public static IEnumerable<ModuleId> FilterByHardwareSupport(this IEnumerable<ModuleId> moduleIds, HardwareId hardwareId)
        {
            ModuleId[] supported;
            return SupportedModules.TryGetValue(hardwareId, out supported) ? moduleIds.Where(supported.Contains) : Enumerable.Empty<ModuleId>();
        }
    }
}
