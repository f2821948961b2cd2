using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using SELDAVEX.Database.OtoAccessDatabaseNext;
using ZALNERO.AUD.SettingsData;
using ZALNERO.Common.DatabaseExtensions;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.License;
using ZALNERO.Common.License.Enumerators;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.OAE.Suite;
using ZALNERO.OAE.Suite.Properties;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection;
using ZALNERO.SuiteCommon.SuiteLogic;
using ZALNERO.SuiteCommon.SuiteUi;
using ZALNERO.SuiteCommon.SuiteUi.PasswordProtection;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// The OAE suite's main window: the instrument, the module tabs and pages, and, when started
    /// for the OtoAccess database, the current patient's sessions.
    /// </summary>
    public class OAEMainForm : Form
    {
        /// <summary>
        /// The suite's configuration.
        /// </summary>
        private readonly IConfiguration configuration;

        private readonly DatabaseType databaseType;

        private readonly ModuleCreator moduleCreator;

        private readonly ModuleUiCreator moduleUiCreator;

        private readonly DefaultModuleSelector moduleSelector;

        private readonly Panel modulePanel = new Panel { Dock = DockStyle.Fill };

        private readonly Label connectionLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };

        private readonly SignalStrength signalStrength = new SignalStrength { Dock = DockStyle.Right };

        private List<ISession> sessions = new List<ISession>();

        private ProtocolSettingsHolder protocolSettingsHolder = new ProtocolSettingsHolder(new Protocol[0]);

        private string password = string.Empty;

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
            this.databaseType = databaseType;
            this.configuration = configuration;
            this.moduleCreator = moduleCreator;
            this.moduleUiCreator = moduleUiCreator;
            this.moduleSelector = moduleSelector;
            this.Text = configuration.SuiteName;
            this.Icon = Resources.OAEIcon;
            this.Size = new System.Drawing.Size(800, 600);

            try
            {
                this.Hardware = hardwareCreator.CreateHardware();
            }
            catch (Exception e)
            {
                SuiteMessage.Show(this, configuration, e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Closing = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the form gave up during construction and must not be shown.
        /// </summary>
        public new bool Closing { get; private set; }

        /// <summary>Gets the instrument.</summary>
        public IGeneralHardware Hardware { get; }

        /// <summary>Gets the suite logic: the modules and the selected one.</summary>
        public ISuiteLogic SuiteLogic { get; private set; }

        /// <summary>Gets the patient database; null when the suite runs without one.</summary>
        public IDatabase Database { get; private set; }

        /// <summary>Gets each module's page.</summary>
        public Dictionary<ModuleId, Control> Pages { get; } = new Dictionary<ModuleId, Control>();

        /// <summary>Gets the tests of the checked sessions.</summary>
        public ListBox TestList { get; } = new ListBox { Dock = DockStyle.Top };

        /// <summary>Gets the current patient's sessions; null when the suite runs without a database.</summary>
        public SessionListControl SessionList { get; private set; }

        /// <summary>
        /// Sets up the window before it is shown: modules, instrument and database.
        /// </summary>
        public void Initialize()
        {
            // The instrument and the database report from their own threads; the handle lets them reach this one.
            this.CreateHandle();
            this.SuiteLogic = new SuiteLogic(this.configuration);
            foreach (ModuleId moduleId in this.configuration.AvailableModuleIds)
            {
                this.Pages[moduleId] = this.moduleUiCreator.CreateModuleUi(moduleId, () => this.moduleCreator.CreateModule(moduleId, this.Hardware), this.configuration);
                this.Pages[moduleId].Dock = DockStyle.Fill;
            }

            this.SuiteLogic.PropertyChanged += this.OnSuiteLogicChanged;
            this.Controls.Add(this.modulePanel);
            this.Controls.Add(new ModuleSelector(this.SuiteLogic) { Dock = DockStyle.Left, Width = 24 });
            var statusPanel = new Panel { Dock = DockStyle.Top, Height = 34 };
            statusPanel.Controls.Add(this.connectionLabel);
            statusPanel.Controls.Add(this.signalStrength);
            this.Controls.Add(statusPanel);
            this.MainMenuStrip = new MenuStrip();
            this.AddMenu("Settings", new ToolStripMenuItem("Protocols...", null, (s, e) => this.ShowProtocols()),
                         new ToolStripMenuItem("Change password...", null, (s, e) => this.ChangePassword()));
            this.AddMenu("Help", new ToolStripMenuItem("About...", null, (s, e) => this.ShowAbout()));
            this.SuiteLogic.ChangeModule(this.moduleSelector.SelectModule(this.configuration.AvailableModuleIds));

            this.Hardware.ConnectionEstablished += this.OnConnectionChanged;
            this.Hardware.ConnectionLost += this.OnConnectionChanged;
            try
            {
                if (!this.Hardware.Connect(this.Hardware.DetectedHardware.FirstOrDefault()))
                {
                    throw new DeviceNotFoundException();
                }
            }
            catch (Exception e)
            {
                this.ShowError(e.Message);
            }

            this.OnConnectionChanged();

            if (this.databaseType == DatabaseType.OtoAccess)
            {
                this.SessionList = new SessionListControl { Dock = DockStyle.Top };
                this.SessionList.SelectedIndexChanged += (s, e) => this.OnSessionSelected();
                this.SessionList.CheckedChanged += (s, e) => this.ShowCheckedTests();

                // Dragging the divider below the sessions resizes them: the list when expanded, the check combo when collapsed.
                this.SessionList.DragMouseMove += (s, e) =>
                {
                    if (((MouseEventArgs)e).Button == MouseButtons.Left)
                    {
                        this.SessionList.Expand(this.SessionList.PointToClient(Cursor.Position).Y);
                    }
                };

                this.Controls.Add(this.TestList);
                this.Controls.Add(this.SessionList);
                OtoAccessFactory.Create(this.configuration.SuiteName);
                this.Database = OtoAccessFactory.Instance;
                ((IDatabaseLock)this.Database).CurrentClientChanged += this.OnCurrentClientChanged;
                this.OnCurrentClientChanged();
            }

            this.Controls.Add(this.MainMenuStrip);
        }

        /// <summary>
        /// Disconnects the instrument when the window closes and stops following the database.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.Hardware.ConnectionEstablished -= this.OnConnectionChanged;
            this.Hardware.ConnectionLost -= this.OnConnectionChanged;
            this.Hardware.Disconnect();
            if (this.Database != null)
            {
                ((IDatabaseLock)this.Database).CurrentClientChanged -= this.OnCurrentClientChanged;
            }

            base.OnFormClosed(e);
        }

        /// <summary>
        /// A second start of the suite posts <see cref="NativeMethods.windowMessageOAE"/> with its Noah action id in lParam:
        /// the window comes to the front (the suite offers no Noah action to run).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.windowMessageOAE)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                }

                this.Activate();
            }

            base.WndProc(ref m);
        }

        private void AddMenu(string text, params ToolStripItem[] items)
        {
            this.MainMenuStrip.Items.Add(new ToolStripMenuItem(text, null, items));
        }

        private void ShowError(string text)
        {
            SuiteMessage.Show(this, this.configuration, text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnSuiteLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISuiteLogic.SelectedModule))
            {
                this.modulePanel.Controls.Clear();
                this.modulePanel.Controls.Add(this.Pages[this.SuiteLogic.SelectedModule.ModuleId]);
            }
        }

        private void OnConnectionChanged()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.OnConnectionChanged));
                return;
            }

            bool connected = this.Hardware.Connected;
            this.connectionLabel.Text = connected ? this.Hardware.ProductName + " " + this.Hardware.Serial : "Not connected";
            this.signalStrength.SetHardware(connected ? this.Hardware : null);
            this.ReadLicenses();
        }

        /// <summary>
        /// Reads the licences of the connected instrument, and again after the about box changed one: the Libra's OAE
        /// modules share its one licence, and without it they are disabled.
        /// </summary>
        private void ReadLicenses()
        {
            bool licensed = this.Hardware.Connected && this.Hardware.GetInterface<ILicense>().IsLicensedGeneral(GeneralTypes.All, GeneralTypes.All);
            foreach (ModuleId moduleId in this.configuration.AvailableModuleIds)
            {
                this.SuiteLogic.SuiteSetting.GetModuleSetting(moduleId).IsEnabled = licensed;
            }

            this.modulePanel.Enabled = licensed;
        }

        private void ShowAbout()
        {
            using (var aboutBox = new SuiteAboutBox(new[] { this.Hardware }, this.configuration, this.ReadLicenses, true))
            {
                aboutBox.ShowDialog(this);
            }
        }

        private void ShowProtocols()
        {
            if (this.password.Length > 0)
            {
                using (var unlock = new PasswordProtectionUnlockDialog())
                {
                    if (unlock.ShowDialog(this) != DialogResult.OK || unlock.Password != this.password)
                    {
                        return;
                    }
                }
            }

            using (var dialog = new ShowHideProtocolsDialog(this.protocolSettingsHolder))
            {
                dialog.ShowDialog(this);
            }
        }

        private void ChangePassword()
        {
            using (var dialog = new ChangePasswordDialog(this.password))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.password = dialog.Password;
                }
            }
        }

        private void OnCurrentClientChanged()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.OnCurrentClientChanged));
                return;
            }

            IPatient patient = this.Database.CurrentPatient;
            this.sessions = patient?.Sessions.ToList() ?? new List<ISession>();
            this.SessionList.SetSessions(this.sessions.Select(s => s.Name).ToList());
            this.protocolSettingsHolder = new ProtocolSettingsHolder(this.sessions.Where(s => s.Protocol != null).Select(s => new Protocol().LoadSettings(s)));
            this.OnSessionSelected();
            this.ShowCheckedTests();
        }

        private void OnSessionSelected()
        {
            int index = this.SessionList.SelectedIndex;
            if (this.Database.CurrentPatient != null && index >= 0 && index < this.sessions.Count)
            {
                this.Database.CurrentPatient.SelectedSession = this.sessions[index];
            }
        }

        private void ShowCheckedTests()
        {
            this.TestList.Items.Clear();
            foreach (SessionListItem item in this.SessionList.GetActiveitems())
            {
                ISession session = this.sessions[Convert.ToInt32(item.Tag)];
                this.TestList.Items.AddRange(session.Tests.Select(t => session.Name + ": " + t.Name).ToArray());
            }
        }
    }
}
