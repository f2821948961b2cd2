/*
 * Sets the main view model's static service-mode flag from the command-line arguments and routes
 * unhandled dispatcher exceptions to a shared handler.
 */
using Seldavex.Common.CalibrationUiWpf.Extentions;
using Seldavex.TitanPlatform.CalibrationLyra.ViewModels;
using ZALNERO.Common.CommonTools.ExceptionTools;

namespace Seldavex.TitanPlatform.CalibrationLyra
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App 
    {
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            // Assigned before base.OnStartup, so the flag is already set when the Startup event is
            // raised.
            MainViewModel.ServiceMode = e.Args.IsServiceMode();

            base.OnStartup(e);
        }

        public App()
        {
            DispatcherUnhandledException += ExceptionHelper.OnUnhandledException;
        }
    }
}
