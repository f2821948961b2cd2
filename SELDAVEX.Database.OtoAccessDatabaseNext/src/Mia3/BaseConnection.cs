/*
 * Base for remoting connections. A subclass's Connect sets serverAddress and registers a channel.
 * GetRemoteObject then builds proxies against that address, and Disconnect unregisters that same
 * channel.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace SELDAVEX.Database.OtoAccessDatabaseNext.Mia3
{
    abstract class BaseConnection
    {
        protected string serverAddress;
        protected IChannel channel;

        public abstract void Connect(string serverUrl, string clientGuid);

        /// <summary>
        /// Connect must run first so that serverAddress is set. Any exception is traced and
        /// default(T) is returned, which is null for interface and class types.
        /// </summary>
        public T GetRemoteObject<T>()
        {
            try
            {
                return (T)Activator.GetObject(typeof(T), serverAddress);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Getting type: " + typeof(T) + " failed with exception: " + ex);
            }
            return default(T);
        }

        public void Disconnect()
        {
            // only this connection's own channel; others in the process stay.
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
                if (channel == this.channel)
                    ChannelServices.UnregisterChannel(channel);
        }

    }
}
