/*
 * A row made of a checkbox and a label, used both as a list row and as a combo entry that paints
 * itself through DrawItem. Checked and Enable map to the checkbox, Text and ForeColor to the
 * label, and Selected to a field plus the background colour. Clicks on the row or the label mark
 * it selected and raise ItemSelected, checkbox changes raise ItemCheckedChanged, and hovering
 * changes the background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZALNERO.SuiteCommon.SuiteUi
{
	// SessionListItem extends UserControl
	public partial class SessionListItem : UserControl, IComparable
	{
		#region events
		/// <summary>
		/// Both events pass this item as sender and null EventArgs.
		/// </summary>
		public event EventHandler ItemSelected;
		public event EventHandler ItemCheckedChanged;
		#endregion events

		private Color bgColorHover = Color.Wheat;
		private Color bgColorSelected = Color.BurlyWood;

		private bool selected = false;

		public SessionListItem()
		{
			InitializeComponent();
		}

		public SessionListItem(string name)
		{
			InitializeComponent();
			label1.Text = name;
		}

		#region properties

		public string Text
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		public bool Checked
		{
			get { return checkBox1.Checked; }
			set { checkBox1.Checked = value; }
		}

		public bool Enable
		{
			get { return checkBox1.Enabled; }
			set { checkBox1.Enabled = value; }
		}

		public bool Selected
		{
			get { return selected; }
			// Clicks only ever set selection; clearing it happens through this setter, as
			// iconButtonCurrentSession_Click does for other rows.
			set { selected = value; BackColor = selected ? bgColorSelected : Color.Transparent; }
		}

		/// <summary>
		/// Hides Control.ForeColor; only the label's colour changes.
		/// </summary>
		public new Color ForeColor
		{
			get { return label1.ForeColor; }
			set { label1.ForeColor = value; }
		}

		#endregion properties

		#region private methods

		private void label1_Click(object sender, EventArgs e)
		{
			BackColor = bgColorSelected;
			selected = true;

			if (selected && ItemSelected != null)
				ItemSelected(this, null);
		}

		private void SessionListItem_Click(object sender, EventArgs e)
		{
			BackColor = bgColorSelected;
			selected = true;

			if (selected && ItemSelected != null)
				ItemSelected(this, null);
		}

		/// <summary>
		/// Leaving restores the selected colour or transparent; entering always shows the hover
		/// colour, even on a selected row.
		/// </summary>
		private void OnMouseLeave(object sender, EventArgs e)
		{
			if (selected)
				BackColor = bgColorSelected;
			else
				BackColor = Color.Transparent;
		}

		private void OnMouseEnter(object sender, EventArgs e)
		{ this.BackColor = bgColorHover; }

		/// <summary>
		/// CheckBox.CheckedChanged also fires on changes made in code, so setting Checked raises
		/// ItemCheckedChanged.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (ItemCheckedChanged != null)
				ItemCheckedChanged(this, null);
		}

		private GraphicsPath GetRectanglePath(RectangleF rect)
		{
			var path = new GraphicsPath();
			path.AddRectangle(rect);
			return path;
		}

		/// <summary>
		/// Returns Text, so a ComboBox that shows its items as text shows the label text.
		/// </summary>
		public override string ToString() { return Text; }

		// used by in the ComboBox
		public void DrawItem(Graphics g, Rectangle r, Color bgcolor, bool selected)
		{
			// Fills r with bgcolor, draws the checkbox at x 3 unless the selected parameter (which
			// hides the field) is true, then draws the text at x 20.
			using (var brush = new SolidBrush(bgcolor))
			using (var path = GetRectanglePath(r))
				g.FillPath(brush, path);

			if (!selected)
				CheckBoxRenderer.DrawCheckBox(g, new Point(3, r.Y), GetState());

			using (var font = new Font("Tahoma", 8f, FontStyle.Regular))
			using (var brush = new SolidBrush(Color.Black))
				g.DrawString(Text, font, brush, 20, r.Y);
		}


		public System.Windows.Forms.VisualStyles.CheckBoxState GetState()
		{
			System.Windows.Forms.VisualStyles.CheckBoxState state = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
			// Checked takes precedence, so a checked, disabled item draws as CheckedNormal.
			if (Checked == true) state = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
			else if (Enable == false) state = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;

			return state;
		}

		#endregion private methods

		public int CompareTo(object obj)
		{
			// Throws for an argument that is not a SessionListItem, and for null when other.Text is
			// read.
			SessionListItem other = (SessionListItem)obj;
			// Equal text gives 0 and any other pair gives 1; -1 is never returned.
			if (Text == other.Text) return 0;

			return 1;
		}
	}
}
