// Stand-in for the Noah patient-database host's API: which Noah engine is installed.
namespace SELDAVEX.Database.NoahDatabaseNext.Interfaces
{
    /// <summary>The installed Noah engine.</summary>
    public interface INoahVersionInformation
    {
        /// <summary>Gets a value indicating whether the installed engine is Noah 3 (else Noah 4).</summary>
        bool IsNoahEngine3 { get; }
    }
}
