using RenriVel.Attachments;
using RenriVel.HtmlConversion;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using System.Threading;
using static RenriVel.Logging.TraceSwitches;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Provides functionality for creating connections to SQLite databases.
    /// </summary>
    public sealed class DataStore : IDisposable
    {
        private readonly string dbLocation;
        private readonly ICompactor compactor;
        private readonly DataStoreOptions options;
        private readonly string dataFilePath;

        /// <summary>
        /// Runs once per process before any connection is opened, so the native SQLite provider is
        /// registered before the first raw call below.
        /// </summary>
        static DataStore()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        private static TextWriter logWriter;
        /// <summary>
        /// Failing to create the folder or file leaves logging silent rather than failing startup.
        /// Any other exception type still propagates.
        /// </summary>
        public static void InitializeLog(string logPath)
        {
            try
            {
                Directory.CreateDirectory(logPath);
                logWriter = new StreamWriter(Path.Combine(logPath, "sqlite.log"), true);
                // Registers a process-wide callback, so every SQLite connection in the process
                // writes to this one log file.
                SQLitePCL.raw.sqlite3_config_log(SQLiteLog_Log, null);
            }
            catch (IOException)
            {
                logWriter = TextWriter.Null;
            }
            catch (UnauthorizedAccessException)
            {
                logWriter = TextWriter.Null;
            }
        }

        /// <summary>
        /// SQLite's default maximum string or blob length. It is overwritten with the live limit
        /// each time a connection opens.
        /// </summary>
        public int SizeLimit { get; private set; } = 1000 * 1000 * 1000;

        public DataStore(string dbLocation, DataStoreOptions options)
        {
            this.dbLocation = dbLocation;
            this.options = options;

            // A read-only store never creates its folder or changes its attributes, so the folder
            // must already exist.
            if (!ReadOnly)
            {
                Directory.CreateDirectory(dbLocation);
                SetupWindowsSearch(dbLocation);
            }

            // The soft heap limit is process-wide, so the last store constructed sets it for all
            // connections (25,000,000 bytes).
            SQLitePCL.raw.sqlite3_soft_heap_limit64(25 * 1000 * 1000);

            if ((options & DataStoreOptions.NoCompactor) != 0)
            {
                this.compactor = new DummyCompactor();
            }
            else
            {
                this.compactor = new Compactor();
            }
        }

        /// <summary>
        /// Opens a data store in a single file, which is a .dat file. Note, that the actions on this DataStore object
        /// must not be where the underlying file is created or shrunken or copied or moved. Only act on it via <see cref="GetSQLiteConnection"/> calls!
        /// That is, use it as a genuine sqlite file which absolutely doesn't support multiprocessing.
        /// </summary>
        /// <param name="dataFilePath">Either an existing .dat file (of a <see cref="DataStoreOptions.SingleFileDatabase"/> DataStore or a new file to be created
        /// which will then be treated as a <see cref="DataStoreOptions.SingleFileDatabase"/>.</param>
        public DataStore(string dataFilePath)
        {
            this.dataFilePath = dataFilePath;
            // A bare file name yields an empty location, so relative names are then combined
            // against the current directory.
            dbLocation = Path.GetDirectoryName(dataFilePath) ?? string.Empty;
            // This constructor always opens a writable single-file store whose connections skip
            // the checkpoint on close.
            options = DataStoreOptions.NoCheckpointOnClose | DataStoreOptions.SingleFileDatabase;
            SQLitePCL.raw.sqlite3_soft_heap_limit64(25 * 1000 * 1000);
            this.compactor = new Compactor();
        }

        /// <summary>
        /// Closes the storage and releases the resources associated with the current database context.
        /// Flushes pending log writes.
        /// </summary>
        public void Dispose()
        {
            this.compactor.Dispose();
            // The log writer is static, so disposing one store flushes the log shared by every
            // store.
            logWriter?.Flush();
        }

        public ICompactor Compactor => compactor;

        public string Location => dbLocation;

        internal bool ReadOnly => (options & DataStoreOptions.ReadOnly) == DataStoreOptions.ReadOnly;

        internal bool NoSynchronization => (options & DataStoreOptions.NoSynchronization) == DataStoreOptions.NoSynchronization;

        internal bool ForceDelete => (options & DataStoreOptions.ForceDelete) == DataStoreOptions.ForceDelete;

        internal bool TruncateLog => (options & DataStoreOptions.TruncateLog) == DataStoreOptions.TruncateLog;

        internal string DataFilePath => dataFilePath;
        
        public bool MinimizeDbFileCount => options.HasFlag(DataStoreOptions.SingleFileDatabase);

        private void SetupWindowsSearch(string databaseLocation)
        {
            // Despite the fact that Windows Search has little or no use with this product, indexing these files only causes problems.
            // Not indexing them (and other files making up the profile) reduces the amount of Outlook-related error reports we get. 

            FileAttributes attributes = File.GetAttributes(dbLocation);
            // The attribute is only set when it is missing, which avoids a write on every start.
            if ((attributes & FileAttributes.NotContentIndexed) == 0)
            {
                try
                {                    
                    File.SetAttributes(dbLocation, attributes | FileAttributes.NotContentIndexed);
                }
                catch (ArgumentException)
                {
                    // For some reason on Windows Server 2008 R2, an exception is thrown; still unknown if it really had any effect;
                    // but it reduces the risk of causing serious trouble if we ignore the exception, anyway.
                }
            }            
        }

        private static void SQLiteLog_Log(object user_data, int errorCode, SQLitePCL.utf8z msg)
        {
            // Null means logging was never set up or an earlier write failed. Either way the
            // message is dropped.
            if (logWriter != null)
            {
                try
                {
                    // SQLite may call this from any connection's thread, and nothing here
                    // serializes the writes.
                    logWriter.WriteLine(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture) + " " + errorCode + " " + msg.utf8_to_string());
                    logWriter.Flush();
                }
                catch
                {
                    // After one failure logging stays off for the rest of the process, so a broken
                    // writer is not retried for every message.
                    logWriter = null;
                }
            }
        }

        public SqliteConnection GetConnection(string relativeName, bool privateConnection = false) => GetConnectionInternal(relativeName, privateConnection);

        public SqliteConnection GetSQLiteConnection(string relativeName, bool privateConnection = false) => GetConnectionInternal(relativeName, privateConnection);

        private SqliteConnection GetConnectionInternal(string? relativeName, bool privateConnection)
        {
            // A null name gives an in-memory database with no folder creation, which is also why
            // the read-only mode below is skipped for it.
            string filePath = relativeName == null ? null : Path.Combine(dbLocation, relativeName);

            if (!string.IsNullOrEmpty(filePath) && !ReadOnly)
            {
                // Ensure that the folder necessary for holding message store databases exists;
                // (that folder typically won't exist when the app's been newly installed and started for the first time, 
                // unless the app was installed over an existing installation)                
#pragma warning disable CS8604 // Possible null reference argument.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
#pragma warning restore CS8604 // Possible null reference argument.
            }
            // Foreign keys stay off here, so constraints declared in the schema are not enforced
            // by these connections.
            SqliteConnectionStringBuilder csb = new SqliteConnectionStringBuilder
            {
                DataSource = filePath ?? ":memory:",
                ForeignKeys = false,
                // Closing a connection closes the file (and checkpoints its WAL unless NoCheckpointOnClose),
                // as the backup, restore and repair of datafiles expect; the provider would keep it open in a pool.
                Pooling = false
            };

            if (ReadOnly && filePath != null)
            {
                csb.Mode = SqliteOpenMode.ReadOnly;
            }
            csb.RecursiveTriggers = true;
            // Non-private connections share one page cache per database file, so table-level locks
            // can collide between them.
            csb.Cache = privateConnection ? SqliteCacheMode.Private : SqliteCacheMode.Shared;

            SqliteConnection connection = new DataStoreConnection(csb.ToString());

            // Functions must be registered before Open. The deterministic ones may be used in
            // indexes and constant-folded, so their C# bodies must always return the same output
            // for the same input.
            connection.CreateFunction<long, long>("DayOfYear", (long a) => RenriVel.Storage.Query.DayOfTheYearQuery.DateTimeToDayOfTheYear(new DateTime(a)), isDeterministic: true);
            // Not deterministic: each call yields a new time-ordered GUID string.
            connection.CreateFunction("GenGuid", (object[] a) => Guid.CreateVersion7().ToString());
            connection.CreateFunction("UtcNow", (object[] a) => DateTime.UtcNow.Ticks);
            connection.CreateFunction<string, string>("HtmlEscape", (string a) => RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(a), isDeterministic: true);
            connection.CreateFunction<string, string>("ContentTypeFromFileName", (string a) => FileExtensionContentTypeMap.MapFileNameToContentType(a), isDeterministic: true);
            connection.CreateFunction<string, string>("HtmlMakePlainText", (string a) => RenriVel.HtmlConversion.HtmlConversion.MakePlainText(a, true), isDeterministic: true);

            connection.Open();

            // Queries the limit without changing it, because a negative value only reads the
            // setting.
            SizeLimit = raw.sqlite3_limit(connection.Handle, raw.SQLITE_LIMIT_LENGTH, -1); // -1 => query current setting

            if ((options & DataStoreOptions.NoCheckpointOnClose) != 0)
            {
                // Typically used with WAL mode
                raw.sqlite3_db_config(connection.Handle, raw.SQLITE_DBCONFIG_NO_CKPT_ON_CLOSE, 1, out _);
            }

            if (DbTrace.TraceVerbose)
            {
                // The connection is passed as user data so the profile callback can run EXPLAIN
                // QUERY PLAN on the same database.
                raw.sqlite3_profile(connection.Handle, connection_Profile, connection);
            }

            using (IDbCommand command = connection.CreateCommand())
            {
                // Encoding only takes effect on a new empty database. On an existing file it
                // changes nothing.
                command.CommandText = "pragma encoding=\"UTF-8\";";
                command.ExecuteNonQuery();

                if (!ReadOnly)
                {
                    // auto_vacuum must precede WAL and only takes effect on a new database or
                    // after VACUUM. It enables incremental_vacuum for reclaiming pages.
                    command.CommandText = "pragma auto_vacuum=incremental;";
                    command.ExecuteNonQuery();

                    command.CommandText = "pragma journal_mode=\"wal\";";
                    command.ExecuteNonQuery();

                    // WAL with "normal" can lose the last commits on power loss but stays
                    // consistent. "off" drops durability for speed.
                    command.CommandText = "pragma synchronous=\"" + (NoSynchronization ? "off" : "normal") +"\";";
                    command.ExecuteNonQuery();
                }
            }

            return connection;
        }

        public SingleFileDatabaseContext CreateSingleFileDatabaseContext(string dbLocation, string singleFileDatabaseName)
        {
            // Returns null for stores that use one file per database, so callers must handle null.
            if (!MinimizeDbFileCount)
            {
                return null;
            }

            var connectionName = singleFileDatabaseName;
            string databasePath;
            if (dataFilePath != null)
            {
                connectionName = Path.GetFileNameWithoutExtension(dataFilePath);
                // Only the file name is used. GetConnection combines it with this store's
                // location, which for the file constructor is that file's folder.
                databasePath = Path.GetFileName(dataFilePath);
            }
            else
            {
                var singleFileDatabaseFileName = singleFileDatabaseName + ".dat";
                // GetConnection combines this path with the store location again. A relative
                // dbLocation therefore nests under the store folder, while an absolute one
                // replaces it.
                databasePath = Path.Combine(dbLocation, singleFileDatabaseFileName);
            }
                
            var connection = GetConnection(databasePath);
            return new SingleFileDatabaseContext(connectionName, connection, compactor);
        }

        /// <summary>
        /// Milliseconds. A statement that runs longer than this is logged even when it does no
        /// table scans.
        /// </summary>
        const ulong DbProfileThreshold = 1000;
        static string? dbProfileFile;
        private static readonly Lock reportLock = new();

        internal void ReportCommandDuration(ulong duration, string statement, int scanCount)
        {
            if (!DbTrace.TraceVerbose)
            {
                return;
            }

            // Fast queries are logged too when they scan, because a scan shows a missing index
            // before the table grows.
            if (duration > DbProfileThreshold || scanCount > 0)
            {
                LogDbProfile(duration, statement, scanCount);
            }
        }

        private void LogDbProfile(ulong duration, string statement, int scanCount)
        {
            using Lock.Scope reportScope = reportLock.EnterScope();

            try
            {
                if (dbProfileFile == null)
                {
                    var logPath = Path.Combine(dbLocation, "Logs");
                    Directory.CreateDirectory(logPath);
                    // The file is named once per process from the first caller's location and
                    // local time, and later stores append to it.
                    dbProfileFile = Path.Combine(logPath, $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss} DbProfile.log");
                }

                // Columns are duration, scan count, statement, stack trace and time. Newlines and
                // tabs are flattened so each entry stays one tab-separated line.
                File.AppendAllText(dbProfileFile,
                    string.Format("{0}\t{4}\t{1}\t{2}\t{3:u}\n",
                    duration,
                    statement.Replace("\r\n", " ").Replace("\t", " "),
                    Environment.StackTrace.Replace("\r\n", " ").Replace("\t", " "),
                    DateTime.Now, scanCount));
            }
            catch (Exception)
            {
                // Ignore folder creation and write errors due to unavailable access rights, etc.
            }

        }

        private void connection_Profile(object user_data, SQLitePCL.utf8z statement, long ns)
        {
            if (!DbTrace.TraceVerbose)
            {
                return;
            }

            // Integer division truncates, for example 1,999,999 ns becomes 1 ms.
            var duration = (ulong)ns / 1000000; //Convert nanoseconds to milliseconds.
            if (duration > DbProfileThreshold)
            {
                string statementString = statement.utf8_to_string();
                var connection = (SqliteConnection)user_data;
                // Runs inside SQLite's profile callback on the same connection, issuing a further
                // EXPLAIN query there.
                ReportCommandDuration(duration, statementString, GetScanCount(statementString, connection));
            }
        }

        /// <summary>
        /// Returns the number of SCANs (i.e. non-indexed search operations) inside the passed query.
        /// </summary>
        /// <param name="text">The text of the query whose scan count to return.</param>
        /// <param name="connection"> The connection object which is used to execute a debugging query on the database itself
        /// in order to determine scans through EXPLAIN QUERY PLAN. This must be an open and properly initialized connection,
        /// but doesn't have to have a transaction attached.</param>
        /// <returns></returns>
        internal int GetScanCount(string text, IDbConnection connection)
        {
            var scanCount = 0;
            // Skips statements that are already EXPLAIN plans, so the EXPLAIN issued below does
            // not analyse itself again when it is profiled.
            if (!text.StartsWith("EXPLAIN QUERY PLAN", StringComparison.InvariantCultureIgnoreCase))
            {
                using (var command = connection.CreateCommand())
                {
                    var parameterNames = new List<string>();
                    var parameterStartIndex = -1;
                    // Collects each token from a '$', ':', '?' or '@' up to the next
                    // non-alphanumeric character. Names with '_' are cut short, and markers inside
                    // string literals are also picked up.
                    for (var i = 0; i < text.Length; i++)
                    {
                        var c = text[i];
                        if (parameterStartIndex >= 0 && !char.IsLetterOrDigit(c))
                        {
                            parameterNames.Add(text.Substring(parameterStartIndex, i - parameterStartIndex));
                            parameterStartIndex = -1;
                        }
                        // A marker also ends any running name, because it restarts at this
                        // position.
                        if (c == '$' || c == ':' || c == '?' || c == '@')
                        {
                            parameterStartIndex = i;
                        }
                    }
                    // A parameter that ends the text has no terminating character, so it is closed
                    // here.
                    if (parameterStartIndex >= 0)
                    {
                        parameterNames.Add(text.Substring(parameterStartIndex, text.Length - parameterStartIndex));
                    }
                    foreach (var parameterName in parameterNames)
                    {
                        var dbParameter = command.CreateParameter();
                        dbParameter.ParameterName = parameterName;
                        // Every parameter must be bound or EXPLAIN fails, and any value works
                        // because only the plan is read.
                        dbParameter.Value = string.Empty; // Injecting a dummy value makes sure that invalid values don't break the explain plan query
                        command.Parameters.Add(dbParameter);
                    }
                    command.CommandText = string.Format("EXPLAIN QUERY PLAN {0}", text);
                    try
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            var detailOrdinal = reader.GetOrdinal("detail");
                            while (reader.Read())
                            {
                                var scanString = reader.GetString(detailOrdinal);
                                // Only a SCAN without an index counts. For example "SCAN t USING
                                // INDEX i" is an index walk and is not counted.
                                if (!string.IsNullOrEmpty(scanString) && scanString.StartsWith("SCAN ") &&
                                    !scanString.Contains(" USING COVERING INDEX ") &&
                                    !scanString.Contains(" USING INDEX "))
                                {
                                    scanCount++;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (DbTrace.TraceVerbose)
                        {
                            LogDbProfile(0, $"Execution of query '{command.CommandText}' failed.\r\nException: {ex}", -1);
                        }
                    }
                }
            }
            return scanCount;
        }

        public static bool IsAutoVacuum(IDbConnection connection)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "pragma auto_vacuum;";
                // 0 is none, while 1 (full) and 2 (incremental) both count as auto-vacuum.
                return cmd.ExecuteScalar().ToString() != "0";
            }
        }        
        
        private static uint Swap(uint n)
        {
            return (
                (((n >> 24) & 0xff) << 0) |
                (((n >> 16) & 0xff) << 8) |
                (((n >> 8) & 0xff) << 16) |
                (((n >> 0) & 0xff) << 24)
            );
        }

        public static bool IsCorrupted(string path, IDbConnection connection, CorruptionCheckMode checkMode)
        {
            using (var cmd = connection.CreateCommand())
            {
                try
                {
                    // Limiting the result to one error row means any text other than "ok" signals
                    // corruption.
                    cmd.CommandText = checkMode == CorruptionCheckMode.Quick ? "pragma quick_check(1);" : "pragma integrity_check(1);";
                    return cmd.ExecuteScalar().ToString() != "ok";
                }
                catch (DbException)
                {
                    // A database that cannot even run the check counts as corrupted.
                    return true;
                }
            }
        }

        public static long GetPageCount(IDbConnection connection, string schema = null)
        {
            using (var cmd = connection.CreateCommand())
            {
                var schemaString = schema != null ? "\"" + schema.Replace("\"", "\"\"") + "\"." : "";
                cmd.CommandText = "pragma " + schemaString + "page_count;";
                return (long)cmd.ExecuteScalar();
            }
        }

        public static long GetPageSize(IDbConnection connection, string schema = null)
        {
            using (var cmd = connection.CreateCommand())
            {
                var schemaString = schema != null ? "\"" + schema.Replace("\"", "\"\"") + "\"." : "";
                cmd.CommandText = "pragma " + schemaString + "page_size;";
                return (long)cmd.ExecuteScalar();
            }
        }

        public static long GetDatafileSize(IDbConnection connection, string schema = null)
        {
            // For example 4096-byte pages × 2,500 pages = 10,240,000 bytes. Free pages are
            // included.
            return GetPageSize(connection, schema) * GetPageCount(connection, schema);
        }
    }
}
