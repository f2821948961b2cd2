using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNERO.SuiteCommon.SuiteUi
{
    /// <summary>
    /// The collapsed session view: a combo box of <see cref="SessionListItem"/>s drawn with their
    /// check boxes. A click on the check box of the shown item toggles it.
    /// </summary>
    public class CheckComboBox : ComboBox
    {
        public CheckComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Raised with the item as sender when an item is checked or unchecked here.
        /// </summary>
        public event EventHandler CheckChanged;

        /// <summary>
        /// Raised with the selected item as sender when the selection changes to an item.
        /// </summary>
        public event EventHandler IndexChanged;

        public bool EnableMultiCheck { get; set; }

        public SessionListItem GetItem(int index)
        {
            return (SessionListItem)this.Items[index];
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (this.SelectedItem is SessionListItem item)
            {
                this.IndexChanged?.Invoke(item, e);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.X < 18 && this.SelectedItem is SessionListItem item && item.Enable)
            {
                item.Checked = !item.Checked;
                this.CheckChanged?.Invoke(item, e);
                this.Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            Color background = (e.State & DrawItemState.Selected) != 0 ? Color.BurlyWood : this.BackColor;
            this.GetItem(e.Index).DrawItem(e.Graphics, e.Bounds, background, false);
        }
    }
}
