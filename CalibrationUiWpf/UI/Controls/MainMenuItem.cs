namespace SELDAVEX.Common.UI.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// An item of the calibration programs' main menu; its Tag holds the group or the calibration control it stands for.
    /// </summary>
    public class MainMenuItem : MenuItem
    {
    }
}
