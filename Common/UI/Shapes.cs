using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// Drawing helpers for the suite's owner-drawn controls.
    /// </summary>
    public static class Shapes
    {
        /// <summary>
        /// A rectangle outline whose given corners are rounded with the radius.
        /// </summary>
        public static GraphicsPath GetRectanglePath(Rectangle rect, Corners corners, int radius)
        {
            int d = radius * 2;
            var path = new GraphicsPath();
            path.AddLine(rect.Left, rect.Top, rect.Right, rect.Top);
            if ((corners & Corners.BottomRight) != 0)
            {
                path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            }
            else
            {
                path.AddLine(rect.Right, rect.Top, rect.Right, rect.Bottom);
            }

            if ((corners & Corners.BottomLeft) != 0)
            {
                path.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
            }
            else
            {
                path.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
            }

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Draws text in the rectangle with the horizontal alignment, optionally centred
        /// vertically and kept on one line.
        /// </summary>
        public static void DrawText(Graphics g, Rectangle rect, string text, Font font, HorizontalAlignment alignment, Color color, bool centerVertically, bool noWrap)
        {
            using (var format = new StringFormat())
            using (var brush = new SolidBrush(color))
            {
                format.Alignment = alignment == HorizontalAlignment.Center ? StringAlignment.Center : alignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
                format.LineAlignment = centerVertically ? StringAlignment.Center : StringAlignment.Near;
                if (noWrap)
                {
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                }

                g.DrawString(text, font, brush, rect, format);
            }
        }
    }
}
