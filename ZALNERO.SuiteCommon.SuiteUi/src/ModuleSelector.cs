/*
 * Draws a vertical strip of rounded tabs, one per visible module, and switches the suite's active
 * module when a tab is clicked. The tab list is the configuration's available modules filtered by
 * each module setting's IsVisible flag, rebuilt at construction, on module setting changes and
 * when unsaved suite settings clear. Mouse down only records the pressed row for highlighting;
 * mouse up clears it and calls ChangeModule for the row under the pointer. Painting and hit
 * testing share a fixed 53-pixel row pitch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZALNERO.Common.UI;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.SuiteCommon.SuiteUi
{
    /// <summary>
    /// Module selection component.
    /// </summary>
    public partial class ModuleSelector : UserControl
    {
        private readonly ISuiteLogic suiteLogic;

        private List<ModuleId> moduleIds;

        private readonly Font font = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Row index currently pressed, drawn in orange; -1 means no tab is pressed.
        /// </summary>
        private int clickedIndex = -1;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleSelector"/> class.
        /// </summary>
        /// <param name="suiteLogic">ISuiteLogic to use.</param>
        public ModuleSelector(ISuiteLogic suiteLogic)
        {
            this.suiteLogic = suiteLogic;
            this.InitializeComponent();

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // WinForms accepts a transparent BackColor only once SupportsTransparentBackColor is
            // set, so this style must come before the next line.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.BackColor = Color.Transparent;

            this.ModuleIds = suiteLogic.Configuration.AvailableModuleIds.Where(n => suiteLogic.SuiteSetting.GetModuleSetting(n).IsVisible).ToList();
            suiteLogic.SuiteSetting.PropertyChanged += this.SuiteSettingOnPropertyChanged;
            // Handlers go on every available module, not only visible ones, so a hidden module
            // that becomes visible is added back.
            foreach (ModuleId moduleId in suiteLogic.Configuration.AvailableModuleIds)
            {
                suiteLogic.SuiteSetting.GetModuleSetting(moduleId).PropertyChanged += this.ModuleSettingChanged;
            }
        }

        private void SuiteSettingOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(suiteLogic.SuiteSetting.HasUnsavedSettings):
                    // Rebuilds only when the flag turns false; while unsaved changes remain, the
                    // tabs keep their current list.
                    if (!this.suiteLogic.SuiteSetting.HasUnsavedSettings)
                    {
                        this.ModuleIds = this.suiteLogic.Configuration.AvailableModuleIds.Where(n => this.suiteLogic.SuiteSetting.GetModuleSetting(n).IsVisible).ToList();
                        this.Invalidate();
                    }

                    break;
            }
        }

        #region Event overrides

        /// <summary>
        /// Module select event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Row from the 53-pixel tab pitch: Y = 110 gives 110 / 53 = 2, the third tab. There is
            // no range check here, since an index outside the list matches no tab when painting.
            int row = e.Y / 53;

            this.clickedIndex = row;
            this.Invalidate();

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Module select event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.clickedIndex = -1;
            
            int row = e.Y / 53;

            // A release outside the tab rows changes no module but still clears the pressed
            // highlight.
            if (row >= 0 && row < ModuleIds.Count)
            {
                this.suiteLogic.ChangeModule(ModuleIds[row]);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Paint control
        /// </summary>
        /// <param name="e">Paint event arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Point point = new Point(5, 0);
            // Origin moved 4 pixels left of the right edge and rotated 90 degrees, so rotated x
            // runs down the control and each 48 by 12 tab lies along the right edge; the first
            // tab's rotated x of 5 is screen Y 5.
            g.TranslateTransform(this.Width - 4, 0);
            g.RotateTransform(90);

            int index = 0;
            
            foreach (ModuleId moduleId in this.ModuleIds)
            {
                Rectangle rect = new Rectangle(point, new Size(48, 12));

                Color color;
                Brush brush;
                // The active module gets a white fill and black text; with no selected module
                // every tab uses the green colours.
                if (this.suiteLogic.SelectedModule != null && moduleId == this.suiteLogic.SelectedModule.ModuleId)
                {
                    brush = new SolidBrush(Color.White);
                    color = Color.Black;
                }
                else
                {
                    brush = new SolidBrush(Colors.GreenMedium);
                    color = Colors.GreenDark;
                }

                // The pressed highlight overrides the selected or normal colours, so the first
                // brush is disposed before it is replaced.
                if (index == this.clickedIndex)
                {
                    brush.Dispose();
                    brush = new SolidBrush(Color.Orange);
                    color = Color.White;
                }
                   
                using (GraphicsPath path = Shapes.GetRectanglePath(rect, Corners.BottomLeft | Corners.BottomRight, 5))
                {
                    g.FillPath(brush, path);
                    brush.Dispose();
                }

                rect.Offset(0, -2);
                Shapes.DrawText(g, rect, moduleId.ToString(), this.font, HorizontalAlignment.Center, color, true, true);

                // Advances 53 along rotated x (48 tab plus 5 gap), matching e.Y / 53 in the mouse
                // handlers: the third tab starts at 5 + 106 = 111.
                point.Offset(53, 0);
                index++;
            }
        }

        #endregion
        
        #region Private properties

        private List<ModuleId> ModuleIds
        {
            get
            {
                return this.moduleIds;
            }

            set
            {
                // Every list replacement triggers a repaint, so callers need not invalidate.
                this.moduleIds = value;
                this.Invalidate();
            }
        }

        #endregion

        #region Private methods

        private void ModuleSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both IsVisible and IsEnabled changes rebuild the list, but the filter only looks at
            // IsVisible.
            if (e.PropertyName == "IsVisible")
            {
                this.ModuleIds = this.suiteLogic.Configuration.AvailableModuleIds.Where(n => this.suiteLogic.SuiteSetting.GetModuleSetting(n).IsVisible).ToList();
            }
         
            if (e.PropertyName == "IsEnabled")
            {
                this.ModuleIds = this.suiteLogic.Configuration.AvailableModuleIds.Where(n => this.suiteLogic.SuiteSetting.GetModuleSetting(n).IsVisible).ToList();              
            }
        }

        #endregion
    }
}
