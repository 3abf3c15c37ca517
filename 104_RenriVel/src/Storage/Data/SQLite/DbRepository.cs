/*
 * Keeps an index of repository items in SQLite tables spread over several attached database files,
 * with a weak in-memory cache of loaded items keyed by oid in front of it. The constructor opens a
 * write connection and a read connection, attaches the same read-write databases to both, prepares
 * the id lookup commands and registers with the compactor. Add, Remove and Modify each hold the
 * reserved lock for the whole operation. They do the row work inside a transaction, commit under
 * the write lock, adjust the cache and raise paired before/after/complete events. Subclasses
 * supply row mapping (Load, Store, Update) and optional hooks. Queries run under the read lock,
 * and Find returns a lazy enumerable that reads matching ids and then loads items twenty at a time
 * through FindByOids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Utils;
using System.Data;
using static RenriVel.Utils.Tracing;
using RenriVel.Db;
using System.Diagnostics;
using RenriVel.Storage.Query;
using RenriVel.Collections;
using RenriVel.Storage.Views;
using RenriVel.Storage.Query.Db;
using System.Data.Common;

namespace RenriVel.Storage.Data.SQLite
{
    /// <summary>
    /// concern of this class is metadata maintenance (getting and putting indexes into sqlite tables) and object caching itself
    /// does not compose any specific queries, they are being constructed in composers, this class is just applying them
    /// does not implement actual object retrieval from the index, as this would make it only applicable to metadata-stored objects
    /// </summary>
    /// <typeparam name="T">the type of the object this repository is storing</typeparam>
    abstract class DbRepository<T> : IRepository<T>
        where T : class, IRepositoryItem
    {
        /// <summary>
        /// Every transaction and DELETE goes through this connection; queries and item loading
        /// mostly use databaseReadConnection. Both get the read-write databases attached, but only
        /// the read connection gets the read-only ones.
        /// </summary>
        protected readonly IDbConnection databaseConnection;
        protected readonly IDbConnection databaseReadConnection;
        /// <summary>
        /// Write paths hold ReservedLock for the whole operation and take WriteLock only around the
        /// commit and the matching cache change. Readers hold ReadLock, so they never observe a
        /// commit whose cache update has not happened yet.
        /// </summary>
        protected readonly ReaderWriterLockAlt databaseLock;

        /// <summary>
        /// cached current primary id ("oid", "object id") - from here we try
        /// to get the next primary key; we will try to cache it but in seldom days
        /// we will need to hit the database for max value
        /// </summary>
        protected ulong cachedMaxOid;

        /// <summary>
        /// Table name that is formatted directly into every SQL string built here, with no quoting.
        /// </summary>
        protected readonly string indexTable;

        /// <summary>
        /// in-memory cache of the actual business objects we are operating with
        /// (mostly references, possibly some local variations)
        /// </summary>
        public WeakDictionary<ulong, T> objectCache;

        private readonly IDbCommand loadOidCommand;
        /// <summary>
        /// Has exactly findOidsChunkSize (20) id placeholders; FindByOids fills them in order and
        /// pads the unused ones with -1.
        /// </summary>
        private readonly IDbCommand loadOidsCommand;
        /// <summary>
        /// Same statement as loadOidCommand but on the write connection, where a query can also see
        /// rows written by the connection's own open transaction.
        /// </summary>
        private readonly IDbCommand loadOidTransactCommand;

        /// <summary>
        /// Registered in the constructor, unregistered in Dispose, and woken after each completed
        /// removal.
        /// </summary>
        protected readonly Compactor compactor;
        /// <summary>
        /// Each name here becomes '&lt;DBLocation&gt;&lt;name&gt;.dat' attached to both
        /// connections; GetFreePageCount and Compact also use these names as schema prefixes.
        /// </summary>
        private readonly string[] readWriteDatabaseNames;
        /// <summary>
        /// Attached only to the read connection, so nothing written through databaseConnection can
        /// reach them.
        /// </summary>
        private readonly string[] readOnlyDatabaseNames;

        /// <summary>
        /// The public events only forward to the private backing delegates, so each raise site can
        /// copy the current delegate into a local before invoking it.
        /// </summary>
        public event EventHandler<ItemEventArgs<T>> AddingItems
        {
            add { addingItems += value; }
            remove { addingItems -= value; }
        }

        public event EventHandler<ItemEventArgs<T>> AddedItems
        {
            add { addedItems += value; }
            remove { addedItems -= value; }
        }

        public event EventHandler<ItemEventArgs<T>> RemovingItems
        {
            add { removingItems += value; }
            remove { removingItems -= value; }
        }

        public event EventHandler<ItemEventArgs<T>> RemovedItems
        {
            add { removedItems += value; }
            remove { removedItems -= value; }
        }

        public event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyingItems
        {
            add { modifyingItems += value; }
            remove { modifyingItems -= value; }
        }

        public event EventHandler<ItemPropertyChangedEventArgs<T>> ModifiedItems
        {
            add { modifiedItems += value; }
            remove { modifiedItems -= value; }
        }

        /// <summary>
        /// these are called at the very end of the transaction,
        /// sharing ItemEventArgs with respective Removed* members
        /// </summary>
        public event EventHandler<ItemEventArgs<T>> RemoveComplete
        {
            add { removeComplete += value; }
            remove { removeComplete -= value; }
        }

        public event EventHandler<ItemPropertyChangedEventArgs<T>> ModifyComplete
        {
            add { modifyComplete += value; }
            remove { modifyComplete -= value; }
        }

        /// <param name="readWriteDatabaseNames">databases that we're writing to</param>
        public DbRepository(Compactor compactor, string indexTable,
            params string[] readWriteDatabaseNames)
            : this(compactor, indexTable, readWriteDatabaseNames, new string[] { })
        {

        }

        /// <param name="readWriteDatabaseNames">databases that we're writing to</param>
        /// <param name="readOnlyDatabaseNames">databases JOINed in read-only mode</param>
        public DbRepository(Compactor compactor, string indexTable,
            string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames)
        {
            // Escaped once because it is embedded inside the single-quoted file name of each
            // ATTACH statement.
            string escapedDBPath = Database.Instance.EscapeString(Settings.DBLocation);
            this.compactor = compactor;
            this.readWriteDatabaseNames = readWriteDatabaseNames;
            this.readOnlyDatabaseNames = readOnlyDatabaseNames;

            databaseConnection = Database.Instance.OpenConnection(null);
            databaseReadConnection = Database.Instance.OpenConnection(null);
            databaseLock = new ReaderWriterLockAlt();

            // For a name such as "items" this attaches '<path>items.dat' AS 'items' and sets WAL
            // journaling, incremental auto-vacuum, a 10240-page autocheckpoint and a 10 MiB
            // journal limit on that schema. The name "main" is reserved in SQLite for the
            // connection's own database, so it is attached under the alias "mainmain" instead.
            foreach (string readWriteDbName in readWriteDatabaseNames)
            {
                string dbAttach = string.Format("ATTACH DATABASE '{0}{2}.dat' AS '{1}';" +
                    "PRAGMA {1}.synchronous=normal;"
                    + "PRAGMA {1}.auto_vacuum=incremental;"
                    + "PRAGMA {1}.journal_mode=wal;"
                    + "PRAGMA {1}.wal_autocheckpoint=10240;"
                    + "PRAGMA {1}.journal_size_limit=10485760;",
                    escapedDBPath, readWriteDbName.Equals("main")
                        ? "mainmain" : readWriteDbName, readWriteDbName);

                // The identical ATTACH runs on both connections so that queries on the read
                // connection see the same tables that writes go to.
                using (IDbCommand dbCommand = databaseConnection.CreateCommand())
                {
                    dbCommand.CommandText = dbAttach;
                    dbCommand.ExecuteNonQuery();
                }
                using (IDbCommand dbCommand = databaseReadConnection.CreateCommand())
                {
                    dbCommand.CommandText = dbAttach;
                    dbCommand.ExecuteNonQuery();
                }
            }

            foreach (string readOnlyDbName in readOnlyDatabaseNames)
            {
                string dbAttach = string.Format("ATTACH DATABASE '{0}{1}.dat' AS {1};",
                    escapedDBPath, readOnlyDbName);

                using (IDbCommand dbCommand = databaseReadConnection.CreateCommand())
                {
                    dbCommand.CommandText = dbAttach;
                    dbCommand.ExecuteNonQuery();
                }
            }

            objectCache = new WeakDictionary<ulong, T>(1000);

            this.indexTable = indexTable;

            // caching the commands, they definitely shouldn't be disposed until the end of the DbRepository life-cycle
            // they do not require any parameters except @id, since we are byPK-only now
            this.loadOidCommand = databaseReadConnection.CreateCommand();
            // The index table is assumed to have an "id" column holding the oid; every lookup here
            // is by that key only.
            this.loadOidCommand.CommandText = string.Format("SELECT * FROM {0} WHERE id=@id", indexTable);
            this.loadOidsCommand = databaseReadConnection.CreateCommand();
            this.loadOidsCommand.CommandText = string.Format("SELECT * FROM {0} WHERE id in (@id1, @id2, @id3, @id4, @id5, " +
                "@id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, " +
                "@id17, @id18, @id19, @id20)", indexTable);
            this.loadOidTransactCommand = databaseConnection.CreateCommand();
            this.loadOidTransactCommand.CommandText = string.Format("SELECT * FROM {0} WHERE id=@id", indexTable);

            // Placeholder values only; real ids are assigned right before each execution.
            Database.AddParameter(loadOidCommand, "@id", 0);
            Database.AddParameter(loadOidsCommand, "@id1", 0);
            Database.AddParameter(loadOidsCommand, "@id2", 0);
            Database.AddParameter(loadOidsCommand, "@id3", 0);
            Database.AddParameter(loadOidsCommand, "@id4", 0);
            Database.AddParameter(loadOidsCommand, "@id5", 0);
            Database.AddParameter(loadOidsCommand, "@id6", 0);
            Database.AddParameter(loadOidsCommand, "@id7", 0);
            Database.AddParameter(loadOidsCommand, "@id8", 0);
            Database.AddParameter(loadOidsCommand, "@id9", 0);
            Database.AddParameter(loadOidsCommand, "@id10", 0);
            Database.AddParameter(loadOidsCommand, "@id11", 0);
            Database.AddParameter(loadOidsCommand, "@id12", 0);
            Database.AddParameter(loadOidsCommand, "@id13", 0);
            Database.AddParameter(loadOidsCommand, "@id14", 0);
            Database.AddParameter(loadOidsCommand, "@id15", 0);
            Database.AddParameter(loadOidsCommand, "@id16", 0);
            Database.AddParameter(loadOidsCommand, "@id17", 0);
            Database.AddParameter(loadOidsCommand, "@id18", 0);
            Database.AddParameter(loadOidsCommand, "@id19", 0);
            Database.AddParameter(loadOidsCommand, "@id20", 0);
            Database.AddParameter(loadOidTransactCommand, "@id", 0);

            // Registration comes last, after every command the compactor could trigger is ready.
            this.compactor.Register(this);
        }

        /// <summary>
        /// The finalizer path also runs Dispose(bool), which ignores the flag and disposes the
        /// commands, connections and lock in every case.
        /// </summary>
        ~DbRepository()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Commands are disposed before the connections that created them, and the lock is disposed
        /// last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (compactor != null)
                compactor.Unregister(this);

            if (loadOidCommand != null)
                loadOidCommand.Dispose();
            if (loadOidsCommand != null)
                loadOidsCommand.Dispose();
            if (loadOidTransactCommand != null)
                loadOidTransactCommand.Dispose();
            if (databaseReadConnection != null)
                databaseReadConnection.Dispose();
            if (databaseConnection != null)
                databaseConnection.Dispose();
            if (databaseLock != null)
                databaseLock.Dispose();
        }

        #region add/remove/modify-specific events
        private event EventHandler<ItemEventArgs<T>> addingItems;
        private event EventHandler<ItemEventArgs<T>> addedItems;
        private event EventHandler<ItemEventArgs<T>> removingItems;
        private event EventHandler<ItemEventArgs<T>> removedItems;
        private event EventHandler<ItemPropertyChangedEventArgs<T>> modifyingItems;
        private event EventHandler<ItemPropertyChangedEventArgs<T>> modifiedItems;
        private event EventHandler<ItemEventArgs<T>> removeComplete;
        private event EventHandler<ItemPropertyChangedEventArgs<T>> modifyComplete;

        #endregion

        /// <summary>
        /// Builds one item from the reader's current row; FindByOids uses the returned item's Oid
        /// to put it back in its request slot and to key the cache.
        /// </summary>
        protected abstract T Load(IDataReader reader);

        /// <summary>
        /// Persists one new item inside the transaction Add has open and returns the instance that
        /// Add caches under its Oid and reports in AddedItems.
        /// </summary>
        protected abstract T Store(T item);

        /// <summary>
        /// Writes the named properties of the given items inside Modify's open transaction; an
        /// exception here rolls the transaction back.
        /// </summary>
        protected abstract void Update(IEnumerable<T> items,
            IEnumerable<string> propertyNames);

        public IEnumerable<T> Add<ST>(object senderContext, IEnumerable<ST> items)
            where ST : T
        {
            return Add<ST>(senderContext, items, null);
        }

        /// <summary>
        /// Stores every item in one transaction and returns what Store produced for each.
        /// AddingItems fires before the transaction starts. If any Store call throws, the
        /// transaction is rolled back and the original exception is rethrown, with any rollback
        /// failure attached to its Data under "failedRollback". storeCallback runs after all stores
        /// but before the commit, still inside the transaction, so a throw from it leaves the
        /// transaction uncommitted when the using block ends.
        /// </summary>
        public IEnumerable<T> Add<ST>(object senderContext, IEnumerable<ST> items,
            Action<IEnumerable<T>> storeCallback)
            where ST : T
        {
            using (IDisposable locker = databaseLock.ReservedLock())
            {
                // Copying the delegate into a local means a handler unsubscribing on another
                // thread cannot turn the null check and the call into a null invocation.
                EventHandler<ItemEventArgs<T>> eventAddingItems = addingItems;
                if (eventAddingItems != null)
                    eventAddingItems(senderContext, ItemEventArgs<T>.FromList(items));

                using (IDbTransaction dbTransaction = databaseConnection.BeginTransaction())
                {
                    if (DbTrace.TraceVerbose)
                        Trace.WriteLine(string.Format("{1} Entered {0}.Add transaction", GetType().Name, DateTime.Now));

                    var committedItems = new List<T>();
                    try
                    {
                        foreach(var item in items)
                            committedItems.Add(Store(item));
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            dbTransaction.Rollback();
                        }
                        catch (Exception ex2)
                        {
                            ex.Data.Add("failedRollback", ex2.ToString());
                        }
                        // The bare throw keeps the original stack trace; the using block still
                        // disposes the transaction.
                        throw;
                    }

                    if (storeCallback != null)
                        storeCallback(committedItems);

                    // Commit and cache insertion share the write lock, so a reader under ReadLock
                    // sees either neither or both.
                    using (databaseLock.WriteLock())
                    {
                        dbTransaction.Commit();
                        if (DbTrace.TraceVerbose)
                            Trace.WriteLine(string.Format("{2} Commited {0}.Add transaction, " +
                                "added {1} items", GetType().Name, committedItems.Count, DateTime.Now));

                        lock (objectCache)
                        {
                            foreach (T item in committedItems)
                                objectCache.Add(item.Oid, item);
                        }
                    }

                    EventHandler<ItemEventArgs<T>> eventAddedItems = addedItems;
                    if (eventAddedItems != null)
                        eventAddedItems(senderContext, new ItemEventArgs<T>(committedItems));

                    // Returned after the transaction's using block has been entered but before it
                    // ends; disposing a committed transaction does not undo it.
                    return committedItems;
                }
            }
        }

        /// <summary>
        /// Deletes every row matching the find's WHERE clause without loading the items. The ids
        /// are read first on the write connection and then deleted in chunks of up to 10000, each
        /// chunk in its own transaction with its own Removing, Removed and RemoveComplete events.
        /// Only items that happen to be in the cache are reported to handlers. With no matching ids
        /// it returns before any event or compactor wake.
        /// </summary>
        private void RemoveByFind<ST>(object senderContext, IEnumerable<ST> items, FindEnumerable findEnumerable)
            where ST : T
        {
            List<ulong> objectIDs = new List<ulong>();
            ItemEventArgs<T> itemEvents = null;
            using (IDbCommand dbCommand = databaseConnection.CreateCommand())
            {
                dbCommand.CommandText = string.Format("SELECT \"id\" FROM {0} WHERE {1}",
                    indexTable, findEnumerable.WhereQuery);

                using (IDataReader reader = dbCommand.ExecuteReader())
                    while (reader.Read())
                        objectIDs.Add((ulong)(long)reader[0]);
            }
            if (objectIDs.Count == 0)
                return;

            // Fixes the cached maximum id before rows disappear, so later GetPrimaryKey calls keep
            // counting from the pre-delete maximum rather than re-reading a smaller MAX(id).
            CachePrimaryKey();

            const int aggregateMaxItemCount = 10000;
            foreach (var chunk in objectIDs.Chunk(aggregateMaxItemCount))
            {
                using (IDisposable locker = databaseLock.ReservedLock())
                {
                    using (IDbTransaction dbTransaction = databaseConnection.BeginTransaction())
                    {
                        if (DbTrace.TraceVerbose)
                            Trace.WriteLine(string.Format("{1} Entered {0}.Remove transaction",
                                GetType().Name, DateTime.Now));

                        // Here the write lock covers the whole delete, event raising and commit of
                        // the chunk, not only the commit.
                        using (databaseLock.WriteLock())
                        {
                            try
                            {
                                // we have to do a set of lookups, so that re-loaded Db objects don't appear to the event handlers
                                List<T> oidsFound = new List<T>();
                                int deletedRowsCount = 0;
                                lock (objectCache)
                                {
                                    foreach (ulong oid in chunk)
                                    {
                                        T itemFound;
                                        if (objectCache.TryGetValue(oid, out itemFound))
                                            oidsFound.Add(itemFound);
                                        deletedRowsCount++;
                                    }
                                }

                                itemEvents = ItemEventArgs<T>.FromList(oidsFound);

                                EventHandler<ItemEventArgs<T>> eventRemovingItems = removingItems;
                                if (eventRemovingItems != null)
                                    eventRemovingItems(senderContext, itemEvents);

                                if (DbTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("{1} Entered {0}.Remove transaction",
                                        GetType().Name, DateTime.Now));

                                if (oidsFound.Count > 0)
                                    Invalidate(oidsFound);

                                string oidList;
                                using (IDbCommand dbCommand = databaseConnection.CreateCommand())
                                {
                                    // Joins the chunk's ids with commas, e.g. ids 3, 7 and 9 give
                                    // "3,7,9", which becomes DELETE ... WHERE "id" IN (3,7,9) and
                                    // is also handed to RemoveOids.
                                    oidList = chunk.Aggregate(new StringBuilder(), (sb, oid) =>
                                        sb.Length == 0 ? sb.Append(oid) : sb.Append(",").Append(oid)).ToString();

                                    dbCommand.CommandText = string.Format(
                                        "DELETE FROM {0} WHERE \"id\" IN ({1})",
                                        indexTable, oidList);
                                    dbCommand.ExecuteNonQuery();

                                    // Subclass hook for dependent rows; it receives the id list
                                    // string and an empty item sequence because the items were
                                    // never loaded.
                                    RemoveOids(senderContext, oidList, Enumerable.Empty<T>());
                                }
                                dbTransaction.Commit();

                                if (DbTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("{2} Commited {0}.Remove transaction, " +
                                        "removed {1} items", GetType().Name, deletedRowsCount, DateTime.Now));
                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    dbTransaction.Rollback();
                                }
                                catch (Exception ex2)
                                {
                                    ex.Data.Add("failedRollback", ex2.ToString());
                                }
                                throw;
                            }
                        }
                        // Cache entries are dropped only after a successful commit; on failure the
                        // exception leaves before this point and the cache is untouched.
                        lock (objectCache)
                        {
                            foreach (ulong oid in chunk)
                                objectCache.Remove(oid);
                        }
                    }

                    EventHandler<ItemEventArgs<T>> eventRemovedItems = removedItems;
                    if (eventRemovedItems != null)
                        eventRemovedItems(senderContext, itemEvents);
                }

                // Raised once per chunk after the reserved lock is released, with the same args
                // the Removing and Removed events got.
                EventHandler<ItemEventArgs<T>> eventRemoveComplete = removeComplete;
                if (eventRemoveComplete != null)
                    eventRemoveComplete(senderContext, itemEvents);
            }

            // Woken once for the whole call, after the last chunk.
            compactor.Wake();
        }

        /// <summary>
        /// Deletes the given items by oid in a single transaction and reports the full item list to
        /// every event. An empty list returns at once without events, transaction or compactor
        /// wake.
        /// </summary>
        private void RemoveByItems<ST>(object senderContext, IEnumerable<ST> items) where ST : T
        {
            // We need this local list of T items only to raise the events with the deleted items in args
            var itemEvents = ItemEventArgs<T>.FromList(items);
            if (itemEvents.Items.Count == 0)
                return;

            using (IDisposable locker = databaseLock.ReservedLock())
            {
                using (IDbTransaction dbTransaction = databaseConnection.BeginTransaction())
                {
                    if (DbTrace.TraceVerbose)
                        Trace.WriteLine(string.Format("{1} Entered {0}.Remove transaction",
                            GetType().Name, DateTime.Now));

                    // Called inside the transaction but before the DELETE, for the same reason as
                    // in RemoveByFind: the cached maximum must not drop after high ids are
                    // removed.
                    CachePrimaryKey();

                    EventHandler<ItemEventArgs<T>> eventRemovingItems = removingItems;
                    if (eventRemovingItems != null)
                        eventRemovingItems(senderContext, itemEvents);

                    try
                    {
                        StringBuilder oidList = new StringBuilder();

                        oidList.AppendFormat("DELETE FROM {0} WHERE oid IN (", indexTable);

                        // wrt closure
                        int initialLength = oidList.Length;
                        // initialLength is captured so the lambda can tell whether it is appending
                        // the first id. Oids 4 and 5 with table "idx" build "DELETE FROM idx WHERE
                        // oid IN (4,5)".
                        itemEvents.Items.Aggregate(oidList, (StringBuilder sb, T item) =>
                                sb.Length == initialLength ? sb.Append(item.Oid) : sb.Append(",").Append(item.Oid));
                        oidList.Append(')');

                        // Subclass hook, called before the rows are deleted.
                        Invalidate(itemEvents.Items);

                        using (IDbCommand dbCommand = databaseConnection.CreateCommand())
                        {
                            dbCommand.CommandText = oidList.ToString();
                            dbCommand.ExecuteNonQuery();
                        }

                        // Cuts the id list back out of the statement: it starts after the prefix
                        // and drops the closing parenthesis, leaving "4,5" in the example above.
                        RemoveOids(senderContext, oidList.ToString(initialLength,
                            oidList.Length - initialLength - 1), itemEvents.Items);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            dbTransaction.Rollback();
                        }
                        catch (Exception ex2)
                        {
                            ex.Data.Add("failedRollback", ex2.ToString());
                        }
                        throw;
                    }

                    // Cache removal shares the write lock with the commit so readers never find a
                    // cached item whose row is already gone.
                    using (databaseLock.WriteLock())
                    {
                        dbTransaction.Commit();
                        if (DbTrace.TraceVerbose)
                            Trace.WriteLine(string.Format("{2} Commited {0}.Remove transaction, " +
                                "removed {1} items", GetType().Name, itemEvents.Items.Count, DateTime.Now));

                        lock (objectCache)
                        {
                            foreach (T item in itemEvents.Items)
                                objectCache.Remove(item.Oid);
                        }
                    }
                }

                EventHandler<ItemEventArgs<T>> eventRemovedItems = removedItems;
                if (eventRemovedItems != null)
                    eventRemovedItems(senderContext, itemEvents);
            }

            // Raised after the reserved lock is released, with the repository itself as sender
            // rather than senderContext.
            EventHandler<ItemEventArgs<T>> eventRemoveComplete = removeComplete;
            if (eventRemoveComplete != null)
                eventRemoveComplete(this, itemEvents);

            compactor.Wake();
        }

        /// <summary>
        /// Takes the bulk path only when a subclass enables RemoveOptimizationAllowed and items is
        /// this repository's own FindEnumerable; in the base class RemoveOptimizationAllowed is
        /// false, so every call goes to RemoveByItems.
        /// </summary>
        public void Remove<ST>(object senderContext, IEnumerable<ST> items) where ST : T
        {
            // we can be called with a FindEnumerable, in this case a nasty heuristic operation will occur in line with that, otherwise
            // it will degrade to simple Remove
            FindEnumerable findEnumerable;
            if (RemoveOptimizationAllowed && (findEnumerable = items as FindEnumerable) != null)
                RemoveByFind(senderContext, items, findEnumerable);
            else
                RemoveByItems(senderContext, items);
        }

        /// <summary>
        /// Runs Update for all items in one transaction. Modifying fires before the transaction and
        /// Modified after the commit, both through the On* helpers, which pass the repository as
        /// sender so senderContext is not seen by these handlers. The cache is not touched.
        /// ModifyComplete fires after the transaction is disposed, still under the reserved lock.
        /// </summary>
        public void Modify<ST>(object senderContext, IEnumerable<ST> items,
            IEnumerable<string> propertyNames) where ST : T
        {
            using (IDisposable locker = databaseLock.ReservedLock())
            {
                ItemPropertyChangedEventArgs<T> itemEvents =
                    ItemPropertyChangedEventArgs<T>.FromList(propertyNames, items);

                OnModifyingItems(senderContext, itemEvents);

                using (IDbTransaction dbTransaction = databaseConnection.BeginTransaction())
                {
                    if (DbTrace.TraceVerbose)
                        Trace.WriteLine(string.Format("{1} Entered {0}.Modify transaction",
                            GetType().Name, DateTime.Now));

                    try
                    {
                        Update(itemEvents.Items, propertyNames);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            dbTransaction.Rollback();
                        }
                        catch (Exception ex2)
                        {
                            ex.Data.Add("failedRollback", ex2.ToString());
                        }
                        throw;
                    }

                    using (databaseLock.WriteLock())
                        dbTransaction.Commit();

                    if (DbTrace.TraceVerbose)
                        Trace.WriteLine(string.Format("{2} Commited {0}.Modify transaction, " +
                            "modified {1} items", GetType().Name, itemEvents.Items.Count, DateTime.Now));

                    OnModifiedItems(senderContext, itemEvents);
                }

                OnModifyComplete(this, itemEvents);
            }
        }

        /// <summary>
        /// No SQL runs here; the query is converted now, and ids are selected each time the result
        /// is enumerated.
        /// </summary>
        private IEnumerable<T> Find(QueryDefinition query, IDbConnection connection)
        {
            return new FindEnumerable(query, connection, this);
        }

        /// <summary>
        /// Since repository is tied to the iface, it is indifferent of possible object
        /// conversions (conversion is somewhere around the Db/ApiQueryProcessor), equally for
        /// sortKeys, which can have a concrete type (e.g. one of exact possible types of ISortKey,
        /// except the basic ones (Oid and ObjectType))
        /// </summary>
        public List<SortKey> FindOids(QueryCondition condition,
            CancellationToken cancellationToken, params SortField[] sortKeys)
        {
            List<SortKey> oids = new List<SortKey>();
            using (IDisposable locker = databaseLock.ReadLock())
            {
                using (IDbCommand command = databaseReadConnection.CreateCommand())
                {
                    QueryContext context = QueryProcessor.GetQueryContext(condition);
                    string query = QueryProcessor.ConvertQuery(condition, FindCallback, context);

                    StringBuilder selectFields = new StringBuilder();
                    selectFields.Append("id");
                    foreach (SortField sortField in sortKeys)
                    {
                        selectFields.Append(", ");
                        selectFields.Append(sortField.Expression);
                    }

                    command.CommandText = ComposeSelectFromWhere(context,
                        selectFields.ToString(), indexTable, query);

                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read() && !cancellationToken.IsCancellationRequested)
                        {
                            IComparable[] keyintercepts = new IComparable[sortKeys.Length];
                            for (int i = 0; i < sortKeys.Length; i++)
                                keyintercepts[i] = (IComparable)reader[i + 1];

                            // SQLite returns integers as Int64, so the id is unboxed as long
                            // before conversion to ulong.
                            oids.Add(new SortKey((IComparable)(ulong)(long)reader[0], keyintercepts));
                        }
                    }
                }

                return oids;
            }
        }

        /// <summary>
        /// this is tries to cover possible ghost-objects issue in the index: e.g. we are getting an Oid from the DB-index with a load of
        /// sortKeys by which the whole result is sorted; during the time between loads the object may be deleted, but those getting its
        /// index certainly shouldn't get ghosts; thus, after getting a load of ghosts from the index, we need to revert their references
        /// in the memory in order not to conflict against the in-memory cache
        /// </summary>
        public T Revert(ulong oid)
        {
            T val;
            lock (objectCache)
            {
                objectCache.Remove(oid);
                val = FindByOid(oid);
            }

            return val;
        }

        /// <summary>
        /// For subclasses inside an open write transaction: ids are selected on the write
        /// connection, while items missing from the cache are still loaded by FindByOids through
        /// the read connection.
        /// </summary>
        protected IEnumerable<T> FindInWriteConnection(QueryDefinition query)
        {
            return Find(query, databaseConnection);
        }

        public IEnumerable<T> Find(QueryDefinition query)
        {
            return Find(query, databaseReadConnection);
        }

        /// <summary>
        /// Returns the single slot of FindByOids' one-element result, which is null when the id is
        /// neither cached nor found.
        /// </summary>
        public T FindByOid(ulong oid)
        {
            foreach (T item in FindByOids(new ulong[] { oid }))
                return item;
            return null;
        }

        /// <summary>
        /// Must equal the number of placeholders in loadOidsCommand.
        /// </summary>
        const int findOidsChunkSize = 20;

        public T[] FindByOids(System.Collections.Generic.IList<ulong> oids)
        {
            if (oids.Count > findOidsChunkSize)
                throw new NotSupportedException();

            int count = oids.Count;
            bool noDataInCache = false;
            System.Collections.Generic.Dictionary<ulong, int> oidToIndexDict = new System.Collections.Generic.Dictionary<ulong, int>(count);
            T[] result = new T[count];
            lock (objectCache)
            {
                // This first pass takes only the cache lock; when every id is cached, no database
                // lock is taken at all.
                for (int i = 0; i < count; ++i)
                    noDataInCache |= !objectCache.TryGetValue(oids[i], out result[i]);
            }
            if (noDataInCache)
            {
                using (databaseLock.ReadLock())
                {
                    lock (objectCache)
                    {
                        int currentIndex = 0;
                        for (int i = 0; i < count; ++i)
                        {
                            if (result[i] == null)
                            {
                                objectCache.TryGetValue(oids[i], out result[i]);
                                if (result[i] == null)
                                {
                                    ((IDataParameter)loadOidsCommand.Parameters[currentIndex++]).Value = oids[i];
                                    oidToIndexDict[oids[i]] = i;

                                }
                            }
                        }

                        if (currentIndex != 0)
                        {
                            // Padding overwrites ids left from an earlier call that asked for more
                            // items than this one.
                            for (int i = currentIndex; i < findOidsChunkSize; ++i)
                                ((IDataParameter)loadOidsCommand.Parameters[i]).Value = -1;

                            using (IDataReader reader = loadOidsCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    T item = Load(reader);
                                    int index = oidToIndexDict[item.Oid];
                                    result[index] = item;
                                    objectCache.Add(item.Oid, item);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// PK caching is a method that can spare 1 sql query
        /// this is wise-don't: one may suffer an exception breeding an empty
        /// index in some table while in another table there's abundance,
        /// but having the cache not reset but rather erased when a transaction
        /// is aborted would noticeably handicap the overall performance and 
        /// require yet another profound research; our data integrity is achieved
        /// not only by having an errorless code base (which, of course, increases
        /// whereas code complexity increases), but also due to the compactation
        /// and repair mechanisms, which we argure we really, really need
        /// </summary>
        protected void CachePrimaryKey()
        {
            if (cachedMaxOid == 0)
            {
                using (IDbCommand dbCommand = databaseReadConnection.CreateCommand())
                {
                    dbCommand.CommandText = string.Format("SELECT COALESCE((SELECT MAX(id) FROM {0}),0)", indexTable);
                    cachedMaxOid = (ulong)(long)dbCommand.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// On an empty table the cache becomes 0 and the first id returned is 1. The limit at
        /// Int64.MaxValue keeps every id convertible to long, which the (ulong)(long) reads
        /// throughout this class rely on.
        /// </summary>
        protected ulong GetPrimaryKey()
        {
            CachePrimaryKey();

            if (cachedMaxOid == Int64.MaxValue)
                throw new NotImplementedException("No more database ids :-(");

            return ++cachedMaxOid; // NOTE: the lock should be obtained from the caller
        }

        /// <summary>
        /// Wraps the same selection Find would use in SELECT COUNT(*) FROM (...). When verbose
        /// tracing is on, it also reports the elapsed time and the command text to the database.
        /// </summary>
        public ulong GetCount(QueryDefinition query)
        {
            using (databaseLock.ReadLock())
            {
                using (IDbCommand dbCommand = databaseReadConnection.CreateCommand())
                {
                    Stopwatch stopwatch = null;

                    if (DbTrace.TraceVerbose)
                    {
                        stopwatch = new Stopwatch();
                        stopwatch.Start();
                    }

                    QueryContext context = QueryProcessor.GetQueryContext(query);
                    string sqlQuery = QueryProcessor.ConvertQuery(query, FindCallback, context);
                    string selection = ComposeSelectFromWhere(context, "id", indexTable, sqlQuery);

                    dbCommand.CommandText = string.Format("SELECT COUNT(*) FROM ({0})", selection);
                    ulong result = (ulong)(long)dbCommand.ExecuteScalar();

                    if (stopwatch != null)
                    {
                        stopwatch.Stop();
                        int recordsIterated = -1;
                        Database.Instance.ReportCommandDuration((ulong)stopwatch.ElapsedMilliseconds,
                            dbCommand.CommandText, recordsIterated);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// The column text goes into the SQL unquoted; COALESCE makes a query with no matching rows
        /// return 0 instead of NULL.
        /// </summary>
        public ulong GetMax(string column, QueryDefinition query)
        {
            using (databaseLock.ReadLock())
            {
                using (IDbCommand dbCommand = databaseReadConnection.CreateCommand())
                {
                    QueryContext context = QueryProcessor.GetQueryContext(query);
                    dbCommand.CommandText = ComposeSelectFromWhere(context,
                        string.Format("COALESCE(MAX({0}),0)", column), indexTable,
                        QueryProcessor.ConvertQuery(query, FindCallback, context));

                    return (ulong)(long)dbCommand.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Sums SQLite's freelist_count, the number of unused pages, over every read-write database
        /// name.
        /// </summary>
        public long GetFreePageCount()
        {
            using (databaseLock.ReadLock())
            {
                long freelist = 0;
                foreach (string readWriteDBName in readWriteDatabaseNames)
                {
                    using (IDbCommand dbCommand = databaseConnection.CreateCommand())
                    {
                        dbCommand.CommandText = string.Format("pragma {0}.freelist_count;", readWriteDBName);
                        freelist += (long)dbCommand.ExecuteScalar();
                    }
                }
                return freelist;
            }
        }

        /// <summary>
        /// Asks each read-write database to free up to the given number of pages with
        /// incremental_vacuum and adds up the rows the reader yields as the reclaimed count. A
        /// DbException from one database is swallowed so the others are still processed; that
        /// database adds nothing to the total.
        /// </summary>
        public long Compact(long pages)
        {
            using (databaseLock.ReadLock())
            {
                long reclaimed = 0;
                foreach (string readWriteDBName in readWriteDatabaseNames)
                {
                    try
                    {
                        using (IDbCommand dbCommand = databaseConnection.CreateCommand())
                        {
                            // having compactor running regularly, we need to check for its iterations
                            // that they are not too enthusiastic; incremental_vacuum should be ran in a loop
                            // until number of pages is still greater than zero, but we shouldn't forget about
                            // the performance loss
                            dbCommand.CommandText = string.Format("pragma {0}.incremental_vacuum({1});",
                                readWriteDBName, pages);

                            using (IDataReader reader = dbCommand.ExecuteReader(CommandBehavior.SingleResult))
                            {
                                while (reader.Read())
                                    ++reclaimed;
                            }
                        }
                    }
                    catch (DbException) { }
                }
                return reclaimed;
            }
        }

        #region Event handling
        /// <summary>
        /// Every On* helper below ignores its sender argument and raises the event with the
        /// repository itself as sender.
        /// </summary>
        protected virtual void OnAddingItems(object sender, ItemEventArgs<T> args)
        {
            EventHandler<ItemEventArgs<T>> handler = addingItems;
            if (handler != null)
                handler(this, args);
        }

        protected virtual void OnAddedItems(object sender, ItemEventArgs<T> args)
        {
            EventHandler<ItemEventArgs<T>> handler = addedItems;
            if (handler != null)
                handler(this, args);
        }

        protected virtual void OnModifyingItems(object sender, ItemPropertyChangedEventArgs<T> args)
        {
            EventHandler<ItemPropertyChangedEventArgs<T>> handler = modifyingItems;
            if (handler != null)
                handler(this, args);
        }

        protected virtual void OnModifiedItems(object sender, ItemPropertyChangedEventArgs<T> args)
        {
            EventHandler<ItemPropertyChangedEventArgs<T>> handler = modifiedItems;
            if (handler != null)
                handler(this, args);
        }

        protected void OnModifyComplete(object sender, ItemPropertyChangedEventArgs<T> args)
        {
            EventHandler<ItemPropertyChangedEventArgs<T>> handler = modifyComplete;
            if (handler != null)
                handler(this, args);
        }
        #endregion

        /// <summary>
        /// A null condition becomes "1=1". When the context carries IdentifierFiltering, NOT
        /// INDEXED is added after the table, which stops SQLite from using an index for it. For
        /// example, ("id", "idx", null) without that flag gives "SELECT id FROM idx WHERE 1=1".
        /// </summary>
        private string ComposeSelectFromWhere(QueryContext context, string fields, string table, string condition)
        {
            return string.Format("SELECT {0} FROM {1}{3} WHERE {2}", fields, table,
                condition ?? "1=1", (context & QueryContext.IdentifierFiltering) != 0
                    ? " NOT INDEXED" : string.Empty);
        }

        /// <summary>
        /// Comma-joins the items' oids, e.g. oids 2 and 6 give "2,6"; an empty sequence gives an
        /// empty string.
        /// </summary>
        protected static string buildOidList<TItem>(IEnumerable<TItem> items) where TItem : IRepositoryItem
        {
            StringBuilder oidList = new StringBuilder();

            int currentIndex = 0;
            foreach (TItem item in items)
            {
                IRepositoryItem repItem = (IRepositoryItem)item;
                if (currentIndex++ > 0)
                    oidList.Append(',');
                oidList.Append(repItem.Oid.ToString());
            }

            return oidList.ToString();
        }

        /// <summary>
        /// Subclasses return true to let Remove delete a FindEnumerable by its WHERE clause instead
        /// of item by item.
        /// </summary>
        protected virtual bool RemoveOptimizationAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// Called inside the removal transaction after the index rows are deleted, with the
        /// comma-separated ids, so a subclass can delete related rows within the same commit or
        /// rollback.
        /// </summary>
        protected virtual void RemoveOids<ST>(object senderContext, string oidList, IEnumerable<ST> items) where ST : T
        {
        }

        /// <summary>
        /// Called inside the removal transaction before the DELETE runs, with the cached items
        /// (RemoveByFind) or the given items (RemoveByItems).
        /// </summary>
        protected virtual void Invalidate<ST>(IEnumerable<ST> items) where ST : T
        { 
        }

        /// <summary>
        /// Passed to QueryProcessor.ConvertQuery so a subclass can translate a condition itself;
        /// this default sets no SQL and returns false.
        /// </summary>
        protected virtual bool FindCallback(QueryCondition query, QueryContext context, out string processedQuery)
        {
            processedQuery = null;
            return false;
        }

        /// <summary>
        /// Lazy query result: the query is translated to SQL once in the constructor, and each
        /// enumeration selects the matching ids again, then loads the items in chunks through
        /// FindByOids. RemoveByFind reads WhereQuery from it to delete by the same condition.
        /// </summary>
        private class FindEnumerable : IEnumerable<T>
        {
            private QueryContext context;
            private string whereQuery;
            private IDbConnection connection;
            private DbRepository<T> repository;

            public FindEnumerable(QueryDefinition query, IDbConnection connection, DbRepository<T> repository)
            {
                this.context = QueryProcessor.GetQueryContext(query);
                this.whereQuery = QueryProcessor.ConvertQuery(query, repository.FindCallback, context);
                this.connection = connection;
                this.repository = repository;
            }

            public string WhereQuery { get { return whereQuery; } }

            #region IEnumerable<T> Members

            public IEnumerator<T> GetEnumerator()
            {
                List<ulong> oidList = new List<ulong>();
                // A condition translated to "NOT 1=1" can match nothing, so the database is not
                // queried and the enumeration is empty.
                if (whereQuery != "NOT 1=1")
                {
                    using (repository.databaseLock.ReadLock())
                    {
                        using (IDbCommand dbCommand = connection.CreateCommand())
                        {
                            dbCommand.CommandText = repository.ComposeSelectFromWhere(context,
                                "id", repository.indexTable, whereQuery);

                            using (IDataReader reader = dbCommand.ExecuteReader())
                                while (reader.Read())
                                    oidList.Add((ulong)(long)reader[0]);
                        }
                    }
                }
                // The read lock is already released here. An item deleted between the id query and
                // its load comes back null from FindByOids and is skipped rather than returned as
                // a ghost.
                foreach (IEnumerable<ulong> chunk in oidList.Chunk(findOidsChunkSize))
                {
                    foreach (T item in repository.FindByOids(chunk as System.Collections.Generic.IList<ulong>))
                    {
                        if (item != null)
                            yield return item;
                    }
                }
            }

            #endregion

            #region IEnumerable Members

            /// <summary>
            /// The non-generic enumerator delegates to the generic one, so both run the same query.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }
    }
}
