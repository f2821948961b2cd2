/*
 * Tests the plug-in's module loader and the example host that lists and starts the plug-in's
 * module. Each test gets a fresh temporary folder as the current directory; Dispose restores and
 * deletes it. The collection turns off parallel runs because the current directory is shared by
 * the whole process. The last test starts the host as a separate process and checks both its
 * printed lines and the command line of the process it launched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OAESuiteOtoAccessProxy;
using Tests.Ui;
using Xunit;

namespace Tests.Plugin
{
    /// <summary>
    /// The loader looks for the suite in the working directory, so these tests change it and run alone.
    /// </summary>
    [CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
    public class WorkingDirectoryCollection { }

    [Collection("WorkingDirectory")]
    public class ModuleLoaderTests : IDisposable
    {
        /// <summary>
        /// Built in a field initializer before the constructor switches into it; xUnit creates one
        /// instance per test, so every test starts with its own empty folder.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// Captured before the constructor changes the directory, so Dispose can put it back before
        /// deleting the folder, leaving the process in the directory it had.
        /// </summary>
        readonly string previous = Environment.CurrentDirectory;

        public ModuleLoaderTests()
        {
            Environment.CurrentDirectory = this.folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = this.previous;
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void CreatesTheModuleWrapperForThePresentSuite()
        {
            // An empty file is enough for the loader to build the module wrapper, which reports
            // the relative name as its path.
            File.WriteAllText("IAOAESuite.exe", "");
            var loader = new ModuleLoader();
            Assert.Equal("IAOAESuite.exe", loader.Module.ExePath);
            Assert.Equal("IA OAE Suite", loader.Module.ModuleName);
        }

        [Fact]
        public void ShowsNotFoundWithThePathWhenTheSuiteIsMissing()
        {
            ModuleLoader loader = null;
            // Modal.Run records the message shown while the loader is built; the constructor still
            // returns, leaving Module null.
            List<string> messages = Modal.Run(() => loader = new ModuleLoader());
            Assert.Null(loader.Module);
            Assert.Equal(new[] { "|IA OAE Suite was not found: IAOAESuite.exe" }, messages);
        }

        [Fact]
        public void ReadModulePathOfAMissingKeyIsEmpty()
        {
            Assert.Equal("", ModuleLoaderBase.ReadModulePath("SOFTWARE\\Evrovex\\No Such Module\\"));
        }

        [Fact]
        public async Task ExampleHostListsThePluginAndStartsTheSuite()
        {
            // The host runs in the tests' output folder, where the suite is built beside the plug-in.
            string output = AppDomain.CurrentDomain.BaseDirectory;
            // Output is redirected so the host's first two lines can be read, and the host runs in
            // the output folder so it finds the plug-in and suite there.
            var host = Process.Start(new ProcessStartInfo(Path.Combine(output, "OtoAccessExampleHost.exe"),
                "\"" + Path.Combine(output, "OAESuiteOtoAccessProxy.dll") + "\" -otoaccess")
                { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = output });
            Process suite = null;
            try
            {
                // ReadLine blocks, so both reads run on a worker task raced against a 30 s delay;
                // if the delay wins, the Same assertion fails instead of the test hanging.
                var lines = Task.Run(() => new[] { host.StandardOutput.ReadLine(), host.StandardOutput.ReadLine() });
                Assert.Same(lines, await Task.WhenAny(lines, Task.Delay(30000)));
                string[] printed = await lines;
                Assert.Equal("Module OAESuiteOtoAccessProxy.ModuleLoader: IA OAE Suite by IA, version 1.0.0.0", printed[0]);
                Assert.StartsWith("Started IAOAESuite.exe as process ", printed[1]);
                // The started process id is the last space-separated word of the second line.
                suite = Process.GetProcessById(int.Parse(printed[1].Split(' ').Last()));
                // Under Mono the suite runs as "mono .../IAOAESuite.exe -otoaccess"; wait until the exec has happened.
                string command = "";
                // Polls /proc/<id>/cmdline every 20 ms for at most 500 tries (about 10 s); its
                // arguments are NUL-separated, so they are turned into spaces before matching.
                for (int i = 0; i < 500 && !command.Contains("IAOAESuite.exe"); i++)
                {
                    await Task.Delay(20);
                    command = File.ReadAllText("/proc/" + suite.Id + "/cmdline").Replace('\0', ' ');
                }
                Assert.EndsWith(" " + Path.Combine(output, "IAOAESuite.exe") + " -otoaccess", command.TrimEnd());
                Assert.True(host.WaitForExit(30000));
                Assert.Equal(0, host.ExitCode);
            }
            finally
            {
                // Runs on failure too: the host is killed if still running, and Kill on a suite
                // that already exited throws InvalidOperationException, which is ignored.
                if (!host.HasExited)
                    host.Kill();
                try { suite?.Kill(); } catch (InvalidOperationException) { }
                suite?.WaitForExit(5000);
            }
        }
    }
}
