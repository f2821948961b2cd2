namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    using System;
    using SELDAVEX.Common.DatabaseInterface;
    using ZALNERO.Common.DatabaseExtensions;

    /// <summary>
    /// The OtoAccess patient database, reached over .NET Remoting on this machine. The server's port (or the
    /// number of its IPC name) comes from the OTOACCESS_PORT setting; OTOACCESS_IPC=1 selects IPC.
    /// </summary>
    internal class OtoAccessDatabase : IDatabase, IDatabaseLock, IOtoAccessEvents
    {
        #region Public Constructors

        public OtoAccessDatabase(string uniqueSuiteId)
        {
            this.uniqueSuiteId = uniqueSuiteId;
            this.connectionClient = new ConnectionClient
            {
                ServerPortNumber = int.TryParse(Environment.GetEnvironmentVariable("OTOACCESS_PORT"), out int port) ? port : DefaultPort,
                UseIpc = Environment.GetEnvironmentVariable("OTOACCESS_IPC") == "1"
            };

            // the handlers run in this order: service first, then the lock (which loads the patient), then Connected.
            this.connectionClient.HasConnection += this.OnHasConnection;
            this.databaseLock = new AutomatedDatabaseLock(this.connectionClient);
            this.databaseLock.CurrentClientChanged += this.OnCurrentClientChanged;
            this.connectionClient.HasConnection += genericService => this.Connected();
            this.connectionClient.BeginConnect();
        }

        #endregion Public Constructors

        #region Public Events

        public event Action Connected = () => { };

        public event CurrentClientChangedDelegate CurrentClientChanged = () => { };

        public event CurrentClientChangingDelegate CurrentClientClosing
        {
            add { this.databaseLock.CurrentClientClosing += value; }
            remove { this.databaseLock.CurrentClientClosing -= value; }
        }

        #endregion Public Events

        #region Public Properties

        /// <summary>The port used when OTOACCESS_PORT is not set.</summary>
        public const int DefaultPort = 8765;

        public bool IsClientLocked => this.databaseLock.IsClientLocked;

        /// <summary>While true, the patients raise no SessionsChanged.</summary>
        public bool LockEvents { get; set; }

        public IPatient CurrentPatient { get; private set; }

        public IExaminer CurrentExaminer { get; private set; }

        public IClinic CurrentClinic { get; private set; }

        #endregion Public Properties

        #region Private Methods

        private void OnHasConnection(IGenericService genericService)
        {
            this.genericService = genericService;
            this.CurrentClinic = new Clinic(genericService.GetInstance<ZALNERO.Common.MIA2.IClinic>(this.uniqueSuiteId));
            var user = genericService.GetInstance<ZALNERO.Common.MIA2.IUser>(this.uniqueSuiteId);
            this.CurrentExaminer = new Examiner { Name = user?.Name, Initials = user?.Initials };
        }

        private void OnCurrentClientChanged()
        {
            // the host's current client becomes the current patient.
            var client = this.genericService.GetInstance<ZALNERO.Common.DatabaseInterface.IClient>(this.uniqueSuiteId);
            this.CurrentPatient = client != null ? new Patient(this, client) : null;
            this.CurrentClientChanged();
        }

        #endregion Private Methods

        #region Private Fields

        private readonly string uniqueSuiteId;
        private readonly ConnectionClient connectionClient;
        private readonly AutomatedDatabaseLock databaseLock;
        private IGenericService genericService;

        #endregion Private Fields
    }
}
