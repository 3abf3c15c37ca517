/*
 * Stores snippet records in a SQLite table named Snippets, using a base repository that supplies
 * the connection, the database lock, the object cache and new primary keys. Store adds one row
 * through a reused prepared command and wraps the returned id in a new item. Update writes only
 * the named columns of each item, in one transaction per item, and marks user-facing edits as
 * modified on the client. FindByOids serves up to 20 ids, first from the object cache and then
 * from one batched SELECT whose rows are added to the cache. Each statement has one lazily
 * prepared command guarded by its own lock, and all of them are disposed together.
 */
namespace RenriVel.Storage.Snippet.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Text;
    using System.Threading;

    using Microsoft.Data.Sqlite;

    using RenriVel.Storage.Data;
    using RenriVel.Collections;

    /// <summary>
    /// Database implementation for snippet repository.
    /// </summary>
    public class DbSnippetRepository : DbRepository<ISnippetRepositoryItem>
    {
        private const string AddSnippetSql = "INSERT INTO \"Snippets\" (\"id\", \"uniqueId\", \"type\", \"name\", \"priority\", \"allowEdit\", \"body\", \"styles\", \"account\", \"alias\", \"serverId\", \"version\", \"emSyncPayloadFormatVersion\", \"isModifiedOnClient\", \"dataSource\") VALUES (@id, @uniqueId, @type, @name, @priority, @allowEdit, @body, @styles, @account, @alias, @serverId, @version, @emSyncPayloadFormatVersion, @isModifiedOnClient, @dataSource); SELECT @id";
        private const string UpdateSnippetNameSql = "UPDATE \"Snippets\" SET \"name\"=@name WHERE id=@id";
        private const string UpdateSnippetPrioritySql = "UPDATE \"Snippets\" SET \"priority\"=@priority WHERE id=@id";
        private const string UpdateSnippetAllowEditSql = "UPDATE \"Snippets\" SET \"allowEdit\"=@allowEdit WHERE id=@id";
        private const string UpdateSnippetBodySql = "UPDATE \"Snippets\" SET \"body\"=@body WHERE id=@id";
        private const string UpdateSnippetStylesSql = "UPDATE \"Snippets\" SET \"styles\"=@styles WHERE id=@id";
        private const string UpdateSnippetVersionSql = "UPDATE \"Snippets\" SET \"version\"=@version WHERE id=@id";
        private const string UpdateEmSyncPayloadFormatVersionSql = "UPDATE \"Snippets\" SET \"emSyncPayloadFormatVersion\"=@emSyncPayloadFormatVersion WHERE id=@id";
        private const string UpdateIsModifiedOnClientSql = "UPDATE \"Snippets\" SET \"isModifiedOnClient\"=@isModifiedOnClient WHERE id=@id";
        private const string UpdateSnippetDataSourceSql = "UPDATE \"Snippets\" SET \"dataSource\"=@dataSource WHERE id=@id";

        /// <summary>
        /// Gets the highest supported version.
        /// </summary>
        /// <value>
        /// The highest supported version.
        /// </value>
        public override int HighestSupportedVersion
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// Oids to index.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new Dictionary<ulong, int>(20);

        /// <summary>
        /// Load command.
        /// </summary>
        private SqliteCommand loadOidsCommand;

        /// <summary>
        /// Each command field starts null, is created and prepared on the first call of its
        /// statement, and is then reused with new parameter values. OnDisposingGeneratedCode
        /// disposes whichever of them were created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __AddSnippetCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetNameCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetPriorityCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetAllowEditCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetBodyCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetStylesCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetVersionCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateEmSyncPayloadFormatVersionCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateIsModifiedOnClientCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateSnippetDataSourceCommand0;

        /// <summary>
        /// There is one lock per cached command, so two threads never rebind the same command's
        /// parameters while it runs. Different statements hold different locks and can proceed at
        /// the same time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddSnippetCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetNameCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetPriorityCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetAllowEditCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetBodyCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetStylesCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetVersionCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateEmSyncPayloadFormatVersionCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateIsModifiedOnClientCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateSnippetDataSourceCommand0Lock = new Lock();

        /// <summary>
        /// Initializes a new instance of the <see cref="DbSnippetRepository"/> class.
        /// </summary>
        /// <param name="dataStore">The data store.</param>
        /// <param name="dbLocation">The db location.</param>
        public DbSnippetRepository(DataStore dataStore, string dbLocation)
            : base(dataStore, dbLocation, "Snippets", null, new string[] { "snippets" }, new string[] { }, false)
        {
        }

        #region Load/Store



        /// <summary>
        /// Turns one decoded row into a repository item. Older rows can hold NULL in the priority
        /// and isModifiedOnClient columns, so a missing priority becomes 0 and a missing flag
        /// becomes false, while account, alias, serverId, version and emSyncPayloadFormatVersion
        /// stay null.
        /// </summary>
        private ISnippetRepositoryItem Load(
            ulong id,
            Guid uniqueId,
            SnippetType type,
            string name,
            int ?priority,
            bool allowEdit,
            string body,
            string styles,
            string? account,
            string? alias,
            string? serverId,
            VersionId? version,
            int? emSyncPayloadFormatVersion,
            bool? isModifiedOnClient,
            DataSource dataSource)
        {
            return new SnippetRepositoryItem(
                id,
                uniqueId,
                type,
                name,
                priority ?? 0,
                allowEdit,
                body,
                styles,
                account,
                alias,
                serverId,
                version,
                dataSource,
                emSyncPayloadFormatVersion)
            {
                IsModifiedOnClient = isModifiedOnClient ?? false
            };
        }

        /// <summary>
        /// Stor the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        protected override ISnippetRepositoryItem Store(ISnippetRepositoryItem item)
        {
            // Takes a fresh key from GetPrimaryKey, inserts the item's values under it, and builds
            // the returned item from that id together with the source item. The caller gets a new
            // instance rather than the one it passed in. The insert runs outside any transaction
            // because AddSnippet's command has no transaction set.
            return new SnippetRepositoryItem(
                AddSnippet(
                    GetPrimaryKey(),
                    item.UniqueId,
                    item.Type,
                    item.Name,
                    item.Priority,
                    item.AllowEdit,
                    item.Body,
                    item.Styles,
                    item.Account,
                    item.Alias,
                    item.ServerId,
                    item.Version,
                    item.EmSyncPayloadFormatVersion,
                    item.IsModifiedOnClient,
                    item.DataSource),
                item);
        }

        /// <summary>
        /// Update specified item.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <param name="propertyNames">Properties to update.</param>
        protected override void Update(IEnumerable<ISnippetRepositoryItem> items, IEnumerable<string> propertyNames)
        {
            // The names are copied into a set so duplicates collapse to one UPDATE each, and so
            // isModifiedOnClient can be added without changing the caller's sequence.
            HashSet<string> names = new HashSet<string>(propertyNames);
            // Holds when every requested name is a bookkeeping column. For example, {"version"} or
            // {"dataSource","version"} gives true, {"body"} gives false, and an empty set also
            // gives true because it is a subset of anything.
            bool nonUserFacingProperty = names.IsSubsetOf([
                "version",
                "isModifiedOnClient",
                "dataSource",
                "emSyncPayloadFormatVersion"
                ]);

            // Any change to a user-facing column also sets the client-modified flag. For names
            // {"body"} the set becomes {"body","isModifiedOnClient"}, so each item gets two
            // UPDATEs. If the caller already named isModifiedOnClient, the item's current value is
            // written as is and the flag is not forced to true.
            bool updateIsModifiedOnClient = !names.Contains("isModifiedOnClient") && !nonUserFacingProperty;
            if (updateIsModifiedOnClient)
            {
                names.Add("isModifiedOnClient");
            }

            // Each item is flagged in memory and then written in its own transaction. A failure on
            // one item leaves the items before it committed, and it leaves the failing item's
            // in-memory flag set to true.
            foreach (ISnippetRepositoryItem item in items)
            {
                if (updateIsModifiedOnClient)
                {
                    item.IsModifiedOnClient = true;
                }

                // The using block disposes the transaction. When an UPDATE throws before Commit,
                // no statement of this item is kept, since Microsoft.Data.Sqlite rolls back a
                // transaction that is disposed without being committed.
                using (SqliteTransaction tn = databaseConnection.BeginTransaction(true))
                {
                    foreach (string name in names)
                    {
                        // Every case passes the same transaction, so all the column updates of one
                        // item commit together. Each call goes through a cached command and
                        // rebinds it to this transaction.
                        switch (name)
                        {
                            case "name":
                                UpdateSnippetName(tn, item.Oid, item.Name);
                                break;
                            case "priority":
                                UpdateSnippetPriority(tn, item.Oid, item.Priority);
                                break;
                            case "allowEdit":
                                UpdateSnippetAllowEdit(tn, item.Oid, item.AllowEdit);
                                break;
                            case "body":
                                UpdateSnippetBody(tn, item.Oid, item.Body);
                                break;
                            case "styles":
                                UpdateSnippetStyles(tn, item.Oid, item.Styles);
                                break;
                            case "version":
                                UpdateSnippetVersion(tn, item.Oid, item.Version);
                                break;
                            case "emSyncPayloadFormatVersion":
                                UpdateEmSyncPayloadFormatVersion(tn, item.Oid, item.EmSyncPayloadFormatVersion);
                                break;
                            case "isModifiedOnClient":
                                UpdateIsModifiedOnClient(tn, item.Oid, item.IsModifiedOnClient);
                                break;
                            case "dataSource":
                                UpdateSnippetDataSource(tn, item.Oid, item.DataSource);
                                break;
                            default:
                                // Any name outside the nine listed columns stops the update with
                                // NotSupportedException, and the current item's transaction is
                                // rolled back.
                                throw new NotSupportedException();
                        }
                    }

                    // Commit runs once per item after all its columns are written. With an empty
                    // name set, each item still gets an empty transaction that commits.
                    tn.Commit();
                }
            }
        }

        #endregion

        #region DB commands

        /// <summary>
        /// Inserts a new snippet row and returns its id.
        /// </summary>
        [ExecuteDbCommand(AddSnippetSql)]
        private ulong AddSnippet(
            ulong id,
            Guid uniqueId,
            SnippetType type,
            string name,
            int priority,
            bool allowEdit,
            string body,
            string styles,
            string account,
            string alias,
            string serverId,
            VersionId version,
            int? emSyncPayloadFormatVersion,
            bool isModifiedOnClient,
            DataSource dataSource)
        {
            // The lock covers binding and executing, so the shared parameter objects cannot be
            // overwritten by another insert between those two steps.
            lock (__AddSnippetCommand0Lock)
            {
                // On reuse, parameters are set by position in the order they were created below,
                // which mirrors the column order of AddSnippetSql.
                if (__AddSnippetCommand0 != null)
                {
                    SqliteParameterCollection parameters = __AddSnippetCommand0.Parameters;
                    parameters[0].Value = id;
                    parameters[1].Value = uniqueId;
                    parameters[2].Value = (int)type;
                    parameters[3].Value = name;
                    parameters[4].Value = priority;
                    parameters[5].Value = allowEdit;
                    parameters[6].Value = body;
                    parameters[7].Value = styles;
                    // Null optional strings are sent as DBNull so the column stores SQL NULL. The
                    // cast to object lets the null-coalescing expression mix a string with DBNull.
                    parameters[8].Value = (object)account ?? DBNull.Value;
                    parameters[9].Value = (object)alias ?? DBNull.Value;
                    parameters[10].Value = (object)serverId ?? DBNull.Value;
                    // The version goes through its Value member. A null version becomes NULL in
                    // the column, matching how FindByOids reads column 11 back through
                    // GetVersionId.
                    parameters[11].Value = (object)version?.Value ?? DBNull.Value;
                    parameters[12].Value = (object)emSyncPayloadFormatVersion ?? DBNull.Value;
                    parameters[13].Value = isModifiedOnClient;
                    // Both enums are stored as their integer values and cast back from Int32 when
                    // read in FindByOids.
                    parameters[14].Value = (int)dataSource;
                }
                else
                {
                    // The first call builds the command with the IsNullable flags of the table's
                    // optional columns, then caches it in __AddSnippetCommand0 for later calls.
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = AddSnippetSql;
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@uniqueId", uniqueId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@type", (int)type) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@priority", priority) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@allowEdit", allowEdit) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@body", body) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@styles", styles) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@account", (object)account ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@alias", (object)alias ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@serverId", (object)serverId ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@version", (object)version?.Value ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@emSyncPayloadFormatVersion", (object)emSyncPayloadFormatVersion ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@isModifiedOnClient", isModifiedOnClient) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@dataSource", (int)dataSource) { IsNullable = false });
                    // The insert command is never bound to a transaction, so a Store call commits
                    // immediately, independently of any Update transaction that may be open.
                    command.Transaction = null;
                    command.Prepare();
                    __AddSnippetCommand0 = command;
                }

                // ExecuteReader runs the INSERT and then the trailing SELECT, and the reader is
                // positioned on the SELECT's single row.
                using (SqliteDataReader reader = __AddSnippetCommand0.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // SQLite integers are 64-bit signed, so the stored id is read as Int64 and
                        // cast back to ulong, mirroring how ids are bound.
                        return (ulong)reader.GetInt64(0);
                    }

                    // Reached only when the statement produced no row. The exception passes up
                    // through Store to its caller.
                    throw new InvalidOperationException("Method AddSnippet failed to return result");
                }
            }
        }

        /// <summary>
        /// Each wrapper passes its own command field by reference, so the first call stores the
        /// prepared command in that field for later reuse.
        /// </summary>
        [ExecuteDbCommand(UpdateSnippetNameSql)]
        private void UpdateSnippetName(IDbTransaction transaction, ulong id, string name)
        {
            ExecuteUpdate(ref __UpdateSnippetNameCommand0, __UpdateSnippetNameCommand0Lock, UpdateSnippetNameSql, transaction, id, "@name", name, false);
        }

        [ExecuteDbCommand(UpdateSnippetPrioritySql)]
        private void UpdateSnippetPriority(IDbTransaction transaction, ulong id, int priority)
        {
            ExecuteUpdate(ref __UpdateSnippetPriorityCommand0, __UpdateSnippetPriorityCommand0Lock, UpdateSnippetPrioritySql, transaction, id, "@priority", priority, false);
        }

        [ExecuteDbCommand(UpdateSnippetAllowEditSql)]
        private void UpdateSnippetAllowEdit(IDbTransaction transaction, ulong id, bool allowEdit)
        {
            ExecuteUpdate(ref __UpdateSnippetAllowEditCommand0, __UpdateSnippetAllowEditCommand0Lock, UpdateSnippetAllowEditSql, transaction, id, "@allowEdit", allowEdit, false);
        }

        [ExecuteDbCommand(UpdateSnippetBodySql)]
        private void UpdateSnippetBody(IDbTransaction transaction, ulong id, string body)
        {
            ExecuteUpdate(ref __UpdateSnippetBodyCommand0, __UpdateSnippetBodyCommand0Lock, UpdateSnippetBodySql, transaction, id, "@body", body, false);
        }

        [ExecuteDbCommand(UpdateSnippetStylesSql)]
        private void UpdateSnippetStyles(IDbTransaction transaction, ulong id, string styles)
        {
            ExecuteUpdate(ref __UpdateSnippetStylesCommand0, __UpdateSnippetStylesCommand0Lock, UpdateSnippetStylesSql, transaction, id, "@styles", styles, false);
        }

        [ExecuteDbCommand(UpdateSnippetVersionSql)]
        private void UpdateSnippetVersion(IDbTransaction transaction, ulong id, VersionId version)
        {
            // A null version, or a version whose Value is null, is written as DBNull. This is why
            // the parameter is created nullable.
            ExecuteUpdate(ref __UpdateSnippetVersionCommand0, __UpdateSnippetVersionCommand0Lock, UpdateSnippetVersionSql, transaction, id, "@version", (object)version?.Value ?? DBNull.Value, true);
        }

        [ExecuteDbCommand(UpdateEmSyncPayloadFormatVersionSql)]
        private void UpdateEmSyncPayloadFormatVersion(IDbTransaction transaction, ulong id, int? emSyncPayloadFormatVersion)
        {
            // A null payload format version is written as SQL NULL, which FindByOids reads back as
            // null through its IsDBNull check on column 12.
            ExecuteUpdate(ref __UpdateEmSyncPayloadFormatVersionCommand0, __UpdateEmSyncPayloadFormatVersionCommand0Lock, UpdateEmSyncPayloadFormatVersionSql, transaction, id, "@emSyncPayloadFormatVersion", (object)emSyncPayloadFormatVersion ?? DBNull.Value, true);
        }

        [ExecuteDbCommand(UpdateIsModifiedOnClientSql)]
        private void UpdateIsModifiedOnClient(IDbTransaction transaction, ulong id, bool? isModifiedOnClient)
        {
            // A null flag is written as NULL, and Load turns it back into false on the next read
            // from the database.
            ExecuteUpdate(ref __UpdateIsModifiedOnClientCommand0, __UpdateIsModifiedOnClientCommand0Lock, UpdateIsModifiedOnClientSql, transaction, id, "@isModifiedOnClient", (object)isModifiedOnClient ?? DBNull.Value, true);
        }

        [ExecuteDbCommand(UpdateSnippetDataSourceSql)]
        private void UpdateSnippetDataSource(IDbTransaction transaction, ulong id, DataSource dataSource)
        {
            // The data source is stored as its integer value, like the type column, and FindByOids
            // casts column 14 back to DataSource.
            ExecuteUpdate(ref __UpdateSnippetDataSourceCommand0, __UpdateSnippetDataSourceCommand0Lock, UpdateSnippetDataSourceSql, transaction, id, "@dataSource", (int)dataSource, false);
        }

        /// <summary>
        /// Runs a single column update, preparing and caching the command on first use.
        /// </summary>
        private void ExecuteUpdate(
            ref SqliteCommand command,
            Lock commandLock,
            string commandText,
            IDbTransaction transaction,
            ulong id,
            string parameterName,
            object value,
            bool isNullable)
        {
            // Serializes use of this one command. Other update statements use other locks and are
            // not blocked.
            lock (commandLock)
            {
                if (command != null)
                {
                    // The transaction is set again on every call, because the same cached command
                    // serves many items, each in its own transaction.
                    command.Transaction = (SqliteTransaction)transaction;
                    // Positions 0 and 1 follow the creation order below: @id first, then the
                    // column value. The parameterName argument is used only when the command is
                    // first built.
                    command.Parameters[0].Value = id;
                    command.Parameters[1].Value = value;
                }
                else
                {
                    SqliteCommand newCommand = databaseConnection.CreateCommand();
                    newCommand.CommandText = commandText;
                    newCommand.Transaction = (SqliteTransaction)transaction;
                    newCommand.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    // isNullable matters only here, on first creation. Later calls just assign a
                    // new value, which may be DBNull for the nullable columns.
                    newCommand.Parameters.Add(new SqliteParameter(parameterName, value) { IsNullable = isNullable });
                    newCommand.Prepare();
                    command = newCommand;
                }

                // Runs a single-row UPDATE. An id with no matching row changes nothing and does
                // not throw.
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region DB generic code

        /// <summary>
        /// Finds /loads all items by OIDs.
        /// </summary>
        /// <param name="oids">The OIDs.</param>
        /// <param name="items">Items to load.</param>
        /// <exception cref="NotSupportedException"></exception>
        public sealed override void FindByOids(IList<ulong> oids, ISnippetRepositoryItem[] items)
        {
            // Checked before the cache is read, so a disposed repository throws instead of
            // returning cached items.
            ThrowIfDisposed();

            int count = oids.Count;
            // The batch SELECT has exactly 20 id slots, so larger requests are refused. items must
            // have room for every requested id, and it may be longer than oids.
            if (count > 20 || items.Length < count)
            {
                throw new NotSupportedException();
            }

            bool loadFailed = false;
            lock (objectCache)
            {
                for (int i = 0; i < count; i++)
                {
                    // Every position is tried even after a miss. TryGetValue writes null into
                    // items[i] for each miss, and the second pass relies on that null to find the
                    // gaps.
                    loadFailed |= !objectCache.TryGetValue(oids[i], out items[i]);
                }
            }

            // When every id was cached, the call returns without taking the database lock.
            if (!loadFailed)
            {
                // Fast object load from cache.
                return;
            }

            // Load missing objects from DB
            using (databaseLock.ReadLock())
            {
                // Checked again under the read lock, because the repository may have been disposed
                // between the cache probe and acquiring the lock.
                ThrowIfDisposed();

                lock (objectCache)
                {
                    // The batch command is built once with 20 placeholder parameters set to 0, and
                    // later calls only overwrite their values. It is guarded by the objectCache
                    // lock rather than a command lock of its own.
                    if (loadOidsCommand == null)
                    {
                        loadOidsCommand = databaseConnection.CreateCommand();
                        // indexTable comes from the base repository. A fixed IN list of 20 slots
                        // lets the same command serve any batch size from 1 to 20.
                        loadOidsCommand.CommandText = $"SELECT \"id\", \"uniqueId\", \"type\", \"name\", \"priority\", \"allowEdit\", \"body\", \"styles\", \"account\", \"alias\", \"serverId\", \"version\", \"emSyncPayloadFormatVersion\", \"isModifiedOnClient\", \"dataSource\" FROM {indexTable} WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
                        for (int i = 1; i <= 20; i++)
                        {
                            loadOidsCommand.AddParameter($"@id{i}", 0);
                        }
                    }

                    // oidsToIndex is shared across calls and holds only the current batch's
                    // mapping from id to position in items, so it is cleared under the same lock
                    // that protects its use.
                    oidsToIndex.Clear();
                    int commandIndx = 0;
                    for (int i = 0; i < count; i++)
                    {
                        // Fast path. Check if item is already loaded
                        if (items[i] == null)
                        {
                            // The cache is checked again under the lock because another thread may
                            // have loaded the item since the first pass. Only ids still missing
                            // take a parameter slot.
                            objectCache.TryGetValue(oids[i], out items[i]);
                            if (items[i] == null)
                            {
                                // Collects all not loaded item
                                ((SqliteParameter)loadOidsCommand.Parameters[commandIndx++]).Value = oids[i];
                                // Records where each fetched row belongs. If the same missing id
                                // appears twice in oids, it uses two slots but maps to its later
                                // position, so only that position is filled.
                                oidsToIndex[oids[i]] = i;
                            }
                        }
                    }

                    // Items are not loaded from db?
                    if (commandIndx != 0)
                    {
                        // The unused slots are set to -1 so they do not keep ids bound by an
                        // earlier call. For example, with 3 missing ids, slots 3 to 19 get -1.
                        for (int i = commandIndx; i < 20; i++)
                        {
                            ((SqliteParameter)loadOidsCommand.Parameters[i]).Value = -1;
                        }

                        // No transaction
                        loadOidsCommand.Transaction = null;

                        // Read data from index table
                        using (IDataReader reader = loadOidsCommand.ExecuteReader())
                        {
                            // Rows arrive in whatever order SQLite returns them, which is why each
                            // row is placed through oidsToIndex rather than by position. Requested
                            // ids with no row leave their entries null.
                            while (reader.Read())
                            {
                                // Decode data
                                ulong id = (ulong)reader.GetInt64(0);
                                Guid uniqueId = reader.GetGuid(1);
                                SnippetType type = (SnippetType)reader.GetInt32(2);
                                string name = reader.GetString(3);
                                // Columns 0 to 14 are read in the order of the SELECT list.
                                // Nullable columns are tested with IsDBNull first, because the
                                // typed getters cannot return null.
                                int? priority = reader.IsDBNull(4) ? null : reader.GetInt32(4) ;
                                bool allowEdit = reader.GetBoolean(5);
                                string body = reader.GetString(6);
                                string styles = reader.GetString(7);
                                string? account = reader.IsDBNull(8) ? null : reader.GetString(8);
                                string? alias = reader.IsDBNull(9) ? null : reader.GetString(9);
                                string? serverId = reader.IsDBNull(10) ? null : reader.GetString(10);
                                // GetVersionId is not a standard reader method. It decodes column
                                // 11, the one AddSnippet fills from version's Value or with NULL.
                                VersionId? version = reader.GetVersionId(11);
                                int? emSyncPayloadFormatVersion = reader.IsDBNull(12) ? null : reader.GetInt32(12);
                                bool? isModifiedOnClient = reader.IsDBNull(13) ? null : reader.GetBoolean(13);

                                // Create item and insert it into cache and/or update requested item.
                                ISnippetRepositoryItem loaded = Load(
                                    id,
                                    uniqueId,
                                    type, 
                                    name, 
                                    priority, 
                                    allowEdit, 
                                    body, 
                                    styles, 
                                    account, 
                                    alias, 
                                    serverId, 
                                    version, 
                                    emSyncPayloadFormatVersion,
                                    isModifiedOnClient,
                                    (DataSource)reader.GetInt32(14));
                                // The item's Oid is used as the lookup key, so it must match the
                                // id read from column 0 for the row to land in the right place.
                                int index = oidsToIndex[loaded.Oid];
                                items[index] = loaded;
                                // Loaded items go into the shared cache, so a later FindByOids for
                                // the same ids returns them without reading the database.
                                objectCache[loaded.Oid] = loaded;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// On disposing database specific directory -  releases all reference to parent repository.
        /// </summary>
        protected override void OnDisposingGeneratedCode()
        {
            // The base cleanup runs first, then every command created by this class is disposed.
            base.OnDisposingGeneratedCode();

            // Null-conditional calls skip commands that were never created because their statement
            // never ran.
            loadOidsCommand?.Dispose();
            __AddSnippetCommand0?.Dispose();
            __UpdateSnippetNameCommand0?.Dispose();
            __UpdateSnippetPriorityCommand0?.Dispose();
            __UpdateSnippetAllowEditCommand0?.Dispose();
            __UpdateSnippetBodyCommand0?.Dispose();
            __UpdateSnippetStylesCommand0?.Dispose();
            __UpdateSnippetVersionCommand0?.Dispose();
            __UpdateEmSyncPayloadFormatVersionCommand0?.Dispose();
            __UpdateIsModifiedOnClientCommand0?.Dispose();
            __UpdateSnippetDataSourceCommand0?.Dispose();
        }
    }
}
