namespace ZALNERO.Common.CommonTools.ExceptionTools
{
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Handles exceptions that the calibration programs leave unhandled on the UI dispatcher.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Traces the exception and shows it to the user; the program goes on running.
        /// </summary>
        public static void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Trace.WriteLine(e.Exception.ToString());
            MessageBox.Show(e.Exception.Message, e.Exception.GetType().Name, MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
    }
}
