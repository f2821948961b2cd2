namespace Seldavex.Common.CalibrationUiWpf
{
    /// <summary>
    /// A calibration control that handles the window's keyboard shortcuts.
    /// </summary>
    public interface IShortcutControl
    {
        /// <summary>
        /// Moves to the next (or previous) item of the control.
        /// </summary>
        /// <param name="goForward">true for the next item, false for the previous one.</param>
        void Navigate(bool goForward);

        /// <summary>
        /// Changes the adjusted value by the given number of steps.
        /// </summary>
        /// <param name="step">+1/-1 for Right/Left, +10/-10 for Up/Down.</param>
        void AdjustChange(int step);
    }
}
