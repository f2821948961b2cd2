using ZALNERO.Common.DatabaseExtensions;

namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    /// <summary>
    /// Handlers receive the service bound to the newly opened connection.
    /// </summary>
    public delegate void HasConnectionDelegate(IGenericService genericService);

    /// <summary>
    /// No service is passed once the connection is lost.
    /// </summary>
    public delegate void LostConnectionDelegate();

    public interface IConnectionClient
    {
        /// <summary>
        /// Return true if proper connection is open
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Subscribe to handle connection
        /// </summary>
        event HasConnectionDelegate HasConnection;

        /// <summary>
        /// Subscribe to handle disconect
        /// </summary>
        event LostConnectionDelegate LostConnection;

    }
}
