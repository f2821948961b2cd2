/*
 * Drives the three password dialogs, each shown non-modally: text is set in the fields, buttons
 * are clicked, and Submit collects any message box through Modal.Run. A wrong old password or a
 * mismatched confirmation must show its message and leave DialogResult at None. A correct entry
 * must set OK and the new Password.
 */
using System.Windows.Forms;
using Xunit;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteResources.Properties;
using ZALNERO.SuiteCommon.SuiteUi.PasswordProtection;
using TextBox = ZALNERO.Common.UI.TextBox;

namespace Tests.Ui
{
    [Collection("LibraDevice")]
    public class PasswordDialogTests
    {
        /// <summary>Types the three fields, presses OK and returns the message shown, or null.</summary>
        private static string Submit(Form dialog, string old, string password, string confirm)
        {
            Modal.Find<TextBox>(dialog, "textBoxOldPassword").Text = old;
            Modal.Find<TextBox>(dialog, "textBoxPassword").Text = password;
            Modal.Find<TextBox>(dialog, "textBoxPasswordConfirm").Text = confirm;
            var messages = Modal.Run(() => Modal.Click(dialog, "buttonOK"));
            // Messages arrive as "caption|text", and only the text of the first one is returned;
            // null means OK raised no message.
            return messages.Count == 0 ? null : messages[0].Split('|')[1];
        }

        [Fact]
        public void ChangePasswordChecksTheOldPasswordAndTheConfirmation()
        {
            using (var dialog = new ChangePasswordDialog("secret"))
            {
                dialog.Show();
                Assert.Equal('*', Modal.Find<TextBox>(dialog, "textBoxPassword").PasswordChar);
                // The old password is compared case-sensitively: "Secret" is refused for "secret".
                Assert.Equal(Resources.IncorrectPassword, Submit(dialog, "Secret", "new", "new"));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                // The confirmation is also case-sensitive, and DialogResult stays None so the
                // dialog can be tried again.
                Assert.Equal(Resources.CannotConfirmPassword, Submit(dialog, "secret", "new", "New"));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.Null(Submit(dialog, "secret", "new", "new"));
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("new", dialog.Password);
            }
        }

        [Fact]
        public void PasswordSettingsOnlyAcceptsAfterChange()
        {
            using (var dialog = new PasswordSettingsDialog("secret"))
            {
                dialog.Show();
                // OK stays disabled until Change reveals the password fields.
                Assert.False(Modal.Find<ZALNERO.Common.UI.Button>(dialog, "buttonOK").Enabled);
                Modal.Click(dialog, "buttonChange");
                Assert.True(Modal.Find<TextBox>(dialog, "textBoxPassword").Visible);
                Assert.Equal('*', Modal.Find<TextBox>(dialog, "textBoxPasswordConfirm").PasswordChar);
                Assert.Equal(Resources.IncorrectPassword, Submit(dialog, "wrong", "new", "new"));
                Assert.Equal(Resources.CannotConfirmPassword, Submit(dialog, "secret", "new", "other"));
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.Null(Submit(dialog, "secret", "new", "new"));
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("new", dialog.Password);
            }
        }

        [Fact]
        public void UnlockKeepsThePasswordOnlyOnOk()
        {
            using (var dialog = new PasswordProtectionUnlockDialog())
            {
                dialog.Show();
                var box = Modal.Find<TextBox>(dialog, "textBoxPassword");
                Assert.Equal('*', box.PasswordChar);
                box.Text = "secret";
                // Cancel leaves Password empty even though text was typed; only the OK button
                // copies it.
                Modal.Click(dialog, "buttonCancel");
                Assert.Equal("", dialog.Password);
                // The OK button in this dialog is named OKbutton, unlike buttonOK in the other two
                // dialogs.
                Modal.Click(dialog, "OKbutton");
                Assert.Equal("secret", dialog.Password);
            }
        }
    }
}
