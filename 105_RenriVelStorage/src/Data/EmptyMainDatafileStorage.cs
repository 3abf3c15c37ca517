using System.Threading;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Backup;

namespace RenriVel.Storage.Data;

/// <summary>
/// Gives a backup target a main data file even when there is nothing to copy.
/// </summary>
public static class EmptyMainDatafileStorage
{
    public static void CreateMainDatafile(DataStore store)
    {
        // the backup origin might have no main.dat datafile at all, so we need to create one in the backup destination
        CreateEmptyMainDatafile(store);
    }

    public static ILiveBackupCapable AsLiveBackupCapable() => new LiveBackupCapableImpl();

    private static void CreateEmptyMainDatafile(DataStore store)
    {
        // Writing the user version forces SQLite to actually create the file on disk; opening
        // alone does not.
        using var con = store.GetConnection("main.dat", false);
        using var command = con.CreateCommand();
        command.CommandText = $"pragma user_version=777;";
        command.ExecuteNonQuery();
    }

    private class LiveBackupCapableImpl : ILiveBackupCapable
    {
        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            CreateEmptyMainDatafile(targetDataStore);
        }

        /// <summary>
        /// Nothing is copied, so progress reporting sees a total of zero bytes.
        /// </summary>
        public long TotalSize => 0;
    }
}
