/*
 * Scans every data file under the store location and decides which ones need inspection. Each
 * chosen file is opened, tested and, when needed, rebuilt by copying into a "-fix" file that is
 * swapped in while the old file is kept as "-bak". Listeners get the file name before inspection
 * and a signal when a rebuild begins. Cancellation is turned into a SQLite interrupt on the open
 * connection. Other failures are rethrown carrying the file's path relative to the store.
 */
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;
using System;
using System.IO;
using System.Threading;

namespace RenriVel.DbRepair
{
    public class CorruptionChecker
    {
        public delegate void FileBeingChecked(object sender, string filename);

        private readonly CorruptionCheckMode corruptionCheckMode;
        private readonly DataStore dataStore;

        public event FileBeingChecked? NewFileIsBeingChecked;
        public event EventHandler? RepairStarts;

        public CorruptionChecker(DataStore dataStore, CorruptionCheckMode corruptionCheckMode)
        {
            this.dataStore = dataStore;
            this.corruptionCheckMode = corruptionCheckMode;
        }

        /// <summary>
        /// Forced options select every file. Otherwise a file is selected only when a non-empty
        /// -wal or -journal companion exists. Any system exception while probing those files also
        /// selects it, with the message kept in reason.
        /// </summary>
        private bool ShouldCheckCorruption(RepairOptions repairOptions, string databaseFile, out string reason)
        {
            reason = string.Empty;

            if ((repairOptions & (RepairOptions.CheckAllForCorruption | RepairOptions.RebuildAllDatafiles)) != 0)
            {
                reason = "forced by options";
                return true;
            }

            try
            {
                if (File.Exists(databaseFile + "-wal") &&
                    new FileInfo(databaseFile + "-wal").Length > 0L)
                {
                    reason = "wal exists";
                    return true;
                }
                
                var journalFile = new FileInfo(databaseFile + "-journal");
                if (journalFile.Exists && journalFile.Length > 0L)
                {
                    reason = "journal file exists";
                    return true;
                }

                return false;
            }
            catch (SystemException e)
            {
                reason = "exception occured (" + e.Message + ")";
                return true;
            }
        }

        public void CheckCorruption(RepairOptions repairOptions, CancellationToken token)
        {
            foreach (var databaseFile in Directory.GetFiles(dataStore.Location, "*.dat",
                SearchOption.AllDirectories))
            {
                token.ThrowIfCancellationRequested();

                // The ordinal, case-sensitive comparison keeps only names ending exactly in .dat.
                // A three-letter search pattern can also match longer extensions that begin with
                // .dat.
                if(!Path.GetExtension(databaseFile).Equals(".dat"))
                    continue;
                
                if (!ShouldCheckCorruption(repairOptions, databaseFile, out string reason))
                    continue;

                NewFileIsBeingChecked?.Invoke(this, Path.GetFileName(databaseFile));

                try
                {
                    // The registration interrupts whatever statement the source connection is
                    // running, so a long integrity check or copy can stop early. The registration
                    // is disposed before the connection.
                    using (var sourceConnection = dataStore.GetSQLiteConnection(databaseFile))
                    using (token.Register(() =>
                        {
                            try
                            {
                                SQLitePCL.raw.sqlite3_interrupt(sourceConnection.Handle);
                            }
                            catch
                            {
                                // The underlying database connection might be already freed.
                            }
                        }))
                    {
                        // A rebuild happens when it is forced, when corruption is detected, or
                        // when the file is healthy but not in auto-vacuum mode.
                        if ((repairOptions & RepairOptions.RebuildAllDatafiles) != 0 ||
                            DataStore.IsCorrupted(databaseFile, sourceConnection, corruptionCheckMode) ||
                            !DataStore.IsAutoVacuum(sourceConnection))
                        {
                            token.ThrowIfCancellationRequested();

                            RepairStarts?.Invoke(this, EventArgs.Empty);

                            // Leftovers from an earlier interrupted rebuild are removed first;
                            // File.Delete does not throw for a missing file.
                            File.Delete(databaseFile + "-fix");
                            File.Delete(databaseFile + "-fix-shm");
                            File.Delete(databaseFile + "-fix-wal");

                            using (var destinationConnection = dataStore.GetSQLiteConnection(databaseFile + "-fix"))
                            {
                                var tool = new DatabaseCopyTool(sourceConnection, destinationConnection, true, token,
                                    progressTracker: null);
                                tool.CopyDefaultSchema();
                            }

                            // The source must be closed before its file is renamed below, since an
                            // open connection keeps the file in use.
                            sourceConnection.Close();

                            File.Delete(databaseFile + "-bak");
                            File.Delete(databaseFile + "-bak-shm");
                            File.Delete(databaseFile + "-bak-wal");

                            // The original is moved aside before the fixed copy takes its name, so
                            // a failing move leaves the original under -bak rather than lost. For
                            // example, mail_index.dat becomes mail_index.dat-bak, then
                            // mail_index.dat-fix becomes mail_index.dat.
                            File.Move(databaseFile, databaseFile + "-bak");
                            if (File.Exists(databaseFile + "-shm"))
                            {
                                File.Move(databaseFile + "-shm", databaseFile + "-bak-shm");
                            }

                            if (File.Exists(databaseFile + "-wal"))
                            {
                                File.Move(databaseFile + "-wal", databaseFile + "-bak-wal");
                            }

                            File.Move(databaseFile + "-fix", databaseFile);
                            if (File.Exists(databaseFile + "-fix-shm"))
                            {
                                File.Move(databaseFile + "-fix-shm", databaseFile + "-shm");
                            }

                            if (File.Exists(databaseFile + "-fix-wal"))
                            {
                                File.Move(databaseFile + "-fix-wal", databaseFile + "-wal");
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // An interrupt raised by the cancellation callback surfaces as a SQLite error.
                    // Checking the token here reports it as cancellation instead of a file
                    // failure.
                    token.ThrowIfCancellationRequested();
                    // For example, with location C:\Data and file C:\Data\acc\mail_index.dat, the
                    // stored value is \acc\mail_index.dat.
                    e.Data["databaseFile"] = databaseFile.Substring(dataStore.Location.Length);
                    throw;
                }
            }
        }
    }
}
