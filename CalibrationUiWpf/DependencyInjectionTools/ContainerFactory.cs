namespace Seldavex.Common.DependencyInjectionTools
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    using Unity;
    using Unity.Lifetime;

    /// <summary>
    /// Creates the Unity container of a calibration program.
    /// </summary>
    public static class ContainerFactory
    {
        /// <summary>
        /// Creates a container in which the public classes of the program and of this library are single instances,
        /// so the window, the view models and the groups share one menu model and one page of each kind.
        /// </summary>
        /// <param name="singleViews">Whether views (framework elements) are single instances.</param>
        /// <param name="singleModels">Whether all other classes (models, view models, groups) are single instances.</param>
        public static IUnityContainer CreateContainer(bool singleViews, bool singleModels)
        {
            IUnityContainer container = new UnityContainer();
            var assemblies = new[] { Assembly.GetEntryAssembly(), typeof(ContainerFactory).Assembly };
            foreach (Type type in assemblies.Where(assembly => assembly != null).SelectMany(assembly => assembly.GetTypes()))
            {
                if (!type.IsClass || type.IsAbstract || !type.IsPublic || type.IsGenericTypeDefinition || typeof(Application).IsAssignableFrom(type))
                {
                    continue;
                }

                if (typeof(FrameworkElement).IsAssignableFrom(type) ? singleViews : singleModels)
                {
                    container.RegisterType(type, new ContainerControlledLifetimeManager());
                }
            }

            return container;
        }
    }
}
