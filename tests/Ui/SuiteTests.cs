/*
 * Covers four pieces of the suite UI: the module selector tabs driven by SuiteLogic, the signal
 * strength icon, SuiteMessage captions with its refusal to open a second box, and the dialog that
 * moves protocols between hidden and shown. Selector supplies simulated mouse input, Holder stands
 * in for the protocol settings owner, and Modal.Run records message boxes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Tests.Device;
using Xunit;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.GeneralSuiteAndModuleInterface;
using ZALNERO.SuiteCommon.SuiteLogic;
using ZALNERO.SuiteCommon.SuiteUi;

namespace Tests.Ui
{
    [Collection("LibraDevice")]
    public class SuiteTests
    {
        /// <summary>
        /// Subclassing gives access to the protected mouse handlers, so a click can be simulated
        /// without a real pointer.
        /// </summary>
        private class Selector : ModuleSelector
        {
            public Selector(SuiteLogic logic) : base(logic)
            {
            }

            public void ClickRow(int row)
            {
                // Row 0 clicks at y 20 and row 1 at y 73; the test expects these to select DPOAE
                // and TEOAE.
                var e = new MouseEventArgs(MouseButtons.Left, 1, 10, row * 53 + 20, 0);
                this.OnMouseDown(e);
                this.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Hidden and Shown stay null until the dialog calls the update methods, which lets the
        /// test tell a cancelled dialog from a saved one. ToList keeps copies, so later edits in
        /// the dialog do not change what was recorded.
        /// </summary>
        private class Holder : IProtocolSettingsHolder
        {
            public List<string> Hidden, Shown;

            /// <summary>
            /// The dialog lists B and C as hidden and A as shown, matching the false and true flags
            /// here.
            /// </summary>
            public SortedList<RegionCode, SortedList<string, bool>> GetGroupedProtocolList() => new SortedList<RegionCode, SortedList<string, bool>>
            {
                { RegionCode.Europe, new SortedList<string, bool> { { "A", true }, { "B", false } } },
                { RegionCode.NorthAmerica, new SortedList<string, bool> { { "C", false } } },
            };

            public List<string> GetNamesOfProtocols() => new List<string> { "A" };

            public void UpdateHiddenProtocolList(List<string> hiddenProtocols) => this.Hidden = hiddenProtocols.ToList();

            public void UpdateShownProtocolList(List<string> shownProtocols) => this.Shown = shownProtocols.ToList();
        }

        [Fact]
        public void ModuleTabsFollowVisibilityAndAClickChangesTheModule()
        {
            var logic = new SuiteLogic(new OAEConfiguration.OAEConfiguration());
            var changes = new List<string>();
            logic.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            using (var selector = new Selector(logic))
            {
                Assert.Equal("ModuleSelector", selector.Name);
                selector.ClickRow(1);
                Assert.Equal(ModuleId.TEOAE, logic.SelectedModule.ModuleId);
                selector.ClickRow(1);
                // A click on the module that is already selected raises no further
                // PropertyChanged, so only one change is logged.
                Assert.Single(changes);
                logic.SuiteSetting.GetModuleSetting(ModuleId.DPOAE).IsVisible = false;
                Assert.True(logic.SuiteSetting.HasUnsavedSettings);
                // With DPOAE hidden, a click on row 1 still leaves TEOAE selected.
                selector.ClickRow(1);
                Assert.Equal(ModuleId.TEOAE, logic.SelectedModule.ModuleId);
                logic.SuiteSetting.GetModuleSetting(ModuleId.DPOAE).IsVisible = true;
                selector.ClickRow(0);
                Assert.Equal(ModuleId.DPOAE, logic.SelectedModule.ModuleId);
                // A disabled module keeps its tab.
                logic.SuiteSetting.GetModuleSetting(ModuleId.DPOAE).IsEnabled = false;
                selector.ClickRow(1);
                Assert.Equal(ModuleId.TEOAE, logic.SelectedModule.ModuleId);
                // Drawing to a bitmap is not checked further; it only has to run with a disabled
                // module.
                selector.DrawToBitmap(new Bitmap(selector.Width, selector.Height), selector.ClientRectangle);
            }
        }

        [Fact]
        public void SignalStrengthShowsFourLevelsAndHidesWithoutSignal()
        {
            var images = new ResourceManager("ZALNERO.SuiteCommon.SuiteUi.Properties.Resources", typeof(SignalStrength).Assembly);
            using (var form = new Form())
            {
                var signal = new SignalStrength();
                form.Controls.Add(signal);
                form.Show();
                var picture = signal.Controls.OfType<PictureBox>().Single();
                DeviceCoreTests.WithLibra(signal.SetHardware);
                Assert.False(picture.Visible);
                // A strength of 0 keeps the picture hidden here, yet at the end of the loop 0
                // shows level 0, once a strength has already been shown.
                signal.SetStrength(0f);
                Assert.False(picture.Visible);
                // Each pair is a strength and its expected level: 0.25 and 0.5 start levels 1 and
                // 2, 0.749 already gives 3, and 1.2 stays at 3.
                foreach (var level in new[] { (0.2f, 0), (0.25f, 1), (0.5f, 2), (0.749f, 3), (1.2f, 3), (0f, 0) })
                {
                    signal.SetStrength(level.Item1);
                    Assert.True(picture.Visible);
                    var expected = (Bitmap)images.GetObject("BTType2_" + level.Item2);
                    var shown = (Bitmap)picture.Image;
                    // The bitmaps are compared pixel by pixel over 34×34, because the shown image
                    // is a different object from the resource.
                    Assert.True(Enumerable.Range(0, 34 * 34).All(i => shown.GetPixel(i % 34, i / 34) == expected.GetPixel(i % 34, i / 34)), "level " + level.Item2);
                }

                signal.HideIndicator();
                Assert.False(picture.Visible);
            }
        }

        [Fact]
        public void SuiteMessageCaptionsWithSuiteAndModuleAndShowsOneAtATime()
        {
            var configuration = new OAEConfiguration.OAEConfiguration();
            var second = DialogResult.OK;
            // Modal hands the open message box to the handler, so the second Show runs while the
            // first box is still open. It returns None without showing anything, and only the
            // first box is recorded.
            var messages = Modal.Run(
                () => SuiteMessage.Show(null, configuration, ModuleId.TEOAE, "No probe", MessageBoxButtons.OK, MessageBoxIcon.Warning),
                box => second = SuiteMessage.Show(null, configuration, "again", MessageBoxButtons.OK, MessageBoxIcon.Information));
            Assert.Equal(DialogResult.None, second);
            messages.AddRange(Modal.Run(() => SuiteMessage.Show(null, configuration, "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information)));
            // A module id adds " - TEOAE" to the suite name in the caption; without one, the
            // caption is the suite name alone.
            Assert.Equal(new[] { "IA OAE Suite - TEOAE|No probe", "IA OAE Suite|Saved" }, messages);
        }

        [Fact]
        public void ProtocolsMoveBetweenHiddenAndShownAndOnlyOkSavesThem()
        {
            var holder = new Holder();
            using (var dialog = new ShowHideProtocolsDialog(holder))
            {
                dialog.Show();
                var hidden = Modal.Find<ListView>(dialog, "listViewHiddenProtocols");
                var shown = Modal.Find<ListView>(dialog, "listViewShownProtocols");
                Assert.Equal(new[] { "Europe", "North America" }, hidden.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                Assert.Equal(new[] { "B", "C" }, hidden.Items.Cast<ListViewItem>().Select(i => i.Text));
                hidden.Items[0].Selected = true;
                Modal.Click(dialog, "buttonShow");
                // Show moves the selected B to the end of the shown list.
                Assert.Equal(new[] { "A", "B" }, dialog.ShownProtocolList);
                shown.Items[1].Selected = true;
                Modal.Click(dialog, "buttonUp");
                Assert.Equal(new[] { "B", "A" }, shown.Items.Cast<ListViewItem>().Select(i => i.Text));
                shown.SelectedIndices.Clear();
                shown.Items[0].Selected = true;
                Modal.Click(dialog, "buttonDown");
                Assert.Equal(new[] { "A", "B" }, dialog.ShownProtocolList);
                shown.SelectedIndices.Clear();
                shown.Items[0].Selected = true;
                Modal.Click(dialog, "buttonHide");
                Assert.Equal(new[] { "B" }, dialog.ShownProtocolList);
                Assert.Equal(new[] { "A", "C" }, dialog.HiddenProtocolList);
                Modal.Click(dialog, "cancelButton");
                Assert.Null(holder.Shown);
                // Cancel saved nothing, and OK clicked afterwards still writes both lists to the
                // holder.
                Modal.Click(dialog, "okButton");
                Assert.Equal(new[] { "B" }, holder.Shown);
                Assert.Equal(new[] { "A", "C" }, holder.Hidden);
            }
        }
    }
}
