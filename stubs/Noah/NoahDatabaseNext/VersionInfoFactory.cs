// Stand-in for the Noah host's engine detection: the engine is read from the setting NOAH_ENGINE
// (environment variable, "3" for Noah 3, otherwise Noah 4).
using System;
using SELDAVEX.Database.NoahDatabaseNext.Interfaces;

namespace SELDAVEX.Database.NoahDatabaseNext
{
    /// <summary>Detects the installed Noah engine.</summary>
    public static class VersionInfoFactory
    {
        /// <summary>Returns the installed engine's version information.</summary>
        public static INoahVersionInformation Create()
        {
            return new NoahVersionInformation(Environment.GetEnvironmentVariable("NOAH_ENGINE") == "3");
        }

        private class NoahVersionInformation : INoahVersionInformation
        {
            public NoahVersionInformation(bool isNoahEngine3)
            {
                this.IsNoahEngine3 = isNoahEngine3;
            }

            public bool IsNoahEngine3 { get; }
        }
    }
}
