// Stand-in for the Noah 4 host's module-registration API: a registered data type.
namespace SELDAVEX.Database.NoahDatabaseNext.Interfaces
{
    /// <summary>A data type of a module registration.</summary>
    public interface IModuleRegistrationDataType
    {
    }
}
