// Stand-in for the Noah 4 host's module-registration API.
using System.Collections.Generic;

namespace SELDAVEX.Database.NoahDatabaseNext.Interfaces
{
    /// <summary>Registers a module with Noah 4.</summary>
    public interface IModuleRegistration
    {
        /// <summary>Gets the module's data to register.</summary>
        ModuleData ModuleData { get; }

        /// <summary>Registers the module; true on success.</summary>
        bool Register();

        /// <summary>Removes the module's registration; true if it was registered.</summary>
        bool Unregister();

        /// <summary>Creates a data type the module reads or writes.</summary>
        IModuleRegistrationDataType CreateDateType(int dataTypeCode, int dataFormat);

        /// <summary>Creates a protocol over the given data types.</summary>
        IModuleRegistrationProtocol CreateProtocol(int protocolCode, List<IModuleRegistrationDataType> dataTypes);
    }
}
