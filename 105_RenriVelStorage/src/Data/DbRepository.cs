#nullable disable
namespace RenriVel.Storage.Data
{
   using Tracing = RenriVel.Logging.TraceSwitches;
   using SortKey = RenriVel.Storage.SortKey;
   using System;
   using System.Data;
   using System.Collections;
   using System.Collections.Generic;
   using System.IO;
   using System.Globalization;
   using System.Linq;
   using System.Threading;
   using System.Data.Common;
   using System.Text;
   using System.Text.RegularExpressions;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Diagnostics.CodeAnalysis;
   using RenriVel.Collections;
   using RenriVel.Streams;
   using RenriVel.Storage.Query;
   using RenriVel.Storage.Backup;
   using Microsoft.Data.Sqlite;
   using RenriVel.Utils.Text;

   /// <summary>
   /// Base class for repositories that use a database as the store.
   /// </summary>
   /// <typeparam name="T">The type of object the repository contains.</typeparam>
   public abstract partial class DbRepository<T> : IRepository<T>, ICompactable, IBackupCapableRepository
      where T : IRepositoryItem
   {
      /// <summary>
      /// SQLite gives this name to the connection's own database, so a file with this name is
      /// attached under another alias.
      /// </summary>
      protected const string MainDbName = "main";
      /// <summary>
      /// The main data store.
      /// </summary>
      protected readonly DataStore dataStore;

      /// <summary>
      /// The database connection associated with this repository.
      /// </summary>
      protected readonly SqliteConnection databaseConnection;

      /// <summary>
      /// The lock object that must be held whenever accessing <see cref="databaseConnection"/>.
      /// </summary>
      protected readonly ReaderWriterLockAlt databaseLock;

      /// <summary>
      /// Cache of primary table key.
      /// </summary>
      protected ulong cachedMaxOid;

      /// <summary>
      /// Name of the index table.
      /// </summary>
      protected readonly string indexTable;

      /// <summary>
      /// Event that fires whenever items are added.
      /// </summary>
      public event EventHandler<ItemEventArgs<T>> AddedItems;

      /// <summary>
      /// Event that fires whenever items are removed.
      /// </summary>
      public event EventHandler<ItemEventArgs<T>> RemovingItems;

      /// <summary>
      /// Event that fires after items are removed.
      /// </summary>
      public event EventHandler<ItemEventArgs<T>> RemovedItems;

      /// <summary>
      /// Event that fires before items are modified.
      /// </summary>
      public event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyingItems;

      /// <summary>
      /// Event that fires whenever items are modified.
      /// </summary>
      public event EventHandler<ItemPropertyChangedEventArgs<T>> ModifiedItems;

      /// <summary>
      /// Cache of loaded items.
      /// </summary>
      protected WeakDictionary<ulong, T> objectCache;

      /// <summary>
      /// The compactor.
      /// </summary>
      protected readonly ICompactor compactor;

      /// <summary>
      /// If database is contained in single file, this field holds the overarching context.
      /// </summary>
      protected readonly SingleFileDatabaseContext singleFileDatabaseContext;

      /// <summary>
      /// Prepends all database commands so that SQLite knows
      /// which database to touch (referenced by attach command).
      /// </summary>
      private readonly string[] readWriteDatabaseNames;

      /// <summary>
      /// Attached read-only. Compaction, backup, free-page counts and the schema check here go over
      /// readWriteDatabaseNames alone.
      /// </summary>
      private readonly string[] readOnlyDatabaseNames;

      /// <summary>
      /// Set only by the sharing constructor; such a repository never unregisters from a compactor
      /// or closes the connection.
      /// </summary>
      private readonly bool dependentRepository;

      /// <summary>
      /// Set under the write lock but read without it, which is why operations check it again after
      /// each lock.
      /// </summary>
      private bool isDisposed;

      /// <summary>
      /// Captured when disposing, for the ObjectDisposedException data.
      /// </summary>
      private string disposeStackTrace;

      protected readonly string relativeLocation;

      /// <summary>
      /// Number of oids FindEnumerable loads per FindByOids call, and the size of its reused
      /// buffer.
      /// </summary>
      protected const int findOidsChunkSize = 20;

      /// <summary>
      /// Cancelled at the start of every Dispose, before the write lock is taken.
      /// </summary>
      private readonly CancellationTokenSource disposeTokenSource = new CancellationTokenSource();

      /// <summary>
      /// The repository supports a database of version 0 up to (and including) the version indicated by this property.
      /// If the database has a higher version, new repository instances of this type cannot be created, as they are not guaranteed to work.
      /// </summary>
      /// <remarks>Only applies to repository types with an update{N}.sql embedded resource.</remarks>
      public abstract int HighestSupportedVersion { get; }

      /// <summary>
      /// The version of the database when the current DataStore instance was opened for the first time.
      /// </summary>
      /// <remarks>This may be smaller than <see cref="CurrentDbVersion"/>, if the file was initialized with a schema that was older than what
      /// the current library version provides, and schema updates were applied on opening the database.</remarks>
      public int InitialDbVersion { get; private set; }

      /// <summary>
      /// The version of the database immediately after the current instance was opened (and schema updates were applied).
      /// </summary>
      public int CurrentDbVersion { get; private set; }

      /// <summary>
      /// Default constructor for a dependent repository. A dependent repository shares the database connection and lock.
      /// </summary>
      /// <param name="dataStore">The data store.</param>
      /// <param name="databaseConnection">The database connection.</param>
      /// <param name="databaseLock">The database lock.</param>
      /// <param name="relativeLocation">The relative location.</param>
      /// <param name="indexTable"></param>
      protected DbRepository(DataStore dataStore, SqliteConnection databaseConnection, ReaderWriterLockAlt databaseLock, string relativeLocation, string indexTable)
      {
         // Shares the caller's connection and lock. Nothing is attached, no schema check runs and
         // no compactor registration happens. readWriteDatabaseNames stays null, so the free-page
         // count and compaction report 0.
         this.dependentRepository = true;
         this.dataStore = dataStore;
         this.databaseConnection = databaseConnection;
         this.databaseLock = databaseLock;
         this.relativeLocation = relativeLocation;
         this.objectCache = new WeakDictionary<ulong, T>(1000);
         this.indexTable = indexTable;
      }

      /// <summary>
      /// Default constructor.
      /// </summary>
      /// <param name="dataStore">The data store.</param>
      /// <param name="location">The relative or absolute location on disk.</param>
      /// <param name="indexTable">Name of this repository's main index table.</param>
      /// <param name="readWriteDatabaseNames">Prefixes added to database commands so that SQLite knows
      /// which database to touch.</param>
      protected DbRepository(DataStore dataStore, string location, string indexTable, params string[] readWriteDatabaseNames)
         : this(dataStore, location, indexTable, null, readWriteDatabaseNames, [], true)
      {
      }

      /// <summary>
      /// Default constructor.
      /// </summary>
      /// <param name="dataStore">The data store.</param>
      /// <param name="location">The relative or absolute location on disk.</param>
      /// <param name="indexTable">Name of this repository's main index table.</param>
      /// <param name="readWriteDatabaseNames">Prefixes added to database commands so that SQLite knows
      /// which database to touch.</param>
      /// <param name="readOnlyDatabaseNames"></param>
      protected DbRepository(DataStore dataStore, string location, string indexTable, string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames)
         : this(dataStore, location, indexTable, null, readWriteDatabaseNames, readOnlyDatabaseNames, true)
      {
      }

      /// <summary>
      /// Constructs a repository. This is the real constructor but we don't need to expose it since it is most flexible.
      /// </summary>
      /// <param name="dataStore">The data store.</param>
      /// <param name="location">The relative or absolute location on disk.</param>
      /// <param name="indexTable">Name of this repository's main index table.</param>
      /// <param name="singleFileDatabaseContext"></param>
      /// <param name="readWriteDatabaseNames">Prefixes added to database commands so that SQLite knows
      /// which database to touch.</param>
      /// <param name="readOnlyDatabaseNames"></param>
      protected DbRepository(DataStore dataStore, string location, string indexTable, SingleFileDatabaseContext singleFileDatabaseContext,
         string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames, bool skipSchemaCheck = false)
      {
         // Path.Combine returns location itself when it is rooted, which is how an absolute
         // location works.
         var absoluteDbLocation = Path.Combine(dataStore.Location, location);
         this.dataStore = dataStore;
         this.relativeLocation = location;
         this.singleFileDatabaseContext = singleFileDatabaseContext;
         this.readWriteDatabaseNames = readWriteDatabaseNames;
         this.readOnlyDatabaseNames = readOnlyDatabaseNames;
         // Either all read-write files exist or none does; a partial set throws with the missing
         // names. With a and b listed and only a.dat present, b is reported.
         var missingWritableFiles = readWriteDatabaseNames
            .Where(f => !File.Exists(Path.Combine(absoluteDbLocation, f + ".dat"))).ToArray();

         if (missingWritableFiles.Length != 0 && missingWritableFiles.Length < readWriteDatabaseNames.Length)
         {
            throw new MissingFileException(missingWritableFiles.ToArray());
         }

         // In single-file mode the context owns the connection and lock, nothing is attached, and
         // PreprocessCommand rewrites schema scripts for the shared file.
         if (this.IsSingleFileDatabase)
         {
            this.databaseConnection = singleFileDatabaseContext.Connection;
            this.databaseLock = singleFileDatabaseContext.Lock;
         }
         else
         {
            this.databaseConnection = dataStore.GetConnection(null, false);
            this.databaseLock = new ReaderWriterLockAlt();
            // Read-write files are attached before read-only ones.
            this.AttachDatabases(this.databaseConnection, absoluteDbLocation, this.readWriteDatabaseNames, false);
            this.AttachDatabases(this.databaseConnection, absoluteDbLocation, this.readOnlyDatabaseNames, true);
         }

         // The two shorter constructors pass true, so only callers of this constructor that keep
         // the default get a schema check.
         if (!skipSchemaCheck)
         {
            try
            {
               // Versions are read from the first read-write database, and script resources are
               // looked up under the runtime type's full name. A too-new file releases the
               // connection before the exception propagates.
               this.CheckSchema(this.readWriteDatabaseNames[0], this.GetType().FullName);
            }
            catch (DatabaseHasNewerVersionException)
            {
               // Close connections (and attempt to commit TX, whatever)
               this.DisposeInternal(false);
               throw;
            }
         }
         
         // Created after the schema check, so a failed check leaves it null.
         this.objectCache = new WeakDictionary<ulong, T>(1000);
         this.indexTable = indexTable;

         // Single-file repositories do not register; their activity and wake-ups go to the
         // context's compactor.
         if (!this.IsSingleFileDatabase)
         {
            this.compactor = dataStore.Compactor;
            this.compactor.Register(this);
         }
      }

      private static void AttachReadWriteDatabase(IDbConnection databaseConnection, string absoluteDbLocation, string databaseFileWithoutExtension, DataStore dataStore)
      {
         string format = "ATTACH DATABASE '{0}.dat' AS '{1}';" +
                         "PRAGMA {1}.synchronous=off;" +
                         // incremental auto-vacuum enables us to partially vacuum on compaction, mitigates unnecessary file growth.
                         // auto-vacuuming less often would cause the db file size to creep up.
                         "PRAGMA {1}.auto_vacuum=incremental;" +
                         // Changing journal_mode requires an exclusive lock. Therefore, we toggle
                         // it here when attaching the db; there's no need to do it at the database level.
                         "PRAGMA {1}.journal_mode=wal;" +
                         // Allows more pages to accumulate in WAL before it checkpoints automatically.
                         "PRAGMA {1}.wal_autocheckpoint=10240;" +
                         // Limits the on-disk WAL size for cases where auto-checkpoint cannot finish
                         // (TruncateLog: truncated to nothing after each checkpoint).
                         "PRAGMA {1}.journal_size_limit={3};" +
                         // ForceDelete: deleted content is overwritten rather than left in free pages.
                         "PRAGMA {1}.secure_delete={4};" +
                         "PRAGMA {1}.synchronous={2};";

         // Single quotes in the path are doubled for the SQL literal, so it's\db becomes
         // 'it''s\db.dat'. A file called main is aliased mainmain.
         var sql = string.Format(format,
            Path.Combine(absoluteDbLocation, databaseFileWithoutExtension).Replace("'", "''"),
            databaseFileWithoutExtension.Equals(MainDbName) ? MainDbName + MainDbName : databaseFileWithoutExtension,
            dataStore.NoSynchronization ? "off" : "normal",
            dataStore.TruncateLog ? 0 : 10485760,
            dataStore.ForceDelete ? "on" : "off");

         using var command = databaseConnection.CreateCommand();
         command.CommandText = sql;
         command.ExecuteNonQuery();
      }

      protected static void AttachReadOnlyDatabase(IDbConnection databaseConnection, string absoluteDbLocation, string databaseFileWithoutExtension)
      {
         string format = "ATTACH DATABASE '{0}.dat' AS {1};";

         var sql = string.Format(format,
            Path.Combine(absoluteDbLocation, databaseFileWithoutExtension).Replace("'", "''"),
            // The second parameter avoids a clash with the connection's own 'main' database.
            databaseFileWithoutExtension.Equals(MainDbName) ? MainDbName + MainDbName : databaseFileWithoutExtension);

         using var command = databaseConnection.CreateCommand();
         command.CommandText = sql;
         command.ExecuteNonQuery();
      }

      protected void AttachDatabases(IDbConnection dbConnection, string absoluteDbLocation, IReadOnlyCollection<string> databaseNames, bool readOnly)
      {
         if (!databaseNames.Any())
         {
            return;
         }

         foreach (string databaseName in databaseNames)
         {
            if (readOnly || this.dataStore.ReadOnly)
            {
               DbRepository<T>.AttachReadOnlyDatabase(dbConnection, absoluteDbLocation, databaseName);
            }
            else
            {
               DbRepository<T>.AttachReadWriteDatabase(dbConnection, absoluteDbLocation, databaseName, this.dataStore);
            }
         }
      }

      /// <summary>
      /// Both conditions are needed: a context with MinimizeDbFileCount off still means separate
      /// files.
      /// </summary>
      protected bool IsSingleFileDatabase
      {
         get { return this.dataStore.MinimizeDbFileCount && this.singleFileDatabaseContext != null; }
      }

      /// <summary>
      /// Disposes the repository.
      /// </summary>
      public void Dispose()
      {
         this.DisposeInternal(true);
      }

      /// <summary>
      /// Called while the repository is being disposed.
      /// </summary>
      protected virtual void OnDisposing()
      {
      }

      /// <summary>
      /// Called while the repository is being disposed, for generated code.
      /// </summary>
      protected virtual void OnDisposingGeneratedCode()
      {
      }

      public void CheckpointDatabase()
      {
      }

      /// <summary>
      /// Call when repository gets disposed.
      /// </summary>
      /// <param name="fullDispose"></param>
      private void DisposeInternal(bool fullDispose)
      {
         // Steps before the write lock run on every call, including repeated ones; only the part
         // after the isDisposed check runs once. The constructor calls this with fullDispose false
         // when the schema is too new, before derived constructors have run, so the hooks are
         // skipped.
         var watch = Stopwatch.StartNew();
         long fileSize = 0;

         if (Tracing.DbTrace.TraceVerbose)
         {
            // WAL size is taken before closing, for the trace line.
            fileSize = this.CalcWritableDatabaseFilesSize(".dat-wal");
         }

         // objectCache is still null when this is called from the constructor.
         if (this.objectCache != null)
         {
            this.Invalidate(this.objectCache.Select(p => p.Value).ToList());
         }

         // Cancelled before waiting for the write lock, so work watching DisposeCancellationToken
         // can end and release its locks.
         this.disposeTokenSource.Cancel();

         if (!this.dependentRepository && !this.IsSingleFileDatabase)
         {
            this.compactor?.Unregister(this);
         }

         // The write lock waits until current operations leave; each of them checks isDisposed
         // again after taking a lock.
         using (this.databaseLock.WriteLock())
         {
            if (this.isDisposed)
            {
               return;
            }

            this.isDisposed = true;
            this.disposeStackTrace = Environment.StackTrace;
         }

         if (fullDispose)
         {
            this.OnDisposing();
            this.OnDisposingGeneratedCode();
            this.DisposeDbCommands();
         }

         // Only an owning repository closes the connection: a dependent one shares its creator's,
         // and a single-file one uses the context's.
         if (!this.dependentRepository && !this.IsSingleFileDatabase)
         {
            this.databaseConnection?.Dispose();
         }

         if (Tracing.DbTrace.TraceVerbose && !this.dependentRepository)
         {
            string msg = "{0} {1} disposed in {2} ms, WAL size before was {3} MB";
            // Bytes become whole megabytes, so 15728640 bytes print as 15.
            Trace.WriteLine(string.Format(msg, this.relativeLocation, this.GetType().Name, watch.ElapsedMilliseconds, (long)(fileSize / 1024.0 / 1024.0)));
         }
      }

      private long CalcWritableDatabaseFilesSize(string ext)
      {
         if (!this.dependentRepository && this.readWriteDatabaseNames != null)
         {
            long totalSize = 0;
            foreach (var databaseName in this.readWriteDatabaseNames)
            {
               totalSize += this.CalcDataFileSize(databaseName + ext);
            }
            return totalSize;
         }

         return 0;
      }

      /// <summary>
      /// Single-file databases live directly in the store folder. A file that is missing or cannot
      /// be read counts as 0 bytes.
      /// </summary>
      private long CalcDataFileSize(string specificFileWithExt)
      {
         string absoluteDbLocation;

         if (this.IsSingleFileDatabase)
         {
            absoluteDbLocation = this.dataStore.Location;
         }
         else
         {
            absoluteDbLocation = Path.Combine(this.dataStore.Location, this.relativeLocation);
         }

         long totalSize = 0;
         var fullPath = Path.Combine(absoluteDbLocation, specificFileWithExt);
         try
         {
            if (File.Exists(fullPath))
            {
               totalSize += new FileInfo(fullPath).Length;
            }
         }
         catch
         {
         }

         return totalSize;
      }

      protected void NotifyActivity()
      {
         // Uses the repository's compactor, else the single-file context's; with neither, nothing
         // happens.
         var compactor = this.compactor ?? this.singleFileDatabaseContext?.Compactor;

         if (compactor == null)
         {
            return;
         }

         compactor.NotifyActivity();
      }

      protected void WakeCompactor()
      {
         // Single-file repositories wake compaction for the whole context.
         if (this.singleFileDatabaseContext != null)
         {
            this.singleFileDatabaseContext.Compactor?.Wake(this.singleFileDatabaseContext);
         }
         else
         {
            this.compactor?.Wake(this);
         }
      }

      /// <summary>
      /// A deferred transaction begun in SQL: the repositories' prepared commands carry no
      /// transaction object, and Microsoft.Data.Sqlite refuses such a command while the connection
      /// holds one begun through BeginTransaction. Rolled back on dispose unless committed.
      /// </summary>
      private sealed class SqlTransaction : IDisposable
      {
         private SqliteConnection? connection;

         public SqlTransaction(SqliteConnection connection)
         {
            Execute(connection, "BEGIN;");
            this.connection = connection;
         }

         public void Commit()
         {
            Execute(this.connection!, "COMMIT;");
            this.connection = null;
         }

         public void Dispose()
         {
            if (this.connection != null)
               Execute(this.connection, "ROLLBACK;");
            this.connection = null;
         }

         private static void Execute(SqliteConnection connection, string sql)
         {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
         }
      }

      protected void ThrowIfDisposed()
      {
         // This boolean is thread safe (a 32-bit boolean var).
         if (this.isDisposed)
         {
            // The stack trace of the disposing call goes into Exception.Data under
            // DisposeStackTrace.
            throw new ObjectDisposedException(this.GetType().Name) { Data = { { "DisposeStackTrace", this.disposeStackTrace } } };
         }
      }

      /// <summary>
      /// Identifies if the repository has been disposed.
      /// </summary>
      /// <value><see langword="true"/> if this repository has been disposed; <see langword="false"/> otherwise.</value>
      protected bool IsDisposed => this.isDisposed;

      /// <summary>
      /// Gets a cancellation token that derived classes may pass to cancel operations on this repository.
      /// </summary>
      /// <value>
      /// A cancellation token that is canceled when this repository is disposed.
      /// </value>
      protected CancellationToken DisposeCancellationToken => this.disposeTokenSource.Token;

      /// <summary>
      /// Brings the first read-write database up to date from embedded scripts named after the
      /// runtime type, so a derived type finds its own scripts. Version 0 runs initial.sql and
      /// version N runs updateN.sql. Each script is expected to raise user_version, since the next
      /// script is chosen from the version read back. The walk ends at the first version that has
      /// no script, and that version becomes CurrentDbVersion even if it is below
      /// HighestSupportedVersion. Example: a stored 3 with update3.sql setting 4, update4.sql
      /// setting 5 and no update5.sql ends at 5.
      /// </summary>
      private void CheckSchema(string databaseName, string resourceName)
      {
         this.InitialDbVersion = this.GetUserVersion(databaseName);
         var currentVersion = this.InitialDbVersion;

         // Already current: no script lookup and no PrepareSchemaUpdate call.
         if (currentVersion == this.HighestSupportedVersion)
         {
            this.CurrentDbVersion = currentVersion;
            return;
         }

         // A file written by a newer schema is refused before anything is changed.
         this.ThrowIfNewerVersionThanSupported(currentVersion, databaseName);

         // Called once with the starting version, before the first script runs.
         this.PrepareSchemaUpdate(currentVersion);

         while (true)
         {
            var dbScriptName = resourceName + "." + (currentVersion == 0 ? "initial.sql" : $"update{currentVersion}.sql");

            using var myStream = this.GetType().Assembly?.GetManifestResourceStream(dbScriptName);

            if (myStream == null)
            {
               this.CurrentDbVersion = currentVersion;
               break;
            }

            // Scripts run with no cancellation token, so a schema upgrade is never stopped midway.
            this.ImportFromResource(this.databaseConnection, myStream, CancellationToken.None);
            currentVersion = this.GetUserVersion(databaseName);
         }
      }

      protected virtual void PrepareSchemaUpdate(int dbVersion)
      {
      }

      /// <summary>
      /// In single-file mode versions live in the context, which PreprocessCommand updates; a
      /// missing entry or context reads as 0.
      /// </summary>
      private int GetUserVersion(string databaseName)
      {
         if (this.IsSingleFileDatabase)
         {
            return this.singleFileDatabaseContext?.UserVersions.Get(databaseName) ?? 0;
         }
         
         using var verCmd = this.databaseConnection.CreateCommand();
         verCmd.CommandText = $"pragma {databaseName}.user_version;";
         return (int)(long)verCmd.ExecuteScalar();
      }

      private void ThrowIfNewerVersionThanSupported(int dbVersion, string databaseName)
      {
         if (dbVersion > this.HighestSupportedVersion)
         {
            throw new DatabaseHasNewerVersionException(this.HighestSupportedVersion, dbVersion,
               $"{this.dataStore.Location}/{this.relativeLocation}/{databaseName}.dat");
         }
      }

      /// <summary>
      /// In single-file mode this rewrites a script command so it targets the shared file rather
      /// than a separately attached one. In every other mode the text passes through unchanged.
      /// Only the first line decides what kind of command it is, and an empty result makes
      /// ImportFromResource skip the command.
      /// </summary>
      private string PreprocessCommand(string commandText)
      {
         if (!this.IsSingleFileDatabase)
         {
            return commandText;
         }
         
         string firstLine = commandText.Split(Environment.NewLine).FirstOrDefault();
         if (string.IsNullOrEmpty(firstLine))
         {
            return commandText;
         }

         bool isCreateTable = firstLine.StartsWith("CREATE ", StringComparison.OrdinalIgnoreCase);
         bool isPragma = firstLine.StartsWith("PRAGMA ", StringComparison.OrdinalIgnoreCase);
         bool isAttachDatabase = firstLine.StartsWith("ATTACH DATABASE ", StringComparison.OrdinalIgnoreCase);
         if (!isCreateTable && !isPragma && !isAttachDatabase)
         {
            return commandText;
         }

         if ((isCreateTable || isPragma) && !firstLine.Contains('.'))
         {
            return commandText;
         }

         // ATTACH commands are never run in single-file mode; the empty result makes the caller
         // skip them.
         if (isAttachDatabase)
         {
            return string.Empty;
         }

         // Parse the dbname
         var dotPos = commandText.IndexOf('.');
         // The schema name is the text between the first '.' and the space before it. "CREATE
         // TABLE mail.items (id INTEGER)" gives the prefix "CREATE TABLE " and the name "mail".
         // The first dot of the whole text lies on the first line, because that line was checked
         // to contain one.
         int objectNameStart = dotPos;
         
         while (objectNameStart > 0 && commandText[objectNameStart] != ' ')
         {
            objectNameStart--;
         }

         string commandPrefix = commandText.Substring(0, objectNameStart + 1);

         string databaseName = commandText
            .Substring(objectNameStart + 1, dotPos - objectNameStart - 1);

         // Names are compared unquoted, so "mail" and 'mail' both match a read-write name mail.
         // Qualifiers naming any other database are left as they are.
         if (!(this.readWriteDatabaseNames?.Contains(Unquote(databaseName)) ?? false))
         {
            return commandText;
         }

         // Dropping the "name." qualifier puts the table into the shared file: "CREATE TABLE
         // mail.items (...)" becomes "CREATE TABLE items (...)".
         if (isCreateTable)
         {
            var tables = commandText.Substring(dotPos + 1, commandText.Length - dotPos - 1);
            return commandPrefix + tables;
         }

         if (isPragma)
         {
            char[] separatorChars = [' ', '(', '='];
            objectNameStart = dotPos + 1;
            while (dotPos < firstLine.Length && separatorChars.All(s => firstLine[dotPos] != s))
            {
               dotPos++;
            }

            if (!commandText.Substring(objectNameStart, dotPos - objectNameStart).Equals("user_version", StringComparison.OrdinalIgnoreCase))
            {
               return commandText;
            }

            objectNameStart = dotPos;
            // Skips to the first digit, then reads the run of digits; a sign is not read.
            while (objectNameStart < firstLine.Length && !char.IsNumber(firstLine[objectNameStart]))
            {
               objectNameStart++;
            }
            dotPos = objectNameStart;
            while (dotPos < firstLine.Length && char.IsNumber(firstLine[dotPos]))
            {
               dotPos++;
            }
            var userVersion = int.Parse(firstLine.Substring(objectNameStart, dotPos - objectNameStart));
            this.singleFileDatabaseContext?.UserVersions.Set(databaseName, userVersion);
            return string.Empty;
         }

         return commandText;
      }

      /// <summary>
      /// Strips one matching pair of double or single quotes, so 'mail' becomes mail. Mixed quoting
      /// such as 'mail" is returned as is.
      /// </summary>
      private static string Unquote(string text)
      {
         if (text.StartsWith("\"") && text.EndsWith("\"") || text.StartsWith("'") && text.EndsWith("'"))
         {
            return text.Substring(1, text.Length - 2);
         }

         return text;
      }

      /// <summary>
      /// Reads from the specified stream, parses it into SQL commands and runs them using the specified connection.
      /// </summary>
      /// <param name="connection">Connection to use for commands.</param>
      /// <param name="myStream">Stream to read from.</param>
      /// <param name="token"></param>
      /// <returns>Count of changes made by INSERT / UPDATE commands.</returns>
      protected long ImportFromResource(IDbConnection connection, Stream myStream, CancellationToken token)
      {
         long count = 0;
         var sr = new StreamReader(myStream);

         using (var command = connection.CreateCommand())
         {
            var line = sr.ReadLine();

            int lineNo = 1;
            while (line != null)
            {
               token.ThrowIfCancellationRequested();

               // Build up the command
               command.CommandText = string.Empty;
               do
               {
                  // Don't bother with whitespace and comment lines (note- this obviously won't play nice
                  // with multi-line commands that include comments, but those generally aren't used in SQL projects)
                  if (!string.IsNullOrEmpty(line) && !line.StartsWith("--"))
                  {
                     command.CommandText += line;
                  }

                  line = sr.ReadLine();
                  lineNo++;

                  if (line == null)
                  {
                     break;
                  }

                  // If a line is indented with a tab, treat it as virtually part of the
                  // previous line so it can be used with multi-line commands.
                  // if it's not indented, we piggy back on the loop as we are already on a new command.
                  if (line.StartsWith("\t"))
                  {
                     line = string.Concat("\r\n", line.Substring(1));
                  }
                  else if (command.CommandText != string.Empty)
                  {
                     break;
                  }
               }
               while (line != null);

               if (command.CommandText == string.Empty)
               {
                  // Reached only when the script ends with empty or comment lines; line is then
                  // null and the outer loop ends.
                  continue;
               }

               command.CommandType = CommandType.Text;
               var commandText = this.PreprocessCommand(command.CommandText);
               if (!string.IsNullOrEmpty(commandText))
               {
                  command.CommandText = commandText;
                  try
                  {
                     // A negative result counts as 0, so the total only sums rows changed.
                     long affected = Math.Max(command.ExecuteNonQuery(), 0);
                     count += affected;
                  }
                  catch (DbException e)
                  {
                     // A failure caused by cancellation, such as the interrupt Repair issues,
                     // surfaces as OperationCanceledException instead of a corruption report.
                     token.ThrowIfCancellationRequested();
                     // Any other database error is reported as corruption, carrying the line
                     // counter and the failing command text.
                     throw new DatabaseCorruptedException($"{e.Message}\r\nLine: {lineNo}\r\n{command.CommandText}", e);
                  }
               }
            }
         }

         return count;
      }

      /// <inheritdoc />
      public long Repair(RepairMode mode, CancellationToken token)
      {
// ReSharper disable AccessToDisposedClosure
         using var registration = token.Register(() =>
         {
            // Cancellation interrupts whatever statement is running on the connection. The
            // interrupted statement fails, and ImportFromResource turns that into
            // OperationCanceledException. Disposing the registration at method end keeps later
            // cancellations away from the connection.
            try
            {
               SQLitePCL.raw.sqlite3_interrupt(this.databaseConnection.Handle);
            }
            catch
            {
               // connection may have been disposed
            }
         });
// ReSharper restore AccessToDisposedClosure

         long count = 0;
         // Both flags may be set; consistency runs before reindex, and a missing script adds 0.
         // The result is the sum of rows changed.
         if ((mode & RepairMode.Consistency) == RepairMode.Consistency)
         {
            count += this.ImportFromManifestResource(this.GetType().FullName + ".consistency.sql", token);
         }

         // Stops between the two scripts once cancellation is requested.
         token.ThrowIfCancellationRequested();

         if ((mode & RepairMode.Reindex) == RepairMode.Reindex)
         {
            count += this.ImportFromManifestResource(this.GetType().FullName + ".reindex.sql", token);
         }

         return count;
      }

      /// <summary>
      /// A missing resource is not an error and returns 0. Failures carry the resource name and
      /// store location in Exception.Data.
      /// </summary>
      private long ImportFromManifestResource(string resourceName, CancellationToken token)
      {
         Stream? myStream = this.GetType().Assembly.GetManifestResourceStream(resourceName);

         if (myStream == null)
         {
            return 0;
         }

         try
         {
            return this.ImportFromResource(this.databaseConnection, myStream, token);
         }
         catch (Exception ex)
         {
            ex.Data["ResourceName"] = resourceName;
            ex.Data["DatastoreLocation"] = this.dataStore.Location;
            throw;
         }
      }

      /// <summary>
      /// Adds a range of items to the repository.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="items">The items.</param>
      /// <returns>The added items that contain Oids.</returns>
      public IEnumerable<T> Add<ST>(object senderContext, IEnumerable<ST> items)
         where ST : T
      {
         // ThrowIfDisposed is repeated after each lock, because the repository may be disposed
         // while this thread waits. Locks are taken reserved first, then write. Items are
         // enumerated, validated and stored inside one transaction, so any failure rolls every
         // item back.
         this.ThrowIfDisposed();
         this.NotifyActivity();

         using (this.databaseLock.ReservedLock())
         {
            this.ThrowIfDisposed();
            var results = new List<T>();
            using (this.databaseLock.WriteLock())
            {
               this.ThrowIfDisposed();
               using (var transaction = new SqlTransaction(this.databaseConnection))
               {
                  if (Tracing.DbTrace.TraceVerbose)
                  {
                     Trace.WriteLine($"{DateTime.Now} Entered {this.GetType().Name}.Add transaction");
                  }
                  try
                  {
                     foreach (var item in items)
                     {
                        AssertNewItem(item);
                        this.Validate(item);
                        results.Add(this.Store(item));
                     }
                  }
                  catch (Exception ex)
                  {
                     // SQLite error code 18 is SQLITE_TOOBIG; the store's size limit is added to
                     // the exception data for diagnosis.
                     if (ex is SqliteException { SqliteErrorCode: 18 })
                     {
                        ex.Data["SizeLimit"] = this.dataStore.SizeLimit;
                     }

                     throw;
                  }

                  // Only a complete pass commits; an exception leaves the transaction to roll back
                  // when disposed.
                  transaction.Commit();
               }
            }

            if (Tracing.DbTrace.TraceVerbose)
            {
               Trace.WriteLine($"{DateTime.Now} Committed {this.GetType().Name}.Add transaction, added {results.Count} items");
            }

            // The cache receives the stored copies only after commit, so a rolled-back add never
            // reaches it.
            lock (this.objectCache)
            {
               foreach (var result in results)
               {
                  this.objectCache[result.Oid] = result;
               }
            }

            // Raised after commit while the reserved lock is still held. A handler exception
            // reaches the caller even though the rows are already saved.
            this.AddedItems?.Invoke(senderContext, new ItemEventArgs<T>(results));

            // Return re-loaded items with Oids.
            return results;
         }
      }

      /// <summary>
      /// Only items whose Oid is 0 (the default) may be added; the Oid comes from Store.
      /// </summary>
      private static void AssertNewItem(T item)
      {
         if (item.Oid == default)
         {
            return;
         }

         throw new ArgumentException("Cannot add an item that already has an Oid.", "item");
      }

      /// <summary>
      /// Translates the condition once, when Find is called, and runs the query on each
      /// enumeration. Enumeration reads all matching ids under the read lock first, then releases
      /// it and loads the items through FindByOids in chunks of findOidsChunkSize.
      /// </summary>
      private class FindEnumerable : IEnumerable<T>
      {
         private readonly QueryContext context;

         public FindEnumerable(QueryCondition condition, OrderModifier? order, int? limit, DbRepository<T> repository)
         {
            this.context = repository.GetQueryContext(condition);
            this.WhereQuery = ConvertQueryToString(condition, repository.FindCallback, this.context, order, limit);
            this.Repository = repository;
         }

         public DbRepository<T> Repository { get; private set; }

         public string WhereQuery { get; private set; }

         public IEnumerator<T> GetEnumerator()
         {
            this.Repository.ThrowIfDisposed();
            List<List<ulong>> oids = new();

            // This exact clause matches nothing, so no query is issued.
            if (this.WhereQuery == "WHERE NOT 1=1")
            {
               yield break;
            }

            using (this.Repository.databaseLock.ReadLock())
            {
               this.Repository.ThrowIfDisposed();
               using (var findCommand = this.Repository.databaseConnection.CreateCommand())
               {
                  // A null WhereQuery becomes "WHERE 1=1" here, matching all rows.
                  findCommand.CommandText = ComposeSelectFromWhere(this.context, "id", this.Repository.indexTable, this.WhereQuery);
                  using (var reader = findCommand.ExecuteReader())
                  {
                     while (reader.Read())
                     {
                        List<ulong> currentChunk;

                        // A new chunk starts whenever the last one is full, so 45 ids give chunks
                        // of 20, 20 and 5.
                        if (oids.Count == 0 || (currentChunk = oids[^1]).Count == findOidsChunkSize)
                        {
                           oids.Add(currentChunk = new List<ulong>(findOidsChunkSize));
                        }

                        currentChunk.Add((ulong)(long)reader[0]);
                     }
                  }
               }
            }

            // Now iterate with a new enumeration, as iterator methods cannot have try / catch clauses.
            if (oids.Count > 0)
            {
               // One buffer of findOidsChunkSize slots is reused for every chunk and cleared
               // between them. Only the first chunk.Count slots are read, and slots left null are
               // skipped.
               T[] items = new T[findOidsChunkSize];
               List<ulong> chunk = oids[0];
               
               this.Repository.FindByOids(chunk, items);
               
               for (int i = 0; i < chunk.Count; i++)
               {
                  var item = items[i];
                  if (item != null)
                  {
                     yield return item;
                  }
               }

               for (int j = 1; j < oids.Count; j++)
               {
                  chunk = oids[j];
                  Array.Clear(items, 0, findOidsChunkSize);
                  this.Repository.FindByOids(chunk, items);

                  for (int i = 0; i < chunk.Count; i++)
                  {
                     var item = items[i];
                     if (item != null)
                     {
                        yield return item;
                     }
                  }
               }
            }
         }

         IEnumerator IEnumerable.GetEnumerator()
         {
            return this.GetEnumerator();
         }
      }

      /// <summary>
      /// Requests removal of a range of items from the repository.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="items">The items.</param>
      private void RemoveByFind<ST>(object senderContext, IEnumerable<ST> items, FindEnumerable findEnumerable)
         where ST : T
      {
         this.ThrowIfDisposed();

         var oids = new List<ulong>();

         using (this.databaseLock.ReadLock())
         {
            this.ThrowIfDisposed();

            using (var command = this.databaseConnection.CreateCommand())
            {
               command.CommandText = $"SELECT \"id\" FROM {this.indexTable} WHERE {findEnumerable.WhereQuery}";
               using (var reader = command.ExecuteReader())
               {
                  while (reader.Read())
                  {
                     oids.Add((ulong)(long)reader[0]);
                  }
               }
            }
         }

         if (oids.Count == 0)
         {
            return;
         }

         ItemEventArgs<T>? eventArgs = null;
         foreach (var chunk in oids.Chunk(10000).Cast<IReadOnlyList<ulong>>())
         {
            this.NotifyActivity();

            using (this.databaseLock.ReservedLock())
            {
               this.ThrowIfDisposed();
               this.CachePrimaryKey();

               List<T> itemsToRemove;
               int count;
               using (this.databaseLock.WriteLock())
               {
                  this.ThrowIfDisposed();
                  using (var transaction = new SqlTransaction(this.databaseConnection))
                  {
                     if (Tracing.DbTrace.TraceVerbose)
                     {
                        Trace.WriteLine($"{DateTime.Now} Entered {this.GetType().Name}.Remove transaction");
                     }

                     itemsToRemove = new List<T>();
                     count = 0;
                     lock (this.objectCache)
                     {
                        foreach (var oid in chunk)
                        {
                           if (this.objectCache.TryGetValue(oid, out var cachedItem))
                           {
                              itemsToRemove.Add(cachedItem);
                           }

                           count++;
                        }
                     }

                     eventArgs = ItemEventArgs<T>.FromList(itemsToRemove);

                     this.RemovingItems?.Invoke(senderContext, eventArgs);

                     if (itemsToRemove.Count > 0)
                     {
                        this.Invalidate(itemsToRemove);
                     }

                     using (var command = this.databaseConnection.CreateCommand())
                     {
                        string formatted = chunk.Aggregate(new StringBuilder(),
                           (sb, oid) => sb.Length == 0 ? sb.Append(oid) : sb.Append(",").Append(oid)).ToString();
                        command.CommandText = $"DELETE FROM {this.indexTable} WHERE \"id\" IN ({formatted})";
                        command.ExecuteNonQuery();
                        this.RemoveOids(senderContext, formatted);
                     }

                     transaction.Commit();
                  }
               }

               if (Tracing.DbTrace.TraceVerbose)
               {
                  Trace.WriteLine($"{DateTime.Now} Committed {this.GetType().Name}.Remove transaction, removed {count} items");
               }

               lock (this.objectCache)
               {
                  foreach (var oid in chunk)
                  {
                     this.objectCache.Remove(oid);
                  }
               }

               this.RemovedItems?.Invoke(senderContext, eventArgs);
            }
         }

         this.WakeCompactor();
      }

      /// <summary>
      /// Requests removal of a range of items from the repository.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="items">The items.</param>
      private void RemoveByItems<ST>(object senderContext, IEnumerable<ST> items)
         where ST : T
      {
         // Removes the given items in one transaction. Empty input returns before any lock or
         // event.
         this.ThrowIfDisposed();
         var eventArgs = ItemEventArgs<T>.FromList(items);

         if (eventArgs.Items.Count == 0)
         {
            return;
         }

         this.NotifyActivity();
         using (this.databaseLock.ReservedLock())
         {
            this.ThrowIfDisposed();
            // Caches the highest id while the rows still exist. If the top rows were deleted
            // first, a later MAX(id) would be lower and GetPrimaryKey could hand out a removed id
            // again.
            this.CachePrimaryKey();

            // RemovingItems runs before the write lock is taken, with the reserved lock held, so
            // handlers still see the rows.
            this.RemovingItems?.Invoke(senderContext, eventArgs);

            using (this.databaseLock.WriteLock())
            {
               this.ThrowIfDisposed();
               using (var transaction = new SqlTransaction(this.databaseConnection))
               {
                  if (Tracing.DbTrace.TraceVerbose)
                  {
                     Trace.WriteLine($"{DateTime.Now} Entered {this.GetType().Name}.Remove transaction");
                  }

                  var stringBuilder = StringBuilderCache.Acquire();
                  stringBuilder.Append("DELETE FROM ", this.indexTable, " WHERE oid IN (");
                  int initialLength = stringBuilder.Length;
                  // Builds the id list after "IN (", with no comma before the first item. Oids 3,
                  // 7 and 9 give "DELETE FROM items WHERE oid IN (3,7,9)".
                  eventArgs.Items.Aggregate(stringBuilder, (sb, item) => sb.Length == initialLength ? sb.Append(item.Oid) : sb.Append(",").Append(item.Oid));
                  stringBuilder.Append(')');

                  // Invalidate runs inside the transaction, before the delete.
                  this.Invalidate(eventArgs.Items);

                  string formattedOids;
                  using (var command = this.databaseConnection.CreateCommand())
                  {
                     command.CommandText = stringBuilder.ToString();
                     command.ExecuteNonQuery();
                  }

                  // Cuts the bare list out of the statement, between "IN (" and the closing
                  // parenthesis: "3,7,9".
                  formattedOids = stringBuilder.ToString(initialLength, stringBuilder.Length - initialLength - 1);
                  StringBuilderCache.Release(stringBuilder);

                  // RemoveOids runs inside the same transaction, so its cleanup commits or rolls
                  // back together with the delete.
                  this.RemoveOids(senderContext, formattedOids);

                  transaction.Commit();
               }
            }

            if (Tracing.DbTrace.TraceVerbose)
            {
               Trace.WriteLine($"{DateTime.Now} Committed {this.GetType().Name}.Remove transaction, removed {eventArgs.Items.Count} items");
            }

            // Cache entries are dropped only after commit.
            lock (this.objectCache)
            {
               foreach (T item in eventArgs.Items)
               {
                  this.objectCache.Remove(item.Oid);
               }
            }

            // Raised after commit with the same arguments as RemovingItems.
            this.RemovedItems?.Invoke(senderContext, eventArgs);
         }

         // Deleted rows leave free pages, so the compactor is woken once the locks are released.
         this.WakeCompactor();
      }

      /// <summary>
      /// Requests removal of a range of items from the repository.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="items">The items.</param>
      public void Remove<ST>(object senderContext, IEnumerable<ST> items)
         where ST : T
      {
         this.ThrowIfDisposed();
         // A FindEnumerable of this repository is removed in chunks of 10000, each with its own
         // transaction and events, so a failure keeps the chunks already removed. Any other
         // sequence is removed in one transaction.
         if (items is FindEnumerable findEnumerable && findEnumerable.Repository == this)
         {
            foreach (var chunk in items.Chunk(10000).Cast<IReadOnlyList<ST>>())
            {
               this.RemoveByItems(senderContext, chunk);
            }
         }
         else
         {
            this.RemoveByItems(senderContext, items);
         }
      }

      /// <summary>
      /// Removes items of a dependent table using oids from the main table.
      /// </summary>
      /// <param name="tableName">Dependent table to delete records from.</param>
      /// <param name="ids">The list of Oids to remove from the dependent table.</param>
      protected void RemoveDependentItems(string tableName, IEnumerable<ulong> ids)
      {
         // Takes no lock and opens no transaction itself. With no ids the statement is never run.
         var stringBuilder = StringBuilderCache.Acquire();
         stringBuilder.AppendFormat("DELETE FROM {0} WHERE oid IN (", tableName);
         int stringBaseLen = stringBuilder.Length;
         stringBuilder.AppendJoin(',', ids);

         // if we just appended something, let's finish the query and run it - otherwise we skip it as a no-op.
         if (stringBuilder.Length > stringBaseLen)
         {
            stringBuilder.Append(')');

            using var cmd = this.databaseConnection.CreateCommand();
            cmd.CommandText = stringBuilder.ToString();
            cmd.ExecuteNonQuery();
         }
         
         StringBuilderCache.Release(stringBuilder);
      }

      /// <summary>
      /// Requests modification of a range of items.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="item">The item.</param>
      /// <param name="propertyNames">The list of property names that should be written - other properties should be ignored.</param>
      public void ModifyItem<ST>(object senderContext, ST item, IReadOnlyList<string> propertyNames)
         where ST : T
      {
         this.Modify(senderContext, new ItemPropertyChangedEventArgs<T>(propertyNames, item), propertyNames);
      }

      /// <summary>
      /// Requests modification of a range of items.
      /// </summary>
      /// <typeparam name="ST">Runtime type parameter used for event handling purposes.</typeparam>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="items">The items.</param>
      /// <param name="propertyNames">The list of property names that should be written - other properties should be ignored.</param>
      public void Modify<ST>(object senderContext, IEnumerable<ST> items, IReadOnlyList<string> propertyNames)
         where ST : T
      {
         this.Modify(senderContext, ItemPropertyChangedEventArgs<T>.FromList(propertyNames, items), propertyNames);
      }
      
      /// <summary>
      /// Requests modification of a range of items.
      /// </summary>
      /// <param name="senderContext">Sending context of items; used in UI for event handling purposes.</param>
      /// <param name="eventArgs">The event arguments to pass to the ModifyingItems, ModifiedItems events.</param>
      /// <param name="propertyNames">The list of property names that should be written - other properties should be ignored.</param>
      private void Modify(object senderContext, 
         ItemPropertyChangedEventArgs<T> eventArgs, 
         IReadOnlyList<string> propertyNames)
      {
         // ModifyingItems runs before the write lock, under the reserved lock. All items are
         // validated before Update, so one invalid item stops the whole batch before anything is
         // written.
         this.ThrowIfDisposed();
         this.NotifyActivity();
         using (this.databaseLock.ReservedLock())
         {
            this.ThrowIfDisposed();
            this.ModifyingItems?.Invoke(senderContext, eventArgs);

            using (this.databaseLock.WriteLock())
            {
               this.ThrowIfDisposed();
               using (var transaction = new SqlTransaction(this.databaseConnection))
               {
                  if (Tracing.DbTrace.TraceVerbose)
                  {
                     Trace.WriteLine($"{DateTime.Now} Entered {this.GetType().Name}.Modify transaction");
                  }

                  foreach (var item in eventArgs.Items)
                  {
                     this.Validate(item);
                  }
                  this.Update(eventArgs.Items, propertyNames);

                  transaction.Commit();
               }
            }

            if (Tracing.DbTrace.TraceVerbose)
            {
               Trace.WriteLine($"{DateTime.Now} Committed {this.GetType().Name}.Modify transaction, modified {eventArgs.Items.Count} items");
            }

            // Raised after commit; the object cache is not touched here.
            this.ModifiedItems?.Invoke(senderContext, eventArgs);
         }
      }

      /// <summary>
      /// Finds items by using a query against all properties (does not include FullText items).
      /// </summary>
      /// <param name="condition">The condition to locate items by.</param>
      /// <param name="order">The sorting order, or null.</param>
      /// <param name="limit">The limit count, or null.</param>
      /// <returns>The found items.</returns>
      public IEnumerable<T> Find(QueryCondition? condition = null, OrderModifier? order = null, int? limit = null)
      {
         this.ThrowIfDisposed();
         // Nothing is queried here: the condition is translated now, and the query runs on each
         // enumeration.
         return new FindEnumerable(condition, order, limit, this);
      }

      /// <summary>
      /// Iterates (sorted) item oids by using a query against all properties.
      /// </summary>
      /// <param name="condition">The condition to match items by.</param>
      /// <param name="sortKeys">The sorting order.</param>
      /// <param name="cancellationToken">A cancellation token.</param>
      /// <returns>The found items.</returns>
      public List<SortKey> FindOids(QueryCondition? condition, CancellationToken cancellationToken, params SortField[] sortKeys)
      {
         return this.FindOids(condition, null, null, cancellationToken, sortKeys);
      }

      /// <summary>
      /// Iterates (sorted) item oids by using a query against all properties.
      /// </summary>
      /// <param name="condition">The condition to match items by.</param>
      /// <param name="order">The sorting order, or null.</param>
      /// <param name="limit">The limit count, or null.</param>
      /// <param name="sortKeys">The sorting keys.</param>
      /// <param name="cancellationToken">A cancellation token.</param>
      /// <returns>The found items.</returns>
      public List<SortKey> FindOids(QueryCondition? condition, OrderModifier? order, int? limit, CancellationToken cancellationToken, params SortField[] sortKeys)
      {
         // Runs under the read lock. Column 0 is the id and sort key i is column i + 1.
         this.ThrowIfDisposed();
         using (this.databaseLock.ReadLock())
         {
            this.ThrowIfDisposed();

            List<SortKey> result = [];
            
            using (var findCommand = this.databaseConnection.CreateCommand())
            {
               var queryContext = this.GetQueryContext(condition);
               string whereQuery = ConvertQueryToString(condition, this.FindCallback, queryContext, order, limit);
               
               var selectAggregate = StringBuilderCache.Acquire();
               // The id is qualified with the index table because joins from the condition may
               // bring in other tables with an id column.
               selectAggregate.Append($"{this.indexTable}.id");
               foreach (var sortKey in sortKeys)
               {
                  selectAggregate.Append(", ");
                  selectAggregate.Append(sortKey.Expression);
               }
               
               findCommand.CommandText = ComposeSelectFromWhere(
                  queryContext,
                  StringBuilderCache.GetStringAndRelease(selectAggregate),
                  this.indexTable,
                  whereQuery);
               
               using (var reader = findCommand.ExecuteReader())
               {
                  if (reader.Read())
                  {
                     var nativeHandle = ((SqliteDataReader)reader).Handle;
                     // Avoid multiple calls type diagnostic calls into sqlite3
                     int[] columnTypes = new int[sortKeys.Length];
                     // Storage types are read from the first row only and applied to every row;
                     // SQLite converts later values to that type when read. Any other type,
                     // including NULL, gives a key of 0.
                     for (int i = 0; i < sortKeys.Length; i++)
                     {
                        columnTypes[i] = SQLitePCL.raw.sqlite3_column_type(nativeHandle, i + 1);
                     }

                     // On cancellation the loop stops and the keys read so far are returned;
                     // nothing is thrown.
                     do
                     {
                        IComparable[] keyInitializer = new IComparable[sortKeys.Length];
                        for (int i = 0; i < sortKeys.Length; i++)
                        {
                           keyInitializer[i] = columnTypes[i] switch
                           {
                              SQLitePCL.raw.SQLITE_INTEGER => SQLitePCL.raw.sqlite3_column_int64(nativeHandle, i + 1),
                              SQLitePCL.raw.SQLITE_TEXT => SQLitePCL.raw.sqlite3_column_text(nativeHandle, i + 1).utf8_to_string(),
                              SQLitePCL.raw.SQLITE_FLOAT => SQLitePCL.raw.sqlite3_column_double(nativeHandle, i + 1),
                              _ => 0,
                           };
                        }
                        result.Add(new SortKey((ulong)(long)reader[0], keyInitializer));
                     }
                     while (reader.Read() && !cancellationToken.IsCancellationRequested);
                  }
               }
            }
            
            return result;
         }
      }

      /// <summary>
      /// Iterates item oids by using a query against all properties.
      /// </summary>
      /// <param name="callback">Called after each item found.</param>
      /// <param name="condition">The condition to match items by.</param>
      /// <param name="sortKeys">The sorting order.</param>
      public void IterateOids(Action<SortKey> callback, QueryCondition? condition, params SortField[] sortKeys)
      {
         // The callback runs with the read lock held and the reader open. Key values are boxed
         // reader values cast to IComparable.
         this.ThrowIfDisposed();
         using (this.databaseLock.ReadLock())
         {
            this.ThrowIfDisposed();
            using (var findCommand = this.databaseConnection.CreateCommand())
            {
               var queryContext = this.GetQueryContext(condition);
               string whereQuery = ConvertQueryToString(condition, this.FindCallback, queryContext);
               
               var selectAggregate = StringBuilderCache.Acquire();
               selectAggregate.Append("id");
               foreach (var sortKey in sortKeys)
               {
                  selectAggregate.Append(", ");
                  selectAggregate.Append(sortKey.Expression);
               }
               
               findCommand.CommandText = ComposeSelectFromWhere(
                  queryContext,
                  StringBuilderCache.GetStringAndRelease(selectAggregate),
                  this.indexTable,
                  whereQuery);
               
               using (var reader = findCommand.ExecuteReader())
               {
                  while (reader.Read())
                  {
                     IComparable[] keyInitializer = new IComparable[sortKeys.Length];
                     for (int i = 0; i < sortKeys.Length; i++)
                     {
                        keyInitializer[i] = (IComparable)reader[i + 1];
                     }

                     callback.Invoke(new SortKey((ulong)(long)reader[0], keyInitializer));
                  }
               }
            }
         }
      }

      /// <summary>
      /// Iterates all oids of items that match the query.
      /// </summary>
      /// <param name="callback">Called for each iterated item.</param>
      /// <param name="condition">The condition to match items by.</param>
      public void IterateRecordIds(Action<RecordIds> callback, QueryCondition condition)
      {
         // The callback runs with the read lock held; the columns are id, uniqueId and versionId
         // in that order.
         this.ThrowIfDisposed();
         using (this.databaseLock.ReadLock())
         {
            this.ThrowIfDisposed();
            using (var findCommand = this.databaseConnection.CreateCommand())
            {
               var queryContext = this.GetQueryContext(condition);
               string whereQuery = ConvertQueryToString(condition, this.FindCallback, queryContext);
               findCommand.CommandText = ComposeSelectFromWhere(queryContext, "id, uniqueId, versionId", this.indexTable, whereQuery);
               using (var reader = findCommand.ExecuteReader())
               {
                  while (reader.Read())
                  {
                     callback.Invoke(new RecordIds((ulong)(long)reader[0], reader.GetUniqueId(1), reader.GetVersionId(2)));
                  }
               }
            }
         }
      }

      /// <summary>
      /// Reverts all changes to the specified item and returns it.
      /// </summary>
      /// <param name="oid">The oid of the item.</param>
      /// <returns>The reverted item, or null if no item was found with the specified oid.</returns>
      public T Revert(ulong oid)
      {
         // The entry is evicted and the item reloaded under one cache lock, so no other thread can
         // put the old copy back in between. Monitor locks are reentrant, so FindByOid may lock
         // the cache again.
         using (this.databaseLock.ReadLock())
         {
            lock (this.objectCache)
            {
               this.objectCache.Remove(oid);
               return this.FindByOid(oid);
            }
         }
      }

      /// <summary>
      /// Finds an item by its oid.
      /// </summary>
      /// <param name="oid">The oid of the item.</param>
      /// <returns>The found item, or null if no item was found with the specified Oid.</returns>
      public T FindByOid(ulong oid)
      {
         var result = this.FindByOids(new[] { oid });
         for (int i = 0; i < result.Length; i++)
         {
            return result[i];
         }

         return default(T);
      }

      /// <summary>
      /// Finds items by their oids.
      /// </summary>
      /// <param name="oids">The oid of the items.</param>
      /// <returns>The found items.</returns>
      public T[] FindByOids(IList<ulong> oids)
      {
         // The array has one slot per requested oid.
         var items = new T[oids.Count];
         this.FindByOids(oids, items);
         return items;
      }

      /// <summary>
      /// For internal use. Finds items by their oids and inserts them into a list.
      /// </summary>
      /// <param name="oids">The oids.</param>
      /// <param name="items">The list to insert items into.</param>
      public abstract void FindByOids(IList<ulong> oids, T[] items);

      /// <summary>
      /// Reads MAX(id) only while the cache is 0. COALESCE gives 0 for an empty table, so the query
      /// repeats until an id has been handed out.
      /// </summary>
      protected void CachePrimaryKey()
      {
         if (this.cachedMaxOid == default)
         {
            using (var command = this.databaseConnection.CreateCommand())
            {
               command.CommandText = string.Format("SELECT COALESCE((SELECT MAX(id) FROM {0}),0)", this.indexTable);
               this.cachedMaxOid = (ulong)(long)command.ExecuteScalar();
            }
         }
      }

      protected ulong GetPrimaryKey()
      {
         this.CachePrimaryKey();

         // SQLite integers are signed 64-bit, so ids stop at long.MaxValue.
         if (this.cachedMaxOid == (ulong)long.MaxValue)
         {
            throw new NotImplementedException("No more database ids :-(");
         }

         // Ids are handed out from the cached maximum: with 41 as the highest id the next is 42,
         // and an empty table starts at 1.
         return ++this.cachedMaxOid;
      }

      /// <summary>
      /// Gets the count of items in the store (matching the condition).
      /// </summary>
      /// <returns>The count of items.</returns>
      public virtual ulong GetCount(QueryCondition? query)
      {
         return this.GetScalar("COUNT(*)", query);
      }

      /// <summary>
      /// Gets the maximum value of a field.
      /// </summary>
      /// <param name="column">The field to inspect.</param>
      /// <param name="query">A query used to filter items; or null to not filter.</param>
      public ulong GetMax(string column, QueryCondition? query)
      {
         // COALESCE makes an empty match return 0, the same as a real 0.
         return this.GetScalar("COALESCE(MAX(" + column + "),0)", query);
      }

      /// <summary>
      /// Gets the minimum value of a field.
      /// </summary>
      /// <param name="column">The field to inspect.</param>
      /// <param name="query">A query used to filter items; or null to not filter.</param>
      public ulong GetMin(string column, QueryCondition? query)
      {
         return this.GetScalar("COALESCE(MIN(" + column + "),0)", query);
      }

      private ulong GetScalar(string fields, QueryCondition? query)
      {
         this.ThrowIfDisposed();
         using var rLock = this.databaseLock.ReadLock();
         this.ThrowIfDisposed();
         using var command = this.databaseConnection.CreateCommand();

         Stopwatch? stopwatch = null;
         if (Tracing.DbTrace.TraceVerbose)
         {
            stopwatch = new Stopwatch();
            stopwatch.Start();
         }

         var queryContext = this.GetQueryContext(query);
         command.CommandText = ComposeSelectFromWhere(queryContext, fields, this.indexTable, ConvertQueryToString(query, this.FindCallback, queryContext));
         var scalar = (long)command.ExecuteScalar();
         if (stopwatch != null)
         {
            stopwatch.Stop();
            // Scan count and duration are gathered only with verbose tracing.
            var scanCount = this.dataStore.GetScanCount(command.CommandText, this.databaseConnection);
            this.dataStore.ReportCommandDuration((ulong)stopwatch.ElapsedMilliseconds, command.CommandText, scanCount);
         }
         
         // The value is read as long and reinterpreted as ulong, so a negative result such as -1
         // becomes 18446744073709551615.
         return (ulong)scalar;
      }

      int ICompactable.CompactorSlot { get; set; }

      /// <summary>
      /// Sum of free-list pages over all read-write files; 0 for a repository without read-write
      /// names.
      /// </summary>
      public long GetFreePageCount()
      {
         using var rLock = this.databaseLock.ReadLock();
         this.ThrowIfDisposed();
         long freePages = 0;

         if (this.readWriteDatabaseNames?.Any() ?? false)
         {
            foreach (string databaseName in this.readWriteDatabaseNames)
            {
               using var command = this.databaseConnection.CreateCommand();
               command.CommandText = "pragma " + databaseName + ".freelist_count;";
               freePages += (long)command.ExecuteScalar();
            }
         }
        
         return freePages;
      }

      public long Compact(long pages)
      {
         using var rLock = this.databaseLock.ReadLock();
         this.ThrowIfDisposed();
         // The page budget applies per file: two files with pages = 100 may free up to 200 pages
         // in total.
         return this.readWriteDatabaseNames?.Sum(database => this.CompactDatabaseFile(database, pages)) ?? 0;
      }

      private long CompactDatabaseFile(string databaseName, long pages)
      {
         long resultPages = 0;
         try
         {
            using var command = this.databaseConnection.CreateCommand();
            // incremental_vacuum frees up to the given number of pages and relies on
            // auto_vacuum=incremental, which is set when the file is attached read-write.
            command.CommandText = $"pragma {databaseName}.freelist_count;";
            long freePagesBefore = (long)command.ExecuteScalar();
            command.CommandText = $"pragma {databaseName}.incremental_vacuum({pages});";
            using var reader = command.ExecuteReader(CommandBehavior.SingleResult);
            while (reader.Read())
            {
               resultPages++;
            }
            // If repository attempted vacuum but no steps were reported by reader, count the pages
            // that left the free list instead
            if (resultPages == 0)
            {
               reader.Close();
               command.CommandText = $"pragma {databaseName}.freelist_count;";
               resultPages = freePagesBefore - (long)command.ExecuteScalar();
            }
         }
         catch (DbException)
         {
            // Assume file got deleted before we could finish running the command, nothing we can do
         }

         return resultPages;
      }

      /// <summary>
      /// Overriding repository may use this file to optimize iterating a query and then removing items by id.
      /// </summary>
      /// <param name="query"></param>
      /// <param name="context"></param>
      /// <returns></returns>
      protected virtual RewrittenCondition? FindCallback(QueryCondition query, QueryContext context)
      {
         return null;
      }

      /// <summary>
      /// Validates the specified item.
      /// </summary>
      /// <param name="item">The item to validate.</param>
      protected virtual void Validate(T item)
      {
      }

      /// <summary>
      /// Method is called right after an item is deleted from the database.
      /// Overridding repository can perform optional cleanup in this method.
      /// </summary>
      protected virtual void RemoveOids(object senderContext, string oidList)
      {
      }

      /// <summary>
      /// Invalidates the specified item so that they may be persisted.
      /// </summary>
      protected virtual void Invalidate(IEnumerable<T> items)
      {
      }

      /// <summary>
      /// Adds the specified object to the repository, and assigns it an Oid if necessary.
      /// </summary>
      /// <param name="item">The item to add.</param>
      /// <returns>A copy of the item with its properties populated from the repository.</returns>
      protected abstract T Store(T item);

      /// <summary>
      /// Updates the specified object to the repository.
      /// </summary>
      /// <param name="items">The items.</param>
      /// <param name="propertyNames">The list of property names that should be written - other properties should be ignored.</param>
      protected abstract void Update(IEnumerable<T> items, IEnumerable<string> propertyNames);

      /// <summary>
      /// Event handler caller.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="args">The event arguments.</param>
      protected void OnAddedItems(object sender, ItemEventArgs<T> args)
      {
         this.AddedItems?.Invoke(sender, args);
      }

      /// <summary>
      /// Event handler caller.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="args">The event arguments.</param>
      protected void OnModifyingItems(object sender, ItemPropertyChangedEventArgs<T> args)
      {
         this.ModifyingItems?.Invoke(sender, args);
      }

      /// <summary>
      /// Event handler caller.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="args">The event arguments.</param>
      protected void OnModifiedItems(object sender, ItemPropertyChangedEventArgs<T> args)
      {
         this.ModifiedItems?.Invoke(sender, args);
      }

      /// <summary>
      /// Event handler caller.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="args">The event arguments.</param>
      protected void OnRemovingItems(object sender, ItemEventArgs<T> args)
      {
         this.RemovingItems?.Invoke(sender, args);
      }

      /// <summary>
      /// Event handler caller.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="args">The event arguments.</param>
      protected void OnRemovedItems(object sender, ItemEventArgs<T> args)
      {
         this.RemovedItems?.Invoke(sender, args);
      }
      
      /// <summary>
      /// Fields "id", table "items", no condition and no hint give "SELECT id FROM items WHERE
      /// 1=1". The index hint sits right after the table, before the condition, which may start
      /// with joins. Identifier filtering forces NOT INDEXED and overrides IndexedBy.
      /// </summary>
      private static string ComposeSelectFromWhere(QueryContext context, string fields, string table, string? condition)
      {
         const string baseFormat = "SELECT {0} FROM {1}{3} {2}";
         return string.Format(baseFormat,
            fields,
            table,
            condition ?? "WHERE 1=1",
            context.UsesIdentifierFiltering ? " NOT INDEXED" : (context.IndexedBy != null ? " INDEXED BY " + context.IndexedBy : string.Empty));
      }

      protected static void AddParameter(IDbCommand command, string name, object value)
      {
         command.AddParameter(name, value);
      }

      /// <summary>
      /// A separate connection with the read-write files attached again, read-only when the store
      /// is read-only. The caller owns and disposes it.
      /// </summary>
      public IDbConnection CreateBackupConnection()
      {
         this.ThrowIfDisposed();
         var connection = this.dataStore.GetSQLiteConnection(null, true);

         if (this.readWriteDatabaseNames != null)
         {
            string absoluteDbLocation = Path.Combine(this.dataStore.Location, this.relativeLocation ?? string.Empty);
            this.AttachDatabases(connection, absoluteDbLocation, this.readWriteDatabaseNames, false);
         }

         return connection;
      }

      /// <summary>
      /// Attaches the same names under dataStoreLocation on the destination, so each file is copied
      /// into a file of the same name. Cancellation returns quietly and may leave partly copied
      /// files.
      /// </summary>
      public void Backup(string dataStoreLocation, IDbConnection sourceConnection, IDbConnection destinationConnection, 
         CancellationToken token, TransferredSizeUpdated? parentProgressTracker)
      {
         this.ThrowIfDisposed();
         var absoluteDbLocation = Path.Combine(dataStoreLocation, this.relativeLocation);

         Directory.CreateDirectory(absoluteDbLocation);

         if (this.readWriteDatabaseNames != null)
         {
            this.AttachDatabases(destinationConnection, absoluteDbLocation, this.readWriteDatabaseNames, false);

            // Use a cumulative sum of reported database file sizes, that is reported back as incremental copy has progress.
            var datafilesSize = new Dictionary<string, long>();
            foreach (var database in this.readWriteDatabaseNames)
            {
               if (token.IsCancellationRequested)
               {
                  return;
               }

               // Progress is the sum of the latest value per database: database one at 300 and
               // database two at 50 report 350.
               var progressTracker = new TransferredSizeUpdated(pages =>
               {
                  datafilesSize[database] = pages;
                  long totalSize = datafilesSize.Sum(kvp => kvp.Value);
                  parentProgressTracker?.Invoke(totalSize);
               });
               var copyTool = new DatabaseCopyTool(
                  (SqliteConnection)sourceConnection, (SqliteConnection)destinationConnection, true, token, progressTracker);
               copyTool.CopySchema(database);

               if (token.IsCancellationRequested)
               {
                  return;
               }
               
               // Report the final size of the data file to correct any temporary estimates.
               progressTracker(DataStore.GetDatafileSize(sourceConnection, database));
            }
         }

         if (token.IsCancellationRequested)
         {
            return;
         }
         
         // The final report uses TotalSize, read through this repository's own connection.
         parentProgressTracker?.Invoke(this.TotalSize);
      }

      public IDisposable AcquireReservedLock()
      {
         this.ThrowIfDisposed();
         return this.databaseLock.ReservedLock();
      }

      public long TotalSize
      {
         get
         {
            this.ThrowIfDisposed();
            return this.readWriteDatabaseNames.Sum(database => DataStore.GetDatafileSize(this.databaseConnection, database));
         }
      }

      public IDbTransaction StartImmediateReadTransaction(IDbConnection backupSourceConnection)
      {
         this.ThrowIfDisposed();

         try
         {
            // The transaction is deferred, so SQLite starts a read snapshot on each file only when
            // that file is first read. Reading sqlite_master of every read-write file pins all
            // snapshots at once, giving the backup a consistent view.
            var transaction = ((SqliteConnection)backupSourceConnection).BeginTransaction(true);
            if (this.readWriteDatabaseNames != null)
            {
               using var dbCommand = backupSourceConnection.CreateCommand();
               foreach (string databaseName in this.readWriteDatabaseNames)
               {
                  // Get a lock on all database, nothing cares for the return value
                  dbCommand.CommandText = "SELECT * FROM " + databaseName + ".sqlite_master LIMIT 1;";
                  dbCommand.ExecuteNonQuery();
               }
            }
            return transaction;
         }
         catch (DbException e)
         {
            e.Data["RepositoryType"] = this.GetType().Name;
            throw;
         }
      }

      public virtual IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
      {
         return new Dictionary<string, string>();
      }

      /// <summary>
      /// Each key lists result column names separated by ',' or ';', and each value is SQL whose
      /// first row supplies them. Key "count,size" stores the count and size columns of the first
      /// row. With no row every name gets "0"; a NULL column becomes an empty string.
      /// </summary>
      protected IDictionary<string, string> GetStatisticsDictionary(IDictionary<string, string> statsSql, CancellationToken cancellationToken)
      {
         using var readLock = this.databaseLock.ReadLock();
         Dictionary<string, string> statistics = new();
         foreach (KeyValuePair<string, string> kvp in statsSql)
         {
            cancellationToken.ThrowIfCancellationRequested();

            var resultNames = kvp.Key.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries);
            string selectSql = kvp.Value;

            using var command = this.databaseConnection.CreateCommand();
            command.CommandText = selectSql;
            using var reader = command.ExecuteReader();
            bool hasRow = reader.Read();
            foreach (var resultName in resultNames)
            {
               statistics[resultName] = hasRow ? reader[resultName].ToString() : "0";
            }
         }
         return statistics;
      }

