/*
 * Lets the user split protocols into an ordered shown list and a hidden list grouped by region,
 * then writes both back to an IProtocolSettingsHolder when OK is clicked. The constructor copies
 * the holder's per-region name-to-flag lists into totalProtocolList and seeds ShownProtocolList.
 * After that, ShownProtocolList is the one list the handlers edit, and UpdateListViews redraws the
 * views from it. The shown view's item order is kept the same as ShownProtocolList, and the up and
 * down handlers rely on that when they swap by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZALNERO.Common.GeneralSuiteAndModuleInterface;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Exstensions;
using ZALNERO.SuiteCommon.SuiteResources.Properties;

namespace ZALNERO.SuiteCommon.SuiteUi
{
  public class ShowHideProtocolsDialog : GradientForm
  {
    /// <summary>
    /// Display names for the region groups. InitDictionary fills it once, and it is read whenever a
    /// group header is built, so a region key missing here makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<RegionCode, string> regionNames = new Dictionary<RegionCode, string>(11);

    /// <summary>
    /// For Edit
    /// </summary>
    private readonly SortedList<RegionCode, SortedList<string, bool>> totalProtocolList = new SortedList<RegionCode, SortedList<string, bool>>();
    private readonly IProtocolSettingsHolder protocolSettingsHolder;

    /// <summary>
    /// Runs designer setup, then fills regionNames, then sets the localized captions. The public
    /// constructor chains here, so the region lookups in its loop find a filled dictionary.
    /// </summary>
    private ShowHideProtocolsDialog()
    {
      InitializeComponent();
      InitDictionary();
      Text = Resources.ShowHideProtocolsDialogHeader;

      buttonHide.Text = Resources.ButtonHide;
      buttonShow.Text = Resources.ButtonShow;
      groupBoxHiddenProtocols.Text = Resources.GroupboxHeaderHiddenProtocols;
      groupBoxShownProtocols.Text = Resources.GroupBoxHeaderShownProtocols;
      cancelButton.Text = ZALNERO.Common.UI.Properties.Resources.Cancel;
      okButton.Text = ZALNERO.Common.UI.Properties.Resources.Ok;
    }

    /// <summary>
    /// Because this override is sealed, the Text assignment in the constructor cannot dispatch to
    /// an override in a derived class.
    /// </summary>
    public sealed override string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    /// <summary>
    /// Empty after construction; it is filled only when UpdateListViews rebuilds the hidden view or
    /// when OK is clicked.
    /// </summary>
    public List<string> HiddenProtocolList { get; } = new List<string>();

    /// <summary>
    /// The up, down, show and hide handlers edit this list in place and then redraw, so after
    /// Cancel it still holds those edits even though the holder is never updated.
    /// </summary>
    public List<string> ShownProtocolList { get; } = new List<string>();

    public ShowHideProtocolsDialog(IProtocolSettingsHolder protocolSettingsHolder) : this()
    {
      this.protocolSettingsHolder = protocolSettingsHolder;

      // Each region maps to a sorted name-to-flag list where false means hidden; shownProtocolList
      // starts as the holder's names and is corrected against those flags below.
      var protocolsGrouped = protocolSettingsHolder.GetGroupedProtocolList();
      var shownProtocolList = protocolSettingsHolder.GetNamesOfProtocols();

      foreach (var item in protocolsGrouped)
      {
        // The group is created for every region but is attached to the view only when the region
        // has protocols.
        ListViewGroup listViewGroup = new ListViewGroup(regionNames[item.Key]);
        // Every region is kept, even empty ones, because UpdateListViews later rebuilds the hidden
        // view from this copy and not from the holder.
        totalProtocolList.Add(item.Key, item.Value);
        if (item.Value.Count > 0)
        {
          listViewHiddenProtocols.Groups.Add(listViewGroup);

          foreach (KeyValuePair<string, bool> pair in item.Value)
          {
            ListViewItem listViewItem = new ListViewItem(pair.Key, listViewGroup);

            // A false flag overrides the names list. For example, names [A,B] with flags A false
            // and C true give shown [B,C] and hidden A, since a true flag appends a missing name
            // at the end.
            if (!pair.Value)
            {
              listViewHiddenProtocols.Items.Add(listViewItem);
              if (shownProtocolList.Contains(pair.Key))
                shownProtocolList.Remove(pair.Key);
            }
            else
            {
              if (!shownProtocolList.Contains(pair.Key))
              {
                shownProtocolList.Add(pair.Key);
              }
            }
          }
        }
      }
      // Fills the shown view and ShownProtocolList in the same order, which sets up the index
      // match that the reorder handlers need.
      foreach (string protocolName in shownProtocolList)
      {
        ListViewItem listViewItem = new ListViewItem(protocolName);
        listViewShownProtocols.Items.Add(listViewItem);
        ShownProtocolList.Add(protocolName);
      }
    }

    /// <summary>
    /// Maps each of the twelve listed region values to its AsString text; Add throws if a value is
    /// listed twice.
    /// </summary>
    private void InitDictionary()
    {
      regionNames.Add( RegionCode.Africa, RegionCode.Africa.AsString() );
      regionNames.Add( RegionCode.Asia, RegionCode.Asia.AsString() );
      regionNames.Add( RegionCode.Australasia, RegionCode.Australasia.AsString() );
      regionNames.Add( RegionCode.Europe, RegionCode.Europe.AsString() );
      regionNames.Add( RegionCode.MiddleEast, RegionCode.MiddleEast.AsString() );
      regionNames.Add( RegionCode.NorthAmerica, RegionCode.NorthAmerica.AsString() );
      regionNames.Add( RegionCode.SouthAmerica, RegionCode.SouthAmerica.AsString() );
      regionNames.Add( RegionCode.Unknown, RegionCode.Unknown.AsString());
      regionNames.Add( RegionCode.Global, RegionCode.Global.AsString() );
      regionNames.Add( RegionCode.EMEA, RegionCode.EMEA.AsString() );
      regionNames.Add( RegionCode.Default, RegionCode.Default.AsString());
      regionNames.Add( RegionCode.AsiaPacific, RegionCode.AsiaPacific.AsString() );
    }

    /// <summary>
    /// Rereads both views so the saved lists match exactly what is displayed, then sends hidden
    /// before shown to the holder.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
      HiddenProtocolList.Clear();
      ShownProtocolList.Clear();
      foreach (ListViewItem listViewItem in listViewHiddenProtocols.Items)
        HiddenProtocolList.Add(listViewItem.Text);
      foreach (ListViewItem listViewItem in listViewShownProtocols.Items)
        ShownProtocolList.Add(listViewItem.Text);

      protocolSettingsHolder.UpdateHiddenProtocolList(HiddenProtocolList);
      protocolSettingsHolder.UpdateShownProtocolList(ShownProtocolList);
    }

    private void buttonUp_Click(object sender, EventArgs e)
    {
      // Ignores clicks from any mouse button other than left, while keyboard activation and null
      // arguments pass. The check is on the exact type, so a subclass of MouseEventArgs is not
      // filtered.
      if (e != null)
      {
        if (e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs)e).Button != MouseButtons.Left)
          return;
      }
      if (listViewShownProtocols.SelectedIndices.Count == 0)
        return;
      // Nothing moves if the first selected index is already the top row.
      if (listViewShownProtocols.SelectedIndices[0] == 0)
        return;
      // The indices are copied because UpdateListViews clears the items, and that also clears the
      // selection.
      List<int> selectedIndices = new List<int>();
      foreach (int selectedIndex in listViewShownProtocols.SelectedIndices)
        selectedIndices.Add(selectedIndex);
      // Swapping in ascending order moves a selected block up as one. With [A,B,C,D] and rows 2
      // and 3 selected, row 2 gives [A,C,B,D], then row 3 gives [A,C,D,B], and rows 1 and 2 are
      // reselected.
      foreach (int index in selectedIndices)
      {
        string protocolName = ShownProtocolList[index];
        ShownProtocolList[index] = ShownProtocolList[index - 1];
        ShownProtocolList[index - 1] = protocolName;
      }
      // Passing false leaves the hidden view as it is, since reordering does not change which
      // names are shown.
      UpdateListViews(false);
      listViewShownProtocols.SelectedIndices.Clear();
      foreach (int index in selectedIndices)
        listViewShownProtocols.SelectedIndices.Add(index - 1);
    }

    private void buttonDown_Click(object sender, EventArgs e)
    {
      if (e != null)
      {
        if (e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs)e).Button != MouseButtons.Left)
          return;
      }
      if (listViewShownProtocols.SelectedIndices.Count == 0)
        return;
      // Nothing moves if the last selected index is the bottom row.
      if (listViewShownProtocols.SelectedIndices[listViewShownProtocols.SelectedIndices.Count - 1] == listViewShownProtocols.Items.Count - 1)
        return;
      List<int> selectedIndices = new List<int>();
      foreach (int selectedIndex in listViewShownProtocols.SelectedIndices)
        selectedIndices.Add(selectedIndex);
      // Reversed so the lowest row swaps first. [A,B,C,D] with rows 1 and 2 selected becomes
      // [A,B,D,C], then [A,D,B,C], and rows 3 and 2 are reselected.
      selectedIndices.Reverse();
      foreach (int index in selectedIndices)
      {
        string protocolName = ShownProtocolList[index];
        ShownProtocolList[index] = ShownProtocolList[index + 1];
        ShownProtocolList[index + 1] = protocolName;
      }
      UpdateListViews(false);
      listViewShownProtocols.SelectedIndices.Clear();
      foreach (int index in selectedIndices)
        listViewShownProtocols.SelectedIndices.Add(index + 1);
    }

    private void buttonShow_Click(object sender, EventArgs e)
    {
      if (e != null)
      {
        if (e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs)e).Button != MouseButtons.Left)
          return;
      }
      if (listViewHiddenProtocols.SelectedIndices.Count == 0)
        return;
      // Selected hidden names are appended to the end of the shown order, skipping any already
      // there, and the hidden view is then rebuilt without them.
      foreach (ListViewItem listViewItem in listViewHiddenProtocols.SelectedItems)
      {
        if (!ShownProtocolList.Contains(listViewItem.Text))
          ShownProtocolList.Add(listViewItem.Text);
      }
      UpdateListViews(true);
    }

    private void buttonHide_Click(object sender, EventArgs e)
    {
      if (e != null)
      {
        if (e.GetType() == typeof(MouseEventArgs) && ((MouseEventArgs)e).Button != MouseButtons.Left)
          return;
      }
      if (listViewShownProtocols.SelectedIndices.Count == 0)
        return;
      // A removed name goes back to the hidden view on the rebuild only if it is in
      // totalProtocolList; a name that came only from the holder's names list appears in neither
      // view afterwards.
      foreach (ListViewItem listViewItem in listViewShownProtocols.SelectedItems)
      {
        if (ShownProtocolList.Contains(listViewItem.Text))
          ShownProtocolList.Remove(listViewItem.Text);
      }
      UpdateListViews(true);
    }

    /// <summary>
    /// With updateHiddenProtocols true, the hidden view and HiddenProtocolList become every name in
    /// totalProtocolList that is not in ShownProtocolList, grouped by region. The stored flags are
    /// not consulted here, only membership in ShownProtocolList.
    /// </summary>
    private void UpdateListViews(bool updateHiddenProtocols)
    {
      if (updateHiddenProtocols)
      {
        HiddenProtocolList.Clear();
        listViewHiddenProtocols.Items.Clear();
        listViewHiddenProtocols.Groups.Clear();
        foreach (KeyValuePair<RegionCode, SortedList<string, bool>> keyValuePair in totalProtocolList)
        {
          ListViewGroup listViewGroup = new ListViewGroup(regionNames[keyValuePair.Key]);
          // A region's group is added whenever it has protocols, even if every one of them is
          // currently shown.
          if (keyValuePair.Value.Count > 0)
          {
            listViewHiddenProtocols.Groups.Add(listViewGroup);
            foreach (KeyValuePair<string, bool> pair in keyValuePair.Value)
            {
              ListViewItem listViewItem = new ListViewItem(pair.Key, listViewGroup);
              if (!ShownProtocolList.Contains(pair.Key))
              {
                listViewHiddenProtocols.Items.Add(listViewItem);
                HiddenProtocolList.Add(pair.Key);
              }
            }
          }
        }
      }
      listViewShownProtocols.Items.Clear();
      listViewShownProtocols.Groups.Clear();
      foreach (string protocolName in ShownProtocolList)
      {
        ListViewItem listViewItem = new ListViewItem(protocolName);
        listViewShownProtocols.Items.Add(listViewItem);
      }
    }

    /// <summary>
    /// Passing the MouseEventArgs on means only a left double-click shows the selected items.
    /// </summary>
    private void listViewHiddenProtocols_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      buttonShow_Click(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Enter and Escape map to OK and Cancel through AcceptButton and CancelButton. The shown list
    /// has grouping switched off, while the hidden list keeps its region groups.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowHideProtocolsDialog));
      listViewHiddenProtocols = new System.Windows.Forms.ListView();
      columnHeader1 = new System.Windows.Forms.ColumnHeader();
      cancelButton = new ZALNERO.Common.UI.Button();
      okButton = new ZALNERO.Common.UI.Button();
      listViewShownProtocols = new System.Windows.Forms.ListView();
      columnHeader2 = new System.Windows.Forms.ColumnHeader();
      buttonHide = new ZALNERO.Common.UI.Button();
      buttonShow = new ZALNERO.Common.UI.Button();
      groupBoxHiddenProtocols = new ZALNERO.Common.UI.GroupBox();
      groupBoxShownProtocols = new ZALNERO.Common.UI.GroupBox();
      buttonDown = new ZALNERO.Common.UI.Button();
      buttonUp = new ZALNERO.Common.UI.Button();
      groupBoxHiddenProtocols.SuspendLayout();
      groupBoxShownProtocols.SuspendLayout();
      SuspendLayout();
      //
      // listViewHiddenProtocols
      //
      listViewHiddenProtocols.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
      listViewHiddenProtocols.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      listViewHiddenProtocols.HideSelection = false;
      resources.ApplyResources(listViewHiddenProtocols, "listViewHiddenProtocols");
      listViewHiddenProtocols.Name = "listViewHiddenProtocols";
      listViewHiddenProtocols.UseCompatibleStateImageBehavior = false;
      listViewHiddenProtocols.View = System.Windows.Forms.View.Details;
      listViewHiddenProtocols.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(listViewHiddenProtocols_MouseDoubleClick);
      //
      // columnHeader1
      //
      resources.ApplyResources(columnHeader1, "columnHeader1");
      //
      // cancelButton
      //
      cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      cancelButton.ImageTransparentColor = System.Drawing.Color.Empty;
      resources.ApplyResources(cancelButton, "cancelButton");
      cancelButton.Name = "cancelButton";
      //
      // okButton
      //
      okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      okButton.ImageTransparentColor = System.Drawing.Color.Empty;
      resources.ApplyResources(okButton, "okButton");
      okButton.Name = "okButton";
      okButton.Click += new System.EventHandler(okButton_Click);
      //
      // listViewShownProtocols
      //
      listViewShownProtocols.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader2 });
      listViewShownProtocols.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      listViewShownProtocols.HideSelection = false;
      resources.ApplyResources(listViewShownProtocols, "listViewShownProtocols");
      listViewShownProtocols.Name = "listViewShownProtocols";
      listViewShownProtocols.ShowGroups = false;
      listViewShownProtocols.UseCompatibleStateImageBehavior = false;
      listViewShownProtocols.View = System.Windows.Forms.View.Details;
      //
      // columnHeader2
      //
      resources.ApplyResources(columnHeader2, "columnHeader2");
      //
      // buttonHide
      //
      resources.ApplyResources(buttonHide, "buttonHide");
      buttonHide.ImageTransparentColor = System.Drawing.Color.Empty;
      buttonHide.Name = "buttonHide";
      buttonHide.Click += new System.EventHandler(buttonHide_Click);
      //
      // buttonShow
      //
      resources.ApplyResources(buttonShow, "buttonShow");
      buttonShow.ImageTransparentColor = System.Drawing.Color.Empty;
      buttonShow.Name = "buttonShow";
      buttonShow.Click += new System.EventHandler(buttonShow_Click);
      //
      // groupBoxHiddenProtocols
      //
      groupBoxHiddenProtocols.CaptionFormat = ZALNERO.Common.UI.Wrap.None;
      groupBoxHiddenProtocols.CaptionTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      groupBoxHiddenProtocols.Controls.Add(listViewHiddenProtocols);
      resources.ApplyResources(groupBoxHiddenProtocols, "groupBoxHiddenProtocols");
      groupBoxHiddenProtocols.MakeRoomForImage = false;
      groupBoxHiddenProtocols.Name = "groupBoxHiddenProtocols";
      groupBoxHiddenProtocols.TabStop = false;
      //
      // groupBoxShownProtocols
      //
      groupBoxShownProtocols.CaptionFormat = ZALNERO.Common.UI.Wrap.None;
      groupBoxShownProtocols.CaptionTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      groupBoxShownProtocols.Controls.Add(buttonDown);
      groupBoxShownProtocols.Controls.Add(buttonUp);
      groupBoxShownProtocols.Controls.Add(listViewShownProtocols);
      resources.ApplyResources(groupBoxShownProtocols, "groupBoxShownProtocols");
      groupBoxShownProtocols.MakeRoomForImage = false;
      groupBoxShownProtocols.Name = "groupBoxShownProtocols";
      groupBoxShownProtocols.TabStop = false;
      //
      // buttonDown
      //
      resources.ApplyResources(buttonDown, "buttonDown");
      buttonDown.ImageTransparentColor = System.Drawing.Color.Empty;
      buttonDown.Name = "buttonDown";
      buttonDown.Click += new System.EventHandler(buttonDown_Click);
      //
      // buttonUp
      //
      resources.ApplyResources(buttonUp, "buttonUp");
      buttonUp.ImageTransparentColor = System.Drawing.Color.Empty;
      buttonUp.Name = "buttonUp";
      buttonUp.Click += new System.EventHandler(buttonUp_Click);
      //
      // ShowHideProtocolsDialog
      //
      AcceptButton = okButton;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton = cancelButton;
      Controls.Add(groupBoxShownProtocols);
      Controls.Add(groupBoxHiddenProtocols);
      Controls.Add(buttonShow);
      Controls.Add(buttonHide);
      Controls.Add(okButton);
      Controls.Add(cancelButton);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ShowHideProtocolsDialog";
      groupBoxHiddenProtocols.ResumeLayout(false);
      groupBoxShownProtocols.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListView listViewHiddenProtocols;
    private ZALNERO.Common.UI.Button cancelButton;
    private ZALNERO.Common.UI.Button okButton;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ListView listViewShownProtocols;
    private ZALNERO.Common.UI.Button buttonHide;
    private ZALNERO.Common.UI.Button buttonShow;
    private ZALNERO.Common.UI.GroupBox groupBoxHiddenProtocols;
    private ZALNERO.Common.UI.GroupBox groupBoxShownProtocols;
    private ZALNERO.Common.UI.Button buttonUp;
    private ZALNERO.Common.UI.Button buttonDown;
    private System.Windows.Forms.ColumnHeader columnHeader2;
  }
}
