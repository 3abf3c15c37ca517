using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage;

    /// <summary>
    /// Base for repositories that read the older database layout.
    /// </summary>
    internal abstract class DbRepositoryV6<T> : DbRepository<T> where T : IRepositoryItem
    {
        public override int HighestSupportedVersion
        {
            get
            {
                // Throws on any read, so a V6 repository must never be checked against version
                // limits.
                throw new InvalidOperationException("HighestSupportedVersion is not supposed to be used in V6 repository at all.");
            }
        }

        protected DbRepositoryV6(DataStore dataStore, string location, string indexTable, params string[] readWriteDatabaseNames) : base(dataStore, location, indexTable, readWriteDatabaseNames)
        {
        }

        protected DbRepositoryV6(DataStore dataStore, string location, string indexTable, string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames) : base(dataStore, location, indexTable, readWriteDatabaseNames, readOnlyDatabaseNames)
        {
        }

        /// <summary>
        /// Makes an item from the current row of a <c>SELECT *</c> on the index table.
        /// </summary>
        protected abstract T Load(IDataReader reader);

        /// <summary>
        /// Loads the rows of the given oids from the index table in one query; an oid with no row
        /// keeps its slot. Items already in the cache are taken from there.
        /// </summary>
        public override void FindByOids(IList<ulong> oids, T[] items)
        {
            ThrowIfDisposed();
            var oidsToIndex = new Dictionary<ulong, int>();
            lock (objectCache)
            {
                for (int i = 0; i < oids.Count; ++i)
                {
                    if (objectCache.TryGetValue(oids[i], out var cached))
                        items[i] = cached;
                    else
                        oidsToIndex[oids[i]] = i;
                }
            }
            if (oidsToIndex.Count == 0)
                return;

            using var scope = databaseLock.ReadLock();
            ThrowIfDisposed();
            using var command = databaseConnection.CreateCommand();
            var parameterNames = new List<string>();
            foreach (var oid in oidsToIndex.Keys)
            {
                string name = "@id" + (parameterNames.Count + 1);
                parameterNames.Add(name);
                command.AddParameter(name, (long)oid);
            }
            command.CommandText = "SELECT * FROM " + indexTable + " WHERE id IN (" + string.Join(", ", parameterNames) + ")";
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var item = Load(reader);
                items[oidsToIndex[item.Oid]] = item;
                lock (objectCache)
                {
                    objectCache[item.Oid] = item;
                }
            }
        }

        /// <summary>
        /// The older database is only read by the import.
        /// </summary>
        protected override T Store(T item) => throw new NotSupportedException("A V6 repository is read-only.");

        protected override void Update(IEnumerable<T> items, IEnumerable<string> propertyNames) => throw new NotSupportedException("A V6 repository is read-only.");

    }
