using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RenriVel.DbRepair;

namespace DbRepair
{
    /// <summary>
    /// Entry of the database repair tool; RenriVel.exe calls it for its /dbrepair switch and the
    /// macOS wrapper calls it too.
    /// Arguments: -databasedir &lt;dir&gt; (required: the data store to repair), -quick (quick
    /// corruption check instead of the full integrity check), -checkall (check every data file
    /// for corruption), -rebuildall (rebuild every data file), -rebuildfti (also rebuild the
    /// full-text indexes), -skipconsistency (stop after the corruption check), -silence (close the
    /// window when the run ends).
    /// </summary>
    public static class Program
    {
        private const string Title = "Database repair";

        /// <summary>
        /// Runs the check window and returns its ResultCode as the exit code.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Dictionary<string, string> arguments = DbBackup.Program.ParseArguments(args);

                if (!arguments.TryGetValue("-databasedir", out string? databaseDirectory) || databaseDirectory.Length == 0)
                {
                    MessageBox.Show("The -databasedir argument must be supplied.", Title);
                    return (int)ResultCode.WrongArguments;
                }

                if (!Directory.Exists(databaseDirectory))
                {
                    MessageBox.Show("The database directory does not exist: " + databaseDirectory, Title);
                    return (int)ResultCode.DatabaseDirectoryDoesNotExist;
                }

                var checkMode = arguments.ContainsKey("-quick")
                    ? RenriVel.Storage.Data.CorruptionCheckMode.Quick
                    : RenriVel.Storage.Data.CorruptionCheckMode.Normal;

                var repairOptions = RepairOptions.None;
                if (arguments.ContainsKey("-checkall"))
                    repairOptions |= RepairOptions.CheckAllForCorruption;
                if (arguments.ContainsKey("-rebuildall"))
                    repairOptions |= RepairOptions.RebuildAllDatafiles;
                if (arguments.ContainsKey("-rebuildfti"))
                    repairOptions |= RepairOptions.RebuildFulltextIndexes;
                if (arguments.ContainsKey("-skipconsistency"))
                    repairOptions |= RepairOptions.SkipConsistencyCheck;

                using var form = new FormCheck(databaseDirectory, repairOptions, checkMode, arguments.ContainsKey("-silence"));
                Application.Run(form);
                return (int)form.ResultCode;
            }
            catch (Exception)
            {
                return (int)ResultCode.GeneralError;
            }
        }
    }
}
