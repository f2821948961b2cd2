/*
 * Drives the suite's main window and module pages through Modal.Run, which returns any message box
 * text; Run fails the test if there was any or if the hardware is still connected after closing.
 * WithServer starts an OtoAccess server on a free port, passes the port through an environment
 * variable and clears OtoAccessFactory.Instance, so a factory made for an earlier port is not
 * reused. Tests that need the database nest Run inside it and pass -otoaccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using SELDAVEX.Database.OtoAccessDatabaseNext;
using Tests.Database;
using Tests.Ui;
using Xunit;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.Logic.Tools;
using ZALNERO.Libra.Suite.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.ModuleSelection;
using ZALNERO.SuiteCommon.SuiteLogic;
using ZALNERO.SuiteCommon.SuiteUi;
using ZALNERO.SuiteCommon.SuiteUi.PasswordProtection;

namespace Tests.Suite
{
    /// <summary>The suite's windows, the Libra stand-in and the factory's database, alone: no other test runs meanwhile.</summary>
    [CollectionDefinition("Suite", DisableParallelization = true)]
    public class SuiteCollection
    {
    }

    /// <summary>The suite's main form, built and run as Program.Main does it, on the Libra stand-in.</summary>
    [Collection("Suite")]
    public class MainFormTests
    {
        /// <summary>Builds the form as Main does, runs the test on the shown form, then closes it and cleans up as Main does.</summary>
        internal static void Run(Action<OAEMainForm> test, params string[] args)
        {
            var form = new OAEMainForm(Tools.GetDatabaseType(args), args, new global::OAEConfiguration.OAEConfiguration(), new ModuleCreator(),
                                       new ModuleUiCreator(), new HardwareCreator(), null, new DefaultModuleSelector());
            Assert.False(form.Closing);
            List<string> messages = Modal.Run(() =>
            {
                try
                {
                    // Initialize and Show run inside Modal.Run, so any message box raised while
                    // starting up is recorded and fails the Empty check.
                    form.Initialize();
                    form.Show();
                    test(form);
                }
                finally
                {
                    // In finally, so even a failed test body closes the form and runs
                    // AutoDispose.Cleanup before the next test in the collection.
                    form.Close();
                    AutoDispose.Cleanup();
                }
            });
            Assert.Empty(messages);
            Assert.False(form.Hardware.Connected);
        }

        /// <summary>Pumps the message loop until the condition holds (at most 10 s).</summary>
        private static void WaitFor(Func<bool> condition) => Timeouts.Until(() =>
        {
            // DoEvents lets queued UI work, such as results added to a list, run between checks of
            // the condition.
            Application.DoEvents();
            return condition();
        });

        /// <summary>
        /// A page counts as shown only when it is both attached to a parent and visible.
        /// </summary>
        private static bool Shows(OAEMainForm form, ModuleId moduleId) => form.Pages[moduleId].Parent != null && form.Pages[moduleId].Visible;

        [Fact]
        public void StartConnectsTheStandInAndKeepsItsUnlicensedModulesClosed()
        {
            Run(form =>
            {
                Assert.True(form.Hardware.Connected);
                Assert.Equal(new[] { ModuleId.DPOAE, ModuleId.TEOAE }, form.SuiteLogic.Configuration.AvailableModuleIds);
                Assert.Equal(ModuleId.DPOAE, form.SuiteLogic.SelectedModule.ModuleId);
                Assert.True(Shows(form, ModuleId.DPOAE));

                // The stand-in refuses every licence: the module tabs stay, but the page can't be used.
                ModuleSelector selector = form.Controls.OfType<ModuleSelector>().Single();
                // The selector keeps its module list in a private field, read here by reflection
                // on the name moduleIds; renaming that field breaks this test.
                Assert.Equal(new[] { ModuleId.DPOAE, ModuleId.TEOAE }, ((List<ModuleId>)typeof(ModuleSelector).GetField("moduleIds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(selector)).ToArray());
                // The page's parent is disabled, yet ChangeModule still switches which page is
                // shown.
                Assert.False(form.Pages[ModuleId.DPOAE].Parent.Enabled);
                form.SuiteLogic.ChangeModule(ModuleId.TEOAE);
                Assert.True(Shows(form, ModuleId.TEOAE));
                Assert.False(Shows(form, ModuleId.DPOAE));
            });
        }

        /// <summary>Clicks the page's button of that text.</summary>
        private static void Click(Control page, string text) => page.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().First(b => b.Text == text).PerformClick();

        [Fact]
        public void TheModulePagesRunTheirTestsToTheEndOneAfterAnotherOnTheStandIn()
        {
            // Built without the main form: the hardware connects to the first detected device and
            // the pages are created straight from the UI creator.
            IGeneralHardware hardware = new HardwareCreator().CreateHardware();
            Assert.True(hardware.Connect(hardware.DetectedHardware.First()));
            var configuration = new global::OAEConfiguration.OAEConfiguration();
            // Both pages get one connected hardware object and one configuration through their
            // module factories.
            var page = (DpGramPage)new ModuleUiCreator().CreateModuleUi(ModuleId.DPOAE, () => new ModuleCreator().CreateModule(ModuleId.DPOAE, hardware), configuration);
            var teoaePage = (TeoaePage)new ModuleUiCreator().CreateModuleUi(ModuleId.TEOAE, () => new ModuleCreator().CreateModule(ModuleId.TEOAE, hardware), configuration);
            try
            {
                // A message box ("Another measurement is running.") is recorded and closed, and fails the test.
                Assert.Empty(Modal.Run(() =>
                {
                    page.CreateControl();
                    teoaePage.CreateControl();
                    // Two DP-gram runs check that a finished test starts again; each must end with
                    // four frequency lines (2000, 3000, 4000, 6000) all reporting a found DP, then
                    // End: Pass.
                    for (int run = 0; run < 2; run++)
                    {
                        Click(page, "Start");
                        // Lines arrive as the measurement proceeds, so messages are pumped until
                        // all five are there before any is read.
                        WaitFor(() => page.Results.Items.Count == 5);
                        string[] lines = page.Results.Items.Cast<string>().ToArray();
                        Assert.Equal("End: Pass", lines[4]);
                        Assert.Equal(new[] { "2000", "3000", "4000", "6000" }, lines.Take(4).Select(l => l.Split(' ')[0]));
                        Assert.All(lines.Take(4), l => Assert.EndsWith("DP found", l));
                        if (run == 0)
                        {
                            // A TEOAE test that ended by itself holds nothing: it starts again, and so does the DP-gram.
                            Click(teoaePage, "Activate");
                            Click(teoaePage, "Start");
                            // The count of End: lines going from 1 to 2 shows that the second
                            // TEOAE start also ran to its end.
                            WaitFor(() => teoaePage.Results.Items.Cast<string>().Count(l => l.StartsWith("End: ")) == 1);
                            Click(teoaePage, "Start");
                            WaitFor(() => teoaePage.Results.Items.Cast<string>().Count(l => l.StartsWith("End: ")) == 2);
                        }
                    }
                }));
            }
            finally
            {
                // Run is not used here, so the hardware is disconnected and both pages disposed by
                // hand.
                hardware.Disconnect();
                page.Dispose();
                teoaePage.Dispose();
            }
        }

        [Fact]
        public void AboutBoxOpensFromTheMenu()
        {
            Run(form =>
            {
                var opened = new List<Form>();
                // Help's first drop-down item opens a form; the handler records and closes it so
                // Modal.Run can return.
                Modal.Run(() => ((ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "Help").DropDownItems[0]).PerformClick(),
                          f => { opened.Add(f); f.Close(); });
                Assert.IsType<SuiteAboutBox>(opened.Single());
            });
        }

        /// <summary>Runs the test with the stand-in OtoAccess server on a free port, which the suite's database then uses.</summary>
        private static void WithServer(Action<OtoAccessServerProcess> test)
        {
            // The server process is disposed at the end of the using block, also when the test
            // throws.
            int port = OtoAccessServerProcess.FreePort();
            using (var server = new OtoAccessServerProcess(port))
            {
                Environment.SetEnvironmentVariable("OTOACCESS_PORT", port.ToString());
                OtoAccessFactory.Instance = null;
                test(server);
                Environment.SetEnvironmentVariable("OTOACCESS_PORT", null);
            }
        }

        [Fact]
        public void WithTheDatabaseSwitchTheServersPatientsSessionsAreListed()
        {
            WithServer(server =>
            {
                Run(form =>
                {
                    // The session list fills from the server after the form opens, so the test
                    // waits for its two sessions.
                    WaitFor(() => form.SessionList.GetItemCount() == 2);
                    Assert.Equal("John", form.Database.CurrentPatient.FirstName);
                    form.SessionList.SelectedIndex = 1;
                    Assert.Equal("TEOAE 2024-06-01", form.Database.CurrentPatient.SelectedSession.Name);
                    // Checking the first session lists its one test, named from the session and
                    // the test.
                    form.SessionList.SetItemCheck(0, true);
                    Assert.Equal(new[] { "DPOAE 2024-06-01: DP-gram right" }, form.TestList.Items.Cast<string>());

                    // Dragging the divider resizes the sessions: down to the collapsed view, the check combo.
                    var divider = Modal.Find<PictureBox>(form.SessionList, "pictureBoxDevider");
                    // For each height the cursor is put that far below the list's top, and the
                    // divider's protected OnMouseMove is invoked by reflection with the left
                    // button down; the list must then be exactly 150, then 50, pixels high.
                    foreach (int height in new[] { 150, 50 })
                    {
                        Cursor.Position = form.SessionList.PointToScreen(new System.Drawing.Point(0, height));
                        typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(divider, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0) });
                        Assert.Equal(height, form.SessionList.Height);
                    }

                    Assert.True(Modal.Find<CheckComboBox>(form.SessionList, "comboBox1").Visible);
                }, "-otoaccess");
            });
        }

        [Fact]
        public void ProtocolsOfTheSessionsOpenFromTheMenuBehindThePassword()
        {
            WithServer(server => Run(form =>
            {
                WaitFor(() => form.SessionList.GetItemCount() == 2);
                ToolStripItemCollection settings = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "Settings").DropDownItems;
                string typed = null;
                var opened = new List<string>();
                List<string> shown = null;
                // One handler answers every dialog: it records each dialog type, reads and closes
                // the protocol list, and otherwise fills any password fields with the current text
                // before pressing OK, whose name differs for ChangePasswordDialog.
                Action<Form> handle = f =>
                {
                    opened.Add(f.GetType().Name);
                    if (f is ShowHideProtocolsDialog)
                    {
                        shown = Modal.Find<ListView>(f, "listViewShownProtocols").Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                        f.Close();
                        return;
                    }

                    foreach (string name in new[] { "textBoxPassword", "textBoxPasswordConfirm" }.Where(n => f.Controls.Find(n, true).Length > 0))
                    {
                        Modal.Find<ZALNERO.Common.UI.TextBox>(f, name).Text = typed;
                    }

                    Modal.Click(f, f is ChangePasswordDialog ? "buttonOK" : "OKbutton");
                };

                typed = "pw";
                // The second Settings item sets the password; the first then asks for it: with
                // "wrong" the protocol dialog never opens, with "pw" it does, giving the four
                // dialogs checked below.
                Modal.Run(() => settings[1].PerformClick(), handle);
                typed = "wrong";
                Modal.Run(() => settings[0].PerformClick(), handle);
                Assert.Null(shown);
                typed = "pw";
                Modal.Run(() => settings[0].PerformClick(), handle);
                Assert.Equal(new[] { "ChangePasswordDialog", "PasswordProtectionUnlockDialog", "PasswordProtectionUnlockDialog", "ShowHideProtocolsDialog" }, opened);
                // Only one protocol name is listed as shown, though the patient has two sessions.
                Assert.Equal(new[] { "DPOAE 2024-06-01" }, shown);
            }, "-otoaccess"));
        }

        [Fact]
        public void ClosingReleasesTheDatabaseLockThroughAutoDisposeCleanup()
        {
            WithServer(server =>
            {
                IDatabase database = null;
                Run(form =>
                {
                    // Kept past Run so the database can be checked after the form has closed.
                    database = form.Database;
                    WaitFor(() => database.CurrentPatient != null);
                    // Selecting entry 2 on the server changes the current patient, which the open
                    // database follows.
                    server.Select(2);
                    WaitFor(() => database.CurrentPatient?.FirstName == "Mary");
                }, "-otoaccess");

                // After closing, selecting entry 1 no longer reaches the database: after a 300 ms
                // pause it still holds the patient chosen while the form was open.
                server.Select(1);
                System.Threading.Thread.Sleep(300);
                Assert.Equal("Mary", database.CurrentPatient.FirstName);
            });
        }
    }
}
