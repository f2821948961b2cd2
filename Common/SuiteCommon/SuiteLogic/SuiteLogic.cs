using System.ComponentModel;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace ZALNERO.SuiteCommon.SuiteLogic
{
    /// <summary>
    /// The suite's logic: settings for the configuration's modules and the selected module.
    /// </summary>
    public class SuiteLogic : ISuiteLogic
    {
        public SuiteLogic(IConfiguration configuration)
        {
            this.Configuration = configuration;
            this.SuiteSetting = new SuiteSetting(configuration.AvailableModuleIds);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IConfiguration Configuration { get; }

        public SuiteSetting SuiteSetting { get; }

        public ModuleSetting SelectedModule { get; private set; }

        /// <summary>
        /// Selects the module and raises PropertyChanged when it differs from the selected one.
        /// </summary>
        public void ChangeModule(ModuleId moduleId)
        {
            if (this.SelectedModule != null && this.SelectedModule.ModuleId == moduleId)
            {
                return;
            }

            this.SelectedModule = this.SuiteSetting.GetModuleSetting(moduleId);
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SelectedModule)));
        }
    }
}
