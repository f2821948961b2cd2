/*
 * Fills an about dialog with the suite's name, version, build version and firmware details, and
 * adds one license button per distinct hardware that exposes a license. Version texts come from
 * the configuration; the firmware text is written by AddButton for each connected hardware, so the
 * last connected one processed decides it. Each button keeps its hardware in Tag, and a click
 * opens a LicenseDialog for it, with any reported update accumulated in LicenseChanged. When the
 * form closes, the supplied callback runs if at least one dialog updated a license.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZALNERO.Common.License;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using ZALNERO.SuiteCommon.SuiteLogic.Exstensions;
using ZALNERO.SuiteCommon.SuiteResources.Properties;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.SuiteCommon.SuiteUi.License;

namespace ZALNERO.SuiteCommon.SuiteUi
{
    /// <summary>
    /// Suite about box.
    /// </summary>
    public partial class SuiteAboutBox : GradientForm
    {
        #region Constants and Fields

        /// <summary>
        /// Configuration readonly.
        /// </summary>
        private readonly IConfiguration configuration;

        /// <summary>
        /// Licensechanged action.
        /// </summary>
        private readonly Action licenseChangedAction;

        /// <summary>
        /// Indicates whether serial number can be copied to clipboard.
        /// </summary>
        private readonly bool canCopySerial;

        /// <summary>
        /// Last button X position.
        /// </summary>
        private int lastButtonXPos;



        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SuiteAboutBox"/> class.
        /// </summary>
        /// <param name="hardwares">Hardwares to show licenses for.</param>
        /// <param name="configuration">IConfiguration to use.</param>
        /// <param name="licenseChangedAction">License changed action.</param>
        /// <param name="canCopySerial">true if serial number can be copied to clipboard, otherwise false.</param>
        public SuiteAboutBox(IEnumerable<IGeneralHardware> hardwares, IConfiguration configuration, Action licenseChangedAction, bool canCopySerial)
        {
            // Values are read before InitializeComponent, but label texts are set only after it,
            // because the labels are created there.
            string suiteName = configuration.SuiteName;
            Version suiteVersion = configuration.SuiteVersion;
            Version buildVersion = configuration.BuildVersion;

            this.configuration = configuration;
            this.licenseChangedAction = licenseChangedAction;
            this.canCopySerial = canCopySerial;

            this.InitializeComponent();

            this.Text = string.Format(Resources.AboutSuiteName, suiteName);
            this.suiteVersionLabel.Text = Resources.SuiteVersionLabel;
            this.buildVersionLabel.Text = Resources.BuildVersion;
            this.firmwareVersionLabel.Text = Resources.FirmwareVersion;
            this.versionGroupBox.Text = Resources.VersionTitle;
            this.licenseGroupBox.Text = Resources.LicenseTitle;
            this.licenseWarning.Text = Resources.LicenseWarning;
            this.copyrightLabel.Text = Resources.CopyrightIa2009;
            // Replaces the VersionTitle caption set above, so the group box shows the suite name.
            this.versionGroupBox.Text = suiteName;
            // Only major, minor and build are shown, plus a suffix for pre-release states: 3.1.7
            // in Beta reads "3.1.7 BETA", while Release gets no suffix.
            this.labelSuiteVersionValue.Text = suiteVersion.Major.ToString() + "." + suiteVersion.Minor.ToString() + "." + suiteVersion.Build.ToString();
            if (configuration.DevelopmentState == DevelopmentState.Alpha)
            {
                this.labelSuiteVersionValue.Text += " ALPHA"; 
            }

            if (configuration.DevelopmentState == DevelopmentState.Beta)
            {
                this.labelSuiteVersionValue.Text += " BETA";
            }

            if (configuration.DevelopmentState == DevelopmentState.ReleaseCandidate)
            {
                this.labelSuiteVersionValue.Text += " RC";
            }

            // The build version uses Version.ToString, so all of its defined parts appear.
            this.labelBuildVersionValue.Text = buildVersion.ToString();

            var list = new List<IGeneralHardware>();
            foreach (var hardware in hardwares)
            {
                // Null entries and hardware without an ILicense interface are skipped.
                if (hardware?.GetInterface<ILicense>() != null)
                {
                    // Duplicates, matched by serial, connection type and product name, get neither
                    // a list entry nor a second button.
                    if (!this.HardwareExists(list, hardware))
                    {
                        list.Add(hardware);

                        // A button is added only when CanChangeLicense is true for the hardware id
                        // and the product name is not empty.
                        if (hardware.GetInterface<HardwareId>().CanChangeLicense() && (hardware.ProductName).Length > 0)
                        {
                            AddButton(hardware);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether license changed.
        /// </summary>
        public bool LicenseChanged { get; private set; }
        


        #endregion

        #region Methods

        private void AddButton(IGeneralHardware hardware)
        {
            var button = new Common.UI.Button();
            button.Text = hardware.ProductName;
            // Two product names are shown under different button text; the Tag still holds the
            // hardware itself.
            if (hardware.ProductName== "Magnum")
                button.Text = "Callisto";
            if (hardware.ProductName == "AC640")
                button.Text = "AC40";

            button.Tag = hardware;
            button.ImageTransparentColor = Color.Empty;
            button.Click += this.ButtonLicenseClick;
            this.licenseGroupBox.Controls.Add(button);
            // Buttons go left to right at Y 35 with 20 pixels between them: starting from 0, a
            // 75-wide first button sits at X 20 and the next at 115.
            button.Location = new Point(this.lastButtonXPos + 20, 35);
            this.lastButtonXPos = button.Location.X + button.Width;

            // Unreachable or offline hardware still gets a button, but disabled, and it leaves the
            // firmware text unchanged.
            if (!hardware.Connected || hardware.ConnectionType == ConnectionType.Offline)
            {
                button.Enabled = false;
            } // if
            else
            {
                var version = hardware.GetInterface<IVersionInfo>();
                if (hardware.GetInterface<HardwareId>() == HardwareId.HI_PRO_USB || hardware.GetInterface<HardwareId>() == HardwareId.Callisto)
                {
                    this.labelFirmwareVersionValue.Text = version.FirmwareVersion != null ? string.Format("{0:#}.{1:00}.{2:0000}.{3:0000}", version.FirmwareVersion.Major, version.FirmwareVersion.Minor, version.FirmwareVersion.Build, version.FirmwareVersion.Revision) : "-";
                    return;
                }

                this.labelFirmwareVersionValue.Text = version.FirmwareVersion != null ? string.Format("{0:#}.{1:0}.{2:0}", version.FirmwareVersion.Major, version.FirmwareVersion.Minor, version.FirmwareVersion.Build) : "-";


                // In states other than Release and ReleaseCandidate, a non-empty firmware control
                // version list replaces the single version with one line per entry: names in
                // labelFirmwareModule and versions beside them in labelFirmwareVersionValue.
                if (configuration.DevelopmentState != DevelopmentState.Release && configuration.DevelopmentState != DevelopmentState.ReleaseCandidate)
                {
                    // With a null list the null-conditional comparison is false, so the single
                    // version stays.
                    if (configuration.FirmwareControl.Versions?.Count > 0)
                    {
                        this.labelFirmwareVersionValue.Text = "";
                        this.labelFirmwareModule.Text = "";
                        foreach (Tuple<string, Version> item in configuration.FirmwareControl.Versions)
                        {
                            labelFirmwareModule.Text += item.Item1 + "\n\r";
                            labelFirmwareVersionValue.Text += item.Item2?.ToString() + "\n\r";
                        }
                    }
                }
            }
        } // AddButton

        /// <summary>
        /// Linear scan that returns true on the first entry matching all three of serial,
        /// connection type and product name.
        /// </summary>
        private bool HardwareExists(IEnumerable<IGeneralHardware> list, IGeneralHardware hardware)
        {
            bool retValue = false;
            foreach (IGeneralHardware item in list)
            {
                if (item.Serial == hardware.Serial && item.ConnectionType == hardware.ConnectionType && item.ProductName == hardware.ProductName)
                {
                    retValue = true;
                    break;
                }
            } // foreach

            return retValue;
        } // HardwareExists

        private void ButtonLicenseClick(object sender, EventArgs e)
        {
            var hardwareWithLicense = (IGeneralHardware)((Common.UI.Button)sender).Tag;
            // The dialog is offered only modules that are not fake and that this hardware id
            // supports; ShowDialog blocks until it closes.
            LicenseDialog licenseDialog = new LicenseDialog(hardwareWithLicense, configuration.AvailableModuleIds.SkipFakeModules().FilterByHardwareSupport(hardwareWithLicense.GetInterface<HardwareId>()), this.canCopySerial, this.configuration.SuiteName);
            licenseDialog.ShowDialog();
            // OR-ed so that an update from any earlier dialog stays recorded after later dialogs
            // report none.
            this.LicenseChanged = this.LicenseChanged || licenseDialog.LicenseUpdated;
        } // ButtonLicenseClick

        private void SuiteAboutBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The callback runs at most once per closing, however many licenses changed.
            if (this.LicenseChanged)
            {
                this.licenseChangedAction.Invoke();
            } // if
        } // SuiteAboutBox_FormClosed

        private void websiteEvrovexLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {            
                // Opens a fixed web address through Process.Start when the link is clicked.
                Process.Start("https://www.vendor.example/");        
        }

        #endregion
    }
}
