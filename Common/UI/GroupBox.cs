using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's group box with caption settings.
    /// </summary>
    public class GroupBox : System.Windows.Forms.GroupBox
    {
        public Wrap CaptionFormat { get; set; }

        public HorizontalAlignment CaptionTextAlign { get; set; }

        public bool MakeRoomForImage { get; set; }
    }
}
