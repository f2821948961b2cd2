namespace SELDAVEX.Common.UI
{
    using System.Windows;

    using SELDAVEX.Common.UI.Contracts;

    /// <summary>
    /// A message window that the caller closes when its work is done.
    /// </summary>
    internal class MessageDialog : IMessageDialog
    {
        private readonly Window window;

        private bool closed;

        internal MessageDialog(Window window)
        {
            this.window = window;
            // A dialog closed with its owner before it was shown must not be shown any more.
            window.Closed += (sender, e) => this.closed = true;
        }

        /// <inheritdoc />
        public void Show()
        {
            // Queued, so a worker that shows the dialog is not blocked while it is open.
            this.window.Dispatcher.BeginInvoke(
                () =>
                {
                    if (!this.closed)
                    {
                        this.window.ShowDialog();
                    }
                });
        }

        /// <inheritdoc />
        public void Close()
        {
            this.window.Dispatcher.Invoke(
                () =>
                {
                    this.closed = true;
                    if (this.window.IsVisible)
                    {
                        this.window.Close();
                    }
                });
        }
    }
}
