// Stand-in for the Noah 4 host's module-registration API: registrations go to the stand-in's
// registration file (see RegistrationFile).
using System.Collections.Generic;
using SELDAVEX.Database.NoahDatabaseNext.Interfaces;

namespace SELDAVEX.Database.NoahDatabaseNext
{
    /// <summary>Creates Noah 4 module registrations.</summary>
    public static class ModuleRegistrationFactory
    {
        /// <summary>Returns a new, empty module registration.</summary>
        public static IModuleRegistration Create()
        {
            return new ModuleRegistration();
        }

        private class ModuleRegistration : IModuleRegistration
        {
            public ModuleData ModuleData { get; } = new ModuleData();

            /// <summary>Noah 4 knows a module by its manufacturer id and the manufacturer's module id.</summary>
            private string Key => "Noah4\t" + this.ModuleData.ManufacturerId + "\t" + this.ModuleData.ManufacturerModuleId;

            public bool Register()
            {
                RegistrationFile.Set(this.Key, string.Join("\t", this.ModuleData.ModuleName, this.ModuleData.ExePath, this.ModuleData.ButtonDLLPath, this.ModuleData.Version));
                return true;
            }

            public bool Unregister()
            {
                return RegistrationFile.Remove(this.Key);
            }

            public IModuleRegistrationDataType CreateDateType(int dataTypeCode, int dataFormat)
            {
                return new DataType { Code = dataTypeCode, Format = dataFormat };
            }

            public IModuleRegistrationProtocol CreateProtocol(int protocolCode, List<IModuleRegistrationDataType> dataTypes)
            {
                return new Protocol { Code = protocolCode, DataTypes = dataTypes };
            }
        }

        private class DataType : IModuleRegistrationDataType
        {
            public int Code;
            public int Format;
        }

        private class Protocol : IModuleRegistrationProtocol
        {
            public int Code;
            public List<IModuleRegistrationDataType> DataTypes;
        }
    }
}
