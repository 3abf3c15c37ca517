/*
 * Stores each time zone as a row holding an id, a hash and its serialized bytes. Items are only
 * ever added: Store takes a fresh primary key and inserts, while Update throws. A hash lookup
 * first returns an id and then loads the item through FindByOid. FindByOids fills the caller's
 * array from objectCache and fetches all misses in one SQL query with up to 20 ids, under the
 * database read lock and the objectCache lock. For version 1 databases, schema preparation
 * registers two SQLite functions that wrap calendar-to-time-zone conversions.
 */
using Microsoft.Data.Sqlite;

using RenriVel.Collections;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

using System;
using System.Collections.Generic;
using System.Data;

namespace RenriVel.Storage.TimeZone.Data
{
    public partial class DbTimeZoneRepository : DbRepository<ITimeZoneRepositoryItem>, ITimeZoneRepository
    {
        /// <summary>
        /// Maps each oid queued for loading to its slot in the caller's items array, so rows can be
        /// put back in place whatever order SQLite returns them in. It is reused across calls,
        /// cleared per batch and only touched while objectCache is locked.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new Dictionary<ulong, int>(20);
        /// <summary>
        /// Created on first need, then reused with its 20 parameters, and disposed in
        /// OnDisposingGeneratedCode.
        /// </summary>
        private SqliteCommand? loadOidsCommand = null;

        public DbTimeZoneRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
            : base(dataStore, dbLocation, "TimeZones", singleFileDatabaseContext, ["timezones"], [], false)
        {
        }

        [ExecuteDbCommand("INSERT INTO TimeZones (\"id\", \"timeZoneHash\", \"timeZone\") VALUES (@id, @timeZoneHash, @timeZone);")]
        private partial void Add(ulong id, byte[] timeZoneHash, byte[] timeZone);

        /// <summary>
        /// Returns null when no row has this hash, which TryFindTimeZoneByHash treats as not found.
        /// </summary>
        [ExecuteDbCommand("SELECT \"id\" FROM TimeZones WHERE timeZoneHash = @timeZoneHash")]
        private partial ulong? FindTimeZoneIdByHash(byte[] timeZoneHash);

        /// <summary>
        /// Wraps the three selected columns, in SELECT order, into a repository item carrying the
        /// stored id.
        /// </summary>
        private static ITimeZoneRepositoryItem Load(ulong id, byte[] timeZoneHash, byte[] timeZone)
        {
            return new TimeZoneRepositoryItem(id, timeZoneHash, timeZone);
        }

        /// <summary>
        /// The incoming item's Oid is ignored. A new key from GetPrimaryKey is inserted, and a new
        /// item carrying that key is returned.
        /// </summary>
        protected override ITimeZoneRepositoryItem Store(ITimeZoneRepositoryItem timeZone)
        {
            var id = GetPrimaryKey();
            Add(id, timeZone.TimeZoneHash, timeZone.TimeZone);
            return new TimeZoneRepositoryItem(id, timeZone.TimeZoneHash, timeZone.TimeZone);
        }

        protected override void Update(IEnumerable<ITimeZoneRepositoryItem> messages, IEnumerable<string> propertyNames)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only at dbVersion 1 are the two Utils conversions registered as deterministic SQL
        /// functions on this connection; other versions register nothing.
        /// </summary>
        protected override void PrepareSchemaUpdate(int dbVersion)
        {
            if (dbVersion == 1)
            {
                databaseConnection.CreateFunction(
                    "ConvertCalendarToTimeZoneInfoHash",
                    (byte[] a) => RenriVel.Schedule.Utils.Utils.ConvertCalendarToTimeZoneInfoHash(a),
                    isDeterministic: true);
                databaseConnection.CreateFunction(
                    "ConvertCalendarToTimeZoneInfo",
                    (byte[] a) => RenriVel.Schedule.Utils.Utils.ConvertCalendarToTimeZoneInfo(a),
                    isDeterministic: true);
            }
        }

