using System.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The connection a <see cref="DataStore"/> hands out. Its commands run in the connection's pending
    /// transaction when none is set on them: the repositories' cached commands set Transaction to null and
    /// run inside the transactions that DbRepository opens (SQLite has one transaction per connection).
    /// A transaction begun while another is pending (a repository's Update inside DbRepository.Modify) is a
    /// savepoint of it: its Commit releases the savepoint and its Rollback undoes only its own work, and the
    /// outer transaction is the pending one again after it.
    /// Readers share a repository's connection under its read lock; the provider's list of a connection's
    /// commands is not thread-safe, so commands join and leave it one at a time.
    /// </summary>
    internal sealed class DataStoreConnection : SqliteConnection
    {
        public DataStoreConnection(string connectionString) : base(connectionString)
        {
        }

        // The transactions that the open savepoints stand in, innermost first.
        private readonly Stack<SqliteTransaction> outerTransactions = new Stack<SqliteTransaction>();

        private readonly object commandsLock = new object();

        public override SqliteCommand CreateCommand() => new DataStoreCommand(this) { CommandTimeout = DefaultTimeout };

        public override SqliteTransaction BeginTransaction(IsolationLevel isolationLevel, bool deferred)
        {
            if (Transaction == null)
            {
                return base.BeginTransaction(isolationLevel, deferred);
            }

            outerTransactions.Push(Transaction);
            base.Transaction = null;
            try
            {
                return base.BeginTransaction(isolationLevel, deferred);
            }
            catch
            {
                base.Transaction = outerTransactions.Pop();
                throw;
            }
        }

        // A completed transaction sets null: the outer one of a savepoint is pending again.
        protected override SqliteTransaction? Transaction
        {
            get => base.Transaction;
            set => base.Transaction = value ?? (outerTransactions.Count > 0 ? outerTransactions.Pop() : null);
        }

        // The statements a SqliteTransaction runs, turned into those of a savepoint while one is open.
        private string ToSavepoint(string commandText)
        {
            var name = "nested" + outerTransactions.Count;
            switch (commandText)
            {
                case "BEGIN;":
                case "BEGIN IMMEDIATE;":
                    return "SAVEPOINT " + name + ";";
                case "COMMIT;":
                    return "RELEASE " + name + ";";
                case "ROLLBACK;":
                    return "ROLLBACK TO " + name + "; RELEASE " + name + ";";
                default:
                    return commandText;
            }
        }

        private sealed class DataStoreCommand : SqliteCommand
        {
            private readonly DataStoreConnection connection;

            public DataStoreCommand(DataStoreConnection connection)
            {
                this.connection = connection;
                Connection = connection;
            }

            public override SqliteConnection? Connection
            {
                get => base.Connection;
                set { lock (connection.commandsLock) base.Connection = value; }
            }

            protected override void Dispose(bool disposing)
            {
                lock (connection.commandsLock) base.Dispose(disposing);
            }

            public override SqliteTransaction? Transaction
            {
                get => base.Transaction ?? (Connection == connection ? connection.Transaction : null);
                set => base.Transaction = value;
            }

            public override string CommandText
            {
                get => base.CommandText;
                set => base.CommandText = connection.outerTransactions.Count > 0 ? connection.ToSavepoint(value) : value;
            }
        }
    }
}
