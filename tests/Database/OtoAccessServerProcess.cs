using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Tests.Database
{
    /// <summary>The stand-in OtoAccess server started under Mono, with its console.</summary>
    public sealed class OtoAccessServerProcess : IDisposable
    {
        private readonly Process process;
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

        public OtoAccessServerProcess(int port, bool ipc = false)
        {
            string exe = new Uri(typeof(OtoAccessServer.ClientLock).Assembly.CodeBase).LocalPath;
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"" + (ipc ? " -ipc" : ""))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["OTOACCESS_PORT"] = port.ToString();
            this.process = Process.Start(info);
            this.process.OutputDataReceived += (s, e) => { if (e.Data != null) this.lines.Add(e.Data); };
            this.process.BeginOutputReadLine();
            this.Expect("serving");
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Send(string command) => this.process.StandardInput.WriteLine(command);

        /// <summary>Makes the client the host's current one and waits until the server says so.</summary>
        public void Select(int client)
        {
            this.Send("client " + client);
            this.Expect("current client: " + client);
        }

        /// <summary>Waits up to 10 s for a console line starting with the text and returns it.</summary>
        public string Expect(string start)
        {
            while (this.lines.TryTake(out string line, 10000))
                if (line.StartsWith(start))
                    return line;
            throw new TimeoutException("server did not print " + start);
        }

        /// <summary>Quits the server, which closes its channel (and IPC socket); kills it if it has not stopped in 5 s.</summary>
        public void Dispose()
        {
            this.Send("quit");
            if (!this.process.WaitForExit(5000))
                this.process.Kill();
            this.process.Dispose();
        }
    }
}
