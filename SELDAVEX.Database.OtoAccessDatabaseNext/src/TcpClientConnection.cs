/*
 * Points remoting at a TCP server on localhost and registers a client channel for replies.
 */
namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
 using SELDAVEX.Database.OtoAccessDatabaseNext.Mia3;
 using System;
 using System.Collections;
 using System.Diagnostics;
 using System.Runtime.Remoting.Channels;
 using System.Runtime.Remoting.Channels.Tcp;
 using System.Runtime.Serialization.Formatters;

 internal class TcpClientConnection : BaseConnection
 {
  #region Public Methods

  public override void Connect(string serverUrl, string clientGuid)
  {
   try
   {
    this.serverAddress = "tcp://localhost:" + serverUrl;
    var binaryProvider = new BinaryServerFormatterSinkProvider();
    binaryProvider.TypeFilterLevel = TypeFilterLevel.Full;
    // create the channel.
    var channelSettings = new Hashtable();
    // Port 0 lets the operating system choose a free local port.
    channelSettings["port"] = 0;
    // Using the per-client GUID as the channel name keeps it distinct from other registered
    // channels.
    channelSettings["name"] = clientGuid;
    // Only local requests are accepted on this channel.
    channelSettings["rejectRemoteRequests"] = true;
    channelSettings["typeFilterLevel"] = TypeFilterLevel.Full;
    ChannelServices.RegisterChannel(this.channel = new TcpChannel(channelSettings, null, binaryProvider), false);
   }
   catch (Exception e)
   {
    // The error is only traced, so a failed Connect returns normally to the caller.
    Trace.WriteLine("TcpClientConnection: Remoting exception occured: " + e);
   }
  }

  #endregion Public Methods
 }
}
