/*
 * Wraps a hand-made IDatabaseLock in DatabaseLockClient and checks that the client forwards the
 * remote's changed and closing events, and that it reports the client as not locked once the
 * remote's IsClientLocked throws.
 */
using System;
using Xunit;
using ZALNERO.Common.DatabaseExtensions;

namespace Tests
{
    public class DatabaseLockClientTests
    {
        /// <summary>
        /// Raises its events without a null check, so RaiseChanged and RaiseClosing need the client
        /// to have subscribed first.
        /// </summary>
        class RemoteLock : IDatabaseLock
        {
            public bool Throw;
            public event CurrentClientChangingDelegate CurrentClientClosing;
            public event CurrentClientChangedDelegate CurrentClientChanged;
            public bool IsClientLocked { get { if (Throw) throw new InvalidOperationException(); return true; } }
            public void RaiseChanged() { CurrentClientChanged(); }
            public bool RaiseClosing() { bool cancel = false; CurrentClientClosing(ref cancel); return cancel; }
        }

        [Fact]
        public void ForwardsEventsAndReportsUnlockedWhenTheRemoteThrows()
        {
            var remote = new RemoteLock();
            var client = new DatabaseLockClient(remote);
            int changed = 0;
            client.CurrentClientChanged += () => changed++;
            client.CurrentClientClosing += (ref bool cancel) => cancel = true;
            remote.RaiseChanged();
            Assert.Equal(1, changed);
            // True only if the client handler's cancel = true reached the remote's ref flag.
            Assert.True(remote.RaiseClosing());
            Assert.True(client.IsClientLocked);
            // From here on the remote's getter throws, and the client must turn that into false.
            remote.Throw = true;
            Assert.False(client.IsClientLocked);
        }
    }
}
