/*
 * Asks for a password before unlocking protection. OK copies the typed text into Password and
 * closes the dialog with DialogResult.OK. Cancel closes it with Cancel and leaves Password empty.
 * Enter triggers OK, because OK is the AcceptButton.
 */
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteResources.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Button = ZALNERO.Common.UI.Button;
using Label = ZALNERO.Common.UI.Label;
using TextBox = ZALNERO.Common.UI.TextBox;

namespace ZALNERO.SuiteCommon.SuiteUi.PasswordProtection
{
    public class PasswordProtectionUnlockDialog : GradientForm
    {
        private IContainer components;
        private Button OKbutton;
        private Label passwordLabel;
        private TextBox textBoxPassword;
        private Button buttonCancel;

        public sealed override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        /// <summary>
        /// Stays empty unless OK is clicked, so callers should check DialogResult.
        /// </summary>
        public string Password { get; private set; } = string.Empty;

        public PasswordProtectionUnlockDialog()
        {
            this.InitializeComponent();
            this.Text = Resources.UnlockProtectionHeader;
            this.passwordLabel.Text = Resources.Password;
            this.OKbutton.Text = global::ZALNERO.Common.UI.Properties.Resources.Ok;
            this.buttonCancel.Text = global::ZALNERO.Common.UI.Properties.Resources.Cancel;
            this.textBoxPassword.Text = string.Empty;
        }

        /// <summary>
        /// The text is stored exactly as typed, with no trimming or checks.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e) => this.Password = this.textBoxPassword.Text;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordProtectionUnlockDialog));
            this.OKbutton = new Button();
            this.passwordLabel = new Label();
            this.textBoxPassword = new TextBox();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            resources.ApplyResources(this.OKbutton, "OKbutton");
            this.OKbutton.DialogResult = DialogResult.OK;
            this.OKbutton.ImageTransparentColor = Color.Empty;
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.Click += new EventHandler(this.ButtonOkClick);
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.passwordLabel.BorderWidth = 1f;
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.passwordLabel.SubIndicatorItem01 = true;
            this.passwordLabel.SubText = "";
            this.passwordLabel.SubTextColor = Color.DarkGray;
            this.textBoxPassword.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxPassword.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxPassword.ForeColor = SystemColors.WindowText;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextBackColor = SystemColors.Window;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.ImageTransparentColor = Color.Empty;
            this.buttonCancel.Name = "buttonCancel";
            base.AcceptButton = this.OKbutton;
            base.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.textBoxPassword);
            base.Controls.Add(this.passwordLabel);
            base.Controls.Add(this.OKbutton);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "PasswordProtectionUnlockDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
