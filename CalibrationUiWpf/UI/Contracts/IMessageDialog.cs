namespace SELDAVEX.Common.UI.Contracts
{
    /// <summary>
    /// A message window that stays open while work runs (e.g. "Saving calibration, please wait").
    /// </summary>
    public interface IMessageDialog
    {
        /// <summary>
        /// Shows the dialog and returns when it is closed; may be called from any thread.
        /// </summary>
        void Show();

        /// <summary>
        /// Closes the dialog; may be called from any thread, also before Show.
        /// </summary>
        void Close();
    }
}
