/*
 * Keeps a database lock that follows the connection client. On each new connection it wraps the
 * remote lock interface in a DatabaseLockClient and relays that lock's closing and changed
 * notifications through its own events. On lost connection or Dispose it detaches those handlers
 * and disposes and clears the inner lock. The inner lock is only read or replaced under
 * threadLock.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
 using SELDAVEX.Common.DatabaseInterface;
 using ZALNERO.Common.DatabaseExtensions;
 using ZALNERO.Common.Logic.Tools;
 using System;

 internal class AutomatedDatabaseLock : IDatabaseLock, IDisposable
 {
  #region Public Constructors

  public AutomatedDatabaseLock(IConnectionClient connectionClient)
  {
   this.connectionClient = connectionClient;
   // These handlers are removed again in Dispose.
   connectionClient.HasConnection += this.OnHasConnection;
   connectionClient.LostConnection += this.OnLostConnection;
  }

  #endregion Public Constructors

  #region Public Events

  /// <summary>
  /// Each event starts with an empty handler, so raising it never needs a null check.
  /// </summary>
  public event CurrentClientChangingDelegate CurrentClientClosing = (ref bool cancel) => { };
  public event CurrentClientChangedDelegate CurrentClientChanged = () => { };
  public event Action CurrentClientChanging = () => { };

  #endregion Public Events

  #region Public Properties

  public bool IsClientLocked
  {
   get
   {
    lock (this.threadLock)
    {
     // see if the client is null or whether we are locked.
     return this.databaseLock != null ? this.databaseLock.IsClientLocked : false;
    }
   }
  }

  #endregion Public Properties

  #region Public Methods

  public void Dispose()
  {
   this.connectionClient.HasConnection -= this.OnHasConnection;
   this.connectionClient.LostConnection -= this.OnLostConnection;

   lock (this.threadLock)
   {
    this.UnsubscribeEvents();

    if (this.databaseLock as IDisposable != null)
    {
     ((IDisposable)(this.databaseLock)).Dispose();
    }

    this.databaseLock = null;
   }
  }

  #endregion Public Methods

  #region Private Methods

  private void OnHasConnection(IGenericService genericService)
  {
   lock (threadLock)
   {
    // unsubscribe events so they can at least be GC'd
    this.UnsubscribeEvents();

    this.databaseLock = new DatabaseLockClient(genericService.GetInterface<IDatabaseLock>());

    ZALNERO.Common.Logic.Tools.AutoDispose.Add(this.databaseLock as IDisposable);

    // hook up the events
    this.databaseLock.CurrentClientChanged += this.OnCurrentClientChanged;
    this.databaseLock.CurrentClientClosing += this.OnCurrentClientClosing;

    // Raised once after a reconnect so subscribers re-read state from the new inner lock.
    this.OnCurrentClientChanged();
   }
  }

  private void OnLostConnection()
  {
   lock (threadLock)
   {
    // unsubscribe events so they can at least be GC'd
    this.UnsubscribeEvents();
    // dispose of the lock (which should free up the clients).
    if (this.databaseLock as IDisposable != null)
    {
     ((IDisposable)(this.databaseLock)).Dispose();
    }

    this.databaseLock = null;
   }
  }

  private void UnsubscribeEvents()
  {
   // The inner lock is null before the first connection and after a loss or Dispose.
   if (this.databaseLock == null)
   {
    return;
   }

   // just try to unsubscribe these events if they've been subscribed.
   try
   {
    this.databaseLock.CurrentClientChanged -= this.OnCurrentClientChanged;
    this.databaseLock.CurrentClientClosing -= this.OnCurrentClientClosing;
   }
   catch
   {
   }
  }

  private void OnCurrentClientChanged()
  {
   // invoke local events.
   this.CurrentClientChanging();
   // Changing is raised just before Changed, both after the inner lock has already changed.
   this.CurrentClientChanged();
  }

  /// <summary>
  /// Because cancel is passed by reference, a local subscriber setting it reaches the inner lock's
  /// caller.
  /// </summary>
  private void OnCurrentClientClosing(ref bool cancel)
  {
   // invoke local events.
   this.CurrentClientClosing(ref cancel);
  }

  #endregion Private Methods

  #region Private Fields

  private readonly object threadLock = new object();
  private readonly IConnectionClient connectionClient;
  private IDatabaseLock databaseLock;

  #endregion Private Fields
 }
}
