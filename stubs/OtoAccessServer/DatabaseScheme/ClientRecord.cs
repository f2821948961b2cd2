// Stands in for the OtoAccess host's stored client (patient), kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OtoAccessServer;
using Gender = SELDAVEX.Common.DatabaseInterface.Gender;
using ModuleId = SELDAVEX.Common.DatabaseInterface.ModuleId;
using EternalMarshalByRefObject = SELDAVEX.Common.DatabaseInterface.EternalMarshalByRefObject;
using ZALNERO.Common.DatabaseInterface;

namespace ZALNERO.Common.DatabaseScheme
{
    /// <summary>A client with its sessions.</summary>
    public class ClientRecord : EternalMarshalByRefObject, IClient
    {
        public event Action SessionListUpdated;

        /// <summary>The host's number of the client, used to pick it on the console.</summary>
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime BirthDate { get; set; }
        public Gender Gender { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string County { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string PersonNumber { get; set; }
        public Guid UniqueId { get; set; }
        public DateTime CreateDate { get; set; }
        public List<SessionRecord> Sessions { get; } = new List<SessionRecord>();

        /// <summary>The fields are held in memory as they are set; saving logs the client on the console.</summary>
        public void Save()
        {
            Console.WriteLine("client {0} saved: {1} {2}", this.Id, this.FirstName, this.LastName);
        }

        public ISession NewSession(string name, ModuleId moduleId)
        {
            var session = new SessionRecord { Id = Interlocked.Increment(ref SessionRecord.LastId), Name = name, ModuleId = moduleId };
            lock (this.Sessions)
                this.Sessions.Add(session);
            Subscribers.Raise(this.SessionListUpdated, new object[0]);
            return session;
        }

        public IEnumerable<ISession> GetSessions(ModuleId moduleId)
        {
            lock (this.Sessions)
                return this.Sessions.Where(s => s.ModuleId == moduleId).ToArray<ISession>();
        }
    }
}
