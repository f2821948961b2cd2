// Stands in for the OtoAccess host's stored user, kept in memory.
using EternalMarshalByRefObject = SELDAVEX.Common.DatabaseInterface.EternalMarshalByRefObject;
using ZALNERO.Common.MIA2;

namespace ZALNERO.Common.DatabaseScheme
{
    /// <summary>The user logged in to the host.</summary>
    public class UserRecord : EternalMarshalByRefObject, IUser
    {
        public string Name { get; set; }
        public string Initials { get; set; }
    }
}
