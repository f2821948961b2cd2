using System;

namespace ZALNERO.SuiteCommon.SuiteCommonLibrary
{
    /// <summary>
    /// Helpers for the suite's start.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Picks the database from the command line: <c>-noah</c> or <c>-otoaccess</c> (any case), else standalone.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public static DatabaseType GetDatabaseType(string[] args)
        {
            foreach (string argument in args)
            {
                if (argument.Equals("-noah", StringComparison.OrdinalIgnoreCase))
                {
                    return DatabaseType.Noah;
                }

                if (argument.Equals("-otoaccess", StringComparison.OrdinalIgnoreCase))
                {
                    return DatabaseType.OtoAccess;
                }
            }

            return DatabaseType.Standalone;
        }
    }
}
