/*
 * Implements a modal dialog for changing a password. The constructor stores the current password
 * and shows a masked placeholder. It hides and disables the new and confirm fields and disables
 * OK. The change button clears all three boxes and enables them and OK. OK closes the dialog only
 * when the typed current password matches the stored one and the two new entries agree. After an
 * OK result the caller reads the new value from Password.
 */
#region Using Directives

using ZALNERO.SuiteCommon.SuiteResources.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace ZALNERO.Common.UI
{
    public class PasswordSettingsDialog : GradientForm
    {
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private Button buttonChange;
        private TextBox textBoxPassword;
        private TextBox textBoxPasswordConfirm;
        private Label labelPassword;
        private Label labelPasswordConfirm;
        private Label labelOldPassword;
        private TextBox textBoxOldPassword;
        /// <summary>
        /// Checked against the typed current password with an exact, case-sensitive string
        /// comparison in buttonOK_Click.
        /// </summary>
        private string oldPassword = "";

        public PasswordSettingsDialog(string pass)
        {
            this.InitializeComponent();
            this.EnablePasswordFields = false;
            this.textBoxPassword.Visible = false;
            this.labelPassword.Visible = false;
            this.textBoxPasswordConfirm.Visible = false;
            this.labelPasswordConfirm.Visible = false;
            this.oldPassword = pass;
            // Only a display mask, not the stored value; buttonChange_Click empties it before the
            // user can type.
            this.textBoxOldPassword.Text = "********";
            // OK stays disabled until the change button is pressed. Without this, the mask text
            // would be compared with the stored password.
            this.buttonOK.Enabled = false;
            this.UpdateResources();
        }

        #region UpdateResources

        private void UpdateResources()
        {
            this.Text = Resources.StringPasswordDialogCaptionPasswordSettings;
            this.labelOldPassword.Text = Resources.CurrentPasswordLabel;
            this.labelPassword.Text = Resources.NewPasswordLabel;
            this.labelPasswordConfirm.Text = Resources.ConfirmPasswordLabel;
            this.buttonChange.Text = Resources.ChangePasswordTitle;
            this.buttonOK.Text = Resources.OkButton;
            this.buttonCancel.Text = Resources.CancelButton;
        }

        #endregion

        /// <summary>
        /// Write-only. It enables or disables all three boxes and labels together, while their
        /// visibility is set separately by the constructor and buttonChange_Click.
        /// </summary>
        private bool EnablePasswordFields
        {
            set
            {
                if (value)
                {
                    this.textBoxPassword.Enabled = true;
                    this.labelPassword.Enabled = true;
                    this.textBoxPasswordConfirm.Enabled = true;
                    this.labelPasswordConfirm.Enabled = true;
                    this.textBoxOldPassword.Enabled = true;
                    this.labelOldPassword.Enabled = true;
                }
                else
                {
                    this.textBoxPassword.Enabled = false;
                    this.labelPassword.Enabled = false;
                    this.textBoxPasswordConfirm.Enabled = false;
                    this.labelPasswordConfirm.Enabled = false;
                    this.textBoxOldPassword.Enabled = false;
                    this.labelOldPassword.Enabled = false;
                }
            }
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            // Mouse clicks with any button other than left are ignored. Keyboard activation passes
            // plain EventArgs, whose exact type is not MouseEventArgs, so it goes on.
            if (e != null && e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs) e).Button != MouseButtons.Left)
            {
                return;
            }

            this.textBoxPassword.Visible = true;
            this.labelPassword.Visible = true;
            this.textBoxPasswordConfirm.Visible = true;
            this.labelPasswordConfirm.Visible = true;
            this.EnablePasswordFields = true;
            this.textBoxPasswordConfirm.Text = "";
            this.textBoxPassword.Text = "";
            this.textBoxOldPassword.Text = "";
            this.textBoxOldPassword.Focus();
            this.buttonOK.Enabled = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (e != null && e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs) e).Button != MouseButtons.Left)
            {
                return;
            }

            // On either mismatch DialogResult is left unset, so the dialog stays open and focus
            // returns to the field to retype.
            if (this.textBoxOldPassword.Text != this.oldPassword)
            {
                MessageBox.Show(Resources.IncorrectPassword);
                this.textBoxOldPassword.Focus();
            }
            else
            {
                // Two empty boxes compare equal, so an empty new password is accepted.
                if (this.textBoxPassword.Text != this.textBoxPasswordConfirm.Text)
                {
                    MessageBox.Show(Resources.CannotConfirmPassword);
                    this.textBoxPasswordConfirm.Focus();
                }
                else
                {
                    // Setting DialogResult on a modal form closes it and returns OK to the caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (e != null && e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs) e).Button != MouseButtons.Left)
            {
                return;
            }

            // buttonCancel is also the form's CancelButton with DialogResult.Cancel in
            // InitializeComponent, so Esc closes the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Meaningful only after an OK result; after Cancel it returns whatever text was left in
        /// the box.
        /// </summary>
        public string Password
        {
            get { return this.textBoxPassword.Text; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Initialize Components

        /// <summary>
        /// Sizes, positions and other layout values come from the form's resource file, keyed by
        /// each control's name. The Click handlers are wired here, so renaming a handler means
        /// updating these lines.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordSettingsDialog));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.buttonChange = new Button();
            this.textBoxPassword = new TextBox();
            this.textBoxPasswordConfirm = new TextBox();
            this.labelPassword = new Label();
            this.labelPasswordConfirm = new Label();
            this.labelOldPassword = new Label();
            this.textBoxOldPassword = new TextBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ImageTransparentColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.ImageTransparentColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonChange
            // 
            this.buttonChange.ImageTransparentColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.buttonChange, "buttonChange");
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.textBoxPassword.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.textBoxPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextBackColor = System.Drawing.SystemColors.Window;
            // 
            // textBoxPasswordConfirm
            // 
            this.textBoxPasswordConfirm.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.textBoxPasswordConfirm.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxPasswordConfirm, "textBoxPasswordConfirm");
            this.textBoxPasswordConfirm.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.textBoxPasswordConfirm.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxPasswordConfirm.Name = "textBoxPasswordConfirm";
            this.textBoxPasswordConfirm.TextBackColor = System.Drawing.SystemColors.Window;
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelPasswordConfirm
            // 
            resources.ApplyResources(this.labelPasswordConfirm, "labelPasswordConfirm");
            this.labelPasswordConfirm.Name = "labelPasswordConfirm";
            this.labelPasswordConfirm.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelOldPassword
            // 
            resources.ApplyResources(this.labelOldPassword, "labelOldPassword");
            this.labelOldPassword.Name = "labelOldPassword";
            this.labelOldPassword.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxOldPassword
            // 
            this.textBoxOldPassword.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.textBoxOldPassword.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            resources.ApplyResources(this.textBoxOldPassword, "textBoxOldPassword");
            this.textBoxOldPassword.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.textBoxOldPassword.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxOldPassword.Name = "textBoxOldPassword";
            this.textBoxOldPassword.TextBackColor = System.Drawing.SystemColors.Window;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelOldPassword);
            this.Controls.Add(this.textBoxOldPassword);
            this.Controls.Add(this.labelPasswordConfirm);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPasswordConfirm);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonChange);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
