/*
 * Wraps another IDatabaseLock and passes its lock state and events on to local subscribers. The
 * constructor subscribes to the wrapped lock's two events, the handlers raise the matching events
 * here, and Dispose removes those subscriptions. Returning null from InitializeLifetimeService
 * gives this remoting object an unlimited lifetime.
 */
using System;

namespace ZALNERO.Common.DatabaseExtensions
{
    //Database Lock Client
    public class DatabaseLockClient : MarshalByRefObject, IDisposable, IDatabaseLock
    {
        private readonly IDatabaseLock remoteLock;

        /// <summary>
        /// Starting each event with an empty handler keeps raising it from failing when nobody has
        /// subscribed.
        /// </summary>
        public event CurrentClientChangingDelegate CurrentClientClosing = (ref bool cancel) =>
        {

        };
        public event CurrentClientChangedDelegate CurrentClientChanged = () =>
        {

        };

        public DatabaseLockClient(IDatabaseLock remoteLock)
        {
            this.remoteLock = remoteLock;
            remoteLock.CurrentClientChanged += OnCurrentClientChanged;
            remoteLock.CurrentClientClosing += OnCurrentClientClosing;
        }

        readonly object threadLock = new object();

        public bool IsClientLocked
        {
            get
            {
                lock (threadLock)
                {
                    try
                    {
                        return remoteLock.IsClientLocked;
                    }
                    catch (Exception)
                    {
                        // If reading the wrapped lock throws, the client is reported as not
                        // locked.
                        return false;
                    }
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void OnCurrentClientChanged()
        {
            CurrentClientChanged();
        }

        public void OnCurrentClientClosing(ref bool cancel)
        {
            // Because cancel is passed by ref, a value set by a local subscriber reaches whoever
            // raised the wrapped event.
            CurrentClientClosing(ref cancel);
        }

        public void Dispose()
        {
            //Release Remote Object
            try
            {
                // Unsubscribing drops the wrapped lock's references to this object, and any
                // failure here is ignored.
                remoteLock.CurrentClientChanged -= OnCurrentClientChanged;
                remoteLock.CurrentClientClosing -= OnCurrentClientClosing;
            }
            catch { }
        }
    }
}
