// Stands in for the OtoAccess host's session interface, as the database client's Session uses it.
namespace ZALNERO.Common.DatabaseInterface
{
    /// <summary>A session of a client in the host's database.</summary>
    public interface ISession
    {
        int Id { get; }
        string Name { get; }

        /// <summary>The session's protocol as stored (the XML of a ProtocolWrapper).</summary>
        byte[] Protocol { get; }

        ITest[] Tests { get; }
    }
}
