using System.Drawing;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's button.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        /// <summary>
        /// The colour of the image that is drawn transparent; empty for none.
        /// </summary>
        public Color ImageTransparentColor { get; set; } = Color.Empty;
    }
}
