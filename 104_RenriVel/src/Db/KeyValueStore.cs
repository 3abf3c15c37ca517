using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;

namespace RenriVel.Db
{
	/// <summary>
	/// Class for managing a store of key-value pairs in the database.
	/// </summary>
	public class KeyValueStore
	{
		/// <summary>
		/// Cache slot for one key; Dirty marks a value that ForceSave must still write, while
		/// entries loaded from the database or filled from a default start clean.
		/// </summary>
		private class CachedEntry
		{
			public string Value;
			public bool Dirty;

			public CachedEntry(string value, bool dirty)
			{
				Value = value;
				Dirty = dirty;
			}
		}

		private readonly string databaseName;
		private readonly string storeName;
		/// <summary>
		/// Guarded by lock(cachedValues) everywhere except ClearCache; the same dictionary object
		/// serves as the lock.
		/// </summary>
		private readonly Dictionary<string, CachedEntry> cachedValues;

		private IDbConnection connection;
		private IDbCommand getValueCommand;
		private IDbCommand deleteEntryCommand;

		#region Initialization and uninitialization

		/// <summary>
		/// Creates a new instance of the KeyValueStore class.
		/// </summary>
		/// <param name="databaseName">Name of database that is responsible for the key-value store.</param>
		/// <param name="storeName">Name of table that contains the key-value store.</param>
		public KeyValueStore(string databaseName, string storeName)
		{
			this.databaseName = databaseName;
			this.storeName = storeName;
			this.cachedValues = new Dictionary<string, CachedEntry>(10);
		}

		/// <summary>
		/// Opens database connection for use.
		/// </summary>
		public virtual void InitializeDb()
		{
			// Commands are prepared here once and reused; every database method fails or throws
			// until this has run.
			connection = Database.Instance.GetOpenedConnection(databaseName, true);

			getValueCommand = connection.CreateCommand();
			// The table name is formatted into the SQL text because identifiers cannot be bound as
			// parameters; only the key is passed as @key.
			getValueCommand.CommandText = String.Format("SELECT \"value\" from \"{0}\" where \"key\"=@key", storeName);
			getValueCommand.Prepare();
			// The parameter is added after Prepare, and callers set it positionally as
			// Parameters[0], so it must stay the only parameter.
			Database.AddParameter(getValueCommand, "@key");

			deleteEntryCommand = connection.CreateCommand();
			deleteEntryCommand.CommandText = String.Format("DELETE FROM \"{0}\" WHERE \"key\"=@key", storeName);
			deleteEntryCommand.Prepare();
			Database.AddParameter(deleteEntryCommand, "@key");
		}

		/// <summary>
		/// Releases resources allocated to database connection.
		/// </summary>
		public void UninitializeDb()
		{
			getValueCommand.Dispose();
			deleteEntryCommand.Dispose();
			// The connection field is not reset to null here, so DbInitialized still reports true
			// after this call.
			connection.Dispose();
		}

		/// <summary>
		/// Gets a value indicating whether the database connection is initialized.
		/// </summary>
		/// <value><c>true</c> if the database connection is initialized (its <see cref="InitializeDb"/>
		/// method has been called and <see cref="UninitializeDb"/> hasn't been called since);
		/// otherwise, <c>false</c>.</value>
		public bool DbInitialized
		{
			get { return connection != null; }
		}

		#endregion

		#region Volatile keys and cached values

		/// <summary>
		/// Determines whether the specified key is volatile.
		/// </summary>
		/// <param name="keyName">Name of key.</param>
		/// <returns><c>true</c> if key is volatile; otherwise <c>false</c>.</returns>
		/// <remarks>
		/// <para>Volatile keys are only stored in the in-memory key-value collection and not in database.
		/// That implies that they will not be present after the program is restarted.</para>
		/// </remarks>
		protected virtual bool IsVolatileKey(string keyName)
		{
			// Default is no volatile keys; subclasses override this to keep some keys in the cache
			// only.
			return false;
		}

		/// <summary>
		/// Gets the current cache size.
		/// </summary>
		public int CacheSize
		{
			get
			{
				lock (cachedValues)
				{
					return cachedValues.Count;
				}
			}
		}

		/// <summary>
		/// Forces the saving of new or changed entries to the database.
		/// </summary>
		public void ForceSave()
		{
			if (this.connection == null)
			{
				throw new InvalidOperationException("Database connection not initialized");
			}

			// All dirty entries are written in a single transaction, so either all of them land or
			// none do.
			using (IDbTransaction trans = connection.BeginTransaction())
			{
				lock (cachedValues)
				{
					foreach (KeyValuePair<string, CachedEntry> cache in cachedValues)
					{
						// Dirty is not reset after the write, so each later ForceSave writes these
						// entries again.
						if (cache.Value.Dirty && !IsVolatileKey(cache.Key))
						{
							Database.Instance.InsertOrReplace(connection, storeName, new DatabaseParameter("key", cache.Key), new DatabaseParameter("value", cache.Value.Value));
						}
					}

					trans.Commit();
				}
			}
		}

