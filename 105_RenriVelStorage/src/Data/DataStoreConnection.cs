using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The connection a <see cref="DataStore"/> hands out. Its commands run in the connection's pending
    /// transaction when none is set on them: the repositories' cached commands set Transaction to null and
    /// run inside the transactions that DbRepository opens (SQLite has one transaction per connection).
    /// </summary>
    internal sealed class DataStoreConnection : SqliteConnection
    {
        public DataStoreConnection(string connectionString) : base(connectionString)
        {
        }

        public override SqliteCommand CreateCommand() => new DataStoreCommand(this) { CommandTimeout = DefaultTimeout };

        private sealed class DataStoreCommand : SqliteCommand
        {
            private readonly DataStoreConnection connection;

            public DataStoreCommand(DataStoreConnection connection)
            {
                this.connection = connection;
                Connection = connection;
            }

            public override SqliteTransaction? Transaction
            {
                get => base.Transaction ?? (Connection == connection ? connection.Transaction : null);
                set => base.Transaction = value;
            }
        }
    }
}
