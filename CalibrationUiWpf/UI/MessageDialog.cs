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
            // Modal: the caller goes on when the work closed the dialog; a worker's message boxes show on top of it.
            this.window.Dispatcher.Invoke(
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
