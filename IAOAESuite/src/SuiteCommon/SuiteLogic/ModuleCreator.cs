using System;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.GeneralHardware.TEOAE;

namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the suite's modules.
    /// </summary>
    public class ModuleCreator
    {
        /// <summary>
        /// Creates the measurement a module runs on the hardware: DPOAE a DP-gram, TEOAE a TEOAE test.
        /// </summary>
        /// <param name="moduleId">The module.</param>
        /// <param name="hardware">The connected instrument.</param>
        public IMeasurement CreateModule(ModuleId moduleId, IGeneralHardware hardware)
        {
            switch (moduleId)
            {
                case ModuleId.DPOAE:
                    return hardware.CreateMeasurement<IDpGramMeasurement>();
                case ModuleId.TEOAE:
                    return hardware.CreateMeasurement<ITEOAEMeasurement>();
                default:
                    throw new ArgumentException("Not a module of the OAE suite: " + moduleId);
            }
        }
    }
}
