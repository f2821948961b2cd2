using System;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Libra.Suite.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// Creates the user interface of the suite's modules.
    /// </summary>
    public class ModuleUiCreator
    {
        /// <summary>
        /// Creates a module's page; the page creates the module's measurement each time it starts one.
        /// </summary>
        /// <param name="moduleId">The module.</param>
        /// <param name="createModule">Creates the module's measurement on the connected instrument.</param>
        /// <param name="configuration">The suite's configuration.</param>
        public Control CreateModuleUi(ModuleId moduleId, Func<IMeasurement> createModule, IConfiguration configuration)
        {
            switch (moduleId)
            {
                case ModuleId.DPOAE:
                    return new DpGramPage(() => (IDpGramMeasurement)createModule(), configuration);
                case ModuleId.TEOAE:
                    return new TeoaePage(() => (ITEOAEMeasurement)createModule(), configuration);
                default:
                    throw new ArgumentException("Not a module of the OAE suite: " + moduleId);
            }
        }
    }
}
