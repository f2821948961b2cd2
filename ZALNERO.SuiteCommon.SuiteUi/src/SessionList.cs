using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNERO.SuiteCommon.SuiteUi
{
    /// <summary>
    /// The expanded session view: one <see cref="SessionListItem"/> a row, each tagged with its
    /// index, with one selected item.
    /// </summary>
    public class SessionList : UserControl
    {
        private readonly List<SessionListItem> items = new List<SessionListItem>();
        private int selectedIndex = -1;

        public SessionList()
        {
            this.AutoScroll = true;
        }

        /// <summary>
        /// Raised with this list as sender when the selected item changes.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raised with the item as sender when an item's check box changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        public List<SessionListItem> Items => this.items;

        public int Count => this.items.Count;

        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value == this.selectedIndex)
                {
                    return;
                }

                this.selectedIndex = value;
                for (int i = 0; i < this.items.Count; i++)
                {
                    this.items[i].Selected = i == value;
                }

                this.SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Clear()
        {
            foreach (SessionListItem item in this.items)
            {
                this.Controls.Remove(item);
                item.Dispose();
            }

            this.items.Clear();
            this.selectedIndex = -1;
        }

        /// <summary>
        /// Adds one row a text, below the rows already there.
        /// </summary>
        public void AddRange(string[] texts)
        {
            foreach (string text in texts)
            {
                var item = new SessionListItem(text)
                {
                    Tag = this.items.Count,
                    Location = new Point(0, this.items.Count * 22),
                    Width = this.ClientSize.Width,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                };
                item.ItemSelected += (sender, e) => this.SelectedIndex = (int)((SessionListItem)sender).Tag;
                item.ItemCheckedChanged += (sender, e) => this.CheckedChanged?.Invoke(sender, EventArgs.Empty);
                this.items.Add(item);
                this.Controls.Add(item);
            }
        }
    }
}
