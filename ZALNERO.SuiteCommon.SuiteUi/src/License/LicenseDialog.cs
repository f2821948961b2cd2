/*
 * Shows a dialog with one license row for each given module id, stacked top to bottom. Each row
 * reads and writes keys through the ILicense interface taken from the hardware object. Every row
 * gets ModuleLicenseControlOnApplyButtonPushed as its apply callback, and that callback sets
 * LicenseUpdated whenever a key is accepted. The title and the copy button both use the serial
 * number, cut to its last eight characters. OK applies any keys still typed in and closes the
 * dialog only if each one is accepted.
 */
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.License;
using ZALNERO.Common.License.Enumerators;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteResources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Button = ZALNERO.Common.UI.Button;
using MessageBox = ZALNERO.Common.UI.MessageBox;

namespace ZALNERO.SuiteCommon.SuiteUi.License
{
    public class LicenseDialog : GradientForm
    {
        /// <summary>
        /// Taken from the hardware in the constructor, before any row is built, because GetLicense
        /// needs it.
        /// </summary>
        private readonly ILicense license;
        private readonly string serialString;
        private string suiteName;
        private IEnumerable<ModuleId> modules;
        private IContainer components;
        private Button buttonOK;
        private Button buttonCopySerial;

        public bool LicenseUpdated { get; private set; }

        /// <summary>
        /// InitializeComponent has to run first, since it creates buttonCopySerial and the other
        /// buttons used below.
        /// </summary>
        public LicenseDialog(IGeneralHardware hardware, IEnumerable<ModuleId> mod, bool canCopySerial, string suitename)
        {
            this.InitializeComponent();
            this.suiteName = suitename;
            this.modules = mod;
            this.buttonCopySerial.Visible = canCopySerial;
            this.serialString = hardware.Serial.ToString();
            // Longer serials keep only their last eight characters. For example, "123456789012"
            // (12 characters) gives Substring(4, 8), which is "56789012". Serials of eight
            // characters or fewer are used whole.
            if (this.serialString.Length > 8)
            {
                this.serialString = this.serialString.Substring(this.serialString.Length - 8, 8);
            }
            // Runs after serialString is set, because the header text is formatted with it.
            this.UpdateResources();
            this.license = hardware.GetInterface<ILicense>();
            Point location = new Point(8, 8);
            foreach (ModuleId id in this.modules)
            {
                ModuleLicenseControl control = new ModuleLicenseControl(new Func<ModuleId, string, bool>(this.ModuleLicenseControlOnApplyButtonPushed)) {
                    ModuleId = id,
                    CurrentLicense = this.GetLicense(id),
                    Location = location
                };
                base.Controls.Add(control);
                // Rows start at (8, 8) and sit 4 pixels apart. For example, rows 100 pixels high
                // land at y = 8, 112 and 216.
                location.Offset(0, control.Height + 4);
            }
            // Leaves 80 pixels below the last row.
            base.Height = location.Y + 0x50;
        }

        private void UpdateResources()
        {
            this.Text = string.Format(global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.LicenseDialogHeader, this.serialString);
            this.buttonCopySerial.Text = global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.CopySerialNumberButtonText;
            this.buttonOK.Text = global::ZALNERO.Common.UI.Properties.Resources.Ok;
        }

        /// <summary>
        /// Sealed, so the assignment in UpdateResources during construction cannot reach an
        /// override in a derived class.
        /// </summary>
        public sealed override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        /// <summary>
        /// Called by each row. An empty key, or a key that SetLicense rejects, shows the
        /// invalid-license message with suiteName as its caption and returns false, so the row
        /// keeps what was typed.
        /// </summary>
        private bool ModuleLicenseControlOnApplyButtonPushed(ModuleId moduleId, string newLicense)
        {
            if (!string.IsNullOrEmpty(newLicense) && this.SetLicense(moduleId, newLicense))
            {
                this.LicenseUpdated = true;
                return true;
            }
            MessageBox.Show(this, global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.textInvalidLicense, this.suiteName);
            return false;
        }

        private bool SetLicense(ModuleId moduleId, string newLicense)
        {
            this.license.IsLicensedGeneral(this.Convert(moduleId), GeneralTypes.All);
            // Success depends only on what SetLicenseKey returns.
            return this.license.SetLicenseKey(newLicense);
        }

        /// <summary>
        /// Returns an empty string when the module is not licensed. Otherwise it returns the key
        /// text from GetLicenseKey.
        /// </summary>
        private string GetLicense(ModuleId moduleId) => 
            !this.license.IsLicensedGeneral(this.Convert(moduleId), GeneralTypes.All) ? string.Empty : this.license.GetLicenseKey();

        /// <summary>
        /// Suite, DPOAE and TEOAE (the Libra's one licence) map to All. Other ids throw, and through GetLicense that surfaces
        /// from the constructor.
        /// </summary>
        private GeneralTypes Convert(ModuleId moduleId)
        {
            switch (moduleId)
            {
                case ModuleId.ConnectorIA:
                    return GeneralTypes.ConnectorIA;
                case ModuleId.ReportIA:
                    return GeneralTypes.ReportIA;
                case ModuleId.ConnectorAUSA:
                    return GeneralTypes.ConnectorAUSA;
                case ModuleId.ReportIAOne:
                    return GeneralTypes.ReportIAOne;
                case ModuleId.ConnectorITIHO:
                    return GeneralTypes.ConnectorITIHO;
                case ModuleId.ReportAddOn:
                    return GeneralTypes.ReportAddOn;
                case ModuleId.ConnectorAddOn:
                    return GeneralTypes.ConnectorAddOn;
                case ModuleId.DPOAE:
                case ModuleId.TEOAE:
                case ModuleId.Suite:
                    return GeneralTypes.All;
                default:
                    throw new ArgumentException("Unknown module id");
            }
        }

        /// <summary>
        /// Buttons are in Controls too, so OfType keeps only the rows. Rows with nothing typed are
        /// skipped. Any stops at the first rejected key, so later rows are not applied and the
        /// dialog stays open, while rows already applied keep their new key. If nothing is typed
        /// anywhere, the dialog simply closes.
        /// </summary>
        private void ButtonOKClick(object sender, EventArgs e)
        {
            if (!base.Controls.Cast<Control>().OfType<ModuleLicenseControl>()
                .Where(c => !string.IsNullOrEmpty(c.NewLisence))
                .Any(licenseControl => !licenseControl.ApplyLicense()))
            {
                base.Close();
            }
        }

        /// <summary>
        /// Copies the same eight-character serial that is shown in the title.
        /// </summary>
        private void ButtonCopySerialClick(object sender, EventArgs e) => Clipboard.SetText(this.serialString);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and sizes come from the form's resource file, and the two buttons are added
        /// before the constructor adds any rows.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenseDialog));
            this.buttonOK = new Button();
            this.buttonCopySerial = new Button();
            base.SuspendLayout();
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ImageTransparentColor = Color.Empty;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.ButtonOKClick);
            resources.ApplyResources(this.buttonCopySerial, "buttonCopySerial");
            this.buttonCopySerial.ImageTransparentColor = Color.Empty;
            this.buttonCopySerial.Name = "buttonCopySerial";
            this.buttonCopySerial.Click += new EventHandler(this.ButtonCopySerialClick);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.buttonCopySerial);
            base.Controls.Add(this.buttonOK);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LicenseDialog";
            base.ShowIcon = false;
            base.ResumeLayout(false);
        }
    }
}
