namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
 using SELDAVEX.Database.OtoAccessDatabaseNext.Mia3;
 using ZALNERO.Common.CommonTools.EventTools;
 using ZALNERO.Common.DatabaseExtensions;
 using System;
 using System.Threading;

 internal class ConnectionClient : IConnectionClient
 {
  #region Public Constructors

  public ConnectionClient()
  {
   // Created disabled; nothing runs until BeginConnect arms it.
   this.timer = new Timer(this.OnTimer, null, Timeout.Infinite, Timeout.Infinite);
  }

  #endregion Public Constructors

  #region Public Events

  /// <summary>
  /// The empty default handler lets LostConnection be raised without a null check.
  /// </summary>
  public event LostConnectionDelegate LostConnection = () => { };

  #endregion Public Events

  #region Public Methods

  public void BeginConnect()
  {
   if (UseIpc)
   {
    this.connection = new IpcClientConnection();
   }
   else
   {
    this.connection = new TcpClientConnection();
   }

   this.SetTimer();
  }

  #endregion Public Methods

  #region Public Properties

  public bool Connected
  {
   get;
   private set;
  }

  public int ServerPortNumber
  {
   get;
   set;
  }

  public bool UseIpc
  {
   get;
   set;
  }

  public event HasConnectionDelegate HasConnection
  {
   add { this.hasConnectionEvents.Add(value); }
   remove { this.hasConnectionEvents.Remove(value); }
  }

  #endregion Public Properties

  #region Private Methods

  private void OnTimer(object state)
  {
   try
   {
    if (this.Connected)
    {
     this.genericService.Ping();
     // try to ping the db if we're connected, and if it doesn't throw an exception set timer up and continue.
     this.SetTimer();

     return;
    }

    // The guid is fixed per instance, so every reconnect passes the same string.
    this.connection.Connect(this.ServerPortNumber.ToString() + "/ClientLockService", this.connectionGuid.ToString());

    // get the generic service and check if it works.
    this.genericService = this.connection.GetRemoteObject<IGenericService>();
    this.genericService.Ping();

    // Set only after the ping succeeds, so a failed first ping counts as never connected and
    // raises no LostConnection.
    this.Connected = true;
    // call any events asking for the lock's interface.
    this.hasConnectionEvents.Invoke(new object[] { this.genericService });

    this.SetTimer();
   }
   catch (Exception ex)
   {
    System.Diagnostics.Trace.WriteLine(ex.Message);

    // now call lost connection and update the attempting connectino flag
    if (this.Connected)
    {
     // Raised only when an established connection fails, not when a connect attempt fails; this
     // relies on Connected still holding its old value here.
     this.LostConnection();
    }

    this.Connected = false;
    this.connection.Disconnect();

    this.SetTimer();
   }
  }

  /// <summary>
  /// One-shot 100 ms timer; every OnTimer path ends by re-arming it, so each callback schedules the
  /// next attempt once it has finished.
  /// </summary>
  private void SetTimer()
  {
   // try to connect in 0.1 second
   this.timer.Change(100, Timeout.Infinite);
  }

  #endregion Private Methods

  #region Private Fields

  private readonly Guid connectionGuid = Guid.NewGuid();
  private readonly PredictableEvent<HasConnectionDelegate> hasConnectionEvents = new PredictableEvent<HasConnectionDelegate>();
  private readonly Timer timer = null;
  private BaseConnection connection;
  private IGenericService genericService;

  #endregion Private Fields
 }
}
