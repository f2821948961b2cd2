// Stand-in for the Noah host's store of module registrations: a text file, one registration a line
// ("key<TAB>data"). Its path comes from the setting NOAH_REGISTRATION_FILE (environment variable);
// without it, noah-registrations.txt in the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SELDAVEX.Database.NoahDatabaseNext
{
    /// <summary>The registrations the stand-in keeps.</summary>
    public static class RegistrationFile
    {
        /// <summary>Gets the registration file's path.</summary>
        public static string FilePath => Environment.GetEnvironmentVariable("NOAH_REGISTRATION_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "noah-registrations.txt");

        /// <summary>Adds the registration under <paramref name="key"/>, replacing an earlier one.</summary>
        public static void Set(string key, string data)
        {
            List<string> lines = ReadOthers(key, out _);
            lines.Add(key + "\t" + data);
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>Removes the registration under <paramref name="key"/>; true if there was one.</summary>
        public static bool Remove(string key)
        {
            List<string> lines = ReadOthers(key, out bool found);
            File.WriteAllLines(FilePath, lines);
            return found;
        }

        private static List<string> ReadOthers(string key, out bool found)
        {
            List<string> lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath).ToList() : new List<string>();
            found = lines.RemoveAll(l => l.StartsWith(key + "\t")) > 0;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            return lines;
        }
    }
}