      /// <summary>
      /// Derived repositories may pin an index by setting IndexedBy; identifier filtering, when
      /// detected, takes precedence in ComposeSelectFromWhere.
      /// </summary>
      protected virtual QueryContext GetQueryContext(QueryCondition condition)
      {
         return new QueryContext
         {
            UsesIdentifierFiltering = IdsInCondition(condition, out var identifierList),
            CanUseJoin = true,
            IdentifierList = identifierList,
            IndexedBy = null
         };
      }

      protected delegate RewrittenCondition ProcessFieldCallback(QueryCondition query, QueryContext context);

      /// <summary>
      /// Output order is joins, WHERE, ORDER BY, LIMIT. A WHERE x with ordering by date descending
      /// then id ascending and a limit of 50 gives "WHERE x ORDER BY date DESC,id ASC LIMIT 50". A
      /// null condition returns null, which ComposeSelectFromWhere turns into WHERE 1=1.
      /// </summary>
      protected static string? ConvertQueryToString(QueryCondition? query, ProcessFieldCallback fieldCallback, QueryContext context, OrderModifier? order = null, int? limit = null)
      {
         if (query == null)
         {
            return null;
         }

         RewrittenCondition converted = ConvertQuery(query, fieldCallback, context);

         var sb = StringBuilderCache.Acquire();

         if (converted is { Joins: not null })
         {
            // The same join produced by several conditions is emitted once.
            foreach (var join in converted.Joins.Distinct())
            {
               sb.Append(join);
               sb.Append(' ');
            }
         }

         if (converted is { Where: not null })
         {
            sb.Append("WHERE ");
            sb.Append(converted.Where);
         }

         if (order != null && order.Fields.Length != 0)
         {
            // Only an empty builder gets the filler, so a join-only prefix gets ORDER BY without
            // WHERE, which is still valid SQL.
            if (sb.Length == 0)
            {
               // No where clause, so generate NOP where clause.
               sb.Append("WHERE 1=1");
            }
            sb.Append(" ORDER BY ");
            foreach (var field in order.Fields)
            {
               sb.Append(field.Expression, " ", field.Sort == SortField.SortOrder.Ascending ? "ASC" : "DESC", ",");
            }
            sb.Remove(sb.Length - 1, 1);  // remove last ","
         }

         if (limit != null)
         {
            if (sb.Length == 0)
            {
               // No where clause, so generate NOP where clause.
               sb.Append("WHERE 1=1");
            }
            sb.Append(" LIMIT ").Append(limit.Value);
         }

         var queryText = sb.Length == 0 ? null : sb.ToString();
         StringBuilderCache.Release(sb);
         return queryText;
      }