		/// <summary>
		/// Clears the cached values (does not affect database).
		/// </summary>
		/// <remarks>
		/// <para>Entries that have not been saved to database will be lost.</para>
		/// </remarks>
		public void ClearCache()
		{
			// Runs without taking the cache lock.
			this.cachedValues.Clear();
		}

		/// <summary>
		/// Clears all stored entries from database and the cache. Removed entries will be lost.
		/// </summary>
		public void ClearStore()
		{
			if (this.connection == null)
			{
				throw new InvalidOperationException("Database connection not initialized");
			}

			// Clear all values from database
			using (IDbCommand cmd = connection.CreateCommand())
			{
				// This clears the table but leaves the cache untouched, so cached and dirty values
				// survive and a later ForceSave writes dirty ones back.
				cmd.CommandText = String.Format("DELETE FROM \"{0}\";", storeName);
				cmd.ExecuteNonQuery();
			}

			// Trim database to reclaim freelist pages (http://www.sqlite.org/pragma.html#pragma_freelist_count)
			// Frees all unused pages
			{
				long freelistCount;
				using (IDbCommand cmd = connection.CreateCommand())
				{
					cmd.CommandText = String.Format("pragma freelist_count;");
					freelistCount = (long) cmd.ExecuteScalar();
				}
				using (IDbCommand cmd = connection.CreateCommand())
				{
					// Passing one more page than the free count asks for every free page; with a
					// count of 0 the argument is 1.
					cmd.CommandText = String.Format("pragma incremental_vacuum({0});", freelistCount + 1);
					using (IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
					{
						while (reader.Read())
						{
							// Go trough result set to ensure that the query is not lazily evaluated
							;
						}
					}
				}
			}
		}

		#endregion

		#region Setting and getting values

		/// <summary>
		/// Sets the specified value to the given key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">Value.</param>
		/// <remarks>
		/// <para>If the key is not already in the cache, a new entry will be created in the cache.</para>
		/// <para>On calling <see cref="ForceSave"/>, all values that have changed are written
		/// to database. Note that <see cref="IsVolatileKey">volatile keys</see> are never written to
		/// database.</para>
		/// </remarks>
		public void SetValue(string key, string newValue)
		{
			lock (cachedValues)
			{
				if (!cachedValues.ContainsKey(key))
				{
					cachedValues.Add(key, new CachedEntry(newValue, true));
				}
				else
				{
					var cache = cachedValues[key];
					// An equal value leaves Dirty as it was, so rewriting an unchanged value does
					// not cause a save.
					if (cache.Value != newValue)
					{
						cache.Value = newValue;
						cache.Dirty = true;
					}
				}
			}
		}

		/// <summary>
		/// Sets the boolean value for the specified key. The boolean value is represented
		/// as <c>"1"</c> (<c>true</c>) or <c>"0"</c> (<c>false</c>).
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">Value.</param>
		/// <remarks>
		/// <para>If key is not set, it is created and set to the specified value.</para>
		/// </remarks>
		public void SetBoolValue(string key, bool newValue)
		{
			SetValue(key, newValue ? "1" : "0");
		}

		/// <summary>
		/// Sets the integer value for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">Value.</param>
		public void SetIntValue(string key, int newValue)
		{
			SetValue(key, newValue.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Sets the integer value for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">Value.</param>
		public void SetLongValue(string key, long newValue)
		{
			SetValue(key, newValue.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Gets the value stored for the specified key. If a value does not exist for the key,
		/// either the default value is returned or an exception is thrown.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Value to return if a value for the key does not exist, or <c>null</c>
		/// to indicate that the call is expected to succeed (in which case an exception is thrown if the value
		/// is not present in the store).</param>
		/// <remarks>
		/// <para>If the specified key-value pair is not already in the cache, it will be added to the cache.</para>
		/// </remarks>
		/// <returns>Stored string value; or <paramref name="defaultValue"/> (converted to string)
		/// if a value has not been stored for the given key.</returns>
		public string GetValue(string key, string defaultValue)
		{
			lock (cachedValues)
			{
				string value;
				if (TryGetValue(key, out value))
				{
					return value;
				}

				if (defaultValue == null)
				{
					throw new KeyNotFoundException("Key " + key + " not found");
				}

				// A default is cached as a clean entry: later reads return it without a query, but
				// ForceSave never stores it.
				cachedValues.Add(key, new CachedEntry(defaultValue, false));
				return defaultValue;
			}
		}

		/// <summary>
		/// Gets the value stored for the specified key. If a value does not exist for the key,
		/// either the default value is returned or an exception is thrown.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Boolean value to return if a value for the key does not exist.</param>
		/// <returns>Stored or default value.</returns>
		public bool GetBoolValue(string key, bool defaultValue)
		{
			string strValue = GetValue(key, defaultValue ? "1" : "0");
			// Both "1" and "true" read as true; any other stored text reads as false.
			return ((strValue == "1") || (strValue == "true") ? true : false);
		}

		/// <summary>
		/// Gets the value stored for the specified key. If a value does not exist for the key,
		/// either the default value is returned or an exception is thrown.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Integer value to return if a value for the key does not exist.</param>
		/// <returns>Stored or default value.</returns>
		public int GetIntValue(string key, int defaultValue)
		{
			// A stored value that is not an invariant-culture integer makes Convert throw instead
			// of falling back to the default.
			return Convert.ToInt32(GetValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets the value stored for the specified key. If a value does not exist for the key,
		/// either the default value is returned or an exception is thrown.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Integer value to return if a value for the key does not exist.</param>
		/// <returns>Stored or default value.</returns>
		public long GetLongValue(string key, long defaultValue)
		{
			return Convert.ToInt64(GetValue(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets the value stored for the specified key asynchronously. It is NOT guaranteed that
		/// the value exists in cache after this method returns.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">If <c>true</c> is returned, contains the value stored for the specified
		/// key; otherwise <c>null</c>.</param>
		/// <returns><c>true</c> if value is in cache; otherwise <c>false</c>.</returns>
		/// <remarks>
		/// <para>If the specified key-value pair is not already in the cache, it will NOT be added to the cache.</para>
		/// </remarks>
		public bool TryGetCachedValue(string key, out string value)
		{
			lock (cachedValues)
			{
				CachedEntry cache;
				if (cachedValues.TryGetValue(key, out cache))
				{
					value = cache.Value;
					return true;
				}

				value = null;
				return false;
			}
		}

		/// <summary>
		/// Gets the value stored for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="bypassCache"><c>true</c> to bypass the cached values and load the value directly from the
		/// database; <c>false</c> otherwise.</param>
		/// <param name="value">If <c>true</c> is returned, contains the value stored for the specified
		/// key; otherwise <c>null</c>.</param>
		/// <returns><c>true</c> if value is stored; otherwise <c>false</c>.</returns>
		/// <remarks>
		/// <para>If the specified key-value pair is not already in the cache, it will be added to the cache.</para>
		/// </remarks>
		public bool TryGetValue(string key, bool bypassCache, out string value)
		{
			lock (cachedValues)
			{
				if (!bypassCache)
				{
					CachedEntry cache;
					if (cachedValues.TryGetValue(key, out cache))
					{
						// A cache hit returns without touching the database, so this path works
						// before InitializeDb.
						value = cache.Value;
						return true;
					}
				}

				// Not in cache
				if (this.connection == null)
				{
					throw new InvalidOperationException("Database connection not initialized");
				}

				((IDataParameter) getValueCommand.Parameters[0]).Value = key;
				// A missing row and a NULL value both give null here and count as not stored.
				value = getValueCommand.ExecuteScalar() as string;
				if (value == null)
				{
					// Value not stored
					return false;
				}

				// Add to cache
				if (!bypassCache)
				{
					var cache = new CachedEntry(value, false);
					cachedValues.Add(key, cache);
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the value stored for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">If <c>true</c> is returned, contains the value stored for the specified
		/// key; otherwise <c>null</c>.</param>
		/// <returns><c>true</c> if value is stored; otherwise <c>false</c>.</returns>
		/// <remarks>
		/// <para>If the specified key-value pair is not already in the cache, it will be added to the cache.</para>
		/// </remarks>
		public bool TryGetValue(string key, out string value)
		{
			return TryGetValue(key, false, out value);
		}

		/// <summary>
		/// Gets the Boolean value stored for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">If <c>true</c> is returned, contains the value stored for the specified
		/// key; otherwise <c>false</c>.</param>
		/// <returns><c>true</c> if value is stored; otherwise <c>false</c>.</returns>
		public bool TryGetBoolValue(string key, out bool value)
		{
			string strValue;
			if (TryGetValue(key, out strValue))
			{
				value = (strValue == "1") || (strValue == "true") ? true : false;
				return true;
			}

			value = false;
			return false;
		}

		/// <summary>
		/// Gets the integer value stored for the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">If <c>true</c> is returned, contains the value stored for the specified
		/// key; otherwise 0.</param>
		/// <returns><c>true</c> if value is stored; otherwise <c>false</c>.</returns>
		public bool TryGetIntValue(string key, out int value)
		{
			string strValue;
			// An empty string counts as not stored, and so does text that does not parse as an
			// integer.
			if (TryGetValue(key, out strValue) && !String.IsNullOrEmpty(strValue))
			{
				if (Int32.TryParse(strValue, out value))
				{
					// Successfully converted to integer
					return true;
				}
			}

			value = 0;
			return false;
		}

		#endregion

		/// <summary>
		/// Deletes the specified key from the cache and from database (if present).
		/// </summary>
		/// <param name="key">Key.</param>
		/// <remarks>
		/// <para>You cannot call <see cref="ForceSave"/> after this method call to re-save the value to
		/// the database.</para>
		/// </remarks>
		public void DeleteValue(string key)
		{
			lock (cachedValues)
			{
				CachedEntry cachedValue;
				if (cachedValues.TryGetValue(key, out cachedValue))
				{
					// Removing the entry also discards unsaved changes, so a later ForceSave
					// cannot bring the value back.
					cachedValues.Remove(key);
				}

				((IDataParameter) deleteEntryCommand.Parameters[0]).Value = key;
				deleteEntryCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Gets all values stored in database and in cache. Modifying the returned dictionary will
		/// not modify database.
		/// </summary>
		/// <param name="includeVolatile">if set to <c>true</c> values with <see cref="IsVolatileKey">volatile keys</see>
		/// are also included in the result; otherwise they are not included.</param>
		/// <returns>Key-value collection with all entries contained in this store.</returns>
		/// <remarks>
		/// <para>Values in cache are preferred over values in database if the same key is found in both collections.</para>
		/// </remarks>
		public Dictionary<string, string> GetAllValues(bool includeVolatile = false)
		{
			if (this.connection == null)
			{
				throw new InvalidOperationException("Database connection not initialized");
			}

			var valuesCollection = new Dictionary<string, string>();
			IDbCommand cmd = connection.CreateCommand();

			cmd.CommandText = String.Format("SELECT \"key\", \"value\" FROM \"{0}\"", storeName);
			cmd.Prepare();

			IDataReader reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				// Rows whose value is NULL are skipped.
				if (reader[1] is DBNull)
				{
					continue;
				}

				string key = reader.GetString(0);
				string value = reader.GetString(1);

				valuesCollection.Add(key, value);
			}
			
			lock (cachedValues)
			{
				foreach (string key in cachedValues.Keys)
				{
					if (includeVolatile || !IsVolatileKey(key))
					{
						// Cache entries overwrite database rows with the same key, so unsaved
						// values are returned.
						valuesCollection[key] = cachedValues[key].Value;
					}
				}
			}

			return valuesCollection;
		}

		/// <summary>
		/// Gets all values stored in database for which the key begins with the specified prefix.
		/// Modifying the returned dictionary will not modify database.
		/// </summary>
		/// <param name="prefix">Key prefix.</param>
		/// <returns>Key-value collection with all entries whose key starts with the given string.</returns>
		public Dictionary<string, string> GetValuesWithPrefix(string prefix)
		{
			var valuesCollection = new Dictionary<string, string>();

			// Unlike GetAllValues, this reads only the database, and the cache is not consulted.
			IDbCommand cmd = connection.CreateCommand();
			cmd.CommandText = String.Format("SELECT \"key\", \"value\" FROM \"{0}\" WHERE \"key\" LIKE @pattern", storeName);
			cmd.Prepare();
			Database.AddParameter(cmd, "@pattern");
			((IDataParameter) cmd.Parameters[0]).Value = prefix + "%";

			IDataReader reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				string key = (string) reader[0];
				string value = (string) reader[1];

				valuesCollection.Add(key, value);
			}

			return valuesCollection;
		}

		/// <summary>
		/// Gets all values stored in database for which the key ends with the specified postfix.
		/// Modifying the returned dictionary will not modify database.
		/// </summary>
		/// <param name="postfix">Key postfix.</param>
		/// <returns>Key-value collection with all entries whose key ends with the given string.</returns>
		public Dictionary<string, string> GetValuesWithPostfix(string postfix)
		{
			var valuesCollection = new Dictionary<string, string>();

			IDbCommand cmd = connection.CreateCommand();
			cmd.CommandText = String.Format("SELECT \"key\", \"value\" FROM \"{0}\" WHERE \"key\" LIKE @pattern", storeName);
			cmd.Prepare();
			Database.AddParameter(cmd, "@pattern");
			((IDataParameter) cmd.Parameters[0]).Value = "%" + postfix;

			IDataReader reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				string key = (string) reader[0];
				string value = (string) reader[1];

				valuesCollection.Add(key, value);
			}

			return valuesCollection;
		}
	}
}
