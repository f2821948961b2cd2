namespace Seldavex.Common.CalibrationUiWpf
{
    using System.Windows;

    using SELDAVEX.Common.UI;
    using SELDAVEX.Common.UI.Contracts;

    /// <summary>
    /// Shows the calibration programs' message boxes through the main window's dialog manager; callable from any thread.
    /// </summary>
    public static class MessageBoxMaster
    {
        private static DialogManager dialogManager;

        /// <summary>
        /// Gets or sets the dialog manager of the main window; without one the boxes have no owner.
        /// </summary>
        public static DialogManager DialogManager
        {
            get { return dialogManager ?? (dialogManager = DialogManager.Instance(null)); }
            set { dialogManager = value; }
        }

        /// <summary>
        /// Creates a message window that stays open until it is closed.
        /// </summary>
        public static IMessageDialog CreateMessageDialog(string message, string caption, Window owner, MessageBoxImage image)
        {
            return DialogManager.CreateMessageDialog(message, caption, owner, image);
        }

        /// <summary>
        /// Shows a message box with an OK button.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption)
        {
            return Show(message, caption, MessageBoxButton.OK);
        }

        /// <summary>
        /// Shows a message box with the given buttons.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            return Show(message, caption, button, MessageBoxImage.None);
        }

        /// <summary>
        /// Shows a message box with the given buttons and image.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return DialogManager.Show(message, caption, button, image);
        }

        /// <summary>
        /// Shows the content in a dialog with the given buttons.
        /// </summary>
        public static MessageBoxResult ShowCustom(object content, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return DialogManager.ShowCustom(content, caption, button, image);
        }
    }
}
