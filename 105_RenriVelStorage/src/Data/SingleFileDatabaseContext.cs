using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using System.Data;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Wraps one database file and its connection; the lock serializes disposal against running
    /// reads and vacuum calls.
    /// </summary>
    public class SingleFileDatabaseContext : IDisposable, ICompactable
    {
        public string Name { get; }
        public SqliteConnection Connection { get; }
        public ReaderWriterLockAlt Lock { get; }
        public UserVersions UserVersions { get; }
        public ICompactor? Compactor { get; }

        private bool isDisposed;

        public SingleFileDatabaseContext(string name, SqliteConnection connection, ICompactor? compactor)
        {
            Name = name;
            Connection = connection;
            Compactor = compactor;
            Lock = new ReaderWriterLockAlt();
            UserVersions = new UserVersions(connection);

            // Registration happens last, so the compactor only ever sees a fully built context.
            if (compactor != null)
                compactor.Register(this);
        }

        public void Dispose()
        {
            // Unregisters first so the compactor stops picking this context before the connection
            // goes away.
            Compactor?.Unregister(this);

            // make sure no transaction running on the connection is finishing right now
            using (Lock.WriteLock())
            {
                // Set under the write lock, so any reader that has already passed the disposed
                // check finishes before the connection is closed.
                isDisposed = true;
            }

            UserVersions.Dispose();
            Connection.Dispose();
        }

        int ICompactable.CompactorSlot { get; set; }

        public long GetFreePageCount()
        {
            using (Lock.ReadLock())
            {
                if (isDisposed) throw new ObjectDisposedException(GetType().FullName);

                // pragma freelist_count returns the number of free pages in the database.
                using var command = Connection.CreateCommand();
                command.CommandText = "pragma freelist_count;";
                return (long)command.ExecuteScalar()!;
            }
        }

        public long Compact(long pages)
        {
            long compactedPages = 0;

            using (Lock.ReadLock())
            {
                if (isDisposed) throw new ObjectDisposedException(GetType().FullName);

                // A failed vacuum leaves compactedPages at whatever was counted before the
                // failure, not necessarily 0.
                try
                {
                    using var command = Connection.CreateCommand();

                    // incremental_vacuum(numPages) moves free pages in a database to end of the database file
                    // and truncates the database file by the same number of pages.
                    command.CommandText = "pragma freelist_count;";
                    long freePagesBefore = (long)command.ExecuteScalar();
                    command.CommandText = $"pragma incremental_vacuum({pages});";
                    using var reader = command.ExecuteReader(CommandBehavior.SingleResult);
                    // this is how you actually can get the number of compacted pages - the pragma above returns each compacted page as a seperate row in the result
                    while (reader.Read()) compactedPages++;
                    // Falls back to the pages that left the free list when no rows came back.
                    if (compactedPages == 0) // this is how you get the same if the statement actually didn't return any rows
                    {
                        reader.Close();
                        command.CommandText = "pragma freelist_count;";
                        compactedPages = freePagesBefore - (long)command.ExecuteScalar();
                    }
                }
                catch (DbException)
                {
                    // ignore failed vacuum operations, e.g. because of insufficient disk space
                }
            }

            return compactedPages;
        }

        public void ForceCheckpointAndCleanup()
        {
            // Turning the no-checkpoint-on-close option off (0) makes closing the connection
            // checkpoint the log again.
            SQLitePCL.raw.sqlite3_db_config(Connection.Handle, SQLitePCL.raw.SQLITE_DBCONFIG_NO_CKPT_ON_CLOSE, 0, out _);

            using var cmd = Connection.CreateCommand();
            // TRUNCATE copies every logged page into the main file and then shrinks the log file
            // to zero bytes.
            cmd.CommandText = $"PRAGMA main.wal_checkpoint(TRUNCATE);";
            cmd.ExecuteNonQuery();
        }
    }
}
