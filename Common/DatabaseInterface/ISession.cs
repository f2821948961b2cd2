using System.Collections.Generic;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>A test session of a patient.</summary>
    public interface ISession
    {
        /// <summary>The Id of the session in the database; 0 until saved.</summary>
        int Id { get; }

        /// <summary>The name of the session.</summary>
        string Name { get; }

        /// <summary>The protocol the session was run with.</summary>
        IProtocol Protocol { get; }

        /// <summary>The tests of the session.</summary>
        IEnumerable<ITest> Tests { get; }
    }
}
