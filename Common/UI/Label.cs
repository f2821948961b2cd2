/*
 * Draws the label as usual and, only when PaintType is ColorBorder and BorderWidth is positive,
 * adds a BorderColor rectangle around its edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's label; with <see cref="PaintTypes.ColorBorder"/> and a border width it draws a
    /// border in <see cref="BorderColor"/>.
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
        public enum PaintTypes
        {
            None,
            ColorBorder,
        }

        public Color BorderColor { get; set; }

        public float BorderWidth { get; set; }

        public PaintTypes PaintType { get; set; }

        public ContentAlignment RequiredIndicatorAlign { get; set; }

        public bool SubIndicatorItem01 { get; set; }

        public string SubText { get; set; } = "";

        public Color SubTextColor { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is drawn after the base paint, so it sits over the background and text.
            base.OnPaint(e);
            if (this.PaintType == PaintTypes.ColorBorder && this.BorderWidth > 0)
            {
                using (var pen = new Pen(this.BorderColor, this.BorderWidth))
                {
                    // DrawRectangle covers one pixel more than its size, so a 100x20 label is
                    // outlined from (0, 0) to (99, 19), its last visible pixels; wider pens are
                    // centred on that line and half falls outside.
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }
    }
}
