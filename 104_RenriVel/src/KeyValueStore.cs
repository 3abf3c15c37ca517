/*
 * Caches string values for a named key-value table in front of the database. Reads go to the cache
 * first and fall back to a prepared SELECT, caching any hit. Writes only change the cache and mark
 * entries dirty until ForceSave writes them inside one transaction. InitializeDb must run before
 * any database access, and reads and writes of the cache, except in ClearCache, lock the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using RenriVel.Db;

namespace RenriVel {
    public class KeyValueStore {

        readonly string databaseName;
        readonly string storeName;
        /// <summary>
        /// Dirty marks a value set through SetValue that differs from what was last loaded. Entries
        /// loaded from the table or created from a default start clean.
        /// </summary>
        class CachedEntry {
            public string Value;
            public bool Dirty;
            public CachedEntry(string value, bool dirty) {
                Value = value;
                Dirty = dirty;
            }
        }
        readonly Dictionary<string, CachedEntry> cachedValues;
        IDbConnection connection;
        IDbCommand getValueCommand;
        IDbCommand deleteEntryCommand;

        public KeyValueStore(string databaseName, string storeName) {
            this.databaseName = databaseName;
            this.storeName = storeName;
            cachedValues = new Dictionary<string, CachedEntry>(10);
        }

        /// <summary>
        /// Call this after database is initialized.
        /// </summary>
        /// <remarks>
        /// This pattern of manual initialization allows overriding OpenDbConnection easily.
        /// </remarks>
        public virtual void InitializeDb() {
            // Opens the connection for databaseName. Both commands are created on it and reuse
            // their single @key parameter for every call.
            connection = Database.Instance.GetOpenedConnection(databaseName, true);
            getValueCommand = connection.CreateCommand();
            // storeName is placed into the SQL text as a quoted table name because it cannot be
            // passed as a parameter; only the key is bound.
            getValueCommand.CommandText = string.Format("SELECT \"value\" from \"{0}\" where \"key\"=@key",
                                   storeName);
            getValueCommand.Prepare();
            // Each command gets exactly one parameter, which TryGetValue and DeleteValue reach as
            // Parameters[0] and overwrite on each call.
            Database.AddParameter(getValueCommand, "@key", null);
            deleteEntryCommand = connection.CreateCommand();
            deleteEntryCommand.CommandText = string.Format("DELETE FROM \"{0}\" WHERE \"key\"=@key",
                                   storeName);
            deleteEntryCommand.Prepare();
            Database.AddParameter(deleteEntryCommand, "@key", null);
        }

        public void UninitializeDb() {
            getValueCommand.Dispose();
            deleteEntryCommand.Dispose();
            connection.Dispose();
        }

        public bool DbInitialized {
            get {
                return this.connection != null;
            }
        }

        /// <summary>
        /// Override if key is volatile and is not to be stored in the database
        /// </summary>
        protected virtual bool IsVolatileKey(string keyName) {
            // Volatile keys live only in the cache. ForceSave skips them, and GetAllValues leaves
            // their cached values out unless includeVolatile is true.
            return false;
        }

        public int CacheSize {
            get {
                int cacheSize;
                lock (cachedValues) {
                    cacheSize = cachedValues.Count;
                }
                return cacheSize;
            }
        }

        /// <summary>
        /// Writes every dirty, non-volatile cached entry with InsertOrReplace in one transaction
        /// while holding the cache lock. Dirty flags are not reset, so entries written once are
        /// written again on later calls.
        /// </summary>
        public void ForceSave() {
            if (connection == null) {
                throw new InvalidOperationException("Database connection not initialized");
            }

            using (IDbTransaction transaction = connection.BeginTransaction()) {
                lock (cachedValues) {
                    foreach (KeyValuePair<string, CachedEntry> kvp in cachedValues) {
                        if (kvp.Value.Dirty && !IsVolatileKey(kvp.Key)) {
                            RenriVel.Db.Database.Instance.InsertOrReplace(connection, storeName,
                                                       new DatabaseParameter("key", kvp.Key),
                                                       new DatabaseParameter("value", kvp.Value.Value)
                    );
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Not thread safe
        /// </summary>
        public void ClearCache() {
            // Drops all cached entries, including dirty ones not yet saved by ForceSave; later
            // reads reload from the table.
            cachedValues.Clear();
        }

        /// <summary>
        /// Deletes every row of the table, then reads SQLite's freelist_count and asks
        /// incremental_vacuum for one page more than that, to give the freed pages back to the
        /// file.
        /// </summary>
        public void ClearStore() {
            if (connection == null) {
                throw new InvalidOperationException("Database connection not initialized");
            }
            using (IDbCommand command = connection.CreateCommand()) {
                command.CommandText = string.Format("DELETE FROM \"{0}\";", storeName);
                command.ExecuteNonQuery();
            }
            long freelist;
            using (IDbCommand command = connection.CreateCommand()) {
                command.CommandText = string.Format("pragma freelist_count;");
                freelist = (long)command.ExecuteScalar();
            }
            using (IDbCommand command = connection.CreateCommand()) {
                command.CommandText = string.Format("pragma incremental_vacuum({0});", freelist + 1);
                using (IDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                    do {
                    } while (reader.Read());
                }
            }
        }

        /// <summary>
        /// Convenience method for setting values
        /// </summary>
        public void SetValue(string key, string newValue) {
            // A new key is added dirty. An existing key becomes dirty only when the string
            // differs, so SetValue("a", "1") after loading "1" writes nothing on the next
            // ForceSave.
            lock (cachedValues) {
                if (!cachedValues.ContainsKey(key.ToString())) {
                    cachedValues.Add(key, new CachedEntry(newValue, true));
                } else {
                    CachedEntry cachedEntry = cachedValues[key];
                    if (cachedEntry.Value != newValue) {
                        cachedEntry.Value = newValue;
                        cachedEntry.Dirty = true;
                    }
                }
            }
        }

        public void SetBoolValue(string key, bool newValue) {
            // Booleans are stored as "1" or "0"; the readers also accept "true".
            SetValue(key, newValue ? "1" : "0");
        }
        public void SetIntValue(string key, int newValue) {
            // Invariant culture keeps the stored digits the same whatever the user's locale.
            SetValue(key, newValue.ToString(CultureInfo.InvariantCulture));
        }
        public void SetLongValue(string key, long newValue) {
            SetValue(key, newValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Convenience method for reading values
        /// </summary>
        /// <exception cref="KeyNotFoundException">When key is not found and defaultValue is null</exception>
        public string GetValue(string key, string defaultValue) {
            string value;
            lock (cachedValues) {
                // The lock is reentrant, so TryGetValue taking the same lock on this thread does
                // not block.
                if (TryGetValue(key, out value)) {
                    return value;
                } else {
                    if (defaultValue == null) {
                        throw new KeyNotFoundException("Key " + key + " not found");
                    } else {
                        // A default is cached clean. Later reads return it without a query, yet
                        // ForceSave will not persist it unless SetValue changes it.
                        cachedValues.Add(key, new CachedEntry(defaultValue, false));
                        return defaultValue;
                    }
                }
            }
        }
        public bool GetBoolValue(string key, bool defaultValue) {
            string value = GetValue(key, defaultValue ? "1" : "0");
            // Any other stored text, including "0", "True" or an empty string, reads as false.
            if (value == "1" || value == "true") {
                return true;
            } else {
                return false;
            }
        }
        public int GetIntValue(string key, int defaultValue) {
            // Convert.ToInt32 throws FormatException when the stored text is not an integer,
            // unlike TryGetIntValue, which returns false.
            return Convert.ToInt32(GetValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)),
                CultureInfo.InvariantCulture);
        }
        public long GetLongValue(string key, long defaultValue) {
            return Convert.ToInt64(GetValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)),
                CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Looks only at the cache and never queries the table, so it works before InitializeDb.
        /// </summary>
        public bool TryGetCachedValue(string key, out string value) {
            CachedEntry cachedEntry;
            lock (cachedValues) {
                if (cachedValues.TryGetValue(key, out cachedEntry)) {
                    value = cachedEntry.Value;
                    return true;
                } else {
                    value = null;
                    return false;
                }
            }
        }

        public bool TryGetValue(string key, out string value) {
            CachedEntry cachedEntry;
            lock (cachedValues) {
                if (cachedValues.TryGetValue(key, out cachedEntry)) {
                    value = cachedEntry.Value;
                    return true;
                }
                if (connection == null) {
                    throw new InvalidOperationException("Database connection not initialized");
                }
                ((IDataParameter)getValueCommand.Parameters[0]).Value = key;
                // "as string" turns a missing row or a DBNull value into null, so both report not
                // found. Misses are not cached and are queried again next time.
                value = getValueCommand.ExecuteScalar() as string;
                if (value == null) {
                    return false;
                }
                cachedEntry = new CachedEntry(value, false);
                cachedValues.Add(key, cachedEntry);
            }
            return true;
        }
        public bool TryGetBoolValue(string key, out bool value) {
            string stringValue;
            if (TryGetValue(key, out stringValue)) {
                if (stringValue == "1" || stringValue == "true") {
                    value = true;
                } else {
                    value = false;
                }
                return true;
            } else {
                value = false;
                return false;
            }
        }
        public bool TryGetIntValue(string key, out int value) {
            string stringValue;
            // A missing or empty value, or text that int.TryParse rejects, gives false with value
            // 0; for example, "12a" gives false.
            if (TryGetValue(key, out stringValue) && !string.IsNullOrEmpty(stringValue)) {
                if (int.TryParse(stringValue, out value)) {
                    return true;
                }
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Removes the cached entry and deletes the row at once, without waiting for ForceSave. A
        /// key absent from both leaves nothing changed.
        /// </summary>
        public void DeleteValue(string key) {
            CachedEntry cachedEntry;
            lock (cachedValues) {
                if (cachedValues.TryGetValue(key, out cachedEntry)) {
                    cachedValues.Remove(key);
                }
                ((IDataParameter)deleteEntryCommand.Parameters[0]).Value = key;
                deleteEntryCommand.ExecuteNonQuery();
            }
        }

        public Dictionary<string, string> GetAllValues(bool includeVolatile = false) {
            if (connection == null) {
                throw new InvalidOperationException("Database connection not initialized");
            }
            // Table rows are read first and cached values then overwrite them, so unsaved changes
            // win: a row a=1 with a cached, dirty a=2 yields a=2.
            Dictionary<string, string> result = new Dictionary<string, string>();
            IDbCommand command = connection.CreateCommand();
            command.CommandText = string.Format("SELECT \"key\", \"value\" FROM \"{0}\"", this.storeName);
            command.Prepare();
            IDataReader reader = command.ExecuteReader();
            while (reader.Read()) {
                // Sometimes database may contain items with a null value 
                // (bug of older versions), so ignore these records.
                if (!(reader[1] is DBNull)) {
                    string key = reader.GetString(0);
                    string value = reader.GetString(1);
                    result.Add(key, value);
                }
            }
            lock (cachedValues) {
                foreach (string key in cachedValues.Keys) {
                    // Volatile keys are filtered only among cached entries; rows already in the
                    // table are returned regardless.
                    if (includeVolatile || !this.IsVolatileKey(key)) {
                        result[key] = this.cachedValues[key].Value;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Reads only the table, not the cache, so values set but not yet saved by ForceSave are
        /// missing. A '%' or '_' inside the prefix also acts as a LIKE wildcard.
        /// </summary>
        public Dictionary<string, string> GetValuesWithPrefix(string prefix) {
            Dictionary<string, string> result = new Dictionary<string, string>();
            IDbCommand command = connection.CreateCommand();
            command.CommandText = string.Format("SELECT \"key\", \"value\" FROM \"{0}\" WHERE \"key\" LIKE @pattern", this.storeName);
            command.Prepare();
            Database.AddParameter(command, "@pattern", prefix + "%");
            IDataReader reader = command.ExecuteReader();
            while (reader.Read()) {
                string key = (string)reader[0];
                string value = (string)reader[1];
                result.Add(key, value);
            }
            return result;
        }
        /// <summary>
        /// Same as GetValuesWithPrefix but matches keys ending with postfix; here too only saved
        /// rows are returned.
        /// </summary>
        public Dictionary<string, string> GetValuesWithPostfix(string postfix) {
            Dictionary<string, string> result = new Dictionary<string, string>();
            IDbCommand command = connection.CreateCommand();
            command.CommandText = string.Format("SELECT \"key\", \"value\" FROM \"{0}\" WHERE \"key\" LIKE @pattern", this.storeName);
            command.Prepare();
            Database.AddParameter(command, "@pattern", "%" + postfix);
            IDataReader reader = command.ExecuteReader();
            while (reader.Read()) {
                string key = (string)reader[0];
                string value = (string)reader[1];
                result.Add(key, value);
            }
            return result;
        }
    }
}
