/*
 * Runs one-off data migrations against an open SQLite connection, each public method rewriting one
 * part of the stored data in place. Most account steps share one pattern: read every row of the
 * accounts table, rebuild the object with AccountCollection.DeserializeAccount, set its id from
 * the row, change it, serialize it again with BinaryFormatter and write it back. Steps that follow
 * links from a mail account to its child accounts first load all rows into a dictionary keyed by
 * the row id as an invariant-culture string, then hand that map to a private overload of the same
 * name. Other steps migrate search queries, certificate flags, contact, mail-address, task and
 * event rows, and filter rules, mostly by pairing a prepared SELECT with a prepared UPDATE or
 * INSERT whose parameters are set for each row. No method keeps state between calls, and none
 * opens a transaction itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace RenriVel.Db
{
	/// <summary>
	/// Holds the upgrade steps as public static methods that each take an already open connection;
	/// the caller decides which steps run and in what order, and each step reads and writes only
	/// through that connection.
	/// </summary>
	public class DatabaseUpgrade
	{
		#region Update Binding UID
		/// <summary>
		/// Gives every child account listed in a live mail account's AccountIds the mail account's
		/// ConfigurationUID as its BindingConfigurationUID, and saves each changed child. Children
		/// whose BindingConfigurationUID is already set are skipped, so a second run writes nothing
		/// new. Every id in AccountIds must be a key of the dictionary, or the indexer throws
		/// KeyNotFoundException, and every child must implement IBindableAccountConfiguration, or
		/// the cast throws.
		/// </summary>
		private static void UpdateBindingConfigurationUID(IDbConnection connection, IDictionary<string, Accounts.AccountConfiguration> accountConfigurations)
		{
			// One formatter serves every child, since nothing on it is set per call.
			BinaryFormatter formatter = new BinaryFormatter();
			foreach (Accounts.AccountConfiguration accountConfiguration in accountConfigurations.Values)
			{
				Accounts.IMailAccountConfiguration mailAccountConfiguration = accountConfiguration as Accounts.IMailAccountConfiguration;
				// Non-mail accounts have no child list, and deleted mail accounts are left alone,
				// so their children keep whatever binding they had.
				if (mailAccountConfiguration == null || accountConfiguration.Deleted)
					continue;

				foreach (string accountID in mailAccountConfiguration.AccountIds)
				{
					// If two mail accounts list the same child, the one visited first wins,
					// because the second sees a UID that is no longer null.
					Accounts.AccountConfiguration bindingAccountConfiguration = accountConfigurations[accountID];
					if (((Accounts.IBindableAccountConfiguration)bindingAccountConfiguration).BindingConfigurationUID == null)
					{
						((Accounts.IBindableAccountConfiguration)bindingAccountConfiguration).BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID;

						Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();
						// The child is serialized after the UID is set, so the stored blob carries
						// the new binding.
						formatter.Serialize(ms, bindingAccountConfiguration);

						using (IDbCommand cmd = connection.CreateCommand())
						{
							// The row is addressed by the child's ConfigurationUID, not by the
							// dictionary key.
							cmd.CommandText = "UPDATE accounts SET \"data\"=@data WHERE \"id\"=@id";
							((SQLiteCommand)cmd).Parameters.AddWithValue("@id", bindingAccountConfiguration.ConfigurationUID);
							((SQLiteCommand)cmd).Parameters.AddWithValue("@data", ms.ToArray());
							cmd.ExecuteNonQuery();
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads every account row, drops rows for which DeserializeAccount returns null, and hands
		/// the rest to the private overload. Keys are the row id formatted with the invariant
		/// culture, e.g. row id 12 gives "12"; the AccountIds entries are used as keys into this
		/// map, so they must have the same form.
		/// </summary>
		public static void UpdateBindingConfigurationUID(IDbConnection connection)
		{
			Dictionary<string, Accounts.AccountConfiguration> accountConfigurations = new Dictionary<string, Accounts.AccountConfiguration>();

			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT \"id\", \"data\" FROM accounts";
				cmd.Prepare();

				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string id = reader.GetInt64(0).ToString(CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];

						Accounts.AccountConfiguration accountConfiguration = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						if (accountConfiguration != null)
						{
							accountConfiguration.id = id;
							accountConfigurations.Add(id, accountConfiguration);
						}
					}
				}
			}

			UpdateBindingConfigurationUID(connection, accountConfigurations);
		}
		#endregion

		/// <summary>
		/// Adds a "styles" TEXT column, defaulting to an empty string, to both Signatures and
		/// Templates when the Signatures table's CREATE statement does not yet name it. Only
		/// Signatures is inspected, so the two tables are taken to be in the same state. Once the
		/// column exists the method does nothing, which lets it run more than once without error.
		/// </summary>
		public static void EnsureStylesColumnsAreCreated(IDbConnection connection)
		{
			string sql;
			IDbCommand cmd = connection.CreateCommand();
			// sqlite_master keeps the CREATE statement text of each table, so searching that text
			// for the quoted column name shows whether the column was already added.
			cmd.CommandText = "SELECT sql from \"sqlite_master\" WHERE name = \"Signatures\";";
			cmd.Prepare();
			sql = null;

			using (IDataReader reader = cmd.ExecuteReader())
			{
				// Only the first row is read; one table name has one entry.
				while (reader.Read())
				{
					sql = Convert.ToString(reader[0], CultureInfo.InvariantCulture);
					break;
				}
			}
			// The reader is closed before the ALTER statements run.
			cmd.Dispose();

			if (!sql.Contains("\"styles\""))
				using (IDbCommand cmd2 = connection.CreateCommand())
				{
					// Both ALTER statements share one command text, split by a line break, and run
					// in a single ExecuteNonQuery.
					cmd2.CommandText = "ALTER TABLE \"Signatures\" ADD COLUMN \"styles\" TEXT DEFAULT '';\r\nALTER TABLE \"Templates\" ADD COLUMN \"styles\" TEXT DEFAULT '';";
					cmd2.Prepare();
					cmd2.ExecuteNonQuery();
				}
		}

		/// <summary>
		/// Assigns a default security profile to every live Db.MailAccountConfiguration whose
		/// SecurityProfileID is 0. The default is the first SecurityProfileItems row with bit 1 set
		/// in flags; when no such row is found defaultId stays 0 and no account is touched.
		/// </summary>
		public static void SetSpecificSecurityProfileForAccountsWithDefault(IDbConnection connection)
		{
			IDbCommand cmd = connection.CreateCommand();
			// flags & 1 tests the lowest bit; e.g. flags 5 passes and flags 4 does not. The table
			// is reached through the schema-qualified name security_index.
			cmd.CommandText = @"SELECT ""id"" FROM security_index.""SecurityProfileItems"" WHERE (flags & 1) != 0;";
			cmd.Prepare();
			ulong defaultId = 0;
			using (IDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					// Only the first matching profile is used; if several have bit 1 set, the read
					// order decides which one.
					defaultId = Convert.ToUInt64(reader[0], CultureInfo.InvariantCulture);
					break;
				}
			}
			cmd.Dispose();

			if (defaultId != 0)
			{
				// Both commands are prepared once before the loop; for each changed account the
				// update's parameters are added, it runs, and ClearParameters is called before the
				// next account adds them again.
				IDbCommand selectCommand = connection.CreateCommand();
				selectCommand.CommandText = @"SELECT ""id"", ""data"" FROM accounts";
				selectCommand.Prepare();

				IDbCommand updateCommand = connection.CreateCommand();
				updateCommand.CommandText = @"UPDATE accounts set ""data""=@data where ""id""=@id";
				updateCommand.Prepare();

				using (IDataReader reader = selectCommand.ExecuteReader())
				{
					while (reader.Read())
					{
						int id = Convert.ToInt32(reader[0], CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];
						Accounts.AccountConfiguration config = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						if (config != null)
						{
							config.id = id.ToString(CultureInfo.InvariantCulture);
							Accounts.Db.MailAccountConfiguration mailAccountConfiguration = config as Accounts.Db.MailAccountConfiguration;

							// Only the concrete Db.MailAccountConfiguration type matches here, not
							// the IMailAccountConfiguration interface used elsewhere in this
							// class; deleted accounts and accounts with a non-zero profile keep
							// their value.
							if (mailAccountConfiguration != null && !config.Deleted && mailAccountConfiguration.SecurityProfileID == 0)
							{
								mailAccountConfiguration.SecurityProfileID = defaultId;
								Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();
								BinaryFormatter binaryFormatter = new BinaryFormatter();

								binaryFormatter.Serialize(ms, config);
								Database.AddParameter(updateCommand, "@id", config.id);
								Database.AddParameter(updateCommand, "@data", ms.ToArray());
								updateCommand.ExecuteNonQuery();
								Database.ClearParameters(updateCommand);
							}
						}
					}
				}

				selectCommand.Dispose();
				updateCommand.Dispose();
			}
		}

		/// <summary>
		/// Adds the UseSignCertificates and IsCA bits to a stored certificate's flags when the
		/// certificate's own default flags contain them. Every other default bit is masked off and
		/// the stored bits are OR-ed back in, so the step only ever sets bits and never clears any.
		/// </summary>
		public static void UpdateCertificateFlags(IDbConnection connection)
		{
			using (IDbCommand updateCommand = connection.CreateCommand())
			{
				updateCommand.CommandText = @"UPDATE certificate_index.CertificateItems SET ""flags"" = @flags WHERE ""id"" = @id";
				updateCommand.Prepare();

				using (IDbCommand selectCommand = connection.CreateCommand())
				{
					selectCommand.CommandText = "SELECT\t\"id\", \"serialNumber\",\"subject\",\"issuer\",\"thumbprint\",\"friendlyName\",\"notBefore\",\"notAfter\",\"flags\",\"certificate\"FROM certificate_index.CertificateItems";
					selectCommand.Prepare();

					using (IDataReader reader = selectCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							// Integers come back from the reader as long; the id is reinterpreted
							// as ulong and flags are narrowed to int before the enum cast, the
							// reverse of how @flags is written below.
							var id = (ulong)(long)reader["id"];
							var flags = (Storage.Certificate.CertificateObjectFlags)(int)(long)reader["flags"];
							var certificateBuffer = reader["certificate"] as byte[];

							// An empty certificate blob gives nothing to derive defaults from, so
							// such a row keeps its stored flags.
							if (certificateBuffer.Length > 0)
							{
								System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = Storage.Application.Certificate.CertificateSerializerBinary.Instance.Deserialize(null, certificateBuffer);
								Storage.Certificate.CertificateObjectFlags defaultFlags = Storage.Application.Certificate.CertificateItem.GetDefaultFlags(certificate);

								// Worked case: stored flags hold only UseSignCertificates, while
								// the defaults hold IsCA plus other bits. After the mask the
								// defaults are IsCA; after the OR they are
								// UseSignCertificates|IsCA, which differs from the stored value,
								// so the row is rewritten. If the stored flags already hold every
								// masked bit, the OR gives back the stored value and nothing is
								// written.
								defaultFlags &= Storage.Certificate.CertificateObjectFlags.UseSignCertificates | Storage.Certificate.CertificateObjectFlags.IsCA;
								defaultFlags |= flags;

								if (flags != defaultFlags)
								{
									Database.AddParameter(updateCommand, "@id", id);
									Database.AddParameter(updateCommand, "@flags", (long)(int)defaultFlags);
									updateCommand.ExecuteNonQuery();
									Database.ClearParameters(updateCommand);
								}
							}
						}
					}
				}
			}
		}

		#region Load Gdata Account Id
		/// <summary>
		/// Inserts the ConfigurationUID of each account that deserializes to a
		/// GdataAccountConfiguration into GdataAccounts, one INSERT per account. Unlike most steps
		/// here there is no Deleted check, so deleted Gdata accounts are inserted as well; whatever
		/// constraints GdataAccounts has decide what a repeated id does.
		/// </summary>
		public static void LoadGdataAccountIds(IDbConnection connection)
		{
			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT \"id\", \"data\" FROM accounts";
				cmd.Prepare();

				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						int id = Convert.ToInt32(reader[0], CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];
						Accounts.AccountConfiguration accountConfiguration = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						if (accountConfiguration != null)
						{
							accountConfiguration.id = id.ToString(CultureInfo.InvariantCulture);

							// The is test also matches subclasses of GdataAccountConfiguration.
							if (accountConfiguration is Protocols.Gdata.GdataAccountConfiguration)
							{
								using (IDbCommand cmd2 = connection.CreateCommand())
								{
									cmd2.CommandText = "INSERT INTO \"GdataAccounts\" (\"id\") VALUES (@id);";
									((SQLiteCommand)cmd2).Parameters.AddWithValue("@id", accountConfiguration.ConfigurationUID);
									// ExecuteScalar runs the INSERT; its result is ignored.
									cmd2.ExecuteScalar();
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region Delete Google CalDAV
		/// <summary>
		/// Detaches Google CalDAV children from live mail accounts that list exactly five child
		/// ids: each such child is recorded in DeletedAccounts, marked Deleted and removed from its
		/// parent's AccountIds, and both objects are saved. Five children is what
		/// UpdateGoogleAccounts leaves when it appends a Gdata child to a four-child account. Pairs
		/// are gathered first and written afterwards, so no row changes while the dictionary is
		/// being scanned.
		/// </summary>
		private static void DeleteGoogleCalDAV(IDbConnection connection, IDictionary<string, Accounts.AccountConfiguration> accountConfigurations)
		{
			List<KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>> pairs = new List<KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>>();
			foreach (Accounts.AccountConfiguration accountConfiguration in accountConfigurations.Values)
			{
				Accounts.IMailAccountConfiguration mailAccountConfiguration = accountConfiguration as Accounts.IMailAccountConfiguration;
				// Only parents with exactly five child ids qualify; deleted parents and non-mail
				// accounts are skipped.
				if (mailAccountConfiguration == null || mailAccountConfiguration.AccountIds.Length != 5 || accountConfiguration.Deleted)
					continue;

				foreach (string accountID in mailAccountConfiguration.AccountIds)
				{
					// Each child id must be a key of the dictionary, or the indexer throws
					// KeyNotFoundException.
					Accounts.AccountConfiguration subAccountConfiguration = accountConfigurations[accountID];
					CalDav.ICalDavAccountConfiguration calDavAccountConfiguration = subAccountConfiguration as CalDav.ICalDavAccountConfiguration;
					// Matching is by prefix of Host, so any calendar path under the Google CalDAV
					// prefix qualifies.
					if (calDavAccountConfiguration != null && calDavAccountConfiguration.Host.StartsWith("https://www.google.com/calendar/dav/"))
					{
						pairs.Add(new KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>(mailAccountConfiguration, calDavAccountConfiguration));
					}
				}
			}

			// If one parent has two such children, both pairs share the same parent object, so the
			// second pass filters the list the first pass already shortened and saves the parent
			// again.
			foreach (KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration> keyValuePair in pairs)
			{
				Accounts.IMailAccountConfiguration mailAccountConfiguration = keyValuePair.Key;
				CalDav.ICalDavAccountConfiguration calDavAccountConfiguration = keyValuePair.Value;
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();

				byte[] buff;
				using (IDbCommand cmd = connection.CreateCommand())
				{
					buff = ms.ToArray();
					cmd.CommandText = "INSERT INTO \"DeletedAccounts\" (\"id\") VALUES (@id);";
					((SQLiteCommand)cmd).Parameters.AddWithValue("@id", calDavAccountConfiguration.ConfigurationUID);
					cmd.ExecuteScalar();

					((Accounts.AccountConfiguration)calDavAccountConfiguration).Deleted = true;
					// Ids are compared with the child's ConfigurationUID; every matching entry is
					// removed and the remaining ids keep their order.
					mailAccountConfiguration.AccountIds = mailAccountConfiguration.AccountIds.Where(a => a != calDavAccountConfiguration.ConfigurationUID).ToArray();

					ms = new Streams.ScatteredMemoryStream();
					// The parent is serialized after its AccountIds has been shortened, and the
					// child after Deleted is set, so both blobs carry the change.
					binaryFormatter.Serialize(ms, mailAccountConfiguration);
					using (IDbCommand cmd2 = connection.CreateCommand())
					{
						buff = ms.ToArray();
						cmd2.CommandText = "UPDATE accounts SET \"data\"=@data WHERE \"id\"=@id";
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@id", ((Accounts.AccountConfiguration)mailAccountConfiguration).ConfigurationUID);
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@data", buff);
						cmd2.ExecuteNonQuery();
					}

					ms = new Streams.ScatteredMemoryStream();
					binaryFormatter.Serialize(ms, calDavAccountConfiguration);
					using (IDbCommand cmd2 = connection.CreateCommand())
					{
						buff = ms.ToArray();
						cmd2.CommandText = "UPDATE accounts SET \"data\"=@data WHERE \"id\"=@id";
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@id", ((Accounts.AccountConfiguration)calDavAccountConfiguration).ConfigurationUID);
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@data", buff);
						cmd2.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Loads every account row into a dictionary keyed by the invariant-culture id string,
		/// skipping rows for which DeserializeAccount returns null, then runs the private overload
		/// on it.
		/// </summary>
		public static void DeleteGoogleCalDAV(IDbConnection connection)
		{
			Dictionary<string, Accounts.AccountConfiguration> accountConfigurations = new Dictionary<string, Accounts.AccountConfiguration>();

			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT \"id\", \"data\" FROM accounts";
				cmd.Prepare();

				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string id = reader.GetInt64(0).ToString(CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];
						Accounts.AccountConfiguration accountConfiguration = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						if (accountConfiguration != null)
						{
							accountConfiguration.id = id;
							accountConfigurations.Add(id, accountConfiguration);
						}
					}
				}
			}

			DeleteGoogleCalDAV(connection, accountConfigurations);
		}
		#endregion

		#region ProcessSearchQueries
		/// <summary>
		/// Picks which rewrite a stored query needs from the assembly version found while
		/// deserializing it. Only versions below 3.5 are rewritten: 2.9 and 3.4 qualify, 3.5 and
		/// 4.0 do not. A query with no Condition, or whose condition needs no change, comes back as
		/// the same object with false.
		/// </summary>
		static bool UpdateQuery(Storage.Query.QueryDefinition query, Version version, out Storage.Query.QueryDefinition newQuery)
		{
			if (version.Major < 3 || (version.Major == 3 && version.Minor < 5))
			{
				Storage.Query.QueryCondition newCondition;
				if (query.Condition != null && UpdateQueryConditionPre_3_5(query.Condition, out newCondition))
				{
					// Limit and Order are carried over unchanged; only the condition tree is
					// replaced.
					newQuery = new Storage.Query.QueryDefinition(newCondition, query.Limit, query.Order);
					return true;
				}
			}

			newQuery = query;
			return false;
		}

		/// <summary>
		/// Walks a condition tree and rewrites field matches written before 3.5, returning true
		/// when anything in the tree changed. Boolean and Not nodes are rebuilt only when a
		/// descendant changed, so an unchanged subtree comes back as the same object. Nodes of any
		/// other type are returned as they are.
		/// </summary>
		public static bool UpdateQueryConditionPre_3_5(Storage.Query.QueryCondition condition, out Storage.Query.QueryCondition newCondition)
		{
			Storage.Query.BooleanQuery boolQuery = condition as Storage.Query.BooleanQuery;
			if (boolQuery != null)
			{
				List<Storage.Query.QueryCondition> newQueries = new List<Storage.Query.QueryCondition>(boolQuery.Queries.Count);

				bool updated = false;
				Storage.Query.QueryCondition subCondition;
				// When a child needs no change, the recursive call hands back the child itself, so
				// newQueries holds original and rewritten children in their original order.
				foreach (Storage.Query.QueryCondition cond in boolQuery.Queries)
				{
					if (UpdateQueryConditionPre_3_5(cond, out subCondition))
						updated = true;

					newQueries.Add(subCondition);
				}

				if (updated)
				{
					// MatchBoth is carried over so the group keeps its and/or sense.
					newCondition = new Storage.Query.BooleanQuery(boolQuery.MatchBoth, newQueries);
					return true;
				}
				else
				{
					newCondition = condition;
					return false;
				}
			}

			Storage.Query.NotQuery notQuery = condition as Storage.Query.NotQuery;
			if (notQuery != null)
			{
				Storage.Query.QueryCondition subCondition;
				if (UpdateQueryConditionPre_3_5(notQuery.BaseQuery, out subCondition))
				{
					newCondition = new Storage.Query.NotQuery(subCondition);
					return true;
				}
				else
				{
					newCondition = condition;
					return false;
				}
			}

			Storage.Query.FieldQuery fieldQuery = condition as Storage.Query.FieldQuery;
			if (fieldQuery != null)
			{
				// Match values above HasFlags are shifted down by one. Worked case: if HasFlags
				// has numeric value n, a stored n+3 becomes n+2 through the uint subtraction.
				if (fieldQuery.Match > Storage.Query.FieldQuery.QueryMatchType.HasFlags)
				{
					newCondition = fieldQuery.UpdateMatch((Storage.Query.FieldQuery.QueryMatchType)(((uint)fieldQuery.Match) - 1));
					return true;
				}

				// A HasFlags match becomes a FlagsQuery on the same field. The value may be stored
				// as text, which ulong.Parse converts, e.g. "6" gives 6, or as a boxed ulong,
				// which is unboxed directly.
				if (fieldQuery.Match == Storage.Query.FieldQuery.QueryMatchType.HasFlags)
				{
					string stringValue = fieldQuery.Value as string;
					ulong flags = stringValue != null ? ulong.Parse(stringValue) : (ulong)fieldQuery.Value;

					newCondition = new Storage.Query.FlagsQuery(fieldQuery.Name, flags);
					return true;
				}

				newCondition = condition;
				return false;
			}

			newCondition = condition; //Should not happens, so we will not check if it is updated or not
			return false;
		}

		/// <summary>
		/// Rewrites every folder attribute named restrictionQuery whose stored query UpdateQuery
		/// reports as needing it. Each blob is deserialized with a fresh DeserializationBinder,
		/// which records the RenriVel assembly version named in the stream, and that version drives
		/// UpdateQuery; changed queries are serialized again and written back by id.
		/// </summary>
		public static void UpdateSearchQueries(IDbConnection connection)
		{
			using (IDbCommand updateCommand = connection.CreateCommand())
			{
				updateCommand.CommandText = "UPDATE FolderAttributes SET \"value\" = @value where \"id\" = @id";
				updateCommand.Prepare();

				using (IDbCommand selectCommand = connection.CreateCommand())
				{
					selectCommand.CommandText = "SELECT \"id\", \"value\" FROM FolderAttributes WHERE \"name\" = 'restrictionQuery'";
					selectCommand.Prepare();

					BinaryFormatter formatter = new BinaryFormatter();

					using (IDataReader reader = selectCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							long id = Convert.ToInt64(reader[0], CultureInfo.InvariantCulture);
							byte[] queryData = (byte[])reader[1];

							// A new binder per row resets Version to 0.0, so one row's version
							// never carries over to the next.
							DeserializationBinder deserializer = new DeserializationBinder();

							formatter.Binder = deserializer;
							// The binder is consulted while this call reads the type names in the
							// stream, which is when Version gets set.
							Storage.Query.QueryDefinition currentQuery = formatter.Deserialize(new MemoryStream(queryData)) as Storage.Query.QueryDefinition;

							Storage.Query.QueryDefinition newQuery;
							// Only rows that UpdateQuery reports as changed are written; the
							// others keep their original bytes.
							if (UpdateQuery(currentQuery, deserializer.Version, out newQuery))
							{
								using (MemoryStream serializerStream = new MemoryStream())
								{
									formatter.Serialize(serializerStream, newQuery);

									Database.AddParameter(updateCommand, "@id", id);
									Database.AddParameter(updateCommand, "@value", serializerStream.ToArray());
									updateCommand.ExecuteNonQuery();
									Database.ClearParameters(updateCommand);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Binder that resolves no types itself and only watches the assembly names the formatter
		/// asks about, keeping the version of the RenriVel assembly.
		/// </summary>
		class DeserializationBinder : SerializationBinder
		{
			/// <summary>
			/// Starts as 0.0 so that a stream naming no RenriVel assembly counts as older than
			/// 3.5.
			/// </summary>
			public Version Version = new Version();

			/// <summary>
			/// Returning null lets the formatter fall back to its default type resolution, so the
			/// binder observes names without changing which types are loaded.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Parses a full assembly display name into its parts; only the simple name is
				// compared, so version, culture and key token do not affect the match.
				System.Reflection.AssemblyName an = new System.Reflection.AssemblyName(assemblyName);
				if (an.Name == "RenriVel")
				{
					// When a stream names several RenriVel types, the version of the last one
					// bound is kept.
					Version = an.Version;
				}

				return null;
			}
		}
		#endregion

		#region  SetDefaultTemplatesForAccounts
		/// <summary>
		/// Copies the DefaultTemplate general setting onto every live mail account as its
		/// TemplateForNew. The setting must exist, be non-null and parse as an int, otherwise
		/// nothing changes. Each qualifying account gets a new Template built from that id with
		/// fixed values for its other fields, replacing any template it had.
		/// </summary>
		public static void SetDefaultTemplatesForAccounts(IDbConnection connection)
		{
			IDbCommand cmd = connection.CreateCommand();
			cmd.CommandText = @"SELECT ""settingValue"" FROM GeneralSettings WHERE settingKey = ""DefaultTemplate""";
			cmd.Prepare();
			using (IDataReader reader = cmd.ExecuteReader())
			{
				if (reader.Read() && !reader.IsDBNull(0))
				{
					string value = reader.GetString(0);
					int templateID;
					// E.g. "7" gives template 7, while "abc" or an empty string ends the step
					// without changes.
					if (int.TryParse(value, out templateID))
					{
						IDbCommand selectCommand = connection.CreateCommand();
						selectCommand.CommandText = @"SELECT ""id"", ""data"" FROM accounts";
						selectCommand.Prepare();

						IDbCommand updateCommand = connection.CreateCommand();
						updateCommand.CommandText = @"UPDATE accounts set ""data""=@data where ""id""=@id";
						updateCommand.Prepare();

						// The settings reader stays open while the accounts are read and rewritten
						// on the same connection.
						using (IDataReader accReader = selectCommand.ExecuteReader())
						{
							while (accReader.Read())
							{
								int id = Convert.ToInt32(accReader[0], CultureInfo.InvariantCulture);
								byte[] buff = (byte[])accReader[1];
								Accounts.AccountConfiguration config = Accounts.Db.AccountCollection.DeserializeAccount(buff);
								if (config != null)
								{
									config.id = id.ToString(CultureInfo.InvariantCulture);

									if (!config.Deleted && config is Accounts.IMailAccountConfiguration)
									{
										((Accounts.IMailAccountConfiguration)config).TemplateForNew = new UI.Mail.Template(templateID, "", true, "", 0, false, false, false, Color.Black, false, "", "", Color.Black, "", "");
										Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();
										BinaryFormatter binaryFormatter = new BinaryFormatter();

										binaryFormatter.Serialize(ms, config);
										Database.AddParameter(updateCommand, "@id", config.id);
										Database.AddParameter(updateCommand, "@data", ms.ToArray());
										updateCommand.ExecuteNonQuery();
										Database.ClearParameters(updateCommand);
									}
								}
							}
						}

						selectCommand.Dispose();
						updateCommand.Dispose();
					}
				}
			}
			cmd.Dispose();
		}
		#endregion

		#region FixJabberAccountConfigurations
		/// <summary>
		/// Normalizes every live Jabber account: its credentials model is set to
		/// UseAccountDefaults, and the server domain is split off the username at the first '@'. A
		/// username with no '@' is kept and ServerDomain is set to Host instead. Every matching
		/// account is rewritten, whether or not anything changed.
		/// </summary>
		public static void FixJabberAccountConfigurations(IDbConnection connection)
		{
			IDbCommand selectCommand = connection.CreateCommand();
			selectCommand.CommandText = @"SELECT ""id"", ""data"" FROM accounts";
			selectCommand.Prepare();

			IDbCommand updateCommand = connection.CreateCommand();
			updateCommand.CommandText = @"UPDATE accounts set ""data""=@data where ""id""=@id";
			updateCommand.Prepare();

			using (IDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					int id = Convert.ToInt32(reader[0], CultureInfo.InvariantCulture);
					byte[] buff = (byte[])reader[1];
					Accounts.AccountConfiguration config = Accounts.Db.AccountCollection.DeserializeAccount(buff);
					if (config != null)
					{
						config.id = id.ToString(CultureInfo.InvariantCulture);

						if (!config.Deleted && config is Jabber.IJabberAccountConfiguration)
						{
							((Accounts.IBindableAccountConfiguration)config).AccountCredentialsModel = Accounts.CredentialsModelTypes.UseAccountDefaults;
							Jabber.IJabberAccountConfiguration jabberAccount = (Jabber.IJabberAccountConfiguration)config;
							string realUsername = jabberAccount.Username;
							// A null username is treated as empty so IndexOf can run; it then has
							// no '@' and takes the Host branch, leaving Username itself null.
							if (string.IsNullOrEmpty(realUsername))
								realUsername = "";

							int atIndex = realUsername.IndexOf('@');
							if (atIndex != -1)
							{
								// Worked case: "ab@cd" has atIndex 2, so ServerDomain gets "cd"
								// and Username "ab". ServerDomain must be set first, because both
								// lines read the full Username and the next line shortens it.
								jabberAccount.ServerDomain = jabberAccount.Username.Substring(atIndex + 1);
								jabberAccount.Username = jabberAccount.Username.Substring(0, atIndex);
							}
							else
							{
								jabberAccount.ServerDomain = jabberAccount.Host;
							}

							Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();
							BinaryFormatter binaryFormatter = new BinaryFormatter();

							binaryFormatter.Serialize(ms, config);
							Database.AddParameter(updateCommand, "@id", config.id);
							Database.AddParameter(updateCommand, "@data", ms.ToArray());
							updateCommand.ExecuteNonQuery();
							Database.ClearParameters(updateCommand);
						}
					}
				}
			}

			selectCommand.Dispose();
			updateCommand.Dispose();
		}
		#endregion

		#region Update Google Accounts
		/// <summary>
		/// Creates a Gdata account for each Google CalDAV child of a live mail account that lists
		/// exactly four child ids, and adds the new row id to that mail account's AccountIds. The
		/// CalDAV child itself stays in place; DeleteGoogleCalDAV removes such children from
		/// five-child accounts. Pairs are gathered in a first pass and written in a second.
		/// </summary>
		private static void UpdateGoogleAccounts(IDbConnection connection, IDictionary<string, Accounts.AccountConfiguration> accountConfigurations)
		{
			List<KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>> pairs = new List<KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>>();
			foreach (Accounts.AccountConfiguration accountConfiguration in accountConfigurations.Values)
			{
				Accounts.IMailAccountConfiguration mailAccountConfiguration = accountConfiguration as Accounts.IMailAccountConfiguration;
				// Only live mail accounts with exactly four child ids are considered; after this
				// step such an account lists five.
				if (mailAccountConfiguration == null || mailAccountConfiguration.AccountIds.Length != 4 || accountConfiguration.Deleted)
					continue;

				foreach (string accountID in mailAccountConfiguration.AccountIds)
				{
					Accounts.AccountConfiguration subAccountConfiguration = accountConfigurations[accountID];
					CalDav.ICalDavAccountConfiguration calDavAccountConfiguration = subAccountConfiguration as CalDav.ICalDavAccountConfiguration;
					if (calDavAccountConfiguration != null && calDavAccountConfiguration.Host.StartsWith("https://www.google.com/calendar/dav/"))
					{
						pairs.Add(new KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration>(mailAccountConfiguration, calDavAccountConfiguration));
					}
				}
			}

			foreach (KeyValuePair<Accounts.IMailAccountConfiguration, CalDav.ICalDavAccountConfiguration> keyValuePair in pairs)
			{
				Accounts.IMailAccountConfiguration mailAccountConfiguration = keyValuePair.Key;
				CalDav.ICalDavAccountConfiguration calDavAccountConfiguration = keyValuePair.Value;
				// The new configuration copies account name, username, password and whether a
				// password is set from the CalDAV child; the remaining arguments are fixed values,
				// and the credentials model is copied on the next line.
				Protocols.Gdata.GdataAccountConfiguration gdataAccountConfiguration = new Protocols.Gdata.GdataAccountConfiguration(calDavAccountConfiguration.AccountName, calDavAccountConfiguration.Username, calDavAccountConfiguration.Password, calDavAccountConfiguration.PasswordIsSet, true, 0);
				gdataAccountConfiguration.AccountCredentialsModel = calDavAccountConfiguration.AccountCredentialsModel;
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				Streams.ScatteredMemoryStream ms;

				byte[] buff;
				using (IDbCommand cmd = connection.CreateCommand())
				{
					ms = new Streams.ScatteredMemoryStream();
					binaryFormatter.Serialize(ms, gdataAccountConfiguration);
					buff = ms.ToArray();
					// The INSERT and last_insert_rowid run in one command, so ExecuteScalar
					// returns the id SQLite just gave the new row.
					cmd.CommandText = "INSERT INTO accounts (\"data\") VALUES (@data); SELECT last_insert_rowid()";
					((SQLiteCommand)cmd).Parameters.AddWithValue("@data", buff);
					long lastId = (long)cmd.ExecuteScalar();

					// Union appends the new id as an invariant-culture string, e.g.
					// {"3","4","5","6"} plus row 12 gives {"3","4","5","6","12"}; Union also drops
					// any duplicate ids already in the list.
					mailAccountConfiguration.AccountIds = mailAccountConfiguration.AccountIds.Union(new[] { lastId.ToString(CultureInfo.InvariantCulture) }).ToArray();

					ms = new Streams.ScatteredMemoryStream();
					binaryFormatter.Serialize(ms, mailAccountConfiguration);
					using (IDbCommand cmd2 = connection.CreateCommand())
					{
						buff = ms.ToArray();
						// The parent is saved after its AccountIds gains the new id; its row is
						// addressed by its ConfigurationUID.
						cmd2.CommandText = "UPDATE accounts SET \"data\"=@data WHERE \"id\"=@id";
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@id", ((Accounts.AccountConfiguration)mailAccountConfiguration).ConfigurationUID);
						((SQLiteCommand)cmd2).Parameters.AddWithValue("@data", buff);
						cmd2.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Builds the same row-id map as the other dictionary-based steps, skipping rows that do
		/// not deserialize, and passes it to the private overload.
		/// </summary>
		public static void UpdateGoogleAccounts(IDbConnection connection)
		{
			Dictionary<string, Accounts.AccountConfiguration> accountConfigurations = new Dictionary<string, Accounts.AccountConfiguration>();

			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT \"id\", \"data\" FROM accounts";
				cmd.Prepare();

				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string id = reader.GetInt64(0).ToString(CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];
						Accounts.AccountConfiguration accountConfiguration = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						if (accountConfiguration != null)
						{
							accountConfiguration.id = id;
							accountConfigurations.Add(id, accountConfiguration);
						}
					}
				}
			}

			UpdateGoogleAccounts(connection, accountConfigurations);
		}
		#endregion

		#region Extract Contact Uids
		/// <summary>
		/// Fills componentUid of each contact from the UID line of its stored card text. Cards come
		/// from ContactItemContents rows whose propertyName is card, and that row's id is used as
		/// the ContactItems id. Cards without a UID line leave the contact unchanged.
		/// </summary>
		public static void ExtractContactUids(IDbConnection connection)
		{
			// Multiline makes ^ and $ match at line breaks, so the UID line can sit anywhere in
			// the card; only the first match is used.
			System.Text.RegularExpressions.Regex uidRegex = new System.Text.RegularExpressions.Regex("^UID:(.*)$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled);

			using (IDbCommand selectCommand = connection.CreateCommand())
			{
				using (IDbCommand updateCommand = connection.CreateCommand())
				{
					selectCommand.CommandText = @"SELECT ""id"", ""properties"" FROM contact_data.ContactItemContents WHERE propertyName='card'";
					selectCommand.Prepare();

					updateCommand.CommandText = "UPDATE contact_index.ContactItems SET \"componentUid\" = @componentUid WHERE \"id\" = @id";

					// The parameters are created once and kept by reference, so each row only sets
					// their Value before the prepared statement runs.
					Database.AddParameter(updateCommand, "@componentUid", "");
					IDataParameter componentUidParameter = (IDataParameter)updateCommand.Parameters[0] as IDataParameter;
					Database.AddParameter(updateCommand, "@id", "");
					IDataParameter idParameter = (IDataParameter)updateCommand.Parameters[1];

					updateCommand.Prepare();

					using (IDataReader reader = selectCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							idParameter.Value = reader[0];
							string card = reader.GetString(1);
							System.Text.RegularExpressions.Match match = uidRegex.Match(card);
							if (match.Success)
							{
								// The dot does not match \n but does match \r, so a CRLF card
								// captures a trailing \r, which Trim removes. Worked case:
								// "UID:abc-1\r" gives "abc-1", stored as "urn:uuid:abc-1"; a value
								// that already starts with the prefix is stored as it is.
								string uid = match.Groups[1].Captures[0].Value.Trim();
								if (!uid.StartsWith("urn:uuid:"))
								{
									uid = "urn:uuid:" + uid;
								}

								componentUidParameter.Value = uid;

								updateCommand.ExecuteScalar();
							}
						}
					}
				}
			}
		}
		#endregion

		#region Parses contact names
		/// <summary>
		/// Fills in the name fields of contacts in the local RecipientHistory folder whose first
		/// and last names are both empty, by parsing the display name of the contact's first email
		/// row. If the folder is missing the method returns without changes. A contact with no
		/// email row, or whose first email name does not parse, keeps its empty names; later emails
		/// are not tried.
		/// </summary>
		public static void ParseAutoSuggestContactNames(IDbConnection connection)
		{
			long folderId;
			using (IDbCommand findFolderCommand = connection.CreateCommand())
			{
				findFolderCommand.CommandText = @"SELECT ""id"" FROM folders.Folders WHERE path = '/Local Folders/RecipientHistory'";
				findFolderCommand.Prepare();
				// ExecuteScalar returns null when no row matches, which ends the step here.
				object oId = findFolderCommand.ExecuteScalar();

				if (oId == null)
					return;

				// SQLite integers arrive boxed as long, hence the direct cast.
				folderId = (long)oId;

				using (IDbCommand findAllFromEmail = connection.CreateCommand())
				using (IDbCommand findFromWithNoName = connection.CreateCommand())
				using (IDbCommand updateContactParsedNames = connection.CreateCommand())
				{
					findAllFromEmail.CommandText = @"SELECT ""displayName"" FROM contacts.ContactEmails WHERE parentId = @parentId";
					// The placeholder 0 only creates the parameter; its Value is replaced for each
					// contact before use.
					Database.AddParameter(findAllFromEmail, "@parentId", 0);
					IDataParameter parentIdParameter = (IDataParameter)findAllFromEmail.Parameters[0];

					findAllFromEmail.Prepare();

					findFromWithNoName.CommandText = @"SELECT ""id"" FROM contacts.ContactItems WHERE ""firstName"" = '' AND ""lastName"" = '' AND ""folder"" = @folder";
					Database.AddParameter(findFromWithNoName, "@folder", folderId);
					findFromWithNoName.Prepare();

					updateContactParsedNames.CommandText = @"UPDATE contacts.ContactItems SET ""salutation"" = @salutation, ""firstName"" = @firstName, ""middleName"" = @middleName, ""lastName"" = @lastName, ""suffix"" = @suffix, ""displayName"" = @displayName, ""nickName"" = @nickName, ""initials"" = @initials WHERE ""id"" = @id";
					Database.AddParameter(updateContactParsedNames, "@salutation", "");
					IDataParameter salutationParameter = (IDataParameter)updateContactParsedNames.Parameters[0];
					Database.AddParameter(updateContactParsedNames, "@firstName", "");
					IDataParameter firstNameParameter = (IDataParameter)updateContactParsedNames.Parameters[1];
					Database.AddParameter(updateContactParsedNames, "@middleName", "");
					IDataParameter middleNameParameter = (IDataParameter)updateContactParsedNames.Parameters[2];
					Database.AddParameter(updateContactParsedNames, "@lastName", "");
					IDataParameter lastNameParameter = (IDataParameter)updateContactParsedNames.Parameters[3];
					Database.AddParameter(updateContactParsedNames, "@suffix", "");
					IDataParameter suffixParameter = (IDataParameter)updateContactParsedNames.Parameters[4];
					Database.AddParameter(updateContactParsedNames, "@displayName", "");
					IDataParameter displayNameParameter = (IDataParameter)updateContactParsedNames.Parameters[5];
					Database.AddParameter(updateContactParsedNames, "@nickName", "");
					IDataParameter nickNameParameter = (IDataParameter)updateContactParsedNames.Parameters[6];
					Database.AddParameter(updateContactParsedNames, "@initials", "");
					IDataParameter initialsParameter = (IDataParameter)updateContactParsedNames.Parameters[7];
					Database.AddParameter(updateContactParsedNames, "@id", "");
					IDataParameter idParameter = (IDataParameter)updateContactParsedNames.Parameters[8];

					updateContactParsedNames.Prepare();

					using (IDataReader parser = findFromWithNoName.ExecuteReader())
					{
						while (parser.Read())
						{
							// The contact id is bound as the parentId of its email rows.
							parentIdParameter.Value = parser[0];

							using (IDataReader email = findAllFromEmail.ExecuteReader())
							{
								while (email.Read())
								{
									string name = email[0] as string;

									Contact.ContactName parsedName;
									if (!Contact.ContactName.TryParse(name, out parsedName))
										break;

									salutationParameter.Value = parsedName.Suffix;
									firstNameParameter.Value = parsedName.FirstName;
									middleNameParameter.Value = parsedName.MiddleName;
									lastNameParameter.Value = parsedName.LastName;
									suffixParameter.Value = parsedName.Suffix;
									displayNameParameter.Value = parsedName.DisplayName;
									nickNameParameter.Value = parsedName.NickName;
									initialsParameter.Value = parsedName.Initials;
									idParameter.Value = parser[0];
									updateContactParsedNames.ExecuteNonQuery();
									// Only the first email row is ever used: the loop ends after
									// one update or one failed parse.
									break;
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region Fix item URIs
		/// <summary>
		/// Runs the URI fix on the task tables and then on the event tables.
		/// </summary>
		public static void FixItemUris(IDbConnection connection)
		{
			FixUris(connection, "task_index", "Task");
			FixUris(connection, "event_index", "Event");
		}

		/// <summary>
		/// Replaces organizer and attendee addresses that System.Uri cannot parse. Table names are
		/// built by concatenation, e.g. "task_index" and "Task" give task_index."TaskItems" and
		/// task_index."TaskAttendees"; the calls above pass fixed literals. For each bad address
		/// the old text is appended to the display name after three spaces and trimmed, and the
		/// address becomes a fixed placeholder mailto URI. Rows with a NULL address are left as
		/// they are.
		/// </summary>
		static void FixUris(IDbConnection connection, string dbName, string tablePrefix)
		{
			IDbCommand updateCommand = connection.CreateCommand();
			updateCommand.CommandText = "UPDATE " + dbName + ".\"" + tablePrefix + "Items\" SET " +
				"\t\"organizerAddress\" = @organizerAddress, " +
				"\"organizerDisplayName\" = @organizerDisplayName WHERE \"id\" = @id";
			updateCommand.Prepare();

			IDbCommand selectCommand = connection.CreateCommand();
			selectCommand.CommandText = "SELECT \"id\", \"organizerAddress\", \"organizerDisplayName\" FROM " + dbName + ".\"" + tablePrefix + "Items\"";
			selectCommand.Prepare();

			using (IDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					if (!reader.IsDBNull(1))
					{
						string address = reader.GetString(1);
						try
						{
							// new Uri(string) throws UriFormatException for text that is not an
							// absolute URI, such as a bare name without a scheme; that exception
							// is the only test used here.
							Uri u = new Uri(address);
							string s = u.AbsoluteUri;
						}
						catch (UriFormatException)
						{ //We need to fix the uri
							// Worked case: name "Team" and address "team list" give display name
							// "Team   team list"; with a NULL name the result is "   team list",
							// trimmed to "team list".
							string name = reader.IsDBNull(2) ? "" : reader.GetString(2);
							name = name + "   " + address;
							address = "mailto:nobody@invalid.invalid";
							Database.AddParameter(updateCommand, "@organizerAddress", address);
							Database.AddParameter(updateCommand, "@organizerDisplayName", name.Trim());
							Database.AddParameter(updateCommand, "@id", reader.GetInt64(0));
							updateCommand.ExecuteNonQuery();
							Database.ClearParameters(updateCommand);
						}
					}
				}
			}

			// The attendee table gets the same treatment with its own prepared pair of commands.
			IDbCommand updateCommand2 = connection.CreateCommand();
			updateCommand2.CommandText = "UPDATE " + dbName + ".\"" + tablePrefix + "Attendees\" SET " +
				"\t\"attendeeAddress\" = @attendeeAddress, " +
				"\"displayName\" = @displayName WHERE \"id\" = @id";
			updateCommand2.Prepare();

			IDbCommand selectCommand2 = connection.CreateCommand();
			selectCommand2.CommandText = "SELECT \"id\", \"attendeeAddress\", \"displayName\" FROM " + dbName + ".\"" + tablePrefix + "Attendees\"";
			selectCommand2.Prepare();

			using (IDataReader reader = selectCommand2.ExecuteReader())
			{
				while (reader.Read())
				{
					if (!reader.IsDBNull(1))
					{
						string address = reader.GetString(1);
						try
						{
							new Uri(address);
						}
						catch (UriFormatException)
						{ //We need to fix the uri
							string name = reader.IsDBNull(2) ? "" : reader.GetString(2);
							name = name + "   " + address;
							address = "mailto:nobody@invalid.invalid";
							Database.AddParameter(updateCommand2, "@attendeeAddress", address);
							Database.AddParameter(updateCommand2, "@displayName", name.Trim());
							Database.AddParameter(updateCommand2, "@id", reader.GetInt64(0));
							updateCommand2.ExecuteNonQuery();
							Database.ClearParameters(updateCommand2);
						}
					}
				}
			}

			updateCommand.Dispose();
			selectCommand.Dispose();
			updateCommand2.Dispose();
			selectCommand2.Dispose();
		}
		#endregion

		#region Rebuild Filters
		/// <summary>
		/// Regenerates the Sieve code of every composed rule from its stored XML and writes it into
		/// the code column. A row whose XML fails to deserialize or convert is skipped by the empty
		/// catch, keeping its old code, and the loop goes on to the next rule.
		/// </summary>
		public static void RebuildRules(IDbConnection connection)
		{
			IDbCommand updateCommand = connection.CreateCommand();
			updateCommand.CommandText = "UPDATE main.Rules SET code=@code WHERE id=@id";
			updateCommand.Prepare();

			IDbCommand selectCommand = connection.CreateCommand();
			selectCommand.CommandText = "SELECT id, composeRuleXml FROM main.Rules WHERE composedRule=1";
			selectCommand.Prepare();

			using (IDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					try
					{
						string code = Filters.UserRules.UIRule.Deserialize(reader.GetString(1)).ToSieve();
						Database.AddParameter(updateCommand, "@id", reader[0]);
						Database.AddParameter(updateCommand, "@code", code);
						updateCommand.ExecuteScalar();
						Database.ClearParameters(updateCommand);
					}
					catch
					{
					}
				}
			}

			updateCommand.Dispose();
			selectCommand.Dispose();
		}
		#endregion

		#region DisableUseSSLIMSetting
		/// <summary>
		/// Rewrites the SSL setting of every Jabber account, deleted ones included: accounts whose
		/// Host is exactly talk.google.com get port 5223 with SSL on, and all others get SSL off.
		/// The Host comparison is exact and case-sensitive, and every Jabber account is written
		/// back.
		/// </summary>
		public static void DisableUseSSLIMSetting(IDbConnection connection)
		{
			IDbCommand selectCommand = connection.CreateCommand();
			selectCommand.CommandText = @"SELECT ""id"", ""data"" FROM accounts";
			selectCommand.Prepare();

			IDbCommand updateCommand = connection.CreateCommand();
			updateCommand.CommandText = @"UPDATE accounts set ""data""=@data where ""id""=@id";
			updateCommand.Prepare();

			using (IDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					int id = Convert.ToInt32(reader[0], CultureInfo.InvariantCulture);
					byte[] buff = (byte[])reader[1];
					Accounts.AccountConfiguration config = Accounts.Db.AccountCollection.DeserializeAccount(buff);
					if (config != null)
					{
						config.id = id.ToString(CultureInfo.InvariantCulture);
						Jabber.IJabberAccountConfiguration jabberAccount = config as Jabber.IJabberAccountConfiguration;
						if (jabberAccount != null)
						{
							if (jabberAccount.Host == "talk.google.com")
							{
								jabberAccount.Port = 5223;
								jabberAccount.UseSSL = true;
							}
							else
							{
								jabberAccount.UseSSL = false;
							}

							Streams.ScatteredMemoryStream ms = new Streams.ScatteredMemoryStream();
							BinaryFormatter binaryFormatter = new BinaryFormatter();

							binaryFormatter.Serialize(ms, config);
							Database.AddParameter(updateCommand, "@id", config.id);
							Database.AddParameter(updateCommand, "@data", ms.ToArray());
							updateCommand.ExecuteNonQuery();
							Database.ClearParameters(updateCommand);
						}
					}
				}
			}

			selectCommand.Dispose();
			updateCommand.Dispose();
		}
		#endregion

		#region Update Mail Addresses
		/// <summary>
		/// Writes one MailAddresses row for one address of a message. The type column receives
		/// Utils.GetHighestBit of the MailAddressType flag value rather than the flag itself, and
		/// position orders the addresses of one type.
		/// </summary>
		private static void StoreAddress(IDbCommand addAddressCommand, long messageId, Storage.MailAddressType type, uint position, Mail.MailAddress mail)
		{
			Database.AddParameter(addAddressCommand, "@parentId", messageId);
			Database.AddParameter(addAddressCommand, "@type", Utils.Utils.GetHighestBit((ulong)type));
			Database.AddParameter(addAddressCommand, "@position", position);
			Database.AddParameter(addAddressCommand, "@displayName", mail.Name);
			Database.AddParameter(addAddressCommand, "@address", mail.Address);
			addAddressCommand.ExecuteNonQuery();
			Database.ClearParameters(addAddressCommand);
		}

		/// <summary>
		/// Splits the header address fields of every LocalMails row into MailAddresses rows. From,
		/// Sender and ReplyTo are stored once each at position 0, falling back to
		/// MailAddress.Invalid when they do not parse, so every message gets those three rows. To,
		/// Cc and Bcc entries are stored with positions counted from 0 within each type; e.g. a To
		/// list of three addresses gives positions 0, 1 and 2.
		/// </summary>
		public static void UpdateMailAddresses(IDbConnection connection)
		{
			IDbCommand addAddressCommand = connection.CreateCommand();
			addAddressCommand.CommandText = "INSERT INTO mail_index.MailAddresses " +
											  "(" +
											  "   \"parentId\", \"type\", \"position\", \"displayName\"," +
											  "   \"address\")" +
											  "   VALUES " +
											  "   (@parentId, @type, @position, @displayName, @address)";
			addAddressCommand.Prepare();

			IDbCommand selectCommand = connection.CreateCommand();
			selectCommand.CommandText = "SELECT \"id\", \"from\", \"sender\", \"replyTo\", \"to\", \"cc\", \"bcc\" FROM mail_index.LocalMails";
			selectCommand.Prepare();

			using (IDataReader reader = selectCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					long id = reader.GetInt64(0);

					Mail.MailAddress mailFrom;
					if (!Mail.MailAddress.TryParse(reader.GetString(1), out mailFrom))
						mailFrom = Mail.MailAddress.Invalid;

					Mail.MailAddress mailSender;
					if (!Mail.MailAddress.TryParse(reader.GetString(2), out mailSender))
						mailSender = Mail.MailAddress.Invalid;

					Mail.MailAddress mailReplyTo;
					if (!Mail.MailAddress.TryParse(reader.GetString(3), out mailReplyTo))
						mailReplyTo = Mail.MailAddress.Invalid;

					Mail.MailAddressCollection toAddresses;
					Mail.MailAddressCollection.TryParse(reader.GetString(4), out toAddresses);

					Mail.MailAddressCollection ccAddresses;
					Mail.MailAddressCollection.TryParse(reader.GetString(5), out ccAddresses);

					Mail.MailAddressCollection bccAddresses;
					Mail.MailAddressCollection.TryParse(reader.GetString(6), out bccAddresses);

					StoreAddress(addAddressCommand, id, Storage.MailAddressType.From, 0, mailFrom);
					StoreAddress(addAddressCommand, id, Storage.MailAddressType.Sender, 0, mailSender);
					StoreAddress(addAddressCommand, id, Storage.MailAddressType.ReplyTo, 0, mailReplyTo);

					// Each list has its own counter reset to 0; count++ passes the value before
					// incrementing.
					uint count = 0;
					foreach (Mail.MailAddress a in toAddresses)
					{
						StoreAddress(addAddressCommand, id, Storage.MailAddressType.To, count++, a);
					}

					count = 0;
					foreach (Mail.MailAddress a in ccAddresses)
					{
						StoreAddress(addAddressCommand, id, Storage.MailAddressType.Cc, count++, a);
					}

					count = 0;
					foreach (Mail.MailAddress a in bccAddresses)
					{
						StoreAddress(addAddressCommand, id, Storage.MailAddressType.Bcc, count++, a);
					}
				}
			}

			addAddressCommand.Dispose();
			selectCommand.Dispose();
		}
		#endregion

		#region Update Contacts
		/// <summary>
		/// Moves contacts from the old main.Contacts tables into contact_index. The existing
		/// Contacts folder is renamed to Contacts1, a new Contacts folder row is inserted, and
		/// every old contact is copied into ContactItems in that folder together with its emails,
		/// homepages, addresses and telephones. All commands are prepared up front and disposed at
		/// the end.
		/// </summary>
		public static void UpdateContacts(IDbConnection connection)
		{
			IDbCommand contactFolderRename = connection.CreateCommand();
			contactFolderRename.CommandText = "UPDATE folders.Folders SET Name = 'Contacts1', Path = '/Local Folders/Contacts1' WHERE Path = '/Local Folders/Contacts'";
			contactFolderRename.Prepare();

			IDbCommand addNewContactFolderCommand = connection.CreateCommand();
			// NULL in the first column lets SQLite assign the id, which the trailing
			// last_insert_rowid returns to ExecuteScalar. The values follow the Folders column
			// order, since no column names are given.
			addNewContactFolderCommand.CommandText = @"INSERT INTO folders.Folders VALUES(NULL,0,'Contacts','/','/Local Folders/Contacts',2,'RenriVel.Storage.Data.SQLite.DbContactRepository, zaltaVik, Version=1.1.3002.14, Culture=neutral, PublicKeyToken=null',NULL,NULL);SELECT last_insert_rowid()";
			addNewContactFolderCommand.Prepare();

			IDbCommand fetchOldContactsCommand = connection.CreateCommand();
			fetchOldContactsCommand.CommandText = "SELECT * FROM main.Contacts";
			fetchOldContactsCommand.Prepare();

			IDbCommand fetchOldContactEmailsCommand = connection.CreateCommand();
			fetchOldContactEmailsCommand.CommandText = "SELECT * from main.ContactEmails WHERE \"contactId\" = @contactId";
			fetchOldContactEmailsCommand.Prepare();

			IDbCommand fetchOldContactHomepagesCommand = connection.CreateCommand();
			fetchOldContactHomepagesCommand.CommandText = "SELECT * from main.ContactHomepages WHERE \"contactId\" = @contactId";
			fetchOldContactHomepagesCommand.Prepare();

			IDbCommand fetchOldContactTelephonesCommand = connection.CreateCommand();
			fetchOldContactTelephonesCommand.CommandText = "SELECT * from main.ContactTelephones WHERE \"contactId\" = @contactId";
			fetchOldContactTelephonesCommand.Prepare();

			IDbCommand fetchOldContactAddressesCommand = connection.CreateCommand();
			fetchOldContactAddressesCommand.CommandText = "SELECT * from main.ContactAddresses WHERE \"contactId\" = @contactId";
			fetchOldContactAddressesCommand.Prepare();

			IDbCommand addNewContactItemCommand = connection.CreateCommand();
			addNewContactItemCommand.CommandText = "INSERT INTO contact_index.ContactItems (" +
				"\t\"syncUid\",\"syncVid\",\"syncFlags\",\"folder\",\"syncFolder\"," +
				"\t\"type\",\"account\",\"flags\",\"gender\",\"birthday\",\"salutation\"," +
				"\t\"firstName\",\"middleName\",\"lastName\",\"suffix\",\"displayName\"," +
				"\t\"nickName\",\"initials\",\"fileAs\",\"listSubscribe\",\"listUnsubscribe\"," +
				"\t\"listHelp\",\"comment\",\"description\",\"organization\"," +
				"\t\"title\",\"languageList\")" +
				"\tVALUES " +
				"\t(@syncUid,@syncVid,@syncFlags,@folder,@syncFolder," +
				"\t@type,@account,@flags,@gender,@birthday,@salutation," +
				"\t@firstName,@middleName,@lastName,@suffix,@displayName," +
				"\t@nickName,@initials,@fileAs,@listSubscribe,@listUnsubscribe," +
				"\t@listHelp,@comment,@description,@organization," +
				"\t@title,@languageList);SELECT last_insert_rowid()";
			addNewContactItemCommand.Prepare();

			IDbCommand addContactEmailCommand = connection.CreateCommand();
			addContactEmailCommand.CommandText = "INSERT INTO contact_index.ContactEmails (" +
				"\t\"parentId\", \"email\", \"displayName\", \"purpose\", \"description\")" +
				"\tVALUES " +
				"\t(@parentId, @email, @displayName, @purpose, @description);SELECT last_insert_rowid()";
			addContactEmailCommand.Prepare();

			IDbCommand addContactHomepageCommand = connection.CreateCommand();
			addContactHomepageCommand.CommandText = "INSERT INTO contact_index.ContactHomepages (" +
				"\t\"parentId\", \"url\", \"purpose\", \"description\")" +
				"\tVALUES " +
				"\t(@parentId, @url, @purpose, @description);SELECT last_insert_rowid()";
			addContactHomepageCommand.Prepare();

			IDbCommand addContactTelephoneCommand = connection.CreateCommand();
			addContactTelephoneCommand.CommandText = "INSERT INTO contact_index.ContactTelephones (" +
				"\t\"parentId\", \"prefix\", \"telephone\", \"suffix\", \"purpose\", \"description\")" +
				"\tVALUES " +
				"\t(@parentId, @prefix, @telephone, @suffix, @purpose, @description);SELECT last_insert_rowid()";
			addContactTelephoneCommand.Prepare();

			IDbCommand addContactAddressCommand = connection.CreateCommand();
			addContactAddressCommand.CommandText = "INSERT INTO contact_index.ContactAddresses (" +
				"\t\"parentId\", \"mailingName\", \"street\", \"streetNumber\", \"city\"," +
				"\t\"county\", \"country\", \"zip\", \"purpose\", \"description\")" +
				"\tVALUES " +
				"\t(@parentId, @mailingName, @street, @streetNumber, @city, " +
				"\t@county, @country, @zip, @purpose, @description);SELECT last_insert_rowid()";
			addContactAddressCommand.Prepare();

			IDbCommand addContactIMCommand = connection.CreateCommand();
			addContactIMCommand.CommandText = "INSERT INTO contact_index.ContactIM (" +
				"\t\"parentId\", \"displayName\", \"imType\", \"uin\", \"uri\", \"purpose\", \"description\")" +
				"\tVALUES " +
				"\t(@parentId, @displayName, @imType, @uin, @uri, @purpose, @description);SELECT last_insert_rowid()";
			addContactIMCommand.Prepare();

			// The rename must run before the insert; afterwards the path /Local Folders/Contacts
			// refers only to the new folder.
			contactFolderRename.ExecuteNonQuery();
			long folderId = (long)addNewContactFolderCommand.ExecuteScalar();

			using (IDataReader reader = fetchOldContactsCommand.ExecuteReader())
			{
				while (reader.Read())
				{
					// Fields with no source column get fixed values: no sync data, account 1,
					// gender Unknown, birthday DateTime.MinValue, empty nickname and initials. Old
					// columns map by name: prefix to salutation, givenName to firstName, surname
					// to lastName, commonName to displayName and alias to fileAs.
					Database.AddParameter(addNewContactItemCommand, "@syncUid", null);
					Database.AddParameter(addNewContactItemCommand, "@syncVid", null);
					Database.AddParameter(addNewContactItemCommand, "@syncFlags", 0);
					Database.AddParameter(addNewContactItemCommand, "@folder", folderId);
					Database.AddParameter(addNewContactItemCommand, "@syncFolder", 0);
					Database.AddParameter(addNewContactItemCommand, "@flags", 0L);
					Database.AddParameter(addNewContactItemCommand, "@type", 0L);
					Database.AddParameter(addNewContactItemCommand, "@account", 1L);
					Database.AddParameter(addNewContactItemCommand, "@gender", Contact.Gender.Unknown);
					Database.AddParameter(addNewContactItemCommand, "@birthday", DateTime.MinValue);
					Database.AddParameter(addNewContactItemCommand, "@salutation", ((IDataRecord)reader)["prefix"]);
					Database.AddParameter(addNewContactItemCommand, "@firstName", ((IDataRecord)reader)["givenName"]);
					Database.AddParameter(addNewContactItemCommand, "@middleName", ((IDataRecord)reader)["middleName"]);
					Database.AddParameter(addNewContactItemCommand, "@lastName", ((IDataRecord)reader)["surname"]);
					Database.AddParameter(addNewContactItemCommand, "@suffix", ((IDataRecord)reader)["suffix"]);
					Database.AddParameter(addNewContactItemCommand, "@displayName", ((IDataRecord)reader)["commonName"]);
					Database.AddParameter(addNewContactItemCommand, "@nickName", "");
					Database.AddParameter(addNewContactItemCommand, "@initials", "");
					Database.AddParameter(addNewContactItemCommand, "@fileAs", ((IDataRecord)reader)["alias"]);
					Database.AddParameter(addNewContactItemCommand, "@listSubscribe", ((IDataRecord)reader)["listSubscribe"]);
					Database.AddParameter(addNewContactItemCommand, "@listUnsubscribe", ((IDataRecord)reader)["listUnsubscribe"]);
					Database.AddParameter(addNewContactItemCommand, "@listHelp", ((IDataRecord)reader)["listHelp"]);
					Database.AddParameter(addNewContactItemCommand, "@comment", ((IDataRecord)reader)["comment"]);
					Database.AddParameter(addNewContactItemCommand, "@description", ((IDataRecord)reader)["description"]);
					Database.AddParameter(addNewContactItemCommand, "@organization", ((IDataRecord)reader)["organization"]);
					Database.AddParameter(addNewContactItemCommand, "@title", ((IDataRecord)reader)["title"]);
					Database.AddParameter(addNewContactItemCommand, "@languageList", ((IDataRecord)reader)["languageList"]);
					// The new row id becomes the parentId of every child row copied below.
					long contactID = (long)addNewContactItemCommand.ExecuteScalar();
					Database.ClearParameters(addNewContactItemCommand);

					// Child rows are fetched by the old contact id but inserted under the new one;
					// email display names are inserted empty.
					Database.AddParameter(fetchOldContactEmailsCommand, "@contactId", ((IDataRecord)reader)["id"]);
					using (IDataReader secondReader = fetchOldContactEmailsCommand.ExecuteReader())
					{
						while (secondReader.Read())
						{
							Database.AddParameter(addContactEmailCommand, "@parentId", contactID);
							Database.AddParameter(addContactEmailCommand, "@email", ((IDataRecord)secondReader)["email"]);
							Database.AddParameter(addContactEmailCommand, "@displayName", "");
							Database.AddParameter(addContactEmailCommand, "@purpose", ((IDataRecord)secondReader)["purpose"]);
							Database.AddParameter(addContactEmailCommand, "@description", ((IDataRecord)secondReader)["description"]);
							addContactEmailCommand.ExecuteNonQuery();
							Database.ClearParameters(addContactEmailCommand);
						}
					}
					Database.ClearParameters(fetchOldContactEmailsCommand);


					Database.AddParameter(fetchOldContactHomepagesCommand, "@contactId", ((IDataRecord)reader)["id"]);
					using (IDataReader secondReader = fetchOldContactHomepagesCommand.ExecuteReader())
					{
						while (secondReader.Read())
						{
							// Homepage rows whose purpose is "IM" or "SKYPE" become ContactIM
							// rows, with the url stored as uin and imType 9 for IM or 0 for SKYPE;
							// every other row stays a homepage.
							string contactType = (string)((IDataRecord)secondReader)["purpose"];
							if (contactType == "IM" || contactType == "SKYPE")
							{
								Database.AddParameter(addContactIMCommand, "@parentId", contactID);
								Database.AddParameter(addContactIMCommand, "@displayName", "");
								Database.AddParameter(addContactIMCommand, "@imType", contactType == "IM" ? 9L : 0L);
								Database.AddParameter(addContactIMCommand, "@uin", ((IDataRecord)secondReader)["url"]);
								Database.AddParameter(addContactIMCommand, "@uri", "");
								Database.AddParameter(addContactIMCommand, "@purpose", ((IDataRecord)secondReader)["purpose"]);
								Database.AddParameter(addContactIMCommand, "@description", ((IDataRecord)secondReader)["description"]);
								addContactIMCommand.ExecuteNonQuery();
								Database.ClearParameters(addContactIMCommand);
							}
							else
							{
								Database.AddParameter(addContactHomepageCommand, "@parentId", contactID);
								Database.AddParameter(addContactHomepageCommand, "@url", ((IDataRecord)secondReader)["url"]);
								Database.AddParameter(addContactHomepageCommand, "@purpose", ((IDataRecord)secondReader)["purpose"]);
								Database.AddParameter(addContactHomepageCommand, "@description", ((IDataRecord)secondReader)["description"]);
								addContactHomepageCommand.ExecuteNonQuery();
								Database.ClearParameters(addContactHomepageCommand);
							}
						}
					}
					Database.ClearParameters(fetchOldContactHomepagesCommand);

					Database.AddParameter(fetchOldContactAddressesCommand, "@contactId", ((IDataRecord)reader)["id"]);
					using (IDataReader secondReader = fetchOldContactAddressesCommand.ExecuteReader())
					{
						while (secondReader.Read())
						{
							Database.AddParameter(addContactAddressCommand, "@parentId", contactID);
							Database.AddParameter(addContactAddressCommand, "@mailingName", ((IDataRecord)secondReader)["mailingName"]);
							Database.AddParameter(addContactAddressCommand, "@street", ((IDataRecord)secondReader)["street"]);
							Database.AddParameter(addContactAddressCommand, "@streetNumber", ((IDataRecord)secondReader)["streetNumber"]);
							Database.AddParameter(addContactAddressCommand, "@city", ((IDataRecord)secondReader)["city"]);
							Database.AddParameter(addContactAddressCommand, "@county", ((IDataRecord)secondReader)["county"]);
							Database.AddParameter(addContactAddressCommand, "@country", ((IDataRecord)secondReader)["country"]);
							Database.AddParameter(addContactAddressCommand, "@zip", ((IDataRecord)secondReader)["zip"]);
							Database.AddParameter(addContactAddressCommand, "@purpose", ((IDataRecord)secondReader)["purpose"]);
							Database.AddParameter(addContactAddressCommand, "@description", ((IDataRecord)secondReader)["description"]);
							addContactAddressCommand.ExecuteNonQuery();
							Database.ClearParameters(addContactAddressCommand);
						}
					}
					Database.ClearParameters(fetchOldContactAddressesCommand);

					Database.AddParameter(fetchOldContactTelephonesCommand, "@contactId", ((IDataRecord)reader)["id"]);
					using (IDataReader secondReader = fetchOldContactTelephonesCommand.ExecuteReader())
					{
						while (secondReader.Read())
						{
							Database.AddParameter(addContactTelephoneCommand, "@parentId", contactID);
							Database.AddParameter(addContactTelephoneCommand, "@prefix", ((IDataRecord)secondReader)["prefix"]);
							Database.AddParameter(addContactTelephoneCommand, "@telephone", ((IDataRecord)secondReader)["telephone"]);
							Database.AddParameter(addContactTelephoneCommand, "@suffix", ((IDataRecord)secondReader)["suffix"]);
							Database.AddParameter(addContactTelephoneCommand, "@purpose", ((IDataRecord)secondReader)["purpose"]);
							Database.AddParameter(addContactTelephoneCommand, "@description", ((IDataRecord)secondReader)["description"]);
							addContactTelephoneCommand.ExecuteNonQuery();
							Database.ClearParameters(addContactTelephoneCommand);
						}
					}
					Database.ClearParameters(fetchOldContactTelephonesCommand);
				}
			}
			addNewContactFolderCommand.Dispose();
			contactFolderRename.Dispose();
			fetchOldContactsCommand.Dispose();
			fetchOldContactEmailsCommand.Dispose();
			fetchOldContactHomepagesCommand.Dispose();
			fetchOldContactTelephonesCommand.Dispose();
			fetchOldContactAddressesCommand.Dispose();
			addNewContactItemCommand.Dispose();
			addContactEmailCommand.Dispose();
			addContactHomepageCommand.Dispose();
			addContactTelephoneCommand.Dispose();
			addContactAddressCommand.Dispose();
			addContactIMCommand.Dispose();
		}
		#endregion

		#region Get User Addresses
		/// <summary>
		/// Collects the user's own addresses from the account configurations and inserts each into
		/// UserAddresses. A live CalDAV account with a calendar user address set contributes the
		/// entries starting with mailto: or urn:, compared case-insensitively; any other live mail
		/// account contributes "mailto:" followed by its Address. A CalDAV account whose set is
		/// null falls through to the mail-account branch.
		/// </summary>
		public static void GetUserAddresses(IDbConnection connection)
		{
			List<string> urns = new List<string>();
			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT \"id\", \"data\" FROM accounts";
				cmd.Prepare();

				using (IDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						int id = Convert.ToInt32(reader[0], CultureInfo.InvariantCulture);
						byte[] buff = (byte[])reader[1];
						Accounts.AccountConfiguration accountConfiguration = Accounts.Db.AccountCollection.DeserializeAccount(buff);
						// Deleted accounts and rows that do not deserialize contribute nothing.
						if (accountConfiguration == null || accountConfiguration.Deleted)
							continue;

						CalDav.ICalDavAccountConfiguration calDavAccountConfiguration = accountConfiguration as CalDav.ICalDavAccountConfiguration;
						if (calDavAccountConfiguration != null && calDavAccountConfiguration.CalendarUserAddressSet != null)
						{
							foreach (string userAddress in calDavAccountConfiguration.CalendarUserAddressSet)
							{
								if (userAddress.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase)
									|| userAddress.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
								{
									urns.Add(userAddress);
								}
							}
						}
						else
						{
							Accounts.IMailAccountConfiguration mailAccountConfiguration = accountConfiguration as Accounts.IMailAccountConfiguration;
							if (mailAccountConfiguration != null)
							{
								urns.Add("mailto:" + mailAccountConfiguration.Address);
							}
						}
					}
				}
			}

			// One parameter is created and reused, with its Value changed for each address. The
			// list is not deduplicated, so an address coming from two accounts is inserted twice
			// unless the table rejects it.
			using (IDbCommand cmd = connection.CreateCommand())
			{
				cmd.CommandText = "INSERT INTO \"UserAddresses\" (\"address\") VALUES (@address)";
				cmd.Prepare();

				IDbDataParameter parameter = cmd.CreateParameter();
				parameter.ParameterName = "@address";
				cmd.Parameters.Add(parameter);

				foreach (string urn in urns)
				{
					parameter.Value = urn;
					cmd.ExecuteNonQuery();
				}
			}
		}
		#endregion
	}
}
