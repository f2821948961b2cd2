/*
 * Sets up the client side of an IPC remoting link. Connect builds the server URL from a fixed
 * prefix plus the given suffix, then registers an IPC channel named after the client identifier.
 * Later GetRemoteObject calls from the base class go to that address.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace SELDAVEX.Database.OtoAccessDatabaseNext.Mia3
{
    class IpcClientConnection : BaseConnection
    {
        public override void Connect(string serverUrl, string clientGuid)
        {
            try
            {
                serverAddress = "ipc://OtoAccess" + serverUrl;
                BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider
                                                             {
                                                                 TypeFilterLevel = TypeFilterLevel.Full
                                                             };
                Hashtable channelSettings = new Hashtable();

                // The client identifier is both the pipe port name and the channel name. A second
                // Connect with the same value in one process therefore throws during registration,
                // and the catch below only traces it.
                channelSettings["portName"] = clientGuid;
                channelSettings["name"] = clientGuid;
                channelSettings["typeFilterLevel"] = TypeFilterLevel.Full;

                IpcChannel ipcChannel = new IpcChannel(channelSettings, null, provider);

                ChannelServices.RegisterChannel(this.channel = ipcChannel, false);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("IpcClientConnection: Remoting exception occured: " + ex);
            }
        }
    }
}
