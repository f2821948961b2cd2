namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System.Collections.Generic;
    using System.Linq;
    using Common.DatabaseInterface;

    /// <summary>
    /// A session of a patient, read from the host's session.
    /// </summary>
    class Session : EternalMarshalByRefObject, ISession
    {
        readonly ZALNERO.Common.DatabaseInterface.ISession stdSession;

        public Session(Patient owner, ZALNERO.Common.DatabaseInterface.ISession stdSession)
        {
            this.stdSession = stdSession;
        }

        public int Id => stdSession.Id;

        public string Name => stdSession.Name;

        /// <summary>The protocol stored with the session; null if there is none.</summary>
        public IProtocol Protocol => ProtocolWrapper.FromByteArray(stdSession.Protocol);

        public IEnumerable<ITest> Tests => stdSession.Tests.Select(t => new Test(this, t)).ToList();
    }
}
