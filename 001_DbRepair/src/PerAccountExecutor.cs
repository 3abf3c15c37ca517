using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.DbRepair
{
    /// <summary>
    /// Runs a step on every account's data directory under a data store location and adds up what
    /// the step returns. An account's directory is named by its configuration UID (a GUID) and an
    /// account bound to another one has its directory inside the other's, so GUID-named
    /// directories are walked down from the location; other directories are left alone.
    /// </summary>
    public static class PerAccountExecutor
    {
        public static int Execute(string location, Func<string, int> action)
        {
            int total = 0;
            foreach (string accountDirectory in GetAccountDirectories(location))
            {
                total += action(accountDirectory);
            }
            return total;
        }

        public static long Execute(string location, Func<string, long> action)
        {
            long total = 0;
            foreach (string accountDirectory in GetAccountDirectories(location))
            {
                total += action(accountDirectory);
            }
            return total;
        }

        private static List<string> GetAccountDirectories(string location)
        {
            var directories = new List<string>();
            AddAccountDirectories(location, directories);
            return directories;
        }

        // Each account directory comes before the directories of the accounts bound to it.
        private static void AddAccountDirectories(string directory, List<string> directories)
        {
            string[] subdirectories = Directory.GetDirectories(directory);
            Array.Sort(subdirectories, StringComparer.Ordinal);
            foreach (string subdirectory in subdirectories)
            {
                if (Guid.TryParse(Path.GetFileName(subdirectory), out _))
                {
                    directories.Add(subdirectory);
                    AddAccountDirectories(subdirectory, directories);
                }
            }
        }
    }
}
