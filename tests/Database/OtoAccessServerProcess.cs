using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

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

        /// <summary>Waits up to 10 s for the condition.</summary>
        public static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            Assert.True(condition(), "timed out");
        }

        public void Send(string command) => this.process.StandardInput.WriteLine(command);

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
