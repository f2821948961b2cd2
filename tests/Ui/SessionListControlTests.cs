/*
 * Checks that SessionListControl keeps its list view, shown when expanded, and its check combo
 * box, shown when collapsed, in step. Selecting or checking an item in either view shows in the
 * other view and in GetActiveitems. Every raised event is logged in order, to check which changes
 * raise which events.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZALNERO.SuiteCommon.SuiteUi;

namespace Tests.Ui
{
    [Collection("LibraDevice")]
    public class SessionListControlTests
    {
        [Fact]
        public void SelectionAndChecksFollowBothViews()
        {
            using (var form = new Form())
            {
                var control = new SessionListControl();
                form.Controls.Add(control);
                form.Show();
                var events = new List<string>();
                control.SelectedIndexChanged += (s, e) => events.Add("selected");
                control.CheckedChanged += (s, e) => events.Add("checked");
                control.Expanded += (s, e) => events.Add("expanded");
                control.Collapsed += (s, e) => events.Add("collapsed");
                var list = Modal.Find<SessionList>(control, "sessionList1");
                var combo = Modal.Find<CheckComboBox>(control, "comboBox1");

                control.SetSessions(new List<string> { "today", "yesterday", "last week" });
                Assert.Equal(3, control.GetItemCount());
                // SetSessions selects the first entry without raising SelectedIndexChanged, as the
                // event log below shows.
                Assert.Equal(0, control.SelectedIndex);

                control.Expand(150);
                Assert.True(list.Visible);
                control.SelectedIndex = 1;
                Assert.Equal(1, combo.SelectedIndex);
                list.Items[1].Checked = true;
                Assert.True(combo.GetItem(1).Checked);
                Assert.Equal(new[] { "yesterday" }, control.GetActiveitems().ConvertAll(i => i.Text));

                control.Expand(50);
                Assert.True(combo.Visible);
                Assert.False(list.Visible);
                combo.SelectedIndex = 2;
                Assert.Equal(2, list.SelectedIndex);
                // OnMouseClick is protected, so reflection stands in for a user click on the
                // combo; the click checks the selected entry, index 2.
                typeof(CheckComboBox).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(combo, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.True(list.Items[2].Checked);
                // Item 1 was checked through the list and stays checked, so the active items are
                // entries 1 and 2.
                Assert.False(list.Items[0].Checked);
                Assert.Equal(new[] { "yesterday", "last week" }, control.GetActiveitems().ConvertAll(i => i.Text));
                // Expand(50) raised collapsed where Expand(150) raised expanded, and each
                // selection or check raised one event.
                Assert.Equal(new[] { "expanded", "selected", "checked", "collapsed", "selected", "checked" }, events);

                // A collapse keeps the expanded height for the next expand.
                control.Expand(150);
                control.Expand(false, 300);
                control.Expand(true, 300);
                // Even Expand(true, 300) leaves ExpandedHeight at the 150 from Expand(150).
                Assert.Equal(150, control.ExpandedHeight);
            }
        }
    }
}
