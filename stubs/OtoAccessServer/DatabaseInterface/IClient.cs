// Stands in for the OtoAccess host's client (patient) interface, as the database client's Patient uses it.
using System;
using System.Collections.Generic;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.Common.DatabaseInterface
{
    /// <summary>A client (patient) of the host's database.</summary>
    public interface IClient
    {
        /// <summary>Raised when a session was added to the client.</summary>
        event Action SessionListUpdated;

        string FirstName { get; set; }
        string LastName { get; set; }
        DateTime BirthDate { get; set; }
        Gender Gender { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string ZipCode { get; set; }
        string County { get; set; }
        string Telephone1 { get; set; }
        string Telephone2 { get; set; }
        string PersonNumber { get; set; }
        Guid UniqueId { get; }
        DateTime CreateDate { get; }

        /// <summary>Stores the client's fields in the database.</summary>
        void Save();

        /// <summary>Adds a new session of the given module to the client.</summary>
        ISession NewSession(string name, ModuleId moduleId);

        /// <summary>Gets the client's sessions of the given module.</summary>
        IEnumerable<ISession> GetSessions(ModuleId moduleId);
    }
}