      protected RewrittenCondition ConvertQuery(QueryCondition condition)
      {
         return ConvertQuery(condition, null, GetQueryContext(condition));
      }

      /// <summary>
      /// The field callback sees each condition first, at every nesting level, and a non-null
      /// result replaces the built-in translation. Returned strings convert implicitly to
      /// RewrittenCondition. An untranslatable condition yields null.
      /// </summary>
      private static RewrittenCondition ConvertQuery(QueryCondition condition, ProcessFieldCallback fieldCallback, QueryContext context)
      {
         if (condition == null)
         {
            return null;
         }
         RewrittenCondition overriddenQuery;
         if (fieldCallback != null && (overriddenQuery = fieldCallback.Invoke(condition, context)) != null)
         {
            return overriddenQuery;
         }

         switch (condition)
         {
            case IsNullQuery isNullQuery:
               return $"(\"{isNullQuery.Name}\" IS NULL)";

            case FieldQuery<string> stringFieldQuery:
               // Each field comparison is guarded by IS NOT NULL, so NULL fields never match.
               // Under NOT the guard makes the inner test false rather than NULL, so NOT matches
               // rows where the field is NULL.
               return $"((\"{stringFieldQuery.Name}\" IS NOT NULL) AND (\"{stringFieldQuery.Name}\"" + GetQueryOperator(stringFieldQuery) + GetQueryOperand(stringFieldQuery) + "))";

            case FieldQuery<ulong> fieldQuery:
               return $"((\"{fieldQuery.Name}\" IS NOT NULL) AND (\"{fieldQuery.Name}\"" + GetQueryOperator(fieldQuery) + fieldQuery.Value + "))";

            case FieldQuery<long> longFieldQuery:
               return $"((\"{longFieldQuery.Name}\" IS NOT NULL) AND (\"{longFieldQuery.Name}\"" + GetQueryOperator(longFieldQuery) + longFieldQuery.Value.ToString(CultureInfo.InvariantCulture) + "))";
            
            case FieldLengthQuery fieldLengthQuery:
               return $"((\"{fieldLengthQuery.Name}\" IS NOT NULL) AND (length(\"{fieldLengthQuery.Name}\")" + GetQueryOperator(fieldLengthQuery.Match) + fieldLengthQuery.Value + "))";

            case FlagsQuery flagsQuery:
               // Bitwise test where nonzero means at least one bit matches: value 6 matches fields
               // 2, 4, 6 and 7 but not 1 or 8.
               return $"(\"{flagsQuery.Name}\" & {flagsQuery.Value})";

            case BooleanQuery boolQuery:
               {
                  List<string> allJoins = new();
                  List<string> allWhere = new();

                  // OR branches are translated without joins. An AND may take joins, but only
                  // until the first one is collected.
                  var updatedContext = boolQuery.IsMatchAll ? context : context.WithNoJoin();
                  foreach (var cond in boolQuery.Conditions)
                  {
                     var converted = ConvertQuery(cond, fieldCallback, updatedContext);
                     if (converted != null)
                     {
                        if (converted.Joins != null)
                        {
                           allJoins.AddRange(converted.Joins);
                           // After adding first join to join list, we no longer allow joining (too costly)
                           updatedContext = updatedContext.WithNoJoin();
                        }

                        if (converted.Where != null)
                        {
                           allWhere.Add(converted.Where);
                        }
                     }
                  }

                  if (boolQuery.IsMatchAll)
                  {
                     // An AND must translate every part, since dropping one would widen the match.
                     // A part that yields joins but no WHERE also counts as failed.
                     if (allWhere.Count < boolQuery.Conditions.Count)
                     {
                        // Query failed to convert part of an AND clause
                        return null;
                     }

                     return new RewrittenCondition(allJoins, BuildBalancedExpression(allWhere, " AND "));
                  }

                  // An OR keeps the parts it could translate; with none left it matches nothing.
                  if (allWhere.Count == 0)
                  {
                     return new RewrittenCondition(allJoins, "'1' = '0'");
                  }

                  if (allWhere.Count == 1)
                  {
                     return new RewrittenCondition(allJoins, allWhere[0]);
                  }

                  return new RewrittenCondition(allJoins, BuildBalancedExpression(allWhere, " OR "));
               }

            case NotQuery lq:
               {
                  // The negated query is translated without joins.
                  var baseCondition = ConvertQuery(lq.BaseQuery, fieldCallback, context.WithNoJoin());

                  // defensive programming; base query always returns something.
                  if (baseCondition?.Where == null)
                  {
                     // An untranslatable base becomes a condition that is always true.
                     return new RewrittenCondition(Array.Empty<string>(), "'1' = '1'");
                  }

                  // Slicing at 11 drops the 11 characters of "folder" in (quotes included) and
                  // keeps the rest, so "folder" in (...) becomes "folder" not in (...).
                  if (baseCondition.Where.StartsWith(@"""folder"" in", StringComparison.InvariantCultureIgnoreCase))
                  {
                     // Workaround for mail items index folder being a space delimited string
                     return new RewrittenCondition(baseCondition.Joins, @"""folder"" not in" + baseCondition.Where[11..]);
                  }
                  if (lq.BaseQuery is IListQuery baseListQuery && !baseListQuery.Empty
                      && baseCondition.Where.StartsWith("\"" + baseListQuery.Name + "\" in ", StringComparison.OrdinalIgnoreCase))
                  {
                     // Skips the name plus six characters (two quotes and " in "). For the name
                     // tag, "tag" in (1,2) becomes "tag" not in (1,2).
                     return new RewrittenCondition(baseCondition.Joins,
                        $"\"{baseListQuery.Name}\" not in {baseCondition.Where.Substring(baseListQuery.Name.Length + "\"\" in ".Length)}");
                  }

                  return new RewrittenCondition(baseCondition.Joins, "NOT " + baseCondition.Where);
               }

            // Matches by day of year, ignoring the year; "> 0" leaves out fields holding 0 or
            // less. op bounds the upper end (Max) and op2 the lower end (Min).
            case DayOfTheYearQuery { IsDateOfTheYear: true } query:
               {
                  string op = query.Inclusive ? "<=" : "<";
                  string op2 = query.Inclusive ? ">=" : ">";

                  if (query.Min == DateTime.MinValue)
                  {
                     if (query.Max == DateTime.MaxValue)
                     {
                        // not effectively going to affect query
                        return "1=1";
                     }
                     return $"\"{query.FieldName}\" > 0 AND " + 
                            $"DayOfYear(\"{query.FieldName}\") {op} {DayOfTheYearQuery.DateTimeToDayOfTheYear(query.Max)}";
                  }

                  if (query.Max == DateTime.MaxValue)
                  {
                     return $"\"{query.FieldName}\" > 0 AND " + 
                            $"DayOfYear(\"{query.FieldName}\") {op2} {DayOfTheYearQuery.DateTimeToDayOfTheYear(query.Min)}";
                  }

                  string collector = query.Max >= query.Min ? "AND" : "OR";
                  // Wraparound query, e.g. December 30 - January 5 - needs to use 'OR' between two inequalities.
                  return $"\"{query.FieldName}\" > 0 AND " +
                         $"((DayOfYear(\"{query.FieldName}\") {op} {DayOfTheYearQuery.DateTimeToDayOfTheYear(query.Max)} {collector} DayOfYear(\"{query.FieldName}\") {op2} {DayOfTheYearQuery.DateTimeToDayOfTheYear(query.Min)}))";
               }
            // Dates are compared as ticks. With both bounds open the last form still applies, from
            // MinValue (0 ticks) to MaxValue's ticks. Min equal to Max with exclusive bounds
            // matches nothing.
            case DateQuery query:
            {
               string op = query.Inclusive ? "<=" : "<";
               string op2 = query.Inclusive ? ">=" : ">";

               // Super-fast optimization that uses existing indices, for common cases that require just 1 inequality or equality.
               if (query.Min != DateTime.MinValue && query.Max == DateTime.MaxValue)
               {
                  return "\"" + query.FieldName + "\"" + op2 + query.Min.Ticks.ToString(CultureInfo.InvariantCulture);
               }

               if (query.Min == DateTime.MinValue && query.Max != DateTime.MaxValue)
               {
                  return "\"" + query.FieldName + "\"" + op + query.Max.Ticks.ToString(CultureInfo.InvariantCulture);
               }

               if (query.Min == query.Max && query.Inclusive)
               {
                  return "\"" + query.FieldName + "\" = " + query.Max.Ticks.ToString(CultureInfo.InvariantCulture);
               }

               return "(\"" + query.FieldName + "\"" + op2 + query.Min.Ticks.ToString(CultureInfo.InvariantCulture) + " and \"" + query.FieldName + "\"" + op +
                 query.Max.Ticks.ToString(CultureInfo.InvariantCulture) + ")";
            }

            // An empty list matches nothing. Quotes are doubled and NUL characters are spliced in
            // as X'00': a'b gives 'a''b', and x, NUL, y gives 'x' || X'00' || 'y'.
            case ListQuery<string> stringListQuery:
               {
                  if (stringListQuery.Values.Count == 0)
                  {
                     return "1=0";
                  }

                  var left = StringBuilderCache.Acquire();

                  bool added = false;
                  left.Append("\"", stringListQuery.Name, "\" in (");
                  foreach (var allow in stringListQuery.Values)
                  {
                     added = true;
                     left.Append("'", allow.Replace("'", "''")
                        // NUL character in either the query or column indexed by regular library functions will truncate all subsequent chars (NUL, NOP, doesn't matter)
                        // SQLite conversion function for NUL is their documented way to go around this behavior
                        .Replace("\0", "' || X'00' || '"), "',");
                  }

                  if (added)
                  {
                     left.Remove(left.Length - 1, 1);
                  }

                  left.Append(')');

                  return StringBuilderCache.GetStringAndRelease(left);
               }
            // An empty list matches nothing; numbers go in unquoted.
            case ListQuery<ulong> ulongListQuery:
               {
                  if (ulongListQuery.Values.Count == 0)
                  {
                     return "1=0";
                  }

                  var left = StringBuilderCache.Acquire();

                  bool added = false;
                  left.Append("\"", ulongListQuery.Name, "\" in (");
                  foreach (var allow in ulongListQuery.Values)
                  {
                     added = true;
                     left.Append(allow).Append(',');
                  }

                  if (added)
                  {
                     left.Remove(left.Length - 1, 1);
                  }

                  left.Append(')');

                  return StringBuilderCache.GetStringAndRelease(left);
               }

            case TrueQuery:
               return "1=1";

            default:
               return null;
         }
      }

