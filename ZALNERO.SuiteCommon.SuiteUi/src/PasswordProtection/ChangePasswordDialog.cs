/*
 * Validates a password change. Return moves focus from the current box to the new box to the
 * confirm box, and Return there or the OK button both run ExitOK, which sets DialogResult to OK
 * only when every check passes. The Cancel button, or Escape through CancelButton, closes with
 * Cancel. The caller supplies the current password and reads Password afterwards.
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
using MessageBox = ZALNERO.Common.UI.MessageBox;
using TextBox = ZALNERO.Common.UI.TextBox;

namespace ZALNERO.SuiteCommon.SuiteUi.PasswordProtection
{
    /// <summary>
    /// Collects a new password twice and checks the current one against the value passed in. Read
    /// Password only after DialogResult is OK.
    /// </summary>
    public class ChangePasswordDialog : GradientForm
    {
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private TextBox textBoxPassword;
        private TextBox textBoxPasswordConfirm;
        private Label newPasswordLabel;
        private Label confirmPasswordLabel;
        private Label currentPasswordLabel;
        private TextBox textBoxOldPassword;
        private readonly string oldPassword = "";

        public ChangePasswordDialog(string oldPassword)
        {
            this.InitializeComponent();
            this.Text = Resources.ChangePasswordTitle;
            this.currentPasswordLabel.Text = Resources.CurrentPasswordLabel;
            this.newPasswordLabel.Text = Resources.NewPasswordLabel;
            this.confirmPasswordLabel.Text = Resources.ConfirmPasswordLabel;
            this.buttonOK.Text = Resources.OkButton;
            this.buttonCancel.Text = Resources.CancelButton;
            this.oldPassword = oldPassword;
            // An empty string means there is no current password. The box stays blank and
            // disabled, so ExitOK's comparison with "" passes.
            if (oldPassword != null && oldPassword.Length == 0)
            {
                // A disabled box cannot take focus, so TextBoxOldPasswordEnter never runs for it
                // and its text stays empty.
                this.textBoxOldPassword.Enabled = false;
                this.textBoxPassword.Focus();
            }
            else
            {
                // The mask only shows that a password exists. Entering the box clears it so the
                // user types the real one.
                this.textBoxOldPassword.Text = "********";
                this.textBoxOldPassword.Focus();
            }
        }

        private void ButtonOkClick(object sender, EventArgs e) => this.ExitOK();

        /// <summary>
        /// The current password is checked first, then the confirmation. Both comparisons are
        /// ordinal and case-sensitive, and a failure keeps the dialog open with focus on the
        /// offending box.
        /// </summary>
        private void ExitOK()
        {
            // If the old box never gained focus, it still holds the mask. A current password of
            // "abc" then fails against "********".
            if (this.textBoxOldPassword.Text != this.oldPassword)
            {
                MessageBox.Show(Resources.IncorrectPassword);
                this.textBoxOldPassword.Focus();
            }
            else if (this.textBoxPassword.Text != this.textBoxPasswordConfirm.Text)
            {
                MessageBox.Show(Resources.CannotConfirmPassword);
                this.textBoxPasswordConfirm.Focus();
            }
            else
            {
                // Setting DialogResult on a modal form closes it.
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Escape also lands here, because InitializeComponent sets this button as CancelButton.
        /// </summary>
        private void ButtonCancelClick(object sender, EventArgs e) => 
            base.DialogResult = System.Windows.Forms.DialogResult.Cancel;

        /// <summary>
        /// This runs on every entry, so coming back to the box discards what was typed.
        /// </summary>
        private void TextBoxOldPasswordEnter(object sender, EventArgs e) => this.textBoxOldPassword.Text = "";

        private void TextBoxOldPasswordKeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so Shift+Return or Ctrl+Return do not match and focus
            // stays put.
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                this.textBoxPassword.Focus();
            }
        }

        private void TextBoxPasswordKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                this.textBoxPasswordConfirm.Focus();
            }
        }

        private void TextBoxPasswordConfirmKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                // Return in the last box runs the same checks as the OK button.
                this.ExitOK();
            }
        }

        /// <summary>
        /// This is the new password as typed. It is not cleared when validation fails.
        /// </summary>
        public string Password => this.textBoxPassword.Text;

        /// <summary>
        /// InitializeComponent never assigns components, so the null check is what prevents a
        /// NullReferenceException here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and positions come from the form's resources, looked up by each control's name,
        /// so renaming a control here separates it from its stored layout. The Click, KeyDown and
        /// Enter handlers are attached only here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangePasswordDialog));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.textBoxPassword = new TextBox();
            this.textBoxPasswordConfirm = new TextBox();
            this.newPasswordLabel = new Label();
            this.confirmPasswordLabel = new Label();
            this.currentPasswordLabel = new Label();
            this.textBoxOldPassword = new TextBox();
            base.SuspendLayout();
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImageTransparentColor = Color.Empty;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
            this.buttonOK.ImageTransparentColor = Color.Empty;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.ButtonOkClick);
            this.textBoxPassword.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxPassword.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxPassword.ForeColor = SystemColors.WindowText;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextBackColor = SystemColors.Window;
            this.textBoxPassword.KeyDown += new KeyEventHandler(this.TextBoxPasswordKeyDown);
            this.textBoxPasswordConfirm.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxPasswordConfirm.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxPasswordConfirm, "textBoxPasswordConfirm");
            this.textBoxPasswordConfirm.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxPasswordConfirm.ForeColor = SystemColors.WindowText;
            this.textBoxPasswordConfirm.Name = "textBoxPasswordConfirm";
            this.textBoxPasswordConfirm.TextBackColor = SystemColors.Window;
            this.textBoxPasswordConfirm.KeyDown += new KeyEventHandler(this.TextBoxPasswordConfirmKeyDown);
            resources.ApplyResources(this.newPasswordLabel, "newPasswordLabel");
            this.newPasswordLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.newPasswordLabel.BorderWidth = 1f;
            this.newPasswordLabel.Name = "newPasswordLabel";
            this.newPasswordLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.newPasswordLabel.SubIndicatorItem01 = true;
            this.newPasswordLabel.SubText = "";
            this.newPasswordLabel.SubTextColor = Color.DarkGray;
            resources.ApplyResources(this.confirmPasswordLabel, "confirmPasswordLabel");
            this.confirmPasswordLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.confirmPasswordLabel.BorderWidth = 1f;
            this.confirmPasswordLabel.Name = "confirmPasswordLabel";
            this.confirmPasswordLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.confirmPasswordLabel.SubIndicatorItem01 = true;
            this.confirmPasswordLabel.SubText = "";
            this.confirmPasswordLabel.SubTextColor = Color.DarkGray;
            resources.ApplyResources(this.currentPasswordLabel, "currentPasswordLabel");
            this.currentPasswordLabel.BorderColor = Color.FromArgb(60, 0, 0, 0);
            this.currentPasswordLabel.BorderWidth = 1f;
            this.currentPasswordLabel.Name = "currentPasswordLabel";
            this.currentPasswordLabel.RequiredIndicatorAlign = ContentAlignment.TopRight;
            this.currentPasswordLabel.SubIndicatorItem01 = true;
            this.currentPasswordLabel.SubText = "";
            this.currentPasswordLabel.SubTextColor = Color.DarkGray;
            this.textBoxOldPassword.AutoCompleteMode = AutoCompleteMode.None;
            this.textBoxOldPassword.AutoCompleteSource = AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxOldPassword, "textBoxOldPassword");
            this.textBoxOldPassword.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.textBoxOldPassword.ForeColor = SystemColors.WindowText;
            this.textBoxOldPassword.Name = "textBoxOldPassword";
            this.textBoxOldPassword.TextBackColor = SystemColors.Window;
            this.textBoxOldPassword.KeyDown += new KeyEventHandler(this.TextBoxOldPasswordKeyDown);
            this.textBoxOldPassword.Enter += new EventHandler(this.TextBoxOldPasswordEnter);
            base.AutoScaleMode = AutoScaleMode.None;
            base.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this.currentPasswordLabel);
            base.Controls.Add(this.textBoxOldPassword);
            base.Controls.Add(this.confirmPasswordLabel);
            base.Controls.Add(this.newPasswordLabel);
            base.Controls.Add(this.textBoxPasswordConfirm);
            base.Controls.Add(this.textBoxPassword);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ChangePasswordDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
