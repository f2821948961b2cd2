// Stand-in for the OtoAccess host's module wrapper (ZALNERO.Common.OtoAccessModuleProxyNext.ModuleWrapper):
// it represents a module's executable in the host and starts it when the host asks.
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace ZALNERO.Common.OtoAccessModuleProxyNext
{
    /// <summary>
    /// Represents a module executable in the host.
    /// </summary>
    public class ModuleWrapper
    {
        /// <summary>
        /// Creates the wrapper of the executable at <paramref name="exePath"/>.
        /// </summary>
        public ModuleWrapper(string hardwareName, string moduleName, string instrumentName, string exePath, Bitmap icon, string registrySubKey)
        {
            this.ModuleName = moduleName;
            this.ExePath = exePath;
        }

        /// <summary>
        /// Name the host shows for the module.
        /// </summary>
        public string ModuleName { get; private set; }

        /// <summary>
        /// Path of the module executable.
        /// </summary>
        public string ExePath { get; private set; }

        /// <summary>
        /// Starts the module executable in its own folder.
        /// </summary>
        public Process Start(string arguments)
        {
            string path = Path.GetFullPath(this.ExePath);
            return Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(path) });
        }
    }
}
