using System;
using System.Linq;
using System.Windows.Forms;
using Tests.Device;
using Xunit;
using ZALNERO.Common.UsbCommunication;
using ZALNERO.SuiteCommon.SuiteResources.Properties;
using ZALNERO.SuiteCommon.SuiteUi;
using ZALNERO.SuiteCommon.SuiteUi.License;
using SELDAVEX.Common.DatabaseInterface;
using TextBox = ZALNERO.Common.UI.TextBox;

namespace Tests.Ui
{
    /// <summary>The about box and licence dialog on the stand-in Libra, which holds no licence and refuses every key.</summary>
    [Collection("LibraDevice")]
    public class LicenseTests
    {
        [Fact]
        public void AboutBoxShowsVersionsAndItsLicenceDialogKeepsARefusedKey()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                var configuration = new OAEConfiguration.OAEConfiguration();
                int changed = 0;
                // The same hardware is passed twice, yet the licence group must hold a single
                // button. The callback counts licence changes and must stay at zero.
                using (var about = new SuiteAboutBox(new[] { hardware, hardware }, configuration, () => changed++, false))
                {
                    about.Show();
                    Assert.Equal("About IA OAE Suite", about.Text);
                    Assert.Equal("1.0.0", Modal.Find<Label>(about, "labelSuiteVersionValue").Text);
                    Assert.Equal(configuration.BuildVersion.ToString(), Modal.Find<Label>(about, "labelBuildVersionValue").Text);
                    var device = LibraDevice.Instance;
                    Assert.Equal($"{device.HardwareMajor}.{device.McuVersion}.{device.DspVersion}", Modal.Find<Label>(about, "labelFirmwareVersionValue").Text);
                    var button = Modal.Find<GroupBox>(about, "licenseGroupBox").Controls.OfType<Button>().Single();
                    Assert.Equal("Libra", button.Text);
                    Assert.True(button.Enabled);

                    string[] modules = null;
                    var messages = Modal.Run(button.PerformClick, form =>
                    {
                        // Modal also hands message boxes to this handler, so everything except the
                        // licence dialog is left for Modal to record and close.
                        if (!(form is LicenseDialog))
                        {
                            return;
                        }

                        var rows = form.Controls.OfType<ModuleLicenseControl>().ToArray();
                        modules = rows.Select(r => r.ModuleId.ToString()).ToArray();
                        Assert.All(rows, r => Assert.Equal("", r.CurrentLicense));
                        rows[0].NewLisence = "abcd-1234";
                        Modal.Click(form, "buttonOK");
                        // A refused key keeps the dialog open with the typed key, so the dialog
                        // has to be closed here or Run would wait for its timeout.
                        Assert.True(form.Visible);
                        Assert.Equal("abcd-1234", rows[0].NewLisence);
                        form.Close();
                    });
                    Assert.Equal(new[] { "DPOAE", "TEOAE" }, modules);
                    Assert.Equal(new[] { "IA OAE Suite|" + Resources.textInvalidLicense }, messages);
                    Assert.False(about.LicenseChanged);
                    about.Close();
                }

                Assert.Equal(0, changed);
            });
        }

        [Fact]
        public void ApplyRefusesAnEmptyKeyAndAKeyTheDeviceRejects()
        {
            DeviceCoreTests.WithLibra(hardware =>
            {
                using (var dialog = new LicenseDialog(hardware, new[] { ModuleId.Suite }, true, "Suite"))
                {
                    dialog.Show();
                    // The title ends with the last eight characters of the serial; Math.Max keeps
                    // the Substring start at zero when the serial is shorter.
                    Assert.EndsWith(hardware.Serial.ToString().Substring(Math.Max(0, hardware.Serial.ToString().Length - 8)), dialog.Text);
                    var row = dialog.Controls.OfType<ModuleLicenseControl>().Single();
                    Assert.Equal("Suite", row.ModuleId.ToString());
                    Assert.Equal("", row.CurrentLicense);
                    var apply = Modal.Find<Button>(row, "buttonApply");
                    Assert.False(apply.Enabled);
                    // Calling ApplyLicense directly with no key still returns false and shows the
                    // invalid-licence message, even though the Apply button is disabled.
                    Assert.Equal(new[] { "Suite|" + Resources.textInvalidLicense }, Modal.Run(() => Assert.False(row.ApplyLicense())));
                    Modal.Find<TextBox>(row, "textBoxNew").Text = "key";
                    Assert.True(apply.Enabled);
                    // With a key typed, Apply asks the device, which refuses it: one message, no
                    // current licence, and the typed key stays.
                    Assert.Single(Modal.Run(apply.PerformClick));
                    Assert.Equal("", row.CurrentLicense);
                    Assert.Equal("key", row.NewLisence);
                    Assert.False(dialog.LicenseUpdated);
                }
            });
        }
    }
}
