using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// A table of key-value pairs in one database file of a <see cref="DataStore"/>. Values keep the
    /// type they were written with (integer, real, text or blob); every value read or written is
    /// held in a cache, and changed values reach the table on <see cref="ForceSave"/> or on
    /// disposal.
    /// </summary>
    public class KeyValueStore : IDisposable
    {
        /// <summary>
        /// Raised after a value was set or deleted (Value is null for a deletion).
        /// </summary>
        public class ValueStoredEventArgs : EventArgs
        {
            public ValueStoredEventArgs(string key, object value)
            {
                this.Key = key;
                this.Value = value;
            }

            public string Key { get; }

            public object Value { get; }
        }

        private readonly string fileName;
        private readonly string tableName;
        private readonly string keyColumn;
        private readonly string valueColumn;
        private readonly SqliteConnection connection;
        private readonly bool tableExists;

        /// <summary>
        /// Guarded by lock(cachedValues); the same dictionary object serves as the lock.
        /// </summary>
        private readonly Dictionary<string, object> cachedValues = new Dictionary<string, object>();
        private readonly HashSet<string> dirtyKeys = new HashSet<string>();

        public event EventHandler<ValueStoredEventArgs> ValueStored;

        /// <summary>
        /// Opens the table <paramref name="tableName"/> in <paramref name="fileName"/>. With a
        /// version of 0 or more the table is created when missing and a newly created table is
        /// stamped with that version; a negative version opens an existing (for example read-only)
        /// table as it is.
        /// </summary>
        public KeyValueStore(DataStore dataStore, string fileName, string tableName, string keyColumn = "key", string valueColumn = "value", int version = 0)
        {
            this.fileName = fileName;
            this.tableName = tableName;
            this.keyColumn = keyColumn;
            this.valueColumn = valueColumn;
            this.connection = dataStore.GetConnection(fileName, true);

            this.tableExists = this.TableExists();
            if (!this.tableExists && version >= 0)
            {
                using (var cmd = this.connection.CreateCommand())
                {
                    cmd.CommandText = $"CREATE TABLE IF NOT EXISTS {Quote(tableName)} ({Quote(keyColumn)} TEXT PRIMARY KEY NOT NULL, {Quote(valueColumn)});";
                    cmd.ExecuteNonQuery();
                }

                this.tableExists = true;
                this.SetUserVersion(version);
            }
        }

        private static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

        private bool TableExists()
        {
            using (var cmd = this.connection.CreateCommand())
            {
                cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@name;";
                cmd.Parameters.AddWithValue("@name", this.tableName);
                return (long)cmd.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// Keys for which this returns true are only kept in the cache, never written to the table.
        /// </summary>
        protected virtual bool IsVolatileKey(string key)
        {
            return false;
        }

        public int GetUserVersion()
        {
            using (var cmd = this.connection.CreateCommand())
            {
                cmd.CommandText = "pragma user_version;";
                return Convert.ToInt32(cmd.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        public void SetUserVersion(int version)
        {
            using (var cmd = this.connection.CreateCommand())
            {
                // pragma takes no parameters; the value is an int formatted invariantly.
                cmd.CommandText = "pragma user_version=" + version.ToString(CultureInfo.InvariantCulture) + ";";
                cmd.ExecuteNonQuery();
            }
        }

        #region Reading

        /// <summary>
        /// Gets the raw stored value; a value not in the cache is read from the table and cached.
        /// </summary>
        private bool TryGetRawValue(string key, bool bypassCache, out object value)
        {
            lock (this.cachedValues)
            {
                if (!bypassCache && this.cachedValues.TryGetValue(key, out value))
                {
                    return value != null;
                }

                value = null;
                if (this.tableExists)
                {
                    using (var cmd = this.connection.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT {Quote(this.valueColumn)} FROM {Quote(this.tableName)} WHERE {Quote(this.keyColumn)}=@key;";
                        cmd.Parameters.AddWithValue("@key", key);
                        object result = cmd.ExecuteScalar();
                        value = result is DBNull ? null : result;
                    }
                }

                if (!bypassCache)
                {
                    // A missing key is cached as null so it is not looked up again.
                    this.cachedValues[key] = value;
                }

                return value != null;
            }
        }

        private static bool TryConvert<T>(object raw, out T value)
        {
            if (raw is T typed)
            {
                value = typed;
                return true;
            }

            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                object converted;
                if (target == typeof(bool))
                {
                    converted = raw switch
                    {
                        string s => s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase),
                        _ => Convert.ToInt64(raw, CultureInfo.InvariantCulture) != 0,
                    };
                }
                else if (target.IsEnum)
                {
                    converted = raw is string s
                        ? Enum.Parse(target, s, true)
                        : Enum.ToObject(target, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
                }
                else if (target == typeof(Guid))
                {
                    converted = Guid.Parse(Convert.ToString(raw, CultureInfo.InvariantCulture));
                }
                else if (target == typeof(string))
                {
                    converted = raw is byte[] ? null : Convert.ToString(raw, CultureInfo.InvariantCulture);
                }
                else
                {
                    converted = Convert.ChangeType(raw, target, CultureInfo.InvariantCulture);
                }

                if (converted != null)
                {
                    value = (T)converted;
                    return true;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
            }

            value = default;
            return false;
        }

        public bool TryGetValue<T>(string key, bool bypassCache, out T value)
        {
            if (this.TryGetRawValue(key, bypassCache, out object raw))
            {
                return TryConvert(raw, out value);
            }

            value = default;
            return false;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            return this.TryGetValue(key, false, out value);
        }

        /// <summary>
        /// Gets the stored value converted to <typeparamref name="T"/>; a missing value, or one
        /// that does not convert, gives <paramref name="defaultValue"/>.
        /// </summary>
        public T GetValue<T>(string key, T defaultValue)
        {
            return this.TryGetValue(key, out T value) ? value : defaultValue;
        }

        /// <summary>
        /// Gets all values of the table and the cache; cached values win over stored ones.
        /// </summary>
        public Dictionary<string, object> GetAllValues(bool includeVolatile = false)
        {
            var values = new Dictionary<string, object>();
            lock (this.cachedValues)
            {
                if (this.tableExists)
                {
                    using (var cmd = this.connection.CreateCommand())
                    {
                        cmd.CommandText = $"SELECT {Quote(this.keyColumn)}, {Quote(this.valueColumn)} FROM {Quote(this.tableName)};";
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(1))
                                {
                                    values[reader.GetString(0)] = reader.GetValue(1);
                                }
                            }
                        }
                    }
                }

                foreach (var cached in this.cachedValues)
                {
                    if (!includeVolatile && this.IsVolatileKey(cached.Key))
                    {
                        continue;
                    }

                    if (cached.Value != null)
                    {
                        values[cached.Key] = cached.Value;
                    }
                    else if (this.dirtyKeys.Contains(cached.Key))
                    {
                        // Deleted but not yet saved.
                        values.Remove(cached.Key);
                    }
                }
            }

            return values;
        }

        public Dictionary<string, object> GetValuesWithPrefix(string prefix)
        {
            return this.GetAllValues()
                .Where(kv => kv.Key.StartsWith(prefix, StringComparison.Ordinal))
                .ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        #endregion

        #region Writing

        /// <summary>
        /// Sets the value of a key; a null value deletes the key. The change reaches the table on
        /// the next <see cref="ForceSave"/>.
        /// </summary>
        public void SetValue<T>(string key, T value)
        {
            object stored = value switch
            {
                null => null,
                Enum e => Convert.ToInt64(e, CultureInfo.InvariantCulture),
                Guid g => g.ToString(),
                _ => value,
            };

            lock (this.cachedValues)
            {
                this.cachedValues[key] = stored;
                this.dirtyKeys.Add(key);
            }

            this.ValueStored?.Invoke(this, new ValueStoredEventArgs(key, stored));
        }

        public void DeleteValue(string key)
        {
            lock (this.cachedValues)
            {
                this.cachedValues[key] = null;
                this.dirtyKeys.Remove(key);
                if (this.tableExists)
                {
                    using (var cmd = this.connection.CreateCommand())
                    {
                        cmd.CommandText = $"DELETE FROM {Quote(this.tableName)} WHERE {Quote(this.keyColumn)}=@key;";
                        cmd.Parameters.AddWithValue("@key", key);
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            this.ValueStored?.Invoke(this, new ValueStoredEventArgs(key, null));
        }

        /// <summary>
        /// Writes every changed value to the table in one transaction; with
        /// <paramref name="checkpoint"/> the write-ahead log is then folded into the file.
        /// </summary>
        public void ForceSave(bool checkpoint)
        {
            lock (this.cachedValues)
            {
                if (this.dirtyKeys.Count > 0 && this.tableExists)
                {
                    using (var transaction = this.connection.BeginTransaction())
                    {
                        using (var upsert = this.connection.CreateCommand())
                        using (var delete = this.connection.CreateCommand())
                        {
                            upsert.Transaction = transaction;
                            upsert.CommandText = $"INSERT OR REPLACE INTO {Quote(this.tableName)} ({Quote(this.keyColumn)}, {Quote(this.valueColumn)}) VALUES (@key, @value);";
                            var upsertKey = upsert.Parameters.Add("@key", SqliteType.Text);
                            var upsertValue = upsert.Parameters.Add("@value", SqliteType.Text);
                            delete.Transaction = transaction;
                            delete.CommandText = $"DELETE FROM {Quote(this.tableName)} WHERE {Quote(this.keyColumn)}=@key;";
                            var deleteKey = delete.Parameters.Add("@key", SqliteType.Text);

                            foreach (string key in this.dirtyKeys)
                            {
                                if (this.IsVolatileKey(key))
                                {
                                    continue;
                                }

                                object value = this.cachedValues[key];
                                if (value == null)
                                {
                                    deleteKey.Value = key;
                                    delete.ExecuteNonQuery();
                                }
                                else
                                {
                                    upsertKey.Value = key;
                                    // The parameter's type follows the value, so integers, reals,
                                    // text and blobs keep their storage class.
                                    upsertValue.SqliteType = value switch
                                    {
                                        bool or byte or sbyte or short or ushort or int or uint or long or ulong => SqliteType.Integer,
                                        float or double or decimal => SqliteType.Real,
                                        byte[] => SqliteType.Blob,
                                        _ => SqliteType.Text,
                                    };
                                    upsertValue.Value = value;
                                    upsert.ExecuteNonQuery();
                                }
                            }
                        }

                        transaction.Commit();
                    }

                    this.dirtyKeys.Clear();
                }
            }

            if (checkpoint)
            {
                using (var cmd = this.connection.CreateCommand())
                {
                    cmd.CommandText = "pragma wal_checkpoint(TRUNCATE);";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes every entry from the table and the cache.
        /// </summary>
        public void ClearStore()
        {
            lock (this.cachedValues)
            {
                this.cachedValues.Clear();
                this.dirtyKeys.Clear();
                if (this.tableExists)
                {
                    using (var cmd = this.connection.CreateCommand())
                    {
                        cmd.CommandText = $"DELETE FROM {Quote(this.tableName)};";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Saves pending changes and copies the database file into <paramref name="targetDataStore"/>.
        /// </summary>
        public void Backup(DataStore targetDataStore, CancellationToken token)
        {
            this.ForceSave(false);
            if (token.IsCancellationRequested)
            {
                return;
            }

            using (var destination = targetDataStore.GetConnection(this.fileName, true))
            {
                this.connection.BackupDatabase(destination);
            }
        }

        /// <summary>
        /// Closes the store; with <paramref name="save"/> pending changes are written first.
        /// </summary>
        public void Dispose(bool save)
        {
            if (save)
            {
                this.ForceSave(false);
            }

            this.connection.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
