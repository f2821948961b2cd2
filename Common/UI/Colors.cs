using System.Drawing;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The colours of the suite's controls.
    /// </summary>
    public static class Colors
    {
        public static Color GreenMedium { get; } = Color.FromArgb(122, 175, 65);

        public static Color GreenDark { get; } = Color.FromArgb(56, 96, 30);
    }
}