        /// <summary>
        /// Returns true as soon as a row with the hash exists; timeZone is then whatever FindByOid
        /// gives for that id.
        /// </summary>
        public bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem? timeZone)
        {
            var id = FindTimeZoneIdByHash(hash);
            if (id != null)
            {
                ulong oid = (ulong)id;
                timeZone = FindByOid(oid);
                return true;
            }
            timeZone = null;
            return false;
        }

        public override int HighestSupportedVersion => 2;

        /// <summary>
        /// Callers must pass at most 20 oids and an items array at least that long, otherwise
        /// NotSupportedException is thrown, so larger sets have to be split into batches. If every
        /// oid is already cached, the method returns without taking the database lock.
        /// </summary>
        public sealed override void FindByOids(IList<ulong> oids, ITimeZoneRepositoryItem?[] items)
        {
            ThrowIfDisposed();
            int count = oids.Count;
            if (count > 20 || items.Length < count)
            {
                throw new NotSupportedException();  // Call this in a loop !
            }
            bool mustLoad = false;
            lock (objectCache)
            {
                for (int i = 0; i < count; i++)
                {
                    // Each slot gets its cached item or null, and one miss is enough to set
                    // mustLoad.
                    mustLoad |= !objectCache.TryGetValue(oids[i], out items[i]);
                }
            }
            if (!mustLoad)
            {
                return;
            }
            using (databaseLock.ReadLock())
            {
                // Disposal is checked again because it may have happened while the read lock was
                // being awaited.
                ThrowIfDisposed();
                lock (objectCache)
                {
                    // load all that are not already loaded:
                    if (loadOidsCommand == null)
                    {
                        loadOidsCommand = this.databaseConnection.CreateCommand();
                        loadOidsCommand.CommandText =
                            "SELECT \"id\", \"timeZoneHash\", \"timeZone\" FROM " +
                            indexTable +
                            " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
                        for (int i = 1; i <= 20; i++)
                        {
                            loadOidsCommand.AddParameter("@id" + i, 0);
                        }
                    }
                    // NOTE: In case this method is called from Find([...]) then the IList<ulong> oids is in fact also a IndexSorter.Sorter object,
                    // and x.Sort() below will also sort the indexes in the corresponding IndexSorter.Sorter object since they share the same keys array !
                    // In this case we must be carefull not to change the order of the original results array too..
                    oidsToIndex.Clear();
                    // Example: oids [5, 7, 9] with 7 cached gives @id1 = 5, @id2 = 9, sortedCount
                    // 2 and oidsToIndex {5: 0, 9: 2}.
                    int sortedCount = 0;
                    for (int i = 0; i < count; i++)
                    {
                        if (items[i] == null)
                        {
                            // The cache is checked again because another thread may have loaded
                            // this oid after the first lock was released.
                            objectCache.TryGetValue(oids[i], out items[i]);
                            if (items[i] == null)
                            {
                                loadOidsCommand.Parameters[sortedCount++].Value = oids[i];
                                oidsToIndex[oids[i]] = i;
                            }
                        }
                    }
                    // Every miss was filled by the recheck, so no query is needed.
                    if (sortedCount == 0)
                    {
                        return;
                    }
                    // The command and its parameters outlive each call, so unused slots are set to
                    // -1 to keep the previous batch's ids out of this query.
                    for (int i = sortedCount; i < 20; i++)
                    {
                        loadOidsCommand.Parameters[i].Value = -1;
                    }
                    loadOidsCommand.Transaction = null;
                    using (var reader = loadOidsCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The id is read as Int64 and cast to ulong, and the blob columns are
                            // read as object and cast to byte[].
                            var t = Load((ulong)reader.GetInt64(0), (byte[])reader.GetValue(1), (byte[])reader.GetValue(2));
                            // Puts the loaded item back in the caller's slot for its oid and
                            // caches it for later lookups.
                            var index = oidsToIndex[t.Oid];
                            items[index] = t;
                            objectCache[t.Oid] = t;
                        }
                    }
                }
            }
        }

        protected override void OnDisposingGeneratedCode()
        {
            base.OnDisposingGeneratedCode();
            loadOidsCommand?.Dispose();
        }

    }
}
