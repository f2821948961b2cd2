/*
 * Integration tests of the database client against a separate server process. A collection fixture
 * starts the server on a free TCP port, sets OTOACCESS_PORT to it and builds the shared database
 * through the factory, and every test in the class reuses both. Tests steer the server with its
 * console commands (Select, Send) and read its output (Expect), then check what the database
 * shows. Tests that move the current client or change process-wide settings put them back in
 * finally. One test runs two suites in separate AppDomains, each with its own factory instance and
 * remoting channels, against a second server on IPC.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Threading;
using SELDAVEX.Common.DatabaseInterface;
using SELDAVEX.Database.OtoAccessDatabaseNext;
using Xunit;
using ZALNERO.Common.DatabaseExtensions;
using static Tests.Database.OtoAccessServerProcess;
using static Tests.Timeouts;

namespace Tests.Database
{
    /// <summary>The suite's database, made by the factory, against a stand-in server on a free TCP port.</summary>
    public sealed class OtoAccessFixture : IDisposable
    {
        /// <summary>
        /// Read-only so a replaced server can be restarted on the same port and the environment
        /// setting can be restored to it.
        /// </summary>
        public readonly int Port = FreePort();
        /// <summary>
        /// Not read-only: ReconnectsWhenTheServerComesBackAndKeepsOtherChannels replaces the
        /// process, and Dispose stops whichever one is current.
        /// </summary>
        public OtoAccessServerProcess Server;
        public readonly IDatabase Database;

        public OtoAccessFixture()
        {
            this.Server = new OtoAccessServerProcess(this.Port);
            // Set before Create, since TwoSuitesKeepTheirOwnIpcLinks later changes this setting
            // and restores it to this port.
            Environment.SetEnvironmentVariable("OTOACCESS_PORT", this.Port.ToString());
            // The shared instance is cleared first, and the database is then read back from
            // Instance rather than taken from Create.
            OtoAccessFactory.Instance = null;
            OtoAccessFactory.Create("OAESuiteTests");
            this.Database = OtoAccessFactory.Instance;
            // The server makes its first client current at start, so waiting for a patient here
            // means the first test begins connected.
            Until(() => this.Database.CurrentPatient != null);
        }

        public void Dispose() => this.Server.Dispose();
    }

    /// <summary>A suite in an AppDomain of its own, with its own remoting channels, as another process would have.</summary>
    public class SuiteDomain : MarshalByRefObject
    {
        /// <summary>
        /// Counts Connected events raised in this domain; the test reads it across the domain
        /// boundary through the proxy.
        /// </summary>
        public int Connections;

        /// <summary>
        /// Runs inside the suite's own domain, so the factory's static Instance and the channels it
        /// registers belong to that domain only.
        /// </summary>
        public void Start()
        {
            OtoAccessFactory.Create("OAESuiteTests");
            ((IOtoAccessEvents)OtoAccessFactory.Instance).Connected += () => this.Connections++;
        }

        /// <summary>
        /// Null while the server has no current client.
        /// </summary>
        public string PatientName => OtoAccessFactory.Instance.CurrentPatient?.FirstName;

        /// <summary>The names of its IPC channels, which are also the names of their sockets.</summary>
        public string[] IpcNames => ChannelServices.RegisteredChannels.OfType<IpcChannel>().Select(c => c.ChannelName).ToArray();
    }

    /// <summary>The tests that share one stand-in server and the factory's database, run one at a time.</summary>
    [CollectionDefinition("OtoAccess")]
    public class OtoAccessCollection : ICollectionFixture<OtoAccessFixture> { }

    /// <summary>
    /// Tests in one xUnit collection run one after another and share the single fixture, which the
    /// server's shared current client needs.
    /// </summary>
    [Collection("OtoAccess")]
    public class OtoAccessDatabaseTests
    {
        private readonly OtoAccessFixture fixture;
        private readonly IDatabase database;

        public OtoAccessDatabaseTests(OtoAccessFixture fixture)
        {
            this.fixture = fixture;
            this.database = fixture.Database;
        }

        [Fact]
        public void ReconnectsWhenTheServerComesBackAndKeepsOtherChannels()
        {
            var databaseLock = (IDatabaseLock)this.database;
            int connected = 0;
            ((IOtoAccessEvents)this.database).Connected += () => connected++;
            // An unrelated IPC channel, to show that reconnecting leaves channels it did not
            // register in place.
            var other = new IpcClientChannel("other channel", new BinaryClientFormatterSinkProvider());
            ChannelServices.RegisterChannel(other, false);
            try
            {
                this.fixture.Server.Dispose();
                // Losing the server is expected to drop the lock before any reconnect.
                Until(() => !databaseLock.IsClientLocked);
                // Gives the database time to react to the lost connection before the channel list
                // is checked.
                Thread.Sleep(300);
                Assert.Contains(other, ChannelServices.RegisteredChannels);

                // A new process on the same port; the fixture keeps it so later tests and Dispose
                // use it.
                this.fixture.Server = new OtoAccessServerProcess(this.fixture.Port);
                // Exactly one Connected event: the reconnect is reported once.
                Until(() => connected == 1 && databaseLock.IsClientLocked && this.database.CurrentPatient != null);
            }
            finally
            {
                ChannelServices.UnregisterChannel(other);
            }
        }

        [Fact]
        public void ClientChangesReachTheSuiteWhichCanCancelThem()
        {
            var databaseLock = (IDatabaseLock)this.database;
            this.fixture.Server.Select(1);
            int changed = 0;
            CurrentClientChangedDelegate onChanged = () => changed++;
            // The server's ClientLock.Change passes one shared argument array to every subscriber,
            // so setting the ref flag here makes Change return false before the client changes.
            CurrentClientChangingDelegate cancel = (ref bool c) => c = true;
            databaseLock.CurrentClientChanged += onChanged;
            databaseLock.CurrentClientClosing += cancel;
            try
            {
                this.fixture.Server.Send("client 2");
                // Because Change returns before raising CurrentClientChanged, the count stays 0
                // and the old client stays locked.
                this.fixture.Server.Expect("change cancelled");
                Assert.Equal(0, changed);
                Assert.True(databaseLock.IsClientLocked);

                databaseLock.CurrentClientClosing -= cancel;
                this.fixture.Server.Select(2);
                Assert.Equal(1, changed);
                Assert.Equal("Mary", this.database.CurrentPatient.FirstName);

                // "client" without an id makes no client current, which the server reports as
                // "none".
                this.fixture.Server.Send("client");
                this.fixture.Server.Expect("current client: none");
                Assert.False(databaseLock.IsClientLocked);
                Assert.Null(this.database.CurrentPatient);
            }
            finally
            {
                databaseLock.CurrentClientChanged -= onChanged;
                databaseLock.CurrentClientClosing -= cancel;
                // Restores client 1 for the other tests on this shared server.
                this.fixture.Server.Select(1);
            }
        }

        [Fact]
        public void PatientWritesThroughAndGetsItsSessionsFromTheServer()
        {
            this.fixture.Server.Select(1);
            IPatient patient = this.database.CurrentPatient;
            Assert.Equal("John", patient.FirstName);
            Assert.Equal(new DateTime(1980, 5, 17), patient.BirthDate);
            Assert.Equal(Gender.Male, patient.Gender);
            Assert.Equal("170580-1234", patient["Id"]);
            Assert.Equal(new[] { 1, 2 }, patient.Sessions.Select(s => s.Id).OrderBy(i => i));

            patient.LastName = "Dole";
            // Setting a field writes through: the server's Save prints the client's Id and names,
            // so this line shows the new last name arrived.
            this.fixture.Server.Expect("client 1 saved: John Dole");
            int changed = 0;
            patient.SessionsChanged += () => changed++;
            // Asking the patient for a session creates a new one on the server and raises
            // SessionsChanged once.
            ISession created = patient.GetInstance<ISession>();
            Assert.Equal(1, changed);

            // Selecting client 1 again gives a new patient object, which must read the last name
            // and the new session from the server.
            this.fixture.Server.Select(1);
            patient = this.database.CurrentPatient;
            Assert.Equal("Dole", patient.LastName);
            Assert.Contains(created.Id, patient.Sessions.Select(s => s.Id));

            // A session made before the sessions were read joins the stored ones; the patient read before sees it too.
            this.fixture.Server.Select(1);
            IPatient next = this.database.CurrentPatient;
            ISession second = next.GetInstance<ISession>();
            // New session ids come from incrementing the server's highest id so far, so both
            // exceed the stored ids 1 and 2 and second exceeds created (for example 3 and 4 if
            // none higher were loaded).
            Assert.Equal(new[] { 1, 2, created.Id, second.Id }, next.Sessions.Select(s => s.Id).OrderBy(i => i));
            Assert.Contains(second.Id, patient.Sessions.Select(s => s.Id));
        }

        [Fact]
        public void SessionProtocolAndTestRoundTripThroughTheServer()
        {
            this.fixture.Server.Select(1);
            ISession session = this.database.CurrentPatient.Sessions.Single(s => s.Id == 1);
            Assert.Equal("DPOAE Screening", session.Protocol.Name);
            // The server keeps a session's protocol as the bytes of stored XML; the database hands
            // back its settings as bytes.
            Assert.Equal("<Protocol><Settings /></Protocol>", Encoding.UTF8.GetString(session.Protocol.Settings));
            ITest test = session.Tests.Single();
            Assert.Equal("DP-gram right", test.Name);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, test.Data);

            test.Name = "DP-gram left";
            test.Settings = "<DpoaeSetup Ear=\"Left\" />";
            // Each setter writes to the server's test record, whose Data setter copies the stream,
            // so reading the tests again shows all three changes.
            test.Data = new byte[] { 9, 8, 7 };
            ITest stored = session.Tests.Single();
            Assert.Equal("DP-gram left", stored.Name);
            Assert.Equal("<DpoaeSetup Ear=\"Left\" />", stored.Settings);
            Assert.Equal(new byte[] { 9, 8, 7 }, stored.Data);
        }

        [Fact]
        public void ClinicAndExaminerComeFromTheServer()
        {
            IClinic clinic = this.database.CurrentClinic;
            // The server's clinic gives ClinicId, FaxNumber and a text CreateDate; the database's
            // clinic exposes them as Id, Fax and a DateTime.
            Assert.Equal(1, clinic.Id);
            Assert.Equal("Riverside Hearing Clinic", clinic.Name);
            Assert.Equal("555-0101", clinic.Fax);
            Assert.Equal(new DateTime(2020, 1, 15), clinic.CreateDate);
            Assert.Equal("Ann Examiner", this.database.CurrentExaminer.Name);
            Assert.Equal("AE", this.database.CurrentExaminer.Initials);
        }

        [Fact]
        public void TwoSuitesKeepTheirOwnIpcLinks()
        {
            // A second server on its own port, so the fixture's server is left alone.
            int port = FreePort();
            // Each domain gets the current setup information so it can load this test assembly and
            // create SuiteDomain.
            AppDomain[] domains = { AppDomain.CreateDomain("first suite", null, AppDomain.CurrentDomain.SetupInformation), AppDomain.CreateDomain("second suite", null, AppDomain.CurrentDomain.SetupInformation) };
            var sockets = new List<string>();
            Environment.SetEnvironmentVariable("OTOACCESS_PORT", port.ToString());
            // Set before the suites start; domains of one process share its environment, so both
            // suites read these.
            Environment.SetEnvironmentVariable("OTOACCESS_IPC", "1");
            try
            {
                using (var server = new OtoAccessServerProcess(port, ipc: true))
                {
                    SuiteDomain[] suites = domains.Select(d => (SuiteDomain)d.CreateInstanceAndUnwrap(typeof(SuiteDomain).Assembly.FullName, typeof(SuiteDomain).FullName)).ToArray();
                    foreach (SuiteDomain suite in suites)
                        suite.Start();
                    Until(() => suites.All(s => s.PatientName != null));
                    // Names are recorded while the domains live so their sockets can be removed in
                    // finally.
                    sockets.AddRange(suites.SelectMany(s => s.IpcNames));

                    server.Select(2);
                    Until(() => suites.All(s => s.PatientName == "Mary"));
                    // Leaves time for any extra reconnect; each suite must still report exactly
                    // one connection after the client change.
                    Thread.Sleep(500);
                    Assert.All(suites, s => Assert.Equal(1, s.Connections));
                }
            }
            finally
            {
                // Restores the settings the fixture's database was built with, for the other
                // tests.
                Environment.SetEnvironmentVariable("OTOACCESS_PORT", this.fixture.Port.ToString());
                Environment.SetEnvironmentVariable("OTOACCESS_IPC", null);
                foreach (AppDomain domain in domains)
                    AppDomain.Unload(domain);
                // A suite's channel may still be registered when its domain goes, which leaves its socket.
                foreach (string name in sockets)
                    File.Delete(Path.Combine(Path.GetTempPath(), name));
            }
        }
    }
}
