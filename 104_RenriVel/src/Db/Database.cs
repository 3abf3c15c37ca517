#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Resources.UI;
using RenriVel.Storage.Data;
using RenriVel.UI.Forms;
using static RenriVel.Utils.Tracing;
using Microsoft.Search.Interop;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace RenriVel.Db
{
    /// <summary>
    /// Used for accessing sqlite database.
    /// </summary>
    [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
    public class Database
    {
        /// <summary>
        /// Statements running longer than this many milliseconds go to the profile log; shorter
        /// ones are logged only when a positive scan count is passed.
        /// </summary>
        private const ulong DbProfileThreshold = 1000; //ms

        /// <summary>
        /// Set only by Initialize; Instance returns null until then.
        /// </summary>
        private static Database instance;

        /// <summary>
        /// Folder holding the .dat files, logs and marker files; OpenConnection appends file names
        /// to it directly, so it must end with a path separator.
        /// </summary>
        private readonly string dbLocation;

        /// <summary>
        /// Opened once in the constructor to main.dat and used by the overloads without a
        /// connection argument, which lock on it so only one of them uses it at a time.
        /// </summary>
        private readonly IDbConnection persistentConnection;

        /// <summary>
        /// Opened on the first SQLite log event, then reused for every later event.
        /// </summary>
        private TextWriter logWriter;

        /// <summary>
        /// Profile log path, chosen on the first logged statement and shared for the rest of the
        /// process.
        /// </summary>
        private static string dbProfileFile;

        /// <summary>
        /// Serializes naming of and appends to the profile log across threads.
        /// </summary>
        private static readonly object reportLock = new object();

        public static Database Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Used to preload the bundled native sqlite3.dll from the executable's folder, so later
        /// calls that load sqlite3.dll by name get this already loaded copy.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Sets SQLite's process-wide soft heap limit, in bytes.
        /// </summary>
        [DllImport("sqlite3.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private static extern void sqlite3_soft_heap_limit(int limit);

        /// <summary>
        /// Source of every embedded SQL script read by the schema methods.
        /// </summary>
        private readonly Assembly myAssembly = Assembly.GetExecutingAssembly();

        /// <summary>
        /// Order matters: the native library is loaded before any SQLite call, logging is hooked
        /// before the schema work so its messages reach sqlite.log, and the custom functions are
        /// registered before the first connection opens so scripts run by PrepareDatabase can use
        /// them.
        /// </summary>
        private Database()
        {
            // IntPtr.Size is 8 in a 64-bit process, which picks the x64 build; otherwise the x86
            // build is loaded.
            if (IntPtr.Size == 8)
                LoadLibrary(Path.GetDirectoryName(Application.ExecutablePath) + "\\SQLite\\x64\\sqlite3.dll");
            else
                LoadLibrary(Path.GetDirectoryName(Application.ExecutablePath) + "\\SQLite\\x86\\sqlite3.dll");

            dbLocation = Settings.DBLocation;
            SQLiteLog.Initialize();
            SQLiteLog.Log += SQLiteLog_Log;
            // With the default handler removed, SQLiteLog_Log is the only sink for SQLite log
            // messages.
            SQLiteLog.RemoveDefaultHandler();
            Directory.CreateDirectory(dbLocation);
            SetupWindowsSearch(dbLocation);

            SQLiteFunction.RegisterFunction(typeof(DayOfYear));
            SQLiteFunction.RegisterFunction(typeof(GenGuid));
            SQLiteFunction.RegisterFunction(typeof(UtcNow));
            SQLiteFunction.RegisterFunction(typeof(GetSortKey));
            // Must finish before the persistent connection opens, because on a version 0 database
            // it deletes and recreates main.dat.
            PrepareDatabase();
            persistentConnection = OpenConnection("main.dat");
            LimitMemory();
        }

        /// <summary>
        /// Acts only while the folder lacks the NotContentIndexed attribute, so once that attribute
        /// is set it does nothing. It asks the SystemIndex catalog whether the folder is in the
        /// crawl scope and, when IncludedInCrawlScope returns 1, adds a user scope rule with the
        /// include flag 0, which is an exclusion, and saves it. It then sets NotContentIndexed on
        /// the folder. Failures in either step are swallowed so startup continues.
        /// </summary>
        private void SetupWindowsSearch(string databaseLocation)
        {
            FileAttributes attrs = File.GetAttributes(dbLocation);
            if ((attrs & FileAttributes.NotContentIndexed) == 0)
            {
                try
                {
                    var searchManager = new CSearchManagerClass();
                    CSearchCatalogManager catalog =
                        ((ISearchManager) searchManager).GetCatalog("SystemIndex");
                    CSearchCrawlScopeManager crawler =
                        ((ISearchCatalogManager) catalog).GetCrawlScopeManager();
                    if (((ISearchCrawlScopeManager) crawler).IncludedInCrawlScope(databaseLocation) == 1)
                    {
                        ((ISearchCrawlScopeManager) crawler).AddUserScopeRule(databaseLocation, 0, 0, 0);
                        ((ISearchCrawlScopeManager) crawler).SaveAll();
                    }
                }
                catch
                {
                }
                // Attempted even when the Windows Search step above failed.
                try
                {
                    File.SetAttributes(dbLocation, attrs | FileAttributes.NotContentIndexed);
                }
                catch
                {
                }
            } // Indexing
        }

        /// <summary>
        /// If the Logs folder or sqlite.log cannot be created because of an IO or access error, the
        /// message is dropped and creation is tried again on the next event. Each line holds the
        /// UTC time in invariant format, the error code and the message, and the file is opened in
        /// append mode so earlier runs are kept.
        /// </summary>
        private void SQLiteLog_Log(object sender, LogEventArgs e)
        {
            if (logWriter == null)
            {
                try
                {
                    string path = Path.Combine(dbLocation, "Logs");
                    Directory.CreateDirectory(path);
                    logWriter = new StreamWriter(Path.Combine(path, "sqlite.log"), true);
                }
                catch (IOException)
                {
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }
            }
            logWriter.WriteLine(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture) + " " + e.ErrorCode + " " +
                                e.Message);
            // Flushing after every line keeps the file current while the writer stays open.
            logWriter.Flush();
        }

        private void LimitMemory()
        {
            // 25,000,000 bytes; SQLite tries to stay under this by releasing cache memory, but it
            // is a soft limit, not a hard cap.
            sqlite3_soft_heap_limit(25*1000*1000);
        }

        /// <summary>
        /// Yields one name for each embedded resource under RenriVel.Db.Metadata. whose name
        /// contains .update, cutting 23 characters from the front and the length of .update0.sql
        /// from the end; CheckSchema treats each result as a database file name, once per matching
        /// resource.
        /// </summary>
        private IEnumerable<string> GetDatabaseFiles()
        {
            foreach (var matchedName in myAssembly.GetManifestResourceNames())
                if (matchedName.StartsWith("RenriVel.Db.Metadata.", StringComparison.InvariantCulture) &&
                    matchedName.Contains(".update"))
                    yield return matchedName.Substring(23, matchedName.Length - 23 - ".update0.sql".Length);
        }

        /// <summary>
        /// Returns a new open connection that the caller owns and must dispose. A null fileName
        /// gives a private in-memory database; otherwise the file is dbLocation plus fileName and
        /// is created if absent. DateTime values are stored as ticks.
        /// </summary>
        public IDbConnection OpenConnection(string fileName)
        {
            string connectionString =
                "UseUTF16Encoding=True;Data Source=" +
                (fileName == null ? ":memory:" : dbLocation + fileName)
                +
                ";DateTimeFormat=TICKS;Journal Mode=Default;Synchronous=normal";
            var connection = new SQLiteConnection(connectionString);
            connection.Open();

            // Profiling is attached only if verbose tracing is on when the connection opens;
            // switching tracing on later does not affect connections already open.
            if (DbTrace.TraceVerbose)
            {
                connection.Profile += connection_Profile;
            }

            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "pragma auto_vacuum=incremental;";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "pragma encoding=\"UTF-8\";";
                cmd.ExecuteNonQuery();
                // WAL mode lets readers on other connections proceed while one connection writes,
                // and the mode is stored in the database file.
                cmd.CommandText = "pragma journal_mode=wal;"; //http://www.sqlite.org/wal.html
                cmd.ExecuteNonQuery();
            }

            return connection;
        }

        /// <summary>
        /// Upgrades one file by its own script chain. It opens databaseName.dat, reads its
        /// user_version N and runs RenriVel.Db.Metadata.{databaseName}.update{N}.sql, repeating
        /// until no script exists for the current version. Each script must change user_version, or
        /// the same script is found and run again. Example: at version 2, update2 sets 3, update3
        /// sets 4, no update4 exists, so the loop stops at 4.
        /// </summary>
        private void CheckSchema(string databaseName)
        {
            IDbConnection connection = null;
            try
            {
                while (true)
                {
                    if (connection == null)
                        connection = OpenConnection(databaseName + ".dat");
                    int dbVersion;
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "pragma user_version;"; //user_version fallback
                        dbVersion = (int) (long) cmd.ExecuteScalar();
                    }
                    Stream sqlScript =
                        myAssembly.GetManifestResourceStream(string.Format("RenriVel.Db.Metadata.{0}.update{1}.sql",
                                                                           databaseName, dbVersion));
                    if (sqlScript == null)
                        break;
                    ImportFromResource(connection, sqlScript);
                }
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
        }

        private uint GetLatestSchemaVersion()
        {
            var myStream = myAssembly.GetManifestResourceStream("RenriVel.Db.Metadata.initial.version.sql");
            using (var sr = new StreamReader(myStream))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                    if (line.StartsWith("PRAGMA user_version=", StringComparison.InvariantCultureIgnoreCase))
                        return uint.Parse(line.Substring(20, line.Length - 21));
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// Brings main.dat and its sibling files to the latest schema. A user_version of 0 leads to
        /// a fresh build: every .dat* file is deleted, initial.sql and initial.version.sql are run,
        /// and new_db.txt is removed. Otherwise matching versions return at once, a newer version
        /// throws DatabaseNewerVersionException, and older ones are upgraded inside a
        /// long-operation form. The working directory is restored on every exit path.
        /// </summary>
        private void PrepareDatabase()
        {
            var oldCurrentDirectory = Environment.CurrentDirectory;
            try
            {
                //Figure out the version
                int dbVersion;
                // Opening creates main.dat if it is absent, and a newly created file reports
                // user_version 0.
                using (var connection = OpenConnection("main.dat"))
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "pragma user_version;"; //user_version fallback
                    dbVersion = (int) (long) cmd.ExecuteScalar();
                }

                Environment.CurrentDirectory = dbLocation; // File and data source paths are searched relative to this path

                if (dbVersion == 0)
                {
                    string message = Forms.CreatingDatabase;
                    FormLongOperation.InitOperation(message, delegate
                        {
                            // The *.dat* pattern also matches the -wal and -shm companion files,
                            // which share the .dat file names.
                            var dbFiles = Directory.GetFiles(dbLocation, "*.dat*");
                            foreach (var file in dbFiles)
                                try
                                {
                                    File.Delete(file);
                                }
                                catch (IOException e)
                                {
                                    // An IO failure here aborts creation before any script runs.
                                    throw new DatabaseException(e.Message, e);
                                }

                            var connection = OpenConnection("main.dat");
                            try
                            {
                                Stream myStream = myAssembly.GetManifestResourceStream(
                                    "RenriVel.Db.Metadata.initial.sql");
                                ImportFromResource(connection, myStream);

                                myStream = myAssembly.GetManifestResourceStream(
                                    "RenriVel.Db.Metadata.initial.version.sql");
                                // Run after the schema script, so user_version is set only once
                                // the tables exist; GetLatestSchemaVersion reads the same
                                // resource.
                                ImportFromResource(connection, myStream);
                            }
                            finally
                            {
                                if (connection != null)
                                    connection.Dispose();
                            }
                            try
                            {
                                // File.Delete does not throw for a missing file, so this fails
                                // only when the marker exists but cannot be removed.
                                File.Delete(dbLocation + "new_db.txt");
                            }
                            catch (IOException e)
                            {
                                throw new DatabaseException(e.Message, e);
                            }
                        }, true
                    );
                }
                else
                {
                    uint latestSchemaVersion = GetLatestSchemaVersion();
                    // The finally block still restores the working directory on this early return.
                    if (dbVersion == latestSchemaVersion)
                        //Database is on the last version
                        return;
                    // Versions at or above 201850880 are never treated as newer; they fall through
                    // to the legacy repair below. Example: with latest 14, version 15 throws,
                    // while 201850880 is repaired and reset to 10.
                    if (dbVersion < 201850880 && dbVersion > latestSchemaVersion)
                        throw new DatabaseNewerVersionException(dbVersion);
                    FormLongOperation.InitOperation(Forms.UpdatingDatabase, delegate
                        {
                            //Legacy upgrade mechanism. Migration to user_version pragma.
                            if (dbVersion < 10)
                            {
                                // For versions below 10, each file named by the .update resources
                                // is first brought up through its own script chain.
                                foreach (string databaseName in GetDatabaseFiles())
                                    CheckSchema(databaseName);
                            }
                            // Both legacy ranges are repaired and then stamped as version 10, so
                            // the revision loop below starts from revision10.sql.
                            if (dbVersion < 10 ||
                                    dbVersion >= 201850880
                                ) //Some versions previously incorrectly had version 201850880
                            {
                                //Hack for beta version that didn't space tables separately on different sqlite db dat files
                                if (!File.Exists("contact_index.dat"))
                                {
                                    // Reached only when contact_index.dat is missing from
                                    // dbLocation, which is the working directory set above;
                                    // fix_contacts.sql then runs against main.dat.
                                    IDbConnection connection = OpenConnection("main.dat");
                                    try
                                    {
                                        Stream myStream = myAssembly.GetManifestResourceStream(
                                            "RenriVel.Db.Metadata.fix_contacts.sql");
                                        ImportFromResource(connection, myStream);
                                    }
                                    finally
                                    {
                                        if (connection != null)
                                            connection.Dispose();
                                    }
                                }

                                //Hack #2 for beta version with missing tables
                                var con = OpenConnection("mail_index.dat");
                                try
                                {
                                    using (IDbCommand cmd = con.CreateCommand())
                                    {
                                        // Probes for the ReceivedDate column of LocalMails; any
                                        // DbException, such as a missing table or column, runs
                                        // fix_mail_index.sql on the same connection.
                                        cmd.CommandText = "SELECT ReceivedDate FROM LocalMails LIMIT 1";
                                        try
                                        {
                                            cmd.ExecuteNonQuery();
                                        }
                                        catch (DbException)
                                        {
                                            Stream myStream = myAssembly.GetManifestResourceStream(
                                                "RenriVel.Db.Metadata.fix_mail_index.sql");
                                            ImportFromResource(con, myStream);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (con != null)
                                        con.Dispose();
                                }

                                //Introduce up to date user_version pragma
                                IDbConnection connection2 = OpenConnection("main.dat");
                                try
                                {
                                    using (IDbCommand cmd = connection2.CreateCommand())
                                    {
                                        cmd.CommandText = "pragma user_version=10;";
                                        cmd.ExecuteNonQuery();
                                        // Updates the captured local so the revision loop below
                                        // starts at 10.
                                        dbVersion = 10;
                                    }
                                }
                                finally
                                {
                                    if (connection2 != null)
                                        connection2.Dispose();
                                }
                            }

                            //Upgrade data and schema
                            var connection3 = OpenConnection("main.dat");
                            try
                            {
                                // Each revision{N}.sql must raise user_version, which is reread
                                // after the script runs; a missing script for the current version
                                // throws InvalidDataException. Example: from 10 with latest 12,
                                // revision10.sql sets 11, revision11.sql sets 12, and the loop
                                // ends.
                                while (dbVersion < latestSchemaVersion)
                                {
                                    Stream sqlScript = myAssembly.GetManifestResourceStream(
                                        string.Format("RenriVel.Db.Metadata.revision{0}.sql", dbVersion));
                                    if (sqlScript == null)
                                        throw new InvalidDataException();
                                    ImportFromResource(connection3, sqlScript);
                                    using (IDbCommand cmd = connection3.CreateCommand())
                                    {
                                        cmd.CommandText = "pragma user_version;";
                                        dbVersion = (int) (long) cmd.ExecuteScalar();
                                    }
                                }
                            }
                            finally
                            {
                                if (connection3 != null)
                                    connection3.Dispose();
                            }
                        }, true
                        );
                }
            }
            finally
            {
                Environment.CurrentDirectory = oldCurrentDirectory;
            }
        }

        /// <summary>
        /// Must run before Instance is used; construction performs all schema preparation and may
        /// show a progress form.
        /// </summary>
        public static void Initialize()
        {
            instance = new Database();
        }

        /// <summary>
        /// Closes only the persistent connection; connections returned by OpenConnection stay with
        /// their callers.
        /// </summary>
        public static void Uninitialize()
        {
            instance.persistentConnection.Dispose();
        }

        /// <summary>
        /// Opens a new connection to main.dat on every call, with forWrite having no effect; the
        /// caller must dispose it.
        /// </summary>
        public IDbConnection GetOpenedConnection(bool forWrite)
        {
            return OpenConnection("main.dat");
        }

        /// <summary>
        /// Same as above for fileName under dbLocation; a null fileName gives an in-memory
        /// database.
        /// </summary>
        public IDbConnection GetOpenedConnection(string fileName, bool forWrite)
        {
            return OpenConnection(fileName);
        }

        public static string GetProviderVersion()
        {
            return "unknown";
        }

        /// <summary>
        /// Splits a script into statements and runs them in order on the given connection. A line
        /// starting with a tab continues the current statement, with the tab replaced by a line
        /// break; the next line without a tab ends it. Empty lines and untabbed lines starting with
        /// -- are skipped. Example: the lines CREATE TABLE T(, then a tab and Id INT);, then INSERT
        /// … run as CREATE TABLE T(, a line break and Id INT);, followed by the INSERT.
        /// </summary>
        private static void ImportFromResource(IDbConnection connection, Stream myStream)
        {
            TextReader t = new StreamReader(myStream);

            using (var cmd = connection.CreateCommand())
            {
                var line = t.ReadLine();
                var currLine = 1;
                while (line != null)
                {
                    cmd.CommandText = string.Empty;
                    while (true)
                    {
                        if (!string.IsNullOrEmpty(line) && !line.StartsWith("--"))
                            cmd.CommandText += line;
                        line = t.ReadLine();
                        currLine++;
                        if (line == null)
                            break;
                        if (line.StartsWith("\t"))
                            line = "\r\n" + line.Substring(1);
                        else if (cmd.CommandText != string.Empty)
                            break;
                    }

                    cmd.CommandType = CommandType.Text;
                    try
                    {
                        // A statement CALL Foo; instead invokes the static method Foo of
                        // DatabaseUpgrade, matched ignoring case, with the connection as its only
                        // argument; the text must contain a semicolon after the name.
                        if (cmd.CommandText.StartsWith("CALL ", StringComparison.InvariantCultureIgnoreCase))
                            typeof (DatabaseUpgrade).InvokeMember(
                                cmd.CommandText.Substring(5, cmd.CommandText.IndexOf(';') - 5),
                                BindingFlags.InvokeMethod | BindingFlags.IgnoreCase |
                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, null,
                                new object[] {connection}
                                );
                        else
                            cmd.ExecuteNonQuery();
                    }
                    catch (DbException e)
                    {
                        // The reported line is the one at which reading of the failed statement
                        // stopped.
                        throw new ApplicationException(string.Format("{0}\r\nLine: {1} in {2}", e.Message, currLine,
                                                                     string.Empty));
                    }
                }
            }
        }

        #region Database operations

        /// <summary>
        /// Runs the query on the shared connection and returns its reader, which the caller must
        /// dispose; each DatabaseParameter's name becomes the parameter's name.
        /// </summary>
        public IDataReader CommandQuery(string query, params DatabaseParameter[] parameters)
        {
            lock (persistentConnection)
                using (IDbCommand cmd = persistentConnection.CreateCommand())
                {
                    cmd.CommandText = query;
                    foreach (var parameter in parameters)
                    {
                        var param = cmd.CreateParameter();
                        param.ParameterName = parameter.name;
                        param.Value = parameter.value;
                        cmd.Parameters.Add(param);
                    }
                    return cmd.ExecuteReader();
                }
        }

        public int CommandNonQuery(IDbConnection connection, string query)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = query;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Holds the shared connection's lock for the whole statement.
        /// </summary>
        public int CommandNonQuery(string query)
        {
            lock (persistentConnection)
                return CommandNonQuery(persistentConnection, query);
        }

        public object CommandScalar(IDbConnection connection, string query)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = query;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Holds the shared connection's lock while the scalar is read.
        /// </summary>
        public object CommandScalar(string query)
        {
            lock (persistentConnection)
                return CommandScalar(persistentConnection, query);
        }

        /// <summary>
        /// Builds INSERT OR REPLACE with the key column first and one ? per value. The ?
        /// placeholders are positional, so parameters are added in the same order, key first.
        /// Example: table T, key Id, values A and B give INSERT OR REPLACE INTO "T" ("Id","A","B")
        /// VALUES (?,?,?).
        /// </summary>
        public void InsertOrReplace(IDbConnection connection, string table, DatabaseParameter key,
                                           params DatabaseParameter[] parameters)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("INSERT OR REPLACE INTO \"{0}\" (\"{1}\",", table, key.name);
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.AppendFormat("\"{0}\",", parameters[i].name);
                // Drops the trailing comma left by the column loop.
                sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(") VALUES (?,");
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.Append("?,");
                sqlBuilder = sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(")");
                cmd.CommandText = sqlBuilder.ToString();

                IDbDataParameter param = cmd.CreateParameter();
                param.ParameterName = key.name;
                param.Value = key.value;
                cmd.Parameters.Add(param);
                foreach (var parameter in parameters)
                {
                    param = cmd.CreateParameter();
                    param.ParameterName = parameter.name;
                    param.Value = parameter.value;
                    cmd.Parameters.Add(param);
                }

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same shape without a key: columns A and B give INSERT INTO "T" ("A","B") VALUES (?,?),
        /// with values bound in argument order.
        /// </summary>
        public void Insert(IDbConnection connection, string table, params DatabaseParameter[] parameters)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("INSERT INTO \"{0}\" (", table);
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.AppendFormat("\"{0}\",", parameters[i].name);
                sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(") VALUES (");
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.Append("?,");
                sqlBuilder = sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(")");
                cmd.CommandText = sqlBuilder.ToString();

                foreach (var parameter in parameters)
                {
                    IDbDataParameter param = cmd.CreateParameter();
                    param.ParameterName = parameter.name;
                    param.Value = parameter.value;
                    cmd.Parameters.Add(param);
                }

                cmd.ExecuteNonQuery();
            }
        }

        public void Insert(string table, params DatabaseParameter[] parameters)
        {
            lock (persistentConnection)
                Insert(persistentConnection, table, parameters);
        }

        /// <summary>
        /// Appends SELECT last_insert_rowid() to the same command, so the returned scalar is the
        /// rowid of this insert; that function is per connection, which is why the locked overload
        /// keeps other inserts on the shared connection from running between the two statements.
        /// </summary>
        public long InsertWithId(IDbConnection connection, string table, params DatabaseParameter[] parameters)
        {
            long id;
            using (IDbCommand cmd = connection.CreateCommand())
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("INSERT INTO \"{0}\" (", table);
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.AppendFormat("\"{0}\",", parameters[i].name);
                sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(") VALUES (");
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.Append("?,");
                sqlBuilder = sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.Append(");SELECT last_insert_rowid()");
                cmd.CommandText = sqlBuilder.ToString();

                foreach (var parameter in parameters)
                {
                    IDbDataParameter param = cmd.CreateParameter();
                    param.ParameterName = parameter.name;
                    param.Value = parameter.value;
                    cmd.Parameters.Add(param);
                }

                // The rowid comes back as a boxed 64-bit integer.
                id = (long) cmd.ExecuteScalar();
            }
            return id;
        }

        public long InsertWithId(string table, params DatabaseParameter[] parameters)
        {
            lock (persistentConnection)
                return InsertWithId(persistentConnection, table, parameters);
        }

        /// <summary>
        /// SET columns are bound first and the key last, matching the single ? in WHERE. Returns
        /// the number of rows changed, 0 when no row has the key.
        /// </summary>
        public int Update(IDbConnection connection, string table, DatabaseParameter key,
                                 params DatabaseParameter[] parameters)
        {
            int res;
            using (IDbCommand cmd = connection.CreateCommand())
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("UPDATE \"{0}\" SET ", table);
                for (int i = 0; i < parameters.Length; i++)
                    sqlBuilder.AppendFormat("\"{0}\"=?,", parameters[i].name);
                sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
                sqlBuilder.AppendFormat("WHERE \"{0}\"=?", key.name);
                cmd.CommandText = sqlBuilder.ToString();

                foreach (var parameter in parameters)
                {
                    IDbDataParameter param = cmd.CreateParameter();
                    param.ParameterName = parameter.name;
                    param.Value = parameter.value;
                    cmd.Parameters.Add(param);
                }

                IDbDataParameter param2 = cmd.CreateParameter();
                param2.ParameterName = key.name;
                param2.Value = key.value;
                cmd.Parameters.Add(param2);
                res = cmd.ExecuteNonQuery();
            }
            return res;
        }

        public int Update(string table, DatabaseParameter key, params DatabaseParameter[] parameters)
        {
            lock (persistentConnection)
                return Update(persistentConnection, table, key, parameters);
        }

        /// <summary>
        /// Example: table T with key Id gives DELETE FROM "T" WHERE "Id"=?; returns the number of
        /// rows removed.
        /// </summary>
        public int Delete(IDbConnection connection, string table, DatabaseParameter key)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("DELETE FROM \"{0}\"", table);
                sqlBuilder.AppendFormat(" WHERE \"{0}\"=?", key.name);
                cmd.CommandText = sqlBuilder.ToString();

                var param = cmd.CreateParameter();
                param.ParameterName = key.name;
                param.Value = key.value;
                cmd.Parameters.Add(param);

                return cmd.ExecuteNonQuery();
            }
        }

        public int Delete(string table, DatabaseParameter key)
        {
            lock (persistentConnection)
                return Delete(persistentConnection, table, key);
        }

        /// <summary>
        /// Doubles single quotes for text placed inside a single-quoted SQL literal: it's becomes
        /// it''s. A null input throws.
        /// </summary>
        public string EscapeString(string input)
        {
            return input.Replace("'", "''");
        }

        public static void AddParameter(IDbCommand command, string name, object value)
        {
            IDbDataParameter param = command.CreateParameter();
            param.ParameterName = name;
            param.Value = value;
            command.Parameters.Add(param);
        }

        /// <summary>
        /// Nulls each value, then empties the collection so the command can be reused with new
        /// parameters.
        /// </summary>
        public static void ClearParameters(IDbCommand command)
        {
            foreach (IDbDataParameter param in command.Parameters)
                param.Value = null;
            command.Parameters.Clear();
        }
        #endregion

        #region Event Profiling
        /// <param name="scanCount">use -1 if you don't want to log scanCount</param>
        public void ReportCommandDuration(ProfileEventArgs e, int scanCount)
        {
            // Divides the event duration by one million and logs when the result exceeds
            // DbProfileThreshold or scanCount is positive. Example: 2,500,000,000 gives 2500,
            // above 1000, so it is logged.
            if (!DbTrace.TraceVerbose) return;
            var durMs = e.Duration/1000/1000;
            if (durMs > DbProfileThreshold || scanCount > 0)
            {
                string stm = e.GetStatementString();
                ReportCommandDuration(durMs, stm, scanCount);
            }
        }

        /// <summary>
        /// Appends one tab-separated line holding the duration, scan count, statement, current
        /// stack trace and local time in universal sortable format; line breaks and tabs are
        /// stripped from the statement and the stack so each entry stays on one line. The file is
        /// named with the time of first use and reused afterwards, and any failure while writing is
        /// ignored.
        /// </summary>
        public void ReportCommandDuration(ulong duration, string statement, int scanCount)
        {
            if (!DbTrace.TraceVerbose) return;
            if (duration > DbProfileThreshold || scanCount > 0)
            {
                // Covers both the lazy naming of the file and the append.
                lock (reportLock)
                {
                    try
                    {
                        if (dbProfileFile == null)
                        {
                            var path = Path.Combine(dbLocation, "Logs");
                            Directory.CreateDirectory(path);
                            dbProfileFile = Path.Combine(path,
                                                         string.Format("{0} DbProfile.log",
                                                                       DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
                        }
                        File.AppendAllText(dbProfileFile,
                                           string.Format("{0}\t{4}\t{1}\t{2}\t{3:u}\n",
                                                         duration, statement.Replace("\r\n", "").Replace("\t", ""),
                                                         Environment.StackTrace.Replace("\r\n", "").Replace("\t", ""),
                                                         DateTime.Now, scanCount));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Passes -1 so only the duration threshold decides whether the statement is logged.
        /// </summary>
        void connection_Profile(object sender, ProfileEventArgs e)
        {
            if (!DbTrace.TraceVerbose) return;
            ReportCommandDuration(e, -1);
        }
        #endregion
    }

    /// <summary>
    /// Column name and value pair; the name is placed, quoted, into generated SQL as a column and
    /// is also set as the parameter's name.
    /// </summary>
    public class DatabaseParameter
    {
        internal string name;
        internal object value;

        public DatabaseParameter(string name, object value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
