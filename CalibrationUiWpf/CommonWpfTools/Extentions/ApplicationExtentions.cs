namespace ZALNERO.Common.CommonWpfTools.Extentions
{
    using System.Windows;

    /// <summary>
    /// Extensions for the WPF application.
    /// </summary>
    public static class ApplicationExtentions
    {
        /// <summary>
        /// Makes the window the application's main window and shows it.
        /// </summary>
        public static void ShowMainWindow(this Application application, Window window)
        {
            application.MainWindow = window;
            window.Show();
        }
    }
}
