namespace RenriVel.Storage.QuickAction.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using RenriVel.Storage.Data;

    /// <summary>
    /// Represents a repository for storing and retrieving <see cref="IQuickActionRepositoryItem"/> items in a relational
    /// database. This class is used to manage quick action entries, allowing for creation, retrieval, and update of
    /// items within the underlying data store.
    /// </summary>
    /// <remarks>The repository is designed to support efficient access to <see cref="QuickActionRepositoryItem"/> objects by unique
    /// object IDs. All operations are performed within the context of the
    /// provided <see cref="DataStore"/> and database location.</remarks>
    /// <param name="dataStore">The data store instance used to manage access to the underlying database and its tables.</param>
    /// <param name="dbLocation">The file path to the database containing the quick action entries.</param>
    public partial class DbQuickActionRepository(DataStore dataStore, string dbLocation)
        : DbRepository<IQuickActionRepositoryItem>(dataStore, dbLocation, "QuickActions", readWriteDatabaseNames: ["quickActions"])
    {
        /// <summary>
        /// Maps each requested id to its slot in the caller's array. It holds at most 20 entries,
        /// one per query placeholder, and is reused under the objectCache lock.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new(20);

        /// <summary>
        /// Creates a quick action item from the specified values.
        /// </summary>
        /// <param name="id">The unique identifier for the quick action item.</param>
        /// <param name="name">The name of the quick action.</param>
        /// <param name="order">The order in which the quick action should be displayed or executed.</param>
        /// <param name="shortcut">The shortcut value associated with the quick action.</param>
        /// <param name="content">The content payload of the quick action.</param>
        /// <returns>An instance of <see cref="IQuickActionRepositoryItem"/> representing the loaded quick action.</returns>
        private static new IQuickActionRepositoryItem Load(
            ulong id,
            string name,
            int order,
            int shortcut,
            string content)
        {
#pragma warning disable MA0003 // Add parameter name to improve readability
            // Hides the base Load so FindByOids builds this concrete item type from one result
            // row.
            return new QuickActionRepositoryItem(id, name, order, shortcut, content);
#pragma warning restore MA0003 // Add parameter name to improve readability
        }

        /// <inheritdoc/>
        public override int HighestSupportedVersion => 1;

        /// <inheritdoc/>
        public sealed override void FindByOids(IList<ulong> oids, IQuickActionRepositoryItem?[] items)
        {
            ThrowIfDisposed();
            var count = oids.Count;
            // The lookup query has exactly 20 id placeholders, so at most 20 ids fit. The items
            // array needs a slot for each id.
            if (count > 20 ||
                items.Length < count)
            {
                throw new NotSupportedException();
            }

            bool itemsMissing = false;
            // This first pass takes only the cache lock, so a fully cached request never takes the
            // database lock.
            lock (objectCache)
            {
                for (int i = 0; i < count; i++)
                {
                    itemsMissing |= !objectCache.TryGetValue(oids[i], out items[i]);
                }
            }

            if (itemsMissing)
            {
                using (databaseLock.ReadLock())
                {
                    // Checked again because the repository may have been disposed while waiting
                    // for the read lock.
                    ThrowIfDisposed();
                    lock (objectCache)
                    {
                        // The command and its 20 parameters are built on the first cache miss and
                        // reused afterwards.
                        if (loadOidsCommand == null)
                        {
                            loadOidsCommand = databaseConnection.CreateCommand();
                            loadOidsCommand.CommandText = "SELECT \"id\", \"name\", \"order\", \"shortcut\", \"content\" FROM " + indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
                            for (int i = 1; i <= 20; i++)
                            {
                                loadOidsCommand.AddParameter($"@id{i}", 0);
                            }
                        }

                        oidsToIndex.Clear();

                        var index = 0;
                        for (int i = 0; i < count; i++)
                        {
                            if (items[i] == null)
                            {
                                // Another thread may have loaded this id between the first pass
                                // and taking the read lock.
                                objectCache.TryGetValue(oids[i], out items[i]);
                                if (items[i] == null)
                                {
                                    ((IDataParameter)loadOidsCommand.Parameters![index++]).Value = oids[i];
                                    oidsToIndex[oids[i]] = i;
                                }
                            }
                        }

                        // Every missing id turned up in the cache on the second check, so no query
                        // is run.
                        if (index == 0)
                        {
                            return;
                        }

                        // Overwrites the unused placeholders so ids left over from an earlier call
                        // are not queried again.
                        for (int i = index; i < 20; i++)
                        {
                            ((IDataParameter)loadOidsCommand.Parameters![i]).Value = -1;
                        }

                        // The reused command may still carry a transaction, so it is cleared
                        // before reading.
                        if (loadOidsCommand.Transaction != null)
                        {
                            loadOidsCommand.Transaction = null;
                        }

                        using var reader = loadOidsCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            // Ids are read as signed 64-bit values and cast back to ulong.
                            var item = Load((ulong)reader.GetInt64(0), reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3), reader.GetString(4));
                            // Rows can arrive in any order, so the id locates the slot. Ids with
                            // no row leave their slot null.
                            var i = oidsToIndex[item.Oid];
                            items[i] = item;
                            objectCache[item.Oid] = item;
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override IQuickActionRepositoryItem? Store(
            IQuickActionRepositoryItem item)
        {
            // The stored entry gets a fresh key. The passed item is left as is and a new item
            // carrying the key is returned.
            var id = GetPrimaryKey();
            AddQuickAction(
                id,
                item.Name,
                item.Order,
                item.Shortcut,
                item.Content);

            return new QuickActionRepositoryItem(id, item);
        }

        /// <inheritdoc/>
        protected override void Update(
            IEnumerable<IQuickActionRepositoryItem> items,
            IEnumerable<string> propertyNames)
        {
            foreach (var item in items)
            {
                // Each item gets its own transaction. If an unknown property throws, that item's
                // transaction is disposed uncommitted, but earlier items stay committed.
                using (var transaction = databaseConnection.BeginTransaction(deferred: true))
                {
                    foreach (var propertyName in propertyNames)
                    {
                        // Each name maps to a single column update. Names are matched
                        // case-sensitively.
                        switch (propertyName)
                        {
                            case "name":
                                UpdateQuickActionName(transaction, item.Oid, item.Name);
                                break;

                            case "order":
                                UpdateQuickActionOrder(transaction, item.Oid, item.Order);
                                break;

                            case "shortcut":
                                UpdateQuickActionShortcut(transaction, item.Oid, item.Shortcut);
                                break;

                            case "content":
                                UpdateQuickActionContent(transaction, item.Oid, item.Content);
                                break;

                            default:
                                throw new NotSupportedException();
                        }
                    }

                    transaction.Commit();
                }
            }
        }
    }
}
