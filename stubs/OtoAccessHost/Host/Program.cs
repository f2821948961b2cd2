// Stand-in for the OtoAccess patient-database host, cut down to one example: it loads a plug-in assembly the way the
// host does, lists the module loaders it finds there and starts each module through its loader's wrapper.
using System;
using System.Linq;
using System.Reflection;
using ZALNERO.Common.MIA.Shell;
using ZALNERO.Common.OtoAccessModuleProxyNext.Mint2Adapter;

namespace OtoAccessExampleHost
{
    static class Program
    {
        /// <summary>
        /// Arguments: the plug-in dll, then the arguments each module is started with.
        /// Returns 0 if a module was started.
        /// </summary>
        static int Main(string[] args)
        {
            Assembly plugin = Assembly.LoadFrom(args[0]);
            int started = 0;
            foreach (Type type in plugin.GetExportedTypes())
            {
                var info = (ModuleTypeAttribute)Attribute.GetCustomAttribute(type, typeof(ModuleTypeAttribute));
                if (info == null)
                    continue;
                Console.WriteLine("Module {0}: {1} by {2}, version {3}", type.FullName, info.Product, info.Manufacturer, info.Version);
                var loader = (ModuleAdapter)Activator.CreateInstance(type);
                if (loader.Module == null)
                    continue;
                var process = loader.Module.Start(string.Join(" ", args.Skip(1)));
                Console.WriteLine("Started {0} as process {1}", loader.Module.ExePath, process.Id);
                started++;
            }
            return started > 0 ? 0 : 1;
        }
    }
}
