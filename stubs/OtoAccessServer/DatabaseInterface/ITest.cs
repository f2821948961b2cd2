// Stands in for the OtoAccess host's test interface; the database client casts it to MiaDatabaseNext.Test.
namespace ZALNERO.Common.DatabaseInterface
{
    /// <summary>A test of a session in the host's database.</summary>
    public interface ITest
    {
    }
}
