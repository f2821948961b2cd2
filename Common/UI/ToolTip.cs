using System.Drawing;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's tool tip; when owner-drawn it paints its own background (the system colour
    /// where <see cref="BackColor"/> is transparent), border and text.
    /// </summary>
    public class ToolTip : System.Windows.Forms.ToolTip
    {
        public ToolTip()
        {
            this.Draw += (sender, e) =>
            {
                using (var brush = new SolidBrush(this.BackColor.A == 0 ? SystemColors.Info : this.BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }

                e.DrawBorder();
                e.DrawText();
            };
        }

        /// <summary>
        /// The background the tool tip paints itself with; the tip window can't be transparent.
        /// </summary>
        public new Color BackColor { get; set; } = SystemColors.Info;
    }
}
