using Microsoft.Data.Sqlite;
using RenriVel.Storage.Backup;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using static RenriVel.Storage.Data.StringEnumerableExtensions;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Copy one database into another, in-process
    /// </summary>
    public class DatabaseCopyTool
    {
        readonly SqliteConnection source;
        readonly SqliteConnection destination;
        /// <summary>
        /// When set, a source auto_vacuum of 0 (none) is written to the destination as 1 (full)
        /// instead.
        /// </summary>
        readonly bool forceAutoVacuum;
        readonly CancellationToken cancellationToken;
        readonly TransferredSizeUpdated progressTracker;
        string maybeSchemaWithDot;
        /// <summary>
        /// Null for the default schema. When it is null or empty, the SqliteBlob calls use each
        /// connection's Database name instead.
        /// </summary>
        string schema;
        /// <summary>
        /// The open write transaction shared by CopyInternal, CopyContents and
        /// RestartTransactionAndReportProgressSometimes. It is null once committed, rolled back or
        /// cancelled.
        /// </summary>
        System.Data.IDbTransaction dataWriteTransaction;
        /// <summary>
        /// Time of the last data commit, which the restart check compares against a 2000 ms window.
        /// </summary>
        DateTime lastCommitTimeUtc = DateTime.MinValue;

        /// <summary>
        /// The connections are only stored and never disposed here, so the caller keeps ownership
        /// of them.
        /// </summary>
        public DatabaseCopyTool(SqliteConnection source, SqliteConnection destination, bool forceAutoVacuum, CancellationToken cancellationToken, TransferredSizeUpdated progressTracker)
        {
            this.source = source;
            this.destination = destination;
            this.forceAutoVacuum = forceAutoVacuum;
            this.cancellationToken = cancellationToken;
            this.progressTracker = progressTracker;
        }

        /// <summary>
        /// Backup just the specified table from the attached datafile to the main DB
        /// </summary>
        public void CopyTable(string specificTable)
        {
            if (specificTable is null)
            {
                throw new ArgumentNullException(nameof(specificTable));
            }

            CopyInternal(specificTable, copyIndexesViewsAndTriggers: false);
        }

        /// <summary>
        /// Backup the "default" schema from the attached datafile to the main DB
        /// E.g. Wherever the consumer normally expects to find DB data by default
        /// </summary>
        public void CopyDefaultSchema()
        {
            // A null schema and an empty prefix make every statement address each connection's
            // main database.
            schema = null;
            maybeSchemaWithDot = string.Empty;
            CopyInternal(specificTable: null, copyIndexesViewsAndTriggers: true);
        }

        /// <summary>
        /// Backup the specified schema from the attached datafile to the main DB
        /// </summary>
        public void CopySchema(string schema)
        {
            if (schema is null)
            {
                throw new ArgumentNullException(nameof(schema));
            }

            this.schema = schema;
            maybeSchemaWithDot = schema + ".";
            CopyInternal(specificTable: null, copyIndexesViewsAndTriggers: true);
        }

        void CopyInternal(string specificTable, bool copyIndexesViewsAndTriggers)
        {
            // Runs before any table is created, because SQLite applies a changed auto_vacuum mode
            // only while the database still has no tables.
            CopyAutoVacuum();
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            CopyUserVersion();
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Creates every matching table in the destination and returns only those whose rows
            // still need copying; virtual tables are left out of the list.
            var tables = CreateTables(specificTable);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Copying data in separate transaction into the new tables,
            // committing and recreating the transaction every
            // few seconds so that sqlite flushes data to the filesystem
            // this greatly reduces memory usage for big DB files
            dataWriteTransaction = destination.BeginTransaction();
            // Starts the two-second commit window from now.
            lastCommitTimeUtc = DateTime.UtcNow;

            try
            {
                // copy the data from the old tables
                foreach (var table in tables)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // This call can throw OperationCanceledException from a transaction restart,
                    // and the catch below turns that into a plain return.
                    CopyTableData(table);
                }

                // Commits the rows written since the last periodic restart.
                if (dataWriteTransaction != null)
                {
                    dataWriteTransaction.Commit();
                    lastCommitTimeUtc = DateTime.UtcNow;
                    dataWriteTransaction.Dispose();
                    dataWriteTransaction = null;
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                // Any other failure rolls back only the rows written since the last periodic
                // commit; rows committed earlier stay in the destination. A rollback error is
                // stored in the original exception's Data before that exception is rethrown.
                if (dataWriteTransaction != null)
                {
                    try
                    {
                        dataWriteTransaction.Rollback();
                    }
                    catch (Exception ex2)
                    {
                        ex.Data["TransactionRollBackException"] = ex2.ToString();
                    }
                    dataWriteTransaction.Dispose();
                    dataWriteTransaction = null;
                }
                throw;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Only CopyDefaultSchema and CopySchema pass true.
            if (copyIndexesViewsAndTriggers)
            {
                CopyIndexesAndViews();
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // triggers last as they could cause problems before all data is copied
                CopyTriggers();
            }
        }

        /// <summary>
        /// Replays each trigger's stored CREATE statement from the source into the destination, all
        /// within one transaction that is committed after every statement has run.
        /// </summary>
        void CopyTriggers()
        {
            using (var transaction = destination.BeginTransaction())
            {
                using (var cmd = source.CreateCommand())
                {
                    cmd.CommandText = "SELECT sql FROM " + maybeSchemaWithDot + "sqlite_master WHERE sql NOT NULL AND type IN ('trigger') AND name NOT LIKE 'sqlite_%'";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (var cmd2 = destination.CreateCommand())
                            {
                                // With schema "aux", "CREATE TRIGGER tr ..." becomes "CREATE
                                // TRIGGER aux.tr ...".
                                cmd2.CommandText = AddSchemaPrefix(reader.GetString(0));
                                cmd2.ExecuteNonQuery();
                            }
                        }
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Same pattern as CopyTriggers, but for indexes and views. Automatic indexes have NULL sql
        /// or names beginning with sqlite_, so the query skips them; the destination rebuilds them
        /// when it creates its tables.
        /// </summary>
        void CopyIndexesAndViews()
        {
            using (var transaction = destination.BeginTransaction())
            {
                using (var cmd = source.CreateCommand())
                {
                    cmd.CommandText = "SELECT sql FROM " + maybeSchemaWithDot + "sqlite_master WHERE sql NOT NULL AND type IN ('index','view') AND name NOT LIKE 'sqlite_%'";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (var cmd2 = destination.CreateCommand())
                            {
                                cmd2.CommandText = AddSchemaPrefix(reader.GetString(0));
                                cmd2.ExecuteNonQuery();
                            }
                        }
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// First tries a plain read. On SQLite error code 11 it retries once with rows read in
        /// descending rowid order. If that also fails with code 11, the table's rows are skipped
        /// with no error. Any other SqliteException propagates.
        /// </summary>
        void CopyTableData(Table table)
        {
            try
            {
                CopyContents(table);
            }
            catch (SqliteException ex)
            {
                // workaround from https://github.com/dotnet/efcore/issues/14126
                // provider lacks support for selecting from table valued functions
                // should probably be removed when fixed
                if (ex.SqliteErrorCode == 11)
                {
                    try
                    {
                        CopyContents(table, sortDesc: true);
                    }
                    catch (SqliteException exInner) when (exInner.SqliteErrorCode == 11)
                    {
                        // there is a table valued function (e.g. in fts3/4) - that doesn't have hidden rowid column,
                        // for now skip it (and any contents) completely
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        // Create tables
        List<Table> CreateTables(string table = null)
        {
            var tables = new List<Table>();
            // A null table name copies every table; otherwise the @table parameter limits the
            // query to that exact name.
            var tableWhereClause = table is null ? string.Empty : " AND name == @table";
            // All CREATE statements run in one destination transaction, so if one of them throws,
            // none is committed.
            using (var transaction = destination.BeginTransaction())
            {
                using (var cmd = source.CreateCommand())
                {
                    // sqlite_sequence is skipped because SQLite creates it on its own when the
                    // first AUTOINCREMENT table is created.
                    cmd.CommandText = "SELECT name, type, sql FROM " + maybeSchemaWithDot + "sqlite_master " +
                        "WHERE sql NOT NULL AND type=='table' AND name!='sqlite_sequence' " + tableWhereClause;
                    if (table != null)
                    {
                        cmd.Parameters.AddWithValue("@table", table);
                    }

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var name = reader.GetString(0);
                            var sql = reader.GetString(2);
                            // A WITHOUT ROWID table is recognised only by its stored CREATE text
                            // ending in " WITHOUT ROWID". Such tables are read without a rowid
                            // column, and their blobs are copied in memory.
                            bool useRowId = !sql.EndsWith(" WITHOUT ROWID");
                            CreateTable(reader.GetString(0), reader.GetString(1), reader.GetString(2));

                            // virtual tables are created with all main contents, don't copy data again
                            if (!sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                            {
                                tables.Add(new Table(name, isWithoutRowid: !useRowId));
                            }
                        }
                    }
                }

                transaction.Commit();
            }

            return tables;
        }

        void CopyUserVersion()
        {
            using (var cmdRead = source.CreateCommand())
            {
                cmdRead.CommandText = "pragma " + maybeSchemaWithDot + "user_version;";
                using (var cmdWrite = destination.CreateCommand())
                {
                    cmdWrite.CommandText = "pragma " + maybeSchemaWithDot + "user_version=" + cmdRead.ExecuteScalar()?.ToString();
                    cmdWrite.ExecuteNonQuery();
                }
            }
        }

        void CopyAutoVacuum()
        {
            using (var cmdRead = source.CreateCommand())
            {
                cmdRead.CommandText = "pragma " + maybeSchemaWithDot + "auto_vacuum;";
                var autoVacuum = Convert.ToInt32(cmdRead.ExecuteScalar());
                // Example: a source value of 0 with forceAutoVacuum set gives 1; a source value of
                // 2 (incremental) stays 2.
                if (forceAutoVacuum && autoVacuum == 0)
                {
                    autoVacuum = 1;
                }

                using (var cmdWrite = destination.CreateCommand())
                {
                    // this must happen before the transaction begin because of https://sqlite.org/forum/info/91c01ad2c8d61861
                    cmdWrite.CommandText = "pragma " + maybeSchemaWithDot + "auto_vacuum=" + autoVacuum.ToString();
                    cmdWrite.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the statement unchanged when no schema is set. Otherwise it inserts the prefix
        /// right after the leading keywords, so "CREATE INDEX ix ON t(a)" with "aux." becomes
        /// "CREATE INDEX aux.ix ON t(a)". Matching is case-sensitive, and any other leading text
        /// throws NotSupportedException.
        /// </summary>
        string AddSchemaPrefix(string createSql)
        {
            if (string.IsNullOrEmpty(maybeSchemaWithDot))
            {
                return createSql;
            }

            string res;
            if (createSql.StartsWith("CREATE TABLE "))
            {
                res = createSql.Insert("CREATE TABLE ".Length, maybeSchemaWithDot);
            }
            else if (createSql.StartsWith("CREATE VIEW "))
            {
                res = createSql.Insert("CREATE VIEW ".Length, maybeSchemaWithDot);
            }
            else if (createSql.StartsWith("CREATE TRIGGER "))
            {
                res = createSql.Insert("CREATE TRIGGER ".Length, maybeSchemaWithDot);
            }
            else if (createSql.StartsWith("CREATE INDEX "))
            {
                res = createSql.Insert("CREATE INDEX ".Length, maybeSchemaWithDot);
            }
            else if (createSql.StartsWith("CREATE UNIQUE INDEX "))
            {
                res = createSql.Insert("CREATE UNIQUE INDEX ".Length, maybeSchemaWithDot);
            }
            else
            {
                throw new NotSupportedException();
            }

            return res;
        }

        void CreateTable(string tableName, string type, string sql)
        {
            using (var cmd = destination.CreateCommand())
            {
                // A virtual table is not built through its module here. Instead its row is written
                // straight into sqlite_master with writable_schema on and rootpage 0, keeping the
                // source's CREATE VIRTUAL TABLE text.
                if (sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                {
                    // workaround https://github.com/aspnet/EntityFrameworkCore/issues/22682
                    // virtual table meta data is inaccessible/shadowed
                    cmd.CommandText =
                        $"PRAGMA {maybeSchemaWithDot}writable_schema=ON;" +
                        $"INSERT INTO {maybeSchemaWithDot}sqlite_master(type,name,tbl_name,rootpage,sql) VALUES('table',@name,@name,0,@sql);" +
                        $"PRAGMA {maybeSchemaWithDot}writable_schema=OFF;";

                    var name = cmd.CreateParameter();
                    name.ParameterName = "name";
                    name.Value = tableName;
                    cmd.Parameters.Add(name);

                    var pSql = cmd.CreateParameter();
                    pSql.ParameterName = "sql";
                    pSql.Value = sql;
                    cmd.Parameters.Add(pSql);
                }
                else
                {
                    // Ordinary tables run their stored CREATE text with the schema prefix added.
                    cmd.CommandText = AddSchemaPrefix(sql);
                }

                cmd.ExecuteNonQuery();
            }
        }

        void CopyContents(Table table, bool sortDesc = false)
        {
            try
            {
                // Columns declared BLOB are listed after all the others, and a column named rowid
                // is left out of the non-blob list.
                ReadTableColumns(table.Name, out var nonBlobColumns, out var blobColumns);
                // For rowid tables each BLOB column is selected as its byte length, and rowid is
                // added as the last column. Example: columns a, b and BLOB c read as
                // [a],[b],LENGTH(CAST([c] AS BLOB)),[rowid].
                var columns = nonBlobColumns
                    .Select(c => "[" + c + "]")
                    .Concat(blobColumns.Select(c => table.IsWithoutRowid ? "[" + c + "]" : $"LENGTH(CAST([" + c + "] AS BLOB))"))
                    .Concat(table.IsWithoutRowid ? Array.Empty<string>() : new[] { "[rowid]" });

                // sortDesc adds ORDER BY rowid DESC only for rowid tables.
                var selectCmd =
                    $"SELECT {columns.JoinElements(",")} FROM {maybeSchemaWithDot}\"{table.Name}\" {(sortDesc && !table.IsWithoutRowid ? " ORDER BY rowid DESC" : "")}";

                using (var readCmd = source.CreateCommand())
                {
                    readCmd.CommandText = selectCmd;
                    using (var reader = readCmd.ExecuteReader())
                    {
                        using (var writeCmd = destination.CreateCommand())
                        {
                            // One parameter for each copied column, reused for every row; the
                            // trailing rowid column gets no parameter.
                            var paramsArray = new SqliteParameter[nonBlobColumns.Count + blobColumns.Count];
                            for (int i = 0; i < nonBlobColumns.Count + blobColumns.Count; i++)
                            {
                                paramsArray[i] = writeCmd.CreateParameter();
                                writeCmd.Parameters.Add(paramsArray[i]);
                            }

                            while (reader.Read())
                            {
                                // This call may commit and reopen dataWriteTransaction, or throw
                                // OperationCanceledException, before the current row is written.
                                RestartTransactionAndReportProgressSometimes();

                                #region Read fields
                                var zeroByteArray = new byte[0];
                                for (var i = 0; i < nonBlobColumns.Count + blobColumns.Count; i++)
                                {
                                    paramsArray[i].ResetDbType();
                                    paramsArray[i].ParameterName = "@id" + i;

                                    // Columns declared BLOB take the blob path, and so does any
                                    // other column whose value in this row is a byte array.
                                    if (i >= nonBlobColumns.Count || reader.GetFieldType(i) == typeof(byte[]))
                                    {
                                        // requesting BLOB fields as string causes invalid cast exception
                                        try
                                        {
                                            var blobData = zeroByteArray;
                                            long blobLen;
                                            if (reader.IsDBNull(i))
                                            {
                                                paramsArray[i].Value = DBNull.Value;
                                                paramsArray[i].Size = 0;
                                            }
                                            else
                                            {
                                                // For a declared BLOB column in a rowid table, the
                                                // reader already holds the length, so no bytes are
                                                // read. Value stays the shared zeroByteArray as a
                                                // marker and Size holds the length.
                                                if (i >= nonBlobColumns.Count && !table.IsWithoutRowid)
                                                {
                                                    blobLen = (long)reader.GetValue(i);
                                                }
                                                else
                                                {
                                                    // Other blobs are asked for their length first. Only
                                                    // WITHOUT ROWID tables load the bytes, because they
                                                    // have no rowid to stream by. A rowid-table blob
                                                    // keeps the marker, so 5000 bytes gives Value
                                                    // zeroByteArray and Size 5000.
                                                    blobLen = reader.GetBytes(i, 0, null, 0, 0);
                                                    if (blobLen > 0 && table.IsWithoutRowid)
                                                    {
                                                        blobData = new byte[blobLen];
                                                        reader.GetBytes(i, 0, blobData, 0, (int)blobLen);
                                                    }
                                                }

                                                paramsArray[i].Value = blobData;
                                                paramsArray[i].Size = (int)blobLen;
                                            }
                                        }
                                        catch (InvalidCastException)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // Size is the string length for text and 0 for any other
                                        // value.
                                        var singleValue = reader.GetValue(i);
                                        paramsArray[i].Value = singleValue;
                                        paramsArray[i].Size = (singleValue as string)?.Length ?? 0;
                                    }
                                }

                                #endregion

                                #region Write fields

                                // Allows one retry of this insert after an out-of-memory error.
                                bool addedOnlySpace = true;

                                while (true)
                                {
                                    try
                                    {
                                        writeCmd.Transaction = (SqliteTransaction)dataWriteTransaction;
                                        // Columns that hold the zeroByteArray marker with a
                                        // positive Size are written inline as zeroblob(n) instead
                                        // of a parameter, as in VALUES(@id0,@id1,zeroblob(5000)).
                                        // The trailing SELECT returns the destination rowid of the
                                        // new row.
                                        writeCmd.CommandText =
                                            $"INSERT INTO {maybeSchemaWithDot}\"{table.Name}\"" +
                                            $"({(nonBlobColumns.Concat(blobColumns).Select(c => "[" + c + "]").JoinElements(","))}) " +
                                            $"VALUES({string.Join(",", paramsArray.Select(p => p.Value == zeroByteArray && p.Size > 0 ? $"zeroblob({p.Size})" : $"{p.ParameterName}"))}); SELECT last_insert_rowid()";

                                        var lastInsertRowId = (long)writeCmd.ExecuteScalar();
                                        // When no schema is set, SqliteBlob is pointed at each
                                        // connection's Database name.
                                        var fromSchema = !string.IsNullOrEmpty(this.schema) ? this.schema : source.Database;
                                        var toSchema = !string.IsNullOrEmpty(this.schema) ? this.schema : destination.Database;

                                        // handle any outstanding zero blobs
                                        if (!table.IsWithoutRowid)
                                        {
                                            for (var i = 0; i < nonBlobColumns.Count + blobColumns.Count; i++)
                                            {
                                                // Each marker column is filled by streaming from the
                                                // source row into the row just inserted. The source
                                                // row is found by the rowid in the reader's last
                                                // column, so the blob is never loaded into a byte
                                                // array here.
                                                if (paramsArray[i].Value == zeroByteArray && paramsArray[i].Size > 0)
                                                {
                                                    // Non-blob columns share the reader's ordinal, so
                                                    // their name comes from the reader; blob columns
                                                    // take their name from blobColumns.
                                                    string col = i < nonBlobColumns.Count ? reader.GetName(i) : blobColumns[i - nonBlobColumns.Count];
                                                    var rowId = (long)reader.GetValue(reader.FieldCount - 1);
                                                    using (Stream readStream = new SqliteBlob(source, fromSchema, table.Name, col, rowId, readOnly: true))
                                                    using (Stream writeStream = new SqliteBlob(destination, toSchema, table.Name, col, lastInsertRowId, readOnly: false))
                                                    {
                                                        StreamHelper.CopyStream(readStream, writeStream);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                    catch (SqliteException ex) when (ex.SqliteErrorCode == 7 && addedOnlySpace)
                                    {
                                        // 7: SQLITE_NOMEM

                                        addedOnlySpace = false;

                                        // Sets the large object heap to compact on the next
                                        // collection and forces a collection, after which the loop
                                        // retries. A second out-of-memory error falls through to
                                        // the next catch and is rethrown.
                                        System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                                        System.GC.Collect();
                                    }
                                    catch (SqliteException ex)
                                    {
                                        if (ex.SqliteErrorCode == 19)
                                        {
                                            // 19: SQLITE_CONSTRAINT = duplicate row
                                            break;
                                        }

                                        throw;
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Tags any failure with the table name before rethrowing it.
                ex.Data["Table"] = table.Name;
                throw;
            }
        }

        void ReadTableColumns(string table, out List<string> nonBlobColumns, out List<string> blobColumns)
        {
            nonBlobColumns = new List<string>();
            blobColumns = new List<string>();
            using (var cmd = source.CreateCommand())
            {
                cmd.CommandText = "pragma table_info([" + table + "])";
                using (var reader = cmd.ExecuteReader())
                {
                    var nameOrdinal = reader.GetOrdinal("name");
                    var typeOrdinal = reader.GetOrdinal("type");
                    while (reader.Read())
                    {
                        var name = reader.GetString(nameOrdinal);
                        // Only a declared type of exactly BLOB, in any letter case, counts as a
                        // blob. Columns with no type, or a type such as LONGBLOB, go to the
                        // non-blob list and are checked row by row in CopyContents.
                        var isBlob = reader.GetString(typeOrdinal).Equals("BLOB", StringComparison.OrdinalIgnoreCase);
                        if (isBlob)
                        {
                            blobColumns.Add(name);
                        }
                        else
                        {
                            if (name != "rowid")
                            {
                                nonBlobColumns.Add(name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name and rowid mode of a table whose rows CopyContents must copy.
        /// </summary>
        class Table
        {
            public string Name { get; }
            public bool IsWithoutRowid { get; }

            public Table(string name, bool isWithoutRowid)
            {
                Name = name;
                IsWithoutRowid = isWithoutRowid;
            }
        }

        /// <summary>
        /// Commits and reopens the shared transaction once 2000 ms have passed since the last
        /// commit, or at once when cancellation is requested. For example, after a commit at 0 s, a
        /// row at 1.5 s does nothing and a row at 2.1 s commits. On cancellation it commits the
        /// rows so far, clears the transaction and throws OperationCanceledException.
        /// </summary>
        void RestartTransactionAndReportProgressSometimes()
        {
            if (cancellationToken.IsCancellationRequested || lastCommitTimeUtc + TimeSpan.FromMilliseconds(2000) <= DateTime.UtcNow)
            {
                // restart the transaction to prevent it from growing too big
                if (dataWriteTransaction != null)
                {
                    dataWriteTransaction.Commit();
                    dataWriteTransaction.Dispose();
                    lastCommitTimeUtc = DateTime.UtcNow;
                    if (cancellationToken.IsCancellationRequested)
                    {
                        dataWriteTransaction = null;
                        throw new OperationCanceledException();
                    }
                    dataWriteTransaction = destination.BeginTransaction();
                }

                // Progress is reported only at these restarts, not for every row.
                progressTracker?.Invoke(DataStore.GetDatafileSize(destination, schema));
            }
        }

    }
}
