// Stand-in for the OtoAccess host's plug-in marker (ZALNERO.Common.MIA.Shell.ModuleTypeAttribute): the host looks for
// classes with this attribute in a plug-in assembly and shows what it says.
using System;

namespace ZALNERO.Common.MIA.Shell
{
    /// <summary>
    /// Marks a module loader class that the host creates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleTypeAttribute : Attribute
    {
        /// <summary>Product name.</summary>
        public string Product { get; set; }

        /// <summary>Manufacturer name.</summary>
        public string Manufacturer { get; set; }

        /// <summary>Host framework version the module is made for.</summary>
        public string FrameworkVersion { get; set; }

        /// <summary>Module version.</summary>
        public string Version { get; set; }

        /// <summary>Order among modules.</summary>
        public int Priority { get; set; }
    }
}
