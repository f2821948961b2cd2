/*
 * Shows one set of session names in two overlaid views: an expanded SessionList and a collapsed
 * CheckComboBox with the same location and size, one of them visible at a time. Selection and
 * check state are copied from one view to the other by shared handlers, and flags stop the copies
 * from re-entering those handlers. Collapse and expand come from the group box toggle, from Expand
 * or from EvaluateExpand; each swaps the visible view and raises Collapsed or Expanded. The
 * divider image forwards mouse drags to the host, which can resize through Expand(int).
 * SetSessions rebuilds both views with one item per session, indexed by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteResources.Properties;

namespace ZALNERO.SuiteCommon.SuiteUi
{
	public partial class SessionListControl : UserControl
	{
		/// <summary>
		/// initializing stays true until Load, so group box toggles during setup are ignored;
		/// sessionlistChanging makes sessionList_CheckedChanged return at once while check states
		/// are being copied.
		/// </summary>
		private bool initializing, sessionlistChanging;
		/// <summary>
		/// Set while this control changes Minimized itself, so menuGroupBox_Collapsed and
		/// menuGroupBox_Expanded do nothing in that time.
		/// </summary>
		private bool ignoreExpandEvents = false;
		/// <summary>
		/// Set while one view's selection is copied into the other, so the change that the copy
		/// causes returns early instead of copying back.
		/// </summary>
		private bool ignoreSelectedIndexChange = false;
		public const int CollapsedSize = 46;
		/// <summary>
		/// ExpandedHeight must exceed CollapsedSize by more than this to count as expanded: in
		/// EvaluateExpand, 60 collapses (60-46=14), 62 expands (16), and 61 changes nothing.
		/// </summary>
		private const int Marginal = 15;  // draging sessioncombobox within this value results into ignoring the draging

		/// <summary>
		/// Only SetItemCheck reads this; when it is false, that method changes nothing.
		/// </summary>
		public bool EnableCheckboxes { get; set; } = true;

		public SessionListControl()
		{
			initializing = true;
			InitializeComponent();
			// Height has a private setter, so outside code resizes through Expand(int).
			Height = CollapsedSize;

			//overlay CheckComboBox and SessionListControl
			comboBox1.Location = sessionList1.Location;
			// Because both views share position and size, swapping Visible and z-order is the
			// whole visual switch between collapsed and expanded.
			comboBox1.Size = sessionList1.Size;
			// The setter is run, not just the field, so its visibility settings apply;
			// InitializeComponent left both views hidden.
			EnableResize = true;

			toolTip1.SetToolTip(iconButtonCurrentSession, Resources.GoToCurrentSessionToolTip);
		}

		#region events

		/// <summary>
		/// Raised after the selection has been copied between the views, with the original sender.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Raised after check states are copied; the sender is the SessionListItem that changed.
		/// </summary>
		public event EventHandler CheckedChanged;

		/// <summary>
		/// The three drag events forward the divider's mouse events only while resizing is enabled;
		/// the host does the resizing.
		/// </summary>
		public event EventHandler DragMouseDown;

		public event EventHandler DragMouseUp;

		public event EventHandler DragMouseMove;

		/// <summary>
		/// Collapsed and Expanded are raised with null EventArgs.
		/// </summary>
		public event EventHandler Collapsed;

		public event EventHandler Expanded;

		#endregion events

		#region properties

		private bool enableResize = true;
		private bool enableMultiCheck = true;

		/// <summary>
		/// When false, checking one item unchecks every other item in both views (see
		/// sessionList_CheckedChanged).
		/// </summary>
		public bool EnableMultiCheck
		{
			get => enableMultiCheck;
			set
			{
				enableMultiCheck = value;
				comboBox1.EnableMultiCheck = value;
			}
		}

		/// <summary>
		/// Hides Control.Height so that only this class can set it.
		/// </summary>
		public new int Height
		{ get { return base.Height; } private set { base.Height = value; } }

		public bool EnableResize
		{
			get => enableResize;
			set
			{
				enableResize = value;
				// With resizing off, the combo is the only view shown and the group box cannot
				// toggle.
				pictureBoxDevider.Visible = enableResize;
				comboBox1.Visible = !enableResize;
				sessionList1.Visible = enableResize;
				menuGroupBox.CanToggle = enableResize;
				if (enableResize)
				{ sessionList1.BringToFront(); }
				else
				{ comboBox1.BringToFront(); }
			}
		}

		public int ExpandedHeight
		{
			get => menuGroupBox.ExpandedHeight;
			// Assignments are dropped while resizing is off.
			set { if (enableResize) menuGroupBox.ExpandedHeight = value; }
		}

		/// <summary>
		/// Hides Control.Enabled; it toggles the group box and its children, not this control.
		/// </summary>
		public new bool Enabled
		{
			get => menuGroupBox.Enabled;
			set => menuGroupBox.Enabled = value;
		}

		public int SelectedIndex
		{
			get
			{
				// Reads from whichever view is visible.
				if (sessionList1.Visible) return sessionList1.SelectedIndex;

				return comboBox1.SelectedIndex;
			}
			set
			{
				// Negative and out-of-range values are ignored, so -1 cannot clear the selection
				// here; the range comes from the list's item count.
				if (value < 0 || value > sessionList1.Items.Count - 1) { return;}
				if (value == sessionList1.SelectedIndex && value == comboBox1.SelectedIndex) return;

				sessionList1.SelectedIndex = value;
				comboBox1.SelectedIndex = value;
			}
		}

		#endregion properties

		#region private methods

		private void SessionListControl_Load(object sender, EventArgs e)
		{
			initializing = false;
		}

		private void iconButtonCurrentSession_Click(object sender, EventArgs e)
		{
			if (e != null && e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs)e).Button != MouseButtons.Left) return;

			// Index 0 is treated as the current session.
			SelectedIndex = 0;

			sessionList1.Items[0].Selected = true; //select current session
			// The loop starts at 1 so item 0 stays selected; it unchecks combo items but leaves
			// list items' checks alone.
			for (int i = 1; i < sessionList1.Items.Count; i++) //deselect all items
			{
				sessionList1.Items[i].Selected = false;
				((SessionListItem)comboBox1.Items[i]).Checked = false;
			}
		}


		/// <summary>
		/// The sender must be a SessionListItem, since it is cast; its Tag is used as the item
		/// index in both views.
		/// </summary>
		private void sessionList_CheckedChanged(object sender, EventArgs e)
		{
			if (sessionlistChanging) return;

			// Setting Checked below raises CheckedChanged again; this flag makes those nested
			// calls return.
			sessionlistChanging = true;

			SessionListItem sli = (SessionListItem)sender;
			foreach (SessionListItem item in sessionList1.Items)
			{
				if (System.Convert.ToInt16(item.Tag) == System.Convert.ToInt16(sli.Tag))
				{
					item.Checked = sli.Checked;
					((SessionListItem)comboBox1.Items[System.Convert.ToInt16(item.Tag)]).Checked = sli.Checked;
				}
				else if (!enableMultiCheck)
				{
					item.Checked = false;
					((SessionListItem)comboBox1.Items[System.Convert.ToInt16(item.Tag)]).Checked = false;
				}
			}
			sessionlistChanging = false;

			// Raised after the flag is cleared, so the host sees the final state of both views.
			CheckedChanged?.Invoke(sender, e);
			// Copies the sender's text colour to the list item at the same index.
			sessionList1.Items[System.Convert.ToInt16(sli.Tag)].ForeColor = sli.ForeColor;
		}

		private void sessionList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ignoreSelectedIndexChange) return;

			ignoreSelectedIndexChange = true;
			// A change in the list is copied to the combo; a SessionListItem sender is taken as
			// coming from the combo and copied the other way.
			if (sender.Equals(sessionList1))
			{
				// The button is enabled only when an entry other than index 0 is selected.
				iconButtonCurrentSession.Enabled = sessionList1.SelectedIndex > 0;
				comboBox1.SelectedIndex = sessionList1.SelectedIndex;
			}
			if (sender.GetType() == typeof(SessionListItem))
			{
				iconButtonCurrentSession.Enabled = comboBox1.SelectedIndex > 0;
				sessionList1.SelectedIndex = comboBox1.SelectedIndex;
			}
			ignoreSelectedIndexChange = false;

			// Every selection change unchecks all combo items except index 0; the flag stops
			// sessionList_CheckedChanged from reacting.
			sessionlistChanging = true;
			for (int i = 1; i < sessionList1.Items.Count; i++) //deselect all items
			{
				((SessionListItem)comboBox1.Items[i]).Checked = false;
			}
			sessionlistChanging = false;

			SelectedIndexChanged?.Invoke(sender, e);
		}


		private void pictureBoxDevider_MouseDown(Object sender, MouseEventArgs e)
		{
			if (!enableResize) return;

			DragMouseDown?.Invoke(sender, e);
		}

		private void pictureBoxDevider_MouseUp(Object sender, MouseEventArgs e)
		{
			if (!enableResize) return;

			DragMouseUp?.Invoke(sender, e);
		}

		private void pictureBoxDevider_MouseEnter(Object sender, EventArgs e)
		{
			if (!enableResize) return;

			pictureBoxDevider.Cursor = Cursors.HSplit;
		}

		private void pictureBoxDevider_MouseLeave(Object sender, EventArgs e)
		{
			if (!enableResize) return;

			pictureBoxDevider.Cursor = Cursors.Arrow;
		}

		private void pictureBoxDevider_MouseMove(object sender, MouseEventArgs e)
		{
			if (!enableResize) return;

			// MouseMove passes this control as sender, while MouseDown and MouseUp pass the
			// divider.
			DragMouseMove?.Invoke(this, e);
		}

		private void menuGroupBox_Collapsed(MenuGroupBox sender)
		{
			// Ignored during setup and while this control sets Minimized itself.
			if (initializing || ignoreExpandEvents) return;
			// Below CollapsedSize + Marginal the collapse is ignored.
			if (menuGroupBox.ExpandedHeight < CollapsedSize + Marginal) return;

			// The event is raised before the views swap.
			Collapsed?.Invoke(this, null);
			comboBox1.Visible = true;
			sessionList1.Visible = false;
			comboBox1.BringToFront();
		}

		private void menuGroupBox_Expanded(MenuGroupBox sender)
		{
			if (initializing || ignoreExpandEvents) return;

			Expanded?.Invoke(this, null);
			comboBox1.Visible = false;
			sessionList1.Visible = true;
			sessionList1.BringToFront();
		}

		#endregion private methods

		#region public methods

		public bool GetItemEnable(int index)
		{
			var item = comboBox1.GetItem(index);
			// Reads the list item when the list is visible; the combo lookup still runs first.
			if (sessionList1.Visible) item = sessionList1.Items[index];
			return item.Enable;
		}

		public void DisableUncheckedItems()
		{
			// Loops over the combo's count but reads the list's checks; after SetSessions both
			// hold one item per session.
			for (int i = 0; i < comboBox1.Items.Count; i++)
			{
				if (!sessionList1.Items[i].Checked) SetItemEnable(i, false);
			}
		}

		public void SetItemEnable(int index, bool enable)
		{
			// Only the upper bound is checked; the index must not be negative.
			if (comboBox1.Items.Count - 1 < index) return; // out of range

			comboBox1.GetItem(index).Enable = enable;
			sessionList1.Items[index].Enable = enable;
		}

		public void SetItemCheck(int index, bool check)
		{
			if (comboBox1.Items.Count - 1 < index) return; // out of range
			if (EnableCheckboxes == false) return;

			comboBox1.GetItem(index).Checked = check;
			sessionList1.Items[index].Checked = check;
		}

		public int GetItemCount()
		{
			if (sessionList1.Visible) return sessionList1.Items.Count;
			return comboBox1.Items.Count;
		}

		public List<SessionListItem> GetActiveitems()
		{
			// Checked items come from the list view only.
			return sessionList1.Items.Where(sli => sli.Checked == true).ToList();
		}

		public void Expand(bool expand, int max, bool triggerevents = true, bool force = false)
		{
			// Zero or less collapses, keeping ExpandedHeight. Expanding only shrinks the height:
			// ExpandedHeight 200 with max 120 gives 120, with max 300 it stays 200.
			max = Math.Max(0, max);
			// Zero, and any negative value clamped to zero, forces a collapse.
			if (max == 0) expand = false;

			if (expand) menuGroupBox.ExpandedHeight = Math.Min(menuGroupBox.ExpandedHeight, max);


			// Forcing leaves Minimized equal to !expand, so the block below is skipped and raises
			// no events; only the group box's own Collapsed and Expanded handlers may.
			if (force)
			{
				menuGroupBox.Minimized = !expand;
				if (expand)
				{
					comboBox1.Visible = false;
					sessionList1.Visible = true;
					sessionList1.BringToFront();
				}
				else
				{
					comboBox1.Visible = true;
					sessionList1.Visible = false;
					comboBox1.BringToFront();
				}
			}

			// Runs only when the group box state differs from the request; Minimized is changed
			// under ignoreExpandEvents, so the group box handlers do not swap views here.
			if (expand == menuGroupBox.Minimized)
			{
				ignoreExpandEvents = true;
				menuGroupBox.Minimized = !expand;
				ignoreExpandEvents = false;

				// With triggerevents false the state changes silently.
				if (triggerevents)
				{
					if (Expanded != null && expand) Expanded(this, null);
					if (Collapsed != null && !expand) Collapsed(this, null);
				}
			}
		}

		public void Expand(int value, bool triggerevents = true)
		{
			// Returns early when the height already matches, so EvaluateExpand does not run again.
			if (value == Height) return;

			// A drag to 30 becomes 46, and EvaluateExpand then collapses (46-46=0, below 15).
			value = Math.Max(value, CollapsedSize);

			Height = value;
			menuGroupBox.ExpandedHeight = value;
			EvaluateExpand(triggerevents);
		}

		/// <summary>
		/// At most one branch runs, because they need opposite Minimized states and heights on
		/// opposite sides of the margin.
		/// </summary>
		private void EvaluateExpand(bool triggerevents)
		{
			ignoreExpandEvents = true;
			if (menuGroupBox.ExpandedHeight - CollapsedSize < Marginal && !menuGroupBox.Minimized)
			{
				menuGroupBox.Minimized = true;
				comboBox1.Visible = true;
				sessionList1.Visible = false;
				comboBox1.BringToFront();
				if (triggerevents) Collapsed?.Invoke(this, null);
			}

			if (menuGroupBox.ExpandedHeight - CollapsedSize > Marginal && menuGroupBox.Minimized)
			{
				menuGroupBox.Minimized = false;
				comboBox1.Visible = false;
				sessionList1.Visible = true;
				sessionList1.BringToFront();
				if (triggerevents) Expanded?.Invoke(this, null);
			}
			ignoreExpandEvents = false;
		}

		public void SetSessions(List<string> sessiondates, int sindex = -1)
		{
			int selected = 0;
			// With 5 items holding selection 2 and 4 dates coming in, 2 is kept; otherwise 0 is
			// used; sindex >= 0 overrides both, and an empty list gives -1.
			if (sessiondates.Count == sessionList1.Count - 1) selected = sessionList1.SelectedIndex;  // no  new sessions were added.
			if (sindex >= 0) selected = sindex;
			if (sessiondates.Count == 0) selected = -1; // an empty list has nothing to select

			sessionList1.Clear();
			comboBox1.Items.Clear();

			var items= new SessionListItem[sessiondates.Count];
			for (int i = 0; i < sessiondates.Count; i++)
			{
				// Tag holds the position, which sessionList_CheckedChanged uses to find the
				// matching combo item.
				items[i] = new SessionListItem(sessiondates[i]) { Tag = i };
			}
			// The list builds its own items from the strings; the combo gets the items built here,
			// so the two views hold separate objects.
			sessionList1.AddRange(sessiondates.ToArray());

			comboBox1.Items.AddRange(items);
			// Set under the flag so the handlers neither copy, uncheck items nor raise
			// SelectedIndexChanged.
			ignoreSelectedIndexChange = true;
			sessionList1.SelectedIndex = selected;
			comboBox1.SelectedIndex = selected;
			ignoreSelectedIndexChange = false;

			iconButtonCurrentSession.Enabled = sessionList1.SelectedIndex > 0;
		}
		#endregion public methods
	}
}
