using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;
using ZALNERO.OAE.Suite;
using ZALNERO.SuiteCommon.SuiteCommonLibrary;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Enums;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;

namespace Tests.Suite
{
    /// <summary>-regserver/-unregserver through the Noah stand-in, whose registration file is set per test.</summary>
    public class NoahRegistrationTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "noah-registrations-" + Guid.NewGuid() + ".txt");

        class BetaConfiguration : IConfiguration
        {
            public string SuiteName => "Test Suite";
            public Version SuiteVersion => new Version(4, 2, 17, 9);
            public Version BuildVersion => SuiteVersion;
            /// <summary>
            /// The Beta state is what adds " BETA" to the version that the Noah 4 registration
            /// sends.
            /// </summary>
            public DevelopmentState DevelopmentState => DevelopmentState.Beta;
            public NoahConfiguration NoahConfiguration { get; } = new NoahConfiguration(0x00120034, "Suite.exe", "Button.dll",
                // The test host runs from elsewhere: a rooted path points the suite at the stand-in built beside the tests.
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Noah3Server.exe"));
            public IEnumerable<ModuleId> AvailableModuleIds => new ModuleId[0];
            public FirmwareControl FirmwareControl => null;
        }

        public NoahRegistrationTests()
        {
            Environment.SetEnvironmentVariable("NOAH_REGISTRATION_FILE", file);
            Environment.SetEnvironmentVariable("NOAH_ENGINE", null);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("NOAH_REGISTRATION_FILE", null);
            Environment.SetEnvironmentVariable("NOAH_ENGINE", null);
            File.Delete(file);
        }

        [Fact]
        public void RegisterOnNoah4SplitsTheModuleIdAndSendsTheVersionWithState()
        {
            Assert.True(NoahRegistrationTools.Register(new[] { "-RegServer" }, new BetaConfiguration()));

            Assert.Equal(new[] { string.Join("\t", "Noah4", "18", "52", "Test Suite", Path.Combine(Application.StartupPath, "Suite.exe"),
                                              Path.Combine(Application.StartupPath, "Button.dll"), "4.2.17 BETA") }, File.ReadAllLines(file));
        }

        [Fact]
        public void UnregserverRemovesTheNoah4Registration()
        {
            // Only the 18/52 entry should go; the 53 entry, which shares the first id, must
            // survive.
            File.WriteAllText(file, "Noah4\t18\t52\tTest Suite\nNoah4\t18\t53\tOther\n");

            Assert.True(NoahRegistrationTools.Register(new[] { "-unregserver" }, new BetaConfiguration()));

            Assert.Equal(new[] { "Noah4\t18\t53\tOther" }, File.ReadAllLines(file));
        }

        [Fact]
        public void OnNoah3TheRegistrationServerRegistersAndUnregisters()
        {
            Environment.SetEnvironmentVariable("NOAH_ENGINE", "3");

            Assert.True(NoahRegistrationTools.Register(new[] { "-regserver" }, new BetaConfiguration()));
            Assert.Equal(new[] { "Noah3\tTitan" }, File.ReadAllLines(file));

            Assert.True(NoahRegistrationTools.Register(new[] { "-unregserver" }, new BetaConfiguration()));
            Assert.Empty(File.ReadAllLines(file));
        }

        [Fact]
        public void AnotherArgumentRegistersNothing()
        {
            // With -noah first, the later -regserver is not taken as a request, and nothing is
            // written, so the file is never created.
            string[] args = { "-noah", "-regserver" };

            Assert.False(NoahRegistrationTools.IsRegistrationRequsted(args));
            Assert.False(NoahRegistrationTools.Register(args, new BetaConfiguration()));
            Assert.False(File.Exists(file));
        }
    }
}