      /// <summary>
      /// Up to 200 terms are joined flat inside one pair of parentheses, and longer lists are
      /// halved recursively. Example: 500 terms split into 250 and 250, and each of those into 125
      /// and 125, giving four flat groups nested two levels deep.
      /// </summary>
      private static string BuildBalancedExpression(List<string> queries, string op)
      {
         const int maxChunk = 200;
         
         if (queries.Count <= maxChunk)
         {
            var sb = StringBuilderCache.Acquire();
            sb.Append('(').AppendJoin(op, queries).Append(')');
            return StringBuilderCache.GetStringAndRelease(sb);
         }

         // recursively build a balanced tree
         // Big queries are commonly attempted by dedup engines, and an unbalanced query clause is observed to break SQLite.
         int half = queries.Count / 2;
         string firstHalf = BuildBalancedExpression(queries.GetRange(0, half), op);
         string secondHalf = BuildBalancedExpression(queries.GetRange(half, queries.Count - half), op);
         var andSb = StringBuilderCache.Acquire();
         andSb.Append('(').Append(firstHalf).Append(op).Append(secondHalf).Append(')');
         return StringBuilderCache.GetStringAndRelease(andSb);
      }

      /// <summary>
      /// An OidQuery yields its ids. A NOT over ids, or an AND containing one, returns true with no
      /// list, which still selects NOT INDEXED. Otherwise an AND concatenates the lists of its
      /// id-bearing parts, keeping duplicates, and is true if any part had ids. OR and all other
      /// conditions return false.
      /// </summary>
      private static bool IdsInCondition([NotNullWhen(true)] QueryCondition condition, out IReadOnlyCollection<ulong>? identifierList)
      {
         if (condition is OidQuery oidQuery)
         {
            identifierList = oidQuery.Values;
            return true;
         }

         // SQLite isn't able to process (not really) and enclose with is equal epxressions, with the ID identifiers optimized efficiently.
         // In those cases, it will aimlessly load every object into SQLite, requiring init of every single object ever, which had been
         // an O(n) or worse operation even when just iterating 1 result. There are performance costs again for limiting the functionality
         // of this method though, so attempt to tell when repository finds could still benefit from this.
         if (condition is NotQuery notQuery && IdsInCondition(notQuery.BaseQuery, out _))
         {
            identifierList = null;
            return true;
         }

         // Mostly alike to case above, nested ORs might benefit, but likely not, and it would be a big performance hit to consider.
         if (condition is BooleanQuery booleanQuery && booleanQuery.IsMatchAll)
         {
            List<ulong>? ids = null;
            identifierList = null;
            foreach (var item in booleanQuery.Conditions)
            {
               if (IdsInCondition(item, out var retrievedList))
               {
                  if (retrievedList == null)
                  {
                     identifierList = null;
                     return true;
                  }

                  if (identifierList == null)
                  {
                     identifierList = retrievedList;
                  }
                  else if (ids == null)
                  {
                     ids = new List<ulong>();
                     ids.AddRange(identifierList);
                     ids.AddRange(retrievedList);
                     identifierList = ids;
                  }
                  else
                  {
                     ids.AddRange(retrievedList);
                  }
               }

            }

            return identifierList != null;
         }

         identifierList = null;
         return false;
      }

