// Stands in for the OtoAccess host's client lock: which client is current, and the events around changing it.
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.DatabaseExtensions;
using ZALNERO.Common.DatabaseScheme;

namespace OtoAccessServer
{
    /// <summary>The host's current client; a client is locked while one is current.</summary>
    public class ClientLock : EternalMarshalByRefObject, IDatabaseLock
    {
        public event CurrentClientChangingDelegate CurrentClientClosing;
        public event CurrentClientChangedDelegate CurrentClientChanged;

        public ClientRecord CurrentClient { get; private set; }

        public bool IsClientLocked => this.CurrentClient != null;

        /// <summary>
        /// Makes the given client (null: none) current, unless a subscriber cancels closing the current one.
        /// </summary>
        public bool Change(ClientRecord client)
        {
            if (this.CurrentClient != null)
            {
                object[] args = { false };
                Subscribers.Raise(this.CurrentClientClosing, args);
                if ((bool)args[0])
                    return false;
            }
            this.CurrentClient = client;
            Subscribers.Raise(this.CurrentClientChanged, new object[0]);
            return true;
        }
    }
}
