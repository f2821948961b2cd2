/*
 * Draws a control that shows nothing but its image, centred in its bounds, over a transparent
 * background, and greys the image while disabled. Setting Image or changing Enabled invalidates
 * the control, so the next paint shows the change.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// A flat button that shows only its image, greyed while disabled.
    /// </summary>
    public class IconButton : Control
    {
        private Image image;

        public IconButton()
        {
            // UserPaint routes all drawing through OnPaint; SupportsTransparentBackColor must be
            // set first, or assigning Color.Transparent on the next line throws.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;
        }

        public HotkeyPrefix Hotkey { get; set; }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Invalidate(); }
        }

        /// <summary>
        /// The colour of the image that is drawn transparent; empty for none.
        /// </summary>
        public Color ImageTransparentColor { get; set; } = Color.Empty;

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.image == null)
            {
                return;
            }

            // Integer division centres the image: a 40x30 control with a 16x16 image draws at (12,
            // 7); an image larger than the control gets a negative offset and is cropped evenly.
            var location = new Point((this.Width - this.image.Width) / 2, (this.Height - this.image.Height) / 2);
            if (this.Enabled)
            {
                e.Graphics.DrawImage(this.image, location);
            }
            else
            {
                // The system helper blends the image toward BackColor to draw it greyed.
                ControlPaint.DrawImageDisabled(e.Graphics, this.image, location.X, location.Y, this.BackColor);
            }
        }
    }
}
