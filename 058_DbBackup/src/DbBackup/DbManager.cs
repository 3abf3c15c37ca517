using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace DbBackup
{
    /// <summary>
    /// Holds only static members, so the static fields are shared by every caller, and only one
    /// copy can run at a time without mixing their progress.
    /// </summary>
    class DbManager
    {
        /// <summary>
        /// Set at the start of CopyDatabase and then read by CopyContents, so CopyContents must
        /// only run inside a CopyDatabase call.
        /// </summary>
        static MainForm frm;
        /// <summary>
        /// Count of rows inserted so far in the current copy. It is reported with contentCount
        /// after each row.
        /// </summary>
        static long contentIdx;
        /// <summary>
        /// Total of COUNT(*) over all non-virtual tables, summed before any rows are copied.
        /// </summary>
        static long contentCount;

        /// <summary>
        /// Runs once before the first use of the class. An IntPtr size of 8 means a 64-bit process,
        /// so the x64 build is loaded from the SQLite folder beside the executable; otherwise the
        /// x86 build is loaded.
        /// </summary>
        static DbManager()
        {
            if (IntPtr.Size == 8)
                LoadLibrary(Path.GetDirectoryName(Application.ExecutablePath) + @"\SQLite\x64\sqlite3.dll");
            else
                LoadLibrary(Path.GetDirectoryName(Application.ExecutablePath) + @"\SQLite\x86\sqlite3.dll");
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        public static void CopyDatabase(IDbConnection source, IDbConnection destination, bool forceAutoVacuum, MainForm frm)
        {
            DbManager.frm = frm;
            List<string> tables = new List<string>();

            // Copy auto_vacuum:
            using (IDbCommand command = source.CreateCommand())
            {
                command.CommandText = "pragma auto_vacuum;";
                int auto_vacuum = Convert.ToInt32(command.ExecuteScalar());
                if (forceAutoVacuum && auto_vacuum == 0)
                    auto_vacuum = 1;
                using (IDbCommand command2 = destination.CreateCommand())
                {
                    command2.CommandText = "pragma auto_vacuum=" + auto_vacuum;
                    command2.ExecuteNonQuery();
                }
            }
            if (frm.CheckCancellationPending()) return;

            // Copy user_version too.  The backup API uses this.
            using (IDbCommand command = source.CreateCommand())
            {
                command.CommandText = "pragma user_version;";
                using (IDbCommand command2 = destination.CreateCommand())
                {
                    command2.CommandText = "pragma user_version=" + command.ExecuteScalar();
                    command2.ExecuteNonQuery();
                }
            }
            if (frm.CheckCancellationPending()) return;

            // Copy all the tables, indexes, etc. but not the content.
            using (IDbTransaction transaction = destination.BeginTransaction())
            {
                using (IDbCommand command = source.CreateCommand())
                {
                    // sqlite_sequence is left out because SQLite creates it on its own when an
                    // AUTOINCREMENT table is created.
                    command.CommandText = "SELECT name, type, sql FROM sqlite_master WHERE sql NOT NULL AND type=='table' AND name!='sqlite_sequence'";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string name = reader.GetString(0);
                            string sql = reader.GetString(2);

                            CopyTable(source, destination, reader.GetString(0), reader.GetString(1), reader.GetString(2));

                            // Virtual tables have no content.
                            if (!sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                                tables.Add(name);
                        }
                    }
                }
                // Commits all the table definitions at once, before any content is copied.
                transaction.Commit();
            }

            if (frm.CheckCancellationPending()) return;
            // Reopening makes the destination connection read its schema again, which includes any
            // rows that CopyTable wrote directly into sqlite_master.
            destination.Close();
            destination.Open();


            using (IDbTransaction transaction = destination.BeginTransaction())
            {
                if (frm.CheckCancellationPending())
                {
                    transaction.Rollback();
                    return;
                }

                // Both counters are reset for each copy, and the totals are counted up front so
                // that progress can be shown as a fraction. For example, tables of 10 and 30 rows
                // give a contentCount of 40.
                contentIdx = contentCount = 0;
                foreach (string tableName in tables)
                {
                    // Doubling any embedded double quote keeps the identifier intact inside the
                    // quotes, so a table named a"b becomes "a""b".
                    string cmdText = "SELECT COUNT(*) FROM \"" + tableName.Replace("\"", "\"\"") + "\"";
                    using (IDbCommand command = source.CreateCommand())
                    {
                        command.CommandText = cmdText;
                        contentCount += (long)command.ExecuteScalar();
                    }
                }

                // Copy the content.
                foreach (string tableName in tables)
                {
                    if (frm.CheckCancellationPending())
                    {
                        transaction.Rollback();
                        return;
                    }

                    try
                    {
                        // The rowid is selected as column 0 so that CopyContents can find each
                        // source row again when it streams blobs.
                        CopyContents(source, destination, tableName, "SELECT rowid, * FROM \"" + tableName.Replace("\"", "\"\"") + "\"");
                    }
                    catch (DbException exception)
                    {
                        // If this table appears corrupted, try to read the rows backwards.
                        if (GetSqliteError(exception) == SQLiteErrorCode.Corrupt)
                        {
                            try
                            {
                                // On a corrupt read, a second pass reads the table from its
                                // highest rowid down, to reach rows past the damaged spot. If that
                                // pass also hits corruption, the rest of the table is dropped and
                                // the copy goes on to the next table.
                                CopyContents(source, destination, tableName, "SELECT rowid, * FROM \"" + tableName.Replace("\"", "\"\"") + "\" ORDER BY rowid DESC");
                            }
                            catch (DbException exception2)
                            {
                                if (GetSqliteError(exception2) != SQLiteErrorCode.Corrupt)
                                    throw;
                                // else ignore the rest of the table
                            }
                        }
                        else
                            throw;
                    }
                }

                // Copy the indexes, views, and triggers now that the content is in place.
                using (IDbCommand command = source.CreateCommand())
                {
                    // Indexes are created after the rows are in, so each index is built once over
                    // the full content rather than updated per insert.
                    command.CommandText = "SELECT sql FROM sqlite_master WHERE sql NOT NULL AND type IN ('index','view') AND name NOT LIKE 'sqlite_%'";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (IDbCommand command2 = destination.CreateCommand())
                            {
                                command2.CommandText = reader.GetString(0);
                                command2.ExecuteNonQuery();
                            }
                        }
                    }
                }

                using (IDbCommand command = source.CreateCommand())
                {
                    // Triggers are created last so that none of them fires while the copied rows
                    // are being inserted.
                    command.CommandText = "SELECT sql FROM sqlite_master WHERE sql NOT NULL AND type IN ('trigger') AND name NOT LIKE 'sqlite_%'";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (IDbCommand command2 = destination.CreateCommand())
                            {
                                command2.CommandText = reader.GetString(0);
                                command2.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // A cancellation here rolls back all the content, indexes, views and triggers, but
                // the committed table definitions remain.
                if (frm.CheckCancellationPending())
                {
                    transaction.Rollback();
                    return;
                }

                transaction.Commit();
            }
        }


        /// <summary>
        /// A normal table is created by running its stored CREATE statement. A virtual table is
        /// instead written as a row into sqlite_master with rootpage 0, with writable_schema
        /// switched on only for that insert, so its module is never called to create it.
        /// </summary>
        static void CopyTable(IDbConnection source, IDbConnection destination, string tableName, string type, string sql)
        {
            using (IDbCommand command = destination.CreateCommand())
            {
                if (sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                {
                    command.CommandText = "PRAGMA writable_schema=ON;INSERT INTO sqlite_master(type,name,tbl_name,rootpage,sql) VALUES('table',@name,@name,0,@sql);PRAGMA writable_schema=OFF;";

                    IDbDataParameter param = command.CreateParameter();
                    param.ParameterName = "name";
                    param.Value = tableName;
                    command.Parameters.Add(param);

                    param = command.CreateParameter();
                    param.ParameterName = "sql";
                    param.Value = sql;
                    command.Parameters.Add(param);
                }
                else
                    command.CommandText = sql;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds a new INSERT for each row, because which columns are streamed as blobs depends on
        /// whether that row's value is null.
        /// </summary>
        static void CopyContents(IDbConnection source, IDbConnection destination, string tableName, string query)
        {
            using (IDbCommand command = source.CreateCommand())
            {
                command.CommandText = query;

                using (IDataReader reader = command.ExecuteReader())
                using (IDbCommand insertCommand = destination.CreateCommand())
                {
                    IDataParameter[] parameters = new IDataParameter[reader.FieldCount];
                    List<int> blobFields = new List<int>();

                    while (reader.Read())
                    {
                        if (frm.CheckCancellationPending()) return;

                        // Column 0 holds the rowid, so the column loops start at 1 and the
                        // inserted values line up with the table's own columns.
                        System.Text.StringBuilder insertText = new System.Text.StringBuilder("INSERT INTO \"" + tableName.Replace("\"", "\"\"") + "\" VALUES (");
                        blobFields.Clear();

                        for (int i = 1; i < reader.FieldCount; i++)
                        {
                            if (i > 1)
                                insertText.Append(',');

                            // A non-null blob gets a zeroblob placeholder of its exact length, and
                            // the bytes are streamed in after the insert. Calling GetBytes with a
                            // null buffer returns the length, so a 5000-byte value becomes
                            // zeroblob(5000).
                            if (reader.GetFieldType(i) == typeof(byte[]) && !reader.IsDBNull(i))
                            {
                                try
                                {
                                    long length = reader.GetBytes(i, 0, null, 0, 0);
                                    insertText.Append(string.Format("zeroblob({0})", length));
                                    blobFields.Add(i);
                                    continue;
                                }
                                catch (InvalidCastException)
                                {
                                    // For certain SubSonic databases, some columns
                                    // are marked as type byte[], but contain a guid,
                                    // which the virtual connection cannot stream.
                                }
                            }

                            // Any other value is bound by a parameter named after its column.
                            insertText.Append("@" + reader.GetName(i));
                            parameters[i] = insertCommand.CreateParameter();
                        }

                        // Returning last_insert_rowid gives the destination rowid that the blob
                        // streams must target, which may differ from the source rowid.
                        insertText.Append("); SELECT last_insert_rowid()");

                        insertCommand.CommandText = insertText.ToString();
                        // The command object is reused for every row, so the bindings from the
                        // previous row are cleared first.
                        insertCommand.Parameters.Clear();
                        for (int i = 1; i < reader.FieldCount; i++)
                        {
                            if (!blobFields.Contains(i))
                            {
                                IDbDataParameter parameter = insertCommand.CreateParameter();
                                parameter.ParameterName = reader.GetName(i);
                                parameter.Value = reader.GetValue(i);
                                insertCommand.Parameters.Add(parameter);
                            }
                        }
                        try
                        {
                            long rowId = (long)insertCommand.ExecuteScalar();
                            contentIdx++;

                            foreach (int i in blobFields)
                            {
                                // The destination blob is opened for writing at the new rowid, and
                                // the source blob is opened read-only at the rowid taken from
                                // column 0.
                                using (Stream destinationStream = ((SQLiteConnection)destination).CreateBlobStream(destination.Database, tableName, reader.GetName(i), rowId, false))
                                using (Stream sourceStream = ((SQLiteConnection)source).CreateBlobStream(source.Database, tableName, reader.GetName(i), (long)reader.GetValue(0), true))
                                    CopyStream(sourceStream, destinationStream);
                            }
                            // Reported only after a row and its blobs are written; a row skipped
                            // for a constraint violation adds nothing to contentIdx.
                            frm.ReportCopyTable(contentIdx, contentCount);
                        }
                        catch (DbException exception)
                        {
                            // If there was a constraint violation, skip the row.
                            if (GetSqliteError(exception) != SQLiteErrorCode.Constraint)
                                throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DateTimeFormat=TICKS makes the provider handle DateTime values as tick counts. The file
        /// name is placed directly into the connection string.
        /// </summary>
        public static IDbConnection OpenConnection(string fileName)
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + fileName + ";DateTimeFormat=TICKS");
            connection.Open();

            return connection;
        }

        /// <summary>
        /// Returns 0 when the file does not exist or is shorter than the 100-byte SQLite header.
        /// Otherwise it returns the 4 bytes at offset 60, read as a big-endian number.
        /// </summary>
        public static int GetSchemaVersion(string fileName)
        {
            UInt32 schemaVersion = 0;
            if (File.Exists(fileName))
            {
                using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (file.Length < 100)
                        return (int)schemaVersion;
                    BinaryReader reader = new BinaryReader(file);
                    file.Seek(60, SeekOrigin.Begin);
                    schemaVersion = reader.ReadUInt32();
                    // Swaps the bytes on little-endian machines. For example, the file bytes 00 00
                    // 00 05 read first as 0x05000000 and become 5 after the swap.
                    if (BitConverter.IsLittleEndian)
                        schemaVersion = ((schemaVersion & 0xff) << 24) +
                            ((schemaVersion & 0xff00) << 8) +
                            ((schemaVersion & 0xff0000) >> 8) +
                            ((schemaVersion & 0xff000000) >> 24);
                }
            }
            return (int)schemaVersion;
        }

        /// <summary>
        /// The casts throw InvalidCastException unless the exception is a SQLiteException. The
        /// integer ErrorCode is then reinterpreted as the enum below, so an unlisted value stays an
        /// unnamed number.
        /// </summary>
        public static SQLiteErrorCode GetSqliteError(DbException exception)
        {
            return (SQLiteErrorCode)((ExternalException)(SQLiteException)exception).ErrorCode;
        }

        /// <summary>
        /// Copies in chunks of up to 8192 bytes until Read returns 0, then flushes the output.
        /// Neither stream is closed here; the caller's using blocks close them.
        /// </summary>
        public static void CopyStream(Stream inputStream, Stream outputStream)
        {
            const int MaxSize = 8192;
            byte[] buffer = new byte[MaxSize];
            int length;

            while ((length = inputStream.Read(buffer, 0, MaxSize)) > 0)
                outputStream.Write(buffer, 0, length);

            outputStream.Flush();
        }

        /// <summary>
        /// Mirrors SQLite's primary result codes; this file compares only Corrupt and Constraint.
        /// </summary>
        public enum SQLiteErrorCode
        {
            Ok = 0,   /* Successful result */
            Error = 1,   /* SQL error or missing database */
            Internal = 2,   /* Internal logic error in SQLite */
            Perm = 3,   /* Access permission denied */
            Abort = 4,   /* Callback routine requested an abort */
            Busy = 5,   /* The database file is locked */
            Locked = 6,   /* A table in the database is locked */
            NoMem = 7,   /* A malloc() failed */
            ReadOnly = 8,   /* Attempt to write a readonly database */
            Interrupt = 9,   /* Operation terminated by sqlite_interrupt() */
            IOErr = 10,   /* Some kind of disk I/O error occurred */
            Corrupt = 11,   /* The database disk image is malformed */
            NotFound = 12,   /* NOT USED. Table or record not found */
            Full = 13,   /* Insertion failed because database is full */
            CantOpen = 14,   /* Unable to open the database file */
            Protocol = 15,   /* NOT USED. Database lock protocol error */
            Empty = 16,   /* Database is empty */
            Schema = 17,   /* The database schema changed */
            TooBig = 18,   /* Too much data for one row of a table */
            Constraint = 19,   /* Abort due to contraint violation */
            Mismatch = 20,   /* Data type mismatch */
            Misuse = 21,   /* Library used incorrectly */
            NOLFS = 22,   /* Uses OS features not supported on host */
            Auth = 23,   /* Authorization denied */
            Format = 24,   /* Auxiliary database format error */
            Range = 25,   /* 2nd parameter to sqlite3_bind out of range */
            NotADatabase = 26,   /* File opened that is not a database file */
            Row = 100,  /* sqlite3_step() has another row ready */
            Done = 101   /* sqlite3_step() has finished executing */
        }
    }
}
