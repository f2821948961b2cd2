namespace Seldavex.Common.DependencyInjectionTools.Extentions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Unity;
    using Unity.Lifetime;
    using Unity.Resolution;

    /// <summary>
    /// Extensions for the Unity container of the calibration programs.
    /// </summary>
    public static class UnityContainerExtentions
    {
        /// <summary>
        /// Maps <typeparamref name="TFrom"/> to one shared instance of <typeparamref name="TTo"/>.
        /// </summary>
        public static IUnityContainer RegisterSingleType<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            return container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Creates the main window with all it depends on; the overrides fill constructor parameters by name.
        /// </summary>
        public static T CreateMainView<T>(this IUnityContainer container, IEnumerable<ResolverOverride> overrides) where T : Window
        {
            return container.Resolve<T>(overrides.ToArray());
        }
    }
}
