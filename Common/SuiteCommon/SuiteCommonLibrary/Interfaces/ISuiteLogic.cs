using System.ComponentModel;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces
{
    /// <summary>
    /// The suite's running state: its configuration, settings and selected module. A change of
    /// module raises PropertyChanged for <see cref="SelectedModule"/>.
    /// </summary>
    public interface ISuiteLogic : INotifyPropertyChanged
    {
        /// <summary>Gets the suite's configuration.</summary>
        IConfiguration Configuration { get; }

        /// <summary>Gets the suite's settings.</summary>
        SuiteSetting SuiteSetting { get; }

        /// <summary>Gets the settings of the selected module; null before a module is chosen.</summary>
        ModuleSetting SelectedModule { get; }

        /// <summary>Selects the module.</summary>
        void ChangeModule(ModuleId moduleId);
    }
}
