// Stand-in for the Noah 3 registration server that a suite runs to (de)register itself with a Noah 3
// installation: "-regserver NAME" records NAME, "-unregserver" removes it, in the stand-in's registration file.
using System;
using SELDAVEX.Database.NoahDatabaseNext;

namespace Noah3Server
{
    internal static class Program
    {
        private const string Key = "Noah3";

        private static int Main(string[] args)
        {
            string option = args.Length > 0 ? args[0].ToUpperInvariant() : "";
            if (option == "-REGSERVER" && args.Length > 1)
            {
                RegistrationFile.Set(Key, args[1]);
                return 0;
            }

            if (option == "-UNREGSERVER")
            {
                return RegistrationFile.Remove(Key) ? 0 : 1;
            }

            Console.Error.WriteLine("usage: Noah3Server -regserver NAME | -unregserver");
            return 2;
        }
    }
}
