/*
 * Starts the WPF application by building a Unity container, registering EclipseHardwareModel as
 * the HardwareModel implementation and showing a MainView that is resolved with overrides built
 * from the command-line arguments. Unhandled dispatcher exceptions are routed to a shared handler
 * from construction onward.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Seldavex.Common.CalibrationUiWpf.Extentions;
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Common.DependencyInjectionTools.Extentions;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.Models;
using Seldavex.EclipsePlatform.CalibrationEclipseOae.Views;
using ZALNERO.Common.CommonTools.ExceptionTools;
using ZALNERO.Common.CommonWpfTools.Extentions;
using Unity;
using Unity.Resolution;

namespace Seldavex.EclipsePlatform.CalibrationEclipseOae
{
    public partial class App
    {
        public App()
        {
            // Subscribing in the constructor, before OnStartup runs, means UI-thread exceptions
            // raised during startup also reach the handler.
            DispatcherUnhandledException += ExceptionHelper.OnUnhandledException;
        }

        /// <inheritdoc />
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            IUnityContainer container = ContainerFactory.CreateContainer(true, true);
            // The registration has to come before CreateMainView so that anything resolved for the
            // main view that needs a HardwareModel receives the Eclipse implementation.
            container.RegisterSingleType<HardwareModel, EclipseHardwareModel>();
            this.ShowMainWindow(container.CreateMainView<MainView>(GetOverrides(e.Args)));
        }

        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Local", Justification = "Bug")]
        private static IEnumerable<ResolverOverride> GetOverrides(IEnumerable<string> args)
        {
            bool serviceMode = args.IsServiceMode();
            // nameof yields the string "serviceMode", so this override binds to a constructor
            // parameter with exactly that name.
            yield return new ParameterOverride(nameof(serviceMode), serviceMode);
            // Passes an array holding only MainControl as the allowDisconnected parameter.
            yield return new ParameterOverride("allowDisconnected", new[] {typeof(MainControl)});
        }
    }
}
