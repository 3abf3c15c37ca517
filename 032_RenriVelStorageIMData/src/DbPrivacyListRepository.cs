/*
 * Stores privacy lists and their items in two tables of the privacylists schema, using prepared
 * commands that the constructor builds once and every later call reuses. FindByOids serves lists
 * from the shared object cache and builds any others with Load, which runs LoadPrivacyItems to
 * read that list's items. Store inserts a list under a key from GetPrimaryKey and then inserts
 * each item through StorePrivacyItem, while Update rewrites flags or commits item changes. Each
 * shared command is cleared of its parameters after it runs, so the next call starts from an empty
 * parameter set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.IM.Data
{
    public class DbPrivacyListRepository : RenriVel.Storage.Data.DbRepository<IPrivacyListRepositoryItem>
    {
        /// <summary>
        /// These commands are prepared once on the repository's connection, shared by all calls and
        /// released in OnDisposing.
        /// </summary>
        private readonly IDbCommand addCommand;
        private readonly IDbCommand modifyFlagsCommand;
        private readonly IDbCommand addPrivacyItemCommand;
        private readonly IDbCommand loadPrivacyItemsCommand;

        public DbPrivacyListRepository(RenriVel.Storage.Data.DataStore dataStore, string dbLocation) : base(dataStore, dbLocation, "privacylists.privacyLists", null, new string[] { "privacylists" }, Array.Empty<string>())
        {
            this.addCommand = this.databaseConnection.CreateCommand();
            // The trailing SELECT @id returns the key that was passed in, so Store reads back the
            // same value it supplied.
            this.addCommand.CommandText = "INSERT INTO privacylists.privacyLists (\t\"id\", \"name\", \"flags\")\tVALUES \t(@id, @name, @flags);SELECT @id;";
            this.addCommand.Prepare();

            this.modifyFlagsCommand = this.databaseConnection.CreateCommand();
            this.modifyFlagsCommand.CommandText = "UPDATE privacylists.privacyLists SET flags=@flags WHERE id=@id";
            this.modifyFlagsCommand.Prepare();

            this.addPrivacyItemCommand = this.databaseConnection.CreateCommand();
            // last_insert_rowid() is SQLite's row id for this insert, and that value becomes the
            // item's id.
            this.addPrivacyItemCommand.CommandText = "INSERT INTO privacylists.privacyItems (\t\"privacyListId\", \"type\",  \"resourceIdentifier\",  \"flags\")\tVALUES \t(@privacyListId, @type,@resourceIdentifier, @flags);SELECT last_insert_rowid()";
            this.addCommand.Prepare();

            this.loadPrivacyItemsCommand = this.databaseConnection.CreateCommand();
            this.loadPrivacyItemsCommand.CommandText = "SELECT \"id\", \"type\", \"resourceIdentifier\", \"flags\" from privacylists.privacyItems where \"privacyListId\"=@privacyListId";
            this.loadPrivacyItemsCommand.Prepare();
        }

        protected override void OnDisposing()
        {
            // The commands are created from the connection, so they are released here before the
            // base class runs its own disposal.
            this.addCommand.Dispose();
            this.modifyFlagsCommand.Dispose();
            this.addPrivacyItemCommand.Dispose();
            this.loadPrivacyItemsCommand.Dispose();
            base.OnDisposing();
        }

        /// <summary>
        /// The schema version that DbPrivacyListRepository.initial.sql creates.
        /// </summary>
        public override int HighestSupportedVersion => 1;

        /// <summary>
        /// Lists found in the cache are taken from there; the others are read by id and cached. An
        /// id with no row leaves its slot null.
        /// </summary>
        public override void FindByOids(IList<ulong> oids, IPrivacyListRepositoryItem[] items)
        {
            this.ThrowIfDisposed();
            using (this.databaseLock.ReadLock())
            {
                // Disposal is checked again after the read lock is taken, because it may have
                // happened while waiting for the lock.
                this.ThrowIfDisposed();
                // The cache lock is held across the database reads, so concurrent lookups wait
                // here instead of loading the same id twice.
                lock (this.objectCache)
                {
                    for (int i = 0; i < oids.Count; i++)
                    {
                        if (this.objectCache.TryGetValue(oids[i], out items[i]))
                        {
                            continue;
                        }
                        // A new command is built for each uncached id instead of a shared prepared
                        // one.
                        using (IDbCommand command = this.databaseConnection.CreateCommand())
                        {
                            command.CommandText = "SELECT \"id\", \"name\", \"flags\" FROM privacylists.privacyLists WHERE id=@id";
                            AddParameter(command, "@id", oids[i]);
                            using (IDataReader reader = command.ExecuteReader())
                            {
                                items[i] = reader.Read() ? this.Load(reader) : null;
                            }
                        }
                        // Missing rows are not cached, so a later call queries that id again.
                        if (items[i] != null)
                        {
                            this.objectCache[oids[i]] = items[i];
                        }
                    }
                }
            }
        }

        private IPrivacyListRepositoryItem Load(IDataReader reader)
        {
            // Integer columns come back as long: ids are narrowed to ulong, and flags go through
            // int before the enum cast.
            ulong id = (ulong)(long)reader["id"];
            // Loading the items runs a second query on the connection while this reader is still
            // open.
            return new PrivacyListRepositoryItem(id, (string)reader["name"], (RenriVel.IM.PrivacyListFlags)(int)(long)reader["flags"], new RenriVel.Storage.Data.ImmutableValueCollection<RenriVel.IM.PrivacyItem>(this.LoadPrivacyItems(id)));
        }

        protected override IPrivacyListRepositoryItem Store(IPrivacyListRepositoryItem privacyList)
        {
            AddParameter(this.addCommand, "@id", this.GetPrimaryKey());
            AddParameter(this.addCommand, "@name", privacyList.Name);
            AddParameter(this.addCommand, "@flags", (long)privacyList.Flags);
            // For a generated key of 42, SELECT @id returns 42, so privacyListId equals that key.
            var privacyListId = (long)this.addCommand.ExecuteScalar();
            this.addCommand.ClearParams();
            // Each item is inserted as the new collection is built, and it keeps its row id from
            // StorePrivacyItem.
            var items = ImmutableValueCollection<RenriVel.IM.PrivacyItem>.From(privacyList.Items, e => this.StorePrivacyItem((ulong)privacyListId, e));
            return new PrivacyListRepositoryItem((ulong)privacyListId, privacyList.Name, privacyList.Flags, items);
        }

        protected override void Update(IEnumerable<IPrivacyListRepositoryItem> privacyLists, IEnumerable<string> propertyNames)
        {
            // The foreach casts each list to PrivacyListRepositoryItem, so any other
            // implementation of the interface throws InvalidCastException.
            foreach(PrivacyListRepositoryItem privacyList in privacyLists)
            {
                foreach (var propertyName in propertyNames)
                {
                    switch (propertyName)
                    {
                        case "flags":
                            AddParameter(this.modifyFlagsCommand, "@id", privacyList.Oid);
                            AddParameter(this.modifyFlagsCommand, "@flags", privacyList.Flags);
                            this.modifyFlagsCommand.ExecuteNonQuery();
                            this.modifyFlagsCommand.ClearParams();
                            break;
                        case "items":
                            // Commit is handed removal through RemoveDependentItems on the item
                            // table and insertion through StorePrivacyItem under this list's oid.
                            var items = (ImmutableValueCollection<RenriVel.IM.PrivacyItem>)privacyList.Items;
                            items.Commit(ids=>this.RemoveDependentItems("privacylists.privacyItems", ids), value => this.StorePrivacyItem(privacyList.Oid, value
                                ));
                            break;
                        // Only flags and items can change; any other property name, including
                        // name, throws.
                        default:
                            throw new NotSupportedException();
                    }
                }
            }
        }
        protected ulong StorePrivacyItem(ulong parentId, RenriVel.IM.PrivacyItem privacyItem)
        {
            // The finally clears the parameters even when the insert fails, so no stale values
            // stay on the shared command.
            try {
                AddParameter(this.addPrivacyItemCommand, "@privacyListId", parentId);
                AddParameter(this.addPrivacyItemCommand, "@resourceIdentifier", privacyItem.ResourceIdentifier);
                AddParameter(this.addPrivacyItemCommand, "@type", (long)privacyItem.Type);
                AddParameter(this.addPrivacyItemCommand, "@flags", (long)privacyItem.Flags);
                var id = this.addPrivacyItemCommand.ExecuteScalar();
                return (ulong)(long)id;
            }
            finally{
                this.addPrivacyItemCommand.ClearParams();
            }
        }

        public Dictionary<RenriVel.IM.PrivacyItem, ulong> LoadPrivacyItems(ulong parentId)
        {
            var items = new Dictionary<RenriVel.IM.PrivacyItem, ulong>();
            // The command is shared, so this lock stops concurrent callers from mixing their
            // parameters.
            lock (this.loadPrivacyItemsCommand)
            {
                try
                {
                    AddParameter(this.loadPrivacyItemsCommand, "@privacyListId", parentId);

                    using (IDataReader reader = loadPrivacyItemsCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Dictionary.Add throws if two rows produce equal PrivacyItem keys;
                            // each value is the item's row id.
                            items.Add(new RenriVel.IM.PrivacyItem((RenriVel.IM.PrivacyItemType)(int)(long)reader["type"], (string)reader["resourceIdentifier"], (RenriVel.IM.PrivacyItemFlags)(int)(long)reader["flags"]), (ulong)(long)reader["id"]);
                        }
                    }
                }
                finally
                {
                    this.loadPrivacyItemsCommand.ClearParams();
                }
            }
            return items;
        }
    }
}
