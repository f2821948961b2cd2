// Stands in for the OtoAccess host's root remoting object, published as ClientLockService.
using EternalMarshalByRefObject = SELDAVEX.Common.DatabaseInterface.EternalMarshalByRefObject;
using ZALNERO.Common.DatabaseExtensions;
using ZALNERO.Common.DatabaseInterface;
using ZALNERO.Common.DatabaseScheme;
using ZALNERO.Common.MIA2;

namespace OtoAccessServer
{
    /// <summary>Hands out the client lock and the host's current client, clinic and user.</summary>
    public class GenericService : EternalMarshalByRefObject, IGenericService
    {
        private readonly HostData data;
        private readonly ClientLock clientLock;

        public GenericService(HostData data, ClientLock clientLock)
        {
            this.data = data;
            this.clientLock = clientLock;
        }

        public void Ping()
        {
        }

        public T GetInterface<T>()
        {
            return (T)(object)(typeof(T) == typeof(IDatabaseLock) ? this.clientLock : null);
        }

        public T GetInstance<T>(string uniqueSuiteId)
        {
            object instance = typeof(T) == typeof(IClient) ? this.clientLock.CurrentClient
                : typeof(T) == typeof(IClinic) ? this.data.Clinic
                : typeof(T) == typeof(IUser) ? (object)this.data.User : null;
            return (T)instance;
        }
    }
}
