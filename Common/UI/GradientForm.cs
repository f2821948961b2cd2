/*
 * Paints the background of every form derived from it as a vertical gradient, white at the top to
 * the system control colour at the bottom, over the whole client area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's dialog form: paints its background as a top-to-bottom gradient.
    /// </summary>
    public class GradientForm : Form
    {
        public GradientForm()
        {
            // ResizeRedraw repaints the whole form on each resize so the gradient stretches to the
            // new height; double buffering stops it flickering.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A gradient brush can't be built over a zero-size rectangle, which a minimised form
            // can have.
            if (this.ClientRectangle.Width == 0 || this.ClientRectangle.Height == 0)
            {
                return;
            }

            using (var brush = new LinearGradientBrush(this.ClientRectangle, Color.White, SystemColors.Control, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }
    }
}