      /// <summary>
      /// Gets the SQL operator for the specified query.
      /// </summary>
      protected static string GetQueryOperator<TValue>(FieldQuery<TValue> query)
      {
         return GetQueryOperator(query.Match);
      }

      /// <summary>
      /// Unlisted match types yield an empty operator.
      /// </summary>
      protected static string GetQueryOperator(QueryMatchType queryMatch)
      {
         switch (queryMatch)
         {
            case QueryMatchType.Equal:
            case QueryMatchType.EqualsIgnoreCase:
               return " = ";
            case QueryMatchType.Contains:
            case QueryMatchType.StartsWith:
            case QueryMatchType.ContainsWords:
            case QueryMatchType.WildcardContains:
               return " like ";
            case QueryMatchType.WildcardContainsWords:
               return " like ";
            case QueryMatchType.Lower:
               return " < ";
            case QueryMatchType.LowerOrEqual:
               return " <= ";
            case QueryMatchType.Greater:
               return " > ";
            case QueryMatchType.GreaterOrEqual:
               return " >= ";
            case QueryMatchType.NotEqualTo:
               return " <> ";
         }

         return "";
      }

      /// <summary>
      /// For the LIKE modes, backslashes are doubled before % and _ are escaped, so the added
      /// escapes are not doubled again. Example: Contains with 50%_off gives '%50\%\_off%' ESCAPE
      /// '\'.
      /// </summary>
      protected static string GetQueryOperand<TValue>(FieldQuery<TValue> query)
      {
         string? str = query.Value as string;

         switch (query.Match)
         {
            case QueryMatchType.Contains:
            case QueryMatchType.ContainsWords:
               {
                  return ProcessEscapedLikeValue("'%" + str.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("'", "''") + "%'");
               }

            case QueryMatchType.StartsWith:
               {
                  return ProcessEscapedLikeValue($"'{str.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("'", "''")}%'");
               }

            case QueryMatchType.EqualsIgnoreCase:
               // COLLATE NOCASE folds ASCII letters only.
               return "'" + str.Replace("'", "''").Replace("\0", "' || X'00' || '") + "' COLLATE NOCASE";

            case QueryMatchType.WildcardContains:
            case QueryMatchType.WildcardContainsWords:
               // Unlike SQl LIKE, the behavior of this match requires a '%' before and after the query to work correct
               // i.e. LIKE behaves like e.g. StartsWith, EqualsIgnoreCase when there's no wildcards, this mode does not.
               return ProcessEscapedLikeValue("'%" + ProcessWildcardSearch(new StringBuilder(), str) + "%'");

            default:
               return "'" + str.Replace("'", "''").Replace("\0", "' || X'00' || '") + "'";
         }
      }
      
      private static readonly Regex allJustEscapesRegex = new Regex(@"^(([^\\])|(\\\\))*$");
      private static Regex AllJustEscapesRegex() => allJustEscapesRegex;
      
      /// <summary>
      /// When every backslash belongs to a doubled pair, the pairs are collapsed and no ESCAPE
      /// clause is added, since LIKE without ESCAPE treats a backslash as an ordinary character.
      /// Example: Contains with a\b gives '%a\\b%', returned as '%a\b%'. Any other backslash keeps
      /// the escapes and appends ESCAPE '\'.
      /// </summary>
      protected static string ProcessEscapedLikeValue(string operand)
      {
         if (operand.Contains('\\'))
         {
            if (DbRepository<T>.AllJustEscapesRegex().IsMatch(operand))
            {
               return operand.Replace(@"\\", @"\");
            }

            return string.Format("{0} ESCAPE '\\'", operand);
         }

         return operand;
      }

      /// <summary>
      /// Processes a Sphinx-style wildcard containing '?' (any character) and '*' (indefinite number of any character).
      /// </summary>
      /// <param name="textValue">The output.</param>
      /// <param name="value">The value.</param>
      protected static string ProcessWildcardSearch(StringBuilder textValue, string value)
      {
         // * becomes %, ? becomes _, and a backslash escapes the next character. Literal % and _
         // are always escaped, and quotes are doubled. A backslash before any other character, or
         // at the end, is doubled so it stays literal under ESCAPE '\'. Output is appended to
         // textValue and the whole builder is returned. Example: re?ort* gives re_ort%, and 100\%
         // gives 100\\\%.
         bool escaped = false;

         for (int i = 0; i < value.Length; i++)
         {
            char c = value[i];

            // c == '\'' needs to be escaped, but in all cases we need to escape '%' and '_'
            switch (c)
            {
               case '\\':
                  textValue.Append(c);
                  escaped = !escaped;
                  break;
               case '*':
                  textValue.Append(escaped ? c : '%');
                  escaped = false;
                  break;
               case '?':
                  textValue.Append(escaped ? c : '_');
                  escaped = false;
                  break;
               case '%':
               case '_':
                  if (escaped)
                  {
                     textValue.Append('\\');
                     escaped = false;
                  }

                  textValue.AppendFormat(@"\{0}", c);
                  break;
               case '\'':
                  if (escaped)
                  {
                     textValue.Append('\\');
                     escaped = false;
                  }

                  textValue.Append("''");
                  break;
               default:
                  if (escaped)
                  {
                     textValue.Append('\\');
                     escaped = false;
                  }

                  textValue.Append(c);
                  break;
            }
         }

         if (escaped)
         {
            textValue.Append('\\');
            escaped = false;
         }

         return textValue.ToString();
         
      }

      /// <summary>
      /// Builds a full-text match string: double quotes are removed, single quotes doubled and NUL
      /// characters dropped. A phrase becomes one quoted prefix term; otherwise each
      /// space-separated word becomes its own term, and a lone - is skipped. FTS5 puts the star
      /// after the closing quote and the older syntax puts it inside, so foo bar gives "foo"*
      /// "bar"* or "foo*" "bar*". Empty input, or input made only of lone dashes and spaces, gives
      /// "".
      /// </summary>
      protected static string ProcessFulltext(string text, bool phrase, bool fts5 = false)
      {
         if (string.IsNullOrEmpty(text))
         {
            return "\"\"";
         }

         text = text.Replace("\"", "")
                    .Replace("'", "''")
                    .Replace("\0", "");

         if (phrase)
         {
            if (fts5)
            {
               text = "\"" + text + "\"*";
            }
            else
            {
               text = "\"" + text + "*\"";
            }
         }
         else
         {
            var sb = StringBuilderCache.Acquire();
            text.AsSpan().SplitVoid(' ', StringSplitOptions.RemoveEmptyEntries, (value, _, _) =>
            {
               if (value.Equals("-".AsSpan(), StringComparison.Ordinal))
               {
                  return;
               }

               if (fts5)
               {
                  sb.Append("\"");
                  sb.Append(value);
                  sb.Append("\"* ");
               }
               else
               {
                  sb.Append("\"");
                  sb.Append(value);
                  sb.Append("*\" ");
               }
            });

            if (sb.Length > 0)
            {
               sb.Length--;
            }

            text = StringBuilderCache.GetStringAndRelease(sb);
         }

         return string.IsNullOrEmpty(text) ? "\"\"" : text;
      }

      /// <summary>
      /// Appends the same forms to sb; empty input appends nothing.
      /// </summary>
      protected static void ProcessFulltext(StringBuilder sb, string text, bool phrase, bool fts5 = false)
      {
         if (string.IsNullOrEmpty(text))
         {
            return;
         }

         text = text.Replace("\"", "")
                    .Replace("'", "''");

         if (phrase)
         {
            if (fts5)
            {
               sb.Append("\"", text, "\"*");
            }
            else
            {
               sb.Append("\"", text, "*\"");
            }
         }
         else
         {
            int oldLen = sb.Length;
            text.AsSpan().SplitVoid(' ', StringSplitOptions.RemoveEmptyEntries, (value, _, _) =>
            {
               if (value.Equals("-".AsSpan(), StringComparison.Ordinal))
               {
                  return;
               }

               if (fts5)
               {
                  sb.Append("\"");
                  sb.Append(value);
                  sb.Append("\"* ");
               }
               else
               {
                  sb.Append("\"");
                  sb.Append(value);
                  sb.Append("*\" ");
               }
            });

            if (sb.Length > oldLen)
            {
               sb.Length -= 1;
            }
         }
      }
   }
}
