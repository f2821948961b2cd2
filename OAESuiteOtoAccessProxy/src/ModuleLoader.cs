using ZALNERO.Common.OtoAccessModuleProxyNext;
using ZALNERO.Common.MIA.Shell;
using mImage = System.Drawing.Image;
using System.Security.Permissions;
using System;
using System.IO;
using Microsoft.Win32;
using OAESuiteOtoAccessProxy.Properties;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using ZALNERO.Common.DatabaseExtensions;
using ZALNERO.Common.MIA;

namespace OAESuiteOtoAccessProxy
{
    /// <summary>
    /// Base class for OtoAccess module loaders.
    /// </summary>
    public class ModuleLoaderBase : ZALNERO.Common.OtoAccessModuleProxyNext.Mint2Adapter.ModuleAdapter
    {
        static readonly List<Assembly> KnownAssemlies;
        /// <summary>
        /// The resolve handler is registered once per AppDomain, before any loader instance is
        /// created.
        /// </summary>
        static ModuleLoaderBase()
        {
            KnownAssemlies = new List<Assembly>();
            KnownAssemlies.Add(typeof(ModuleLoader).Assembly);
            KnownAssemlies.Add(typeof(IDatabaseLock).Assembly);
            KnownAssemlies.Add(typeof(IMia).Assembly);
            // Without this handler, loading these assemblies by name from another load context can
            // fail even though they are already loaded here, so the host cannot find the module's
            // types.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only an exact full-name match (name, version, culture, key) is returned; any other
            // request yields null and the runtime keeps searching.
            return KnownAssemlies.FirstOrDefault(assembly => assembly.FullName == args.Name);
        }

        /// <summary>
        /// Constructor, can be directly used.
        /// </summary>       
        /// <param name="registrySubKey">Subkey containing the install path.</param>       
        public ModuleLoaderBase(string hardwareName, string moduleName, string instrumentName, string executableName, string registrySubKey, Bitmap icon)
        {
            // When the registry lookup fails, the path is empty and the executable name alone is
            // checked against the current working directory.
            string exePath = Path.Combine(ReadModulePath(registrySubKey), executableName);

            // If the executable is missing, mia2Module stays unassigned and the user gets a
            // message instead of an exception.
            if (File.Exists(exePath))
            {
                mia2Module = new ModuleWrapper(hardwareName, moduleName, instrumentName,
                exePath, icon, registrySubKey);
            }
            else MessageBox.Show(string.Format(Resources.SuiteIsNotFoundX, exePath));
        }


        /// <summary>
        /// Reads the install path of a module from the registry.
        /// </summary>
        /// <param name="subKey">Subkey below HKEY_LOCAL_MACHINE.</param>
        /// <returns>A path as a string.</returns>
        public static string ReadModulePath(string subKey)
        {
            // A missing subkey or value surfaces as a NullReferenceException here; the catch turns
            // every failure into an empty string.
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
                    return key.GetValue("InstallPath").ToString();
            }
            catch
            {
                return String.Empty;
            }
        }
    }

    /// <summary>
    /// This is an actual IA OAE Suite. 
    /// </summary>
    [ZALNERO.Common.MIA.Shell.ModuleTypeAttribute(Product = "IA OAE Suite", Manufacturer = "IA", FrameworkVersion = "2.0", Priority = 2, Version = "1.0.0.0")]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed class ModuleLoader : ModuleLoaderBase
    {
        internal const string ActualModuleName = "IA OAE Suite";
        
        /// <summary>
        /// Maps the assembly to the IA OAE Suite main executable.
        /// </summary>
        public ModuleLoader() : base(ActualModuleName, ActualModuleName, ActualModuleName, 
            "IAOAESuite.exe", 
            String.Format("SOFTWARE\\Evrovex\\{0}\\", ActualModuleName), Resources.Icon) { }
    }
}
