// Stand-in for the Noah 4 host's module-registration API: a registered protocol.
namespace SELDAVEX.Database.NoahDatabaseNext.Interfaces
{
    /// <summary>A protocol of a module registration.</summary>
    public interface IModuleRegistrationProtocol
    {
    }
}
