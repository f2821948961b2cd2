// Stand-in for the Noah 4 host's module-registration API: the data of one module.
namespace SELDAVEX.Database.NoahDatabaseNext.Interfaces
{
    /// <summary>What Noah 4 keeps about a module.</summary>
    public class ModuleData
    {
        /// <summary>The module's name as Noah shows it.</summary>
        public string ModuleName { get; set; }

        /// <summary>The manufacturer's Noah id.</summary>
        public int ManufacturerId { get; set; }

        /// <summary>The manufacturer's id of the module.</summary>
        public int ManufacturerModuleId { get; set; }

        /// <summary>The module's exe.</summary>
        public string ExePath { get; set; }

        /// <summary>The DLL with the module's button logo.</summary>
        public string ButtonDLLPath { get; set; }

        /// <summary>The module's version text.</summary>
        public string Version { get; set; }
    }
}
