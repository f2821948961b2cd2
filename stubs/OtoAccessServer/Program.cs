// Stands in for the OtoAccess patient-database host that the database client connects to: serves IGenericService at
// ClientLockService over TCP on 127.0.0.1 (or IPC with -ipc). The port (and IPC name OtoAccess<port>)
// comes from the OTOACCESS_PORT setting. Console: "client <id>" makes a client current, "client" closes
// it, "quit" stops.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using ZALNERO.Common.DatabaseScheme;

namespace OtoAccessServer
{
    internal static class Program
    {
        /// <summary>The port used when OTOACCESS_PORT is not set.</summary>
        public const int DefaultPort = 8765;

        private static void Main(string[] args)
        {
            bool useIpc = args.Contains("-ipc");
            int port = int.TryParse(Environment.GetEnvironmentVariable("OTOACCESS_PORT"), out int value) ? value : DefaultPort;
            HostData data = HostData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OtoAccessData.xml"));
            var clientLock = new ClientLock();
            clientLock.Change(data.Clients.FirstOrDefault());

            var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            IChannel channel = useIpc
                ? (IChannel)new IpcChannel(new Hashtable { ["portName"] = "OtoAccess" + port }, new BinaryClientFormatterSinkProvider(), provider)
                : new TcpChannel(new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1" }, new BinaryClientFormatterSinkProvider(), provider);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new GenericService(data, clientLock), "ClientLockService");
            Console.WriteLine(useIpc ? "serving ipc://OtoAccess{0}/ClientLockService" : "serving tcp://localhost:{0}/ClientLockService", port);

            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0] != "client")
                {
                    Console.WriteLine("commands: client <id> | client | quit");
                    continue;
                }
                ClientRecord client = words.Length > 1 ? data.Clients.FirstOrDefault(c => c.Id.ToString() == words[1]) : null;
                if (words.Length > 1 && client == null)
                    Console.WriteLine("no client " + words[1]);
                else
                    Console.WriteLine(clientLock.Change(client) ? "current client: " + (client?.Id.ToString() ?? "none") : "change cancelled");
            }
            if (line == null)
                Thread.Sleep(Timeout.Infinite);
            ChannelServices.UnregisterChannel(channel);
        }
    }
}
