using System.Windows.Forms;
using ZALNERO.OAE.Suite;
using ZALNERO.OAE.Suite.Properties;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection;
using ZALNERO.SuiteCommon.SuiteLogic;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// The OAE suite's main window.
    /// </summary>
    public class OAEMainForm : Form
    {
        /// <summary>
        /// The suite's configuration.
        /// </summary>
        private readonly IConfiguration configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="OAEMainForm"/> class.
        /// </summary>
        /// <param name="databaseType">The patient database to work with.</param>
        /// <param name="args">The command line arguments.</param>
        /// <param name="configuration">The suite's configuration.</param>
        /// <param name="moduleCreator">Creates the modules.</param>
        /// <param name="moduleUiCreator">Creates the modules' user interface.</param>
        /// <param name="hardwareCreator">Creates the instrument.</param>
        /// <param name="reserved">Not used by the OAE suite (null).</param>
        /// <param name="moduleSelector">Chooses the start module.</param>
        public OAEMainForm(DatabaseType databaseType, string[] args, IConfiguration configuration, ModuleCreator moduleCreator, ModuleUiCreator moduleUiCreator,
                           HardwareCreator hardwareCreator, object reserved, DefaultModuleSelector moduleSelector)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Gets a value indicating whether the form gave up during construction and must not be shown.
        /// </summary>
        public new bool Closing { get; private set; }

        /// <summary>
        /// Sets up the window before it is shown.
        /// </summary>
        public void Initialize()
        {
            this.Text = this.configuration.SuiteName;
            this.Icon = Resources.OAEIcon;
        }

        /// <summary>
        /// Brings the window to the front when a second start of the suite posts <see cref="NativeMethods.windowMessageOAE"/>.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.windowMessageOAE)
            {
                this.Activate();
            }

            base.WndProc(ref m);
        }
    }
}
