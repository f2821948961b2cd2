/*
 * Shows one module's license inside a group box: a read-only box with the current key and an
 * editable box for a new key. The Apply button is enabled only while the new-key box has text.
 * Applying sends the upper-cased text to the callback given to the constructor. If the callback
 * accepts it, the text moves into the current box and the new box is cleared. LicenseDialog also
 * calls ApplyLicense directly and reads NewLisence.
 */
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Button = ZALNERO.Common.UI.Button;
using GroupBox = ZALNERO.Common.UI.GroupBox;
using Label = ZALNERO.Common.UI.Label;
using TextBox = ZALNERO.Common.UI.TextBox;

namespace ZALNERO.SuiteCommon.SuiteUi.License
{
    public class ModuleLicenseControl : UserControl
    {
        private readonly Func<ModuleId, string, bool> applyLicense;
        private ModuleId moduleId;
        private IContainer components;
        private GroupBox groupBoxModule;
        private Button buttonApply;
        private Label newLicenseLabel;
        private TextBox textBoxNew;
        private Label currentLicenseLabel;
        private TextBox textBoxCurrent;

        /// <summary>
        /// If applyLicense is null, ApplyLicense always returns false. The Apply button starts
        /// disabled until text is typed.
        /// </summary>
        public ModuleLicenseControl(Func<ModuleId, string, bool> applyLicense)
        {
            this.applyLicense = applyLicense;
            this.InitializeComponent();
            this.UpdateResources();
            this.textBoxNew.TextChanged += delegate (object sender, EventArgs args) {
                this.buttonApply.Enabled = !string.IsNullOrEmpty(this.textBoxNew.Text);
            };
            this.buttonApply.Enabled = false;
        }

        private void UpdateResources()
        {
            this.currentLicenseLabel.Text = global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.CurrentLicense;
            this.newLicenseLabel.Text = global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.NewLicense;
            this.buttonApply.Text = global::ZALNERO.SuiteCommon.SuiteResources.Properties.Resources.ApplyButtonTextNoShortcut;
        }

        /// <summary>
        /// The group box caption shows the enum member name.
        /// </summary>
        public ModuleId ModuleId
        {
            get => 
                this.moduleId;
            set
            {
                this.moduleId = value;
                this.groupBoxModule.Text = this.moduleId.ToString();
            }
        }

        public string CurrentLicense
        {
            get => 
                this.textBoxCurrent.Text;
            set => 
                this.textBoxCurrent.Text = value;
        }

        /// <summary>
        /// LicenseDialog reads this to find rows that still have a key typed in.
        /// </summary>
        public string NewLisence
        {
            get => 
                this.textBoxNew.Text;
            set => 
                this.textBoxNew.Text = value;
        }

        private void ButtonApplyClick(object sender, EventArgs e) => this.ApplyLicense();

        /// <summary>
        /// The comparison with true also covers a null delegate, which gives false. For example,
        /// "ab12-cd" is sent as "AB12-CD". If it is rejected, the typed text stays as it was.
        /// </summary>
        public bool ApplyLicense()
        {
            if (this.applyLicense?.Invoke(this.moduleId, this.textBoxNew.Text.ToUpperInvariant()) != true)
            {
                return false;
            }
            this.textBoxCurrent.Text = this.textBoxNew.Text.ToUpperInvariant();
            this.textBoxNew.Text = "";
            this.buttonApply.Enabled = false;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModuleLicenseControl));
            this.groupBoxModule = new GroupBox();
            this.buttonApply = new Button();
            this.newLicenseLabel = new Label();
            this.textBoxNew = new TextBox();
            this.currentLicenseLabel = new Label();
            this.textBoxCurrent = new TextBox();
            this.groupBoxModule.SuspendLayout();
            base.SuspendLayout();
            this.groupBoxModule.CaptionFormat = Wrap.WrapContent;
            this.groupBoxModule.CaptionTextAlign = HorizontalAlignment.Left;
            this.groupBoxModule.Controls.Add(this.buttonApply);
            this.groupBoxModule.Controls.Add(this.newLicenseLabel);
            this.groupBoxModule.Controls.Add(this.textBoxNew);
            this.groupBoxModule.Controls.Add(this.currentLicenseLabel);
            this.groupBoxModule.Controls.Add(this.textBoxCurrent);
            resources.ApplyResources(this.groupBoxModule, "groupBoxModule");
            this.groupBoxModule.MakeRoomForImage = false;
            this.groupBoxModule.Name = "groupBoxModule";
            this.groupBoxModule.TabStop = false;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.ImageTransparentColor = Color.Empty;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new EventHandler(this.ButtonApplyClick);
            resources.ApplyResources(this.newLicenseLabel, "newLicenseLabel");
            this.newLicenseLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.newLicenseLabel.BorderWidth = 1f;
            this.newLicenseLabel.Name = "newLicenseLabel";
            this.newLicenseLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.newLicenseLabel.SubIndicatorItem01 = true;
            this.newLicenseLabel.SubText = "";
            this.newLicenseLabel.SubTextColor = Color.DarkGray;
            this.textBoxNew.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxNew.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxNew, "textBoxNew");
            this.textBoxNew.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxNew.ForeColor = SystemColors.WindowText;
            this.textBoxNew.Name = "textBoxNew";
            this.textBoxNew.TextBackColor = SystemColors.Window;
            resources.ApplyResources(this.currentLicenseLabel, "currentLicenseLabel");
            this.currentLicenseLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.currentLicenseLabel.BorderWidth = 1f;
            this.currentLicenseLabel.Name = "currentLicenseLabel";
            this.currentLicenseLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.currentLicenseLabel.SubIndicatorItem01 = true;
            this.currentLicenseLabel.SubText = "";
            this.currentLicenseLabel.SubTextColor = Color.DarkGray;
            this.textBoxCurrent.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxCurrent.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxCurrent, "textBoxCurrent");
            this.textBoxCurrent.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxCurrent.ForeColor = SystemColors.WindowText;
            this.textBoxCurrent.Name = "textBoxCurrent";
            this.textBoxCurrent.ReadOnly = true;
            this.textBoxCurrent.TextBackColor = SystemColors.Window;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.groupBoxModule);
            base.Name = "ModuleLicenseControl";
            this.groupBoxModule.ResumeLayout(false);
            this.groupBoxModule.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
