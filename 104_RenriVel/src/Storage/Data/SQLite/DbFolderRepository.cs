/*
 * Stores folders in the SQLite table folders.Folders, with their name and value attributes in
 * folders.FolderAttributes keyed by parentId. Three commands are prepared once and reused, so
 * every use binds its parameters and clears them afterwards. Load rebuilds a folder and its
 * attributes from a row. Store inserts a folder and returns a copy carrying the database id and
 * the computed path. Update writes one column per property name, and when the name, parent or
 * delimiter changes it also rewrites the paths of the folder and its descendants, both in the
 * database and in items found through FindInWriteConnection.
 */
using RenriVel.Db;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbFolderRepository : DbRepository<IFolder>, IFolderRepository, IRepository<IFolder>, IRepositoryBase, IDisposable
	{
		private readonly IDbCommand addCommand;

		private readonly IDbCommand addPropertyCommand;

		private readonly IDbCommand clearPropertiesCommand;

		public DbFolderRepository(Compactor compactor) : base(compactor, "folders.Folders", new string[] { "folders" })
		{
			this.addCommand = this.databaseConnection.CreateCommand();
			// The path is built in SQL as parent path, delimiter, name; e.g. parent "Inbox" with
			// '/' and name "Work" gives "Inbox/Work". When no row has id @parentFolderId the
			// concatenation is NULL and COALESCE stores an empty path. The second statement reads
			// back the new row id as oid, together with the stored path.
			this.addCommand.CommandText = "INSERT INTO folders.Folders (\t\"name\", \"parentFolderId\",\t\"delimiter\",\"flags\",\"uniqueId\",\"versionId\",\"syncFlags\",\"syncFolder\",\"contentVersionId\",\"path\")\tSELECT \t@name, @parentFolderId,\t@delimiter, @flags, @uniqueId, @versionId, @syncFlags, @syncFolder, @contentVersionId,\tCOALESCE((SELECT \"path\" || \"delimiter\" FROM folders.Folders WHERE \"id\"=@parentFolderId) || @name, '');SELECT last_insert_rowid() AS \"oid\", \"path\" FROM folders.Folders WHERE \"id\"=(SELECT last_insert_rowid())";
			this.addCommand.Prepare();
			this.addPropertyCommand = this.databaseConnection.CreateCommand();
			this.addPropertyCommand.CommandText = "INSERT INTO folders.FolderAttributes (\"parentId\", \"name\", \"value\") VALUES (@parentId, @name, @value)";
			this.addPropertyCommand.Prepare();
			this.clearPropertiesCommand = this.databaseConnection.CreateCommand();
			this.clearPropertiesCommand.CommandText = "DELETE FROM folders.FolderAttributes WHERE \"parentId\"=@parentId";
			this.clearPropertiesCommand.Prepare();
		}

		protected override void Dispose(bool disposing)
		{
			if (this.addCommand != null)
			{
				this.addCommand.Dispose();
			}
			if (this.addPropertyCommand != null)
			{
				this.addPropertyCommand.Dispose();
			}
			if (this.clearPropertiesCommand != null)
			{
				this.clearPropertiesCommand.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override IFolder Load(IDataReader reader)
		{
			// SQLite returns integers as Int64, hence the casts through long; the delimiter is the
			// first character of the stored text, and DBNull in uniqueId, versionId or
			// contentVersionId becomes null.
			FolderRepositoryItem folder = new FolderRepositoryItem((ulong)((long)reader["id"]), (ulong)((long)reader["parentFolderId"]), (string)reader["name"], ((string)reader["delimiter"])[0], reader["path"] as string, (FolderFlags)((int)((long)reader["flags"])), (reader["uniqueId"] is DBNull ? null : reader["uniqueId"]), (reader["versionId"] is DBNull ? null : reader["versionId"]), (ulong)((long)reader["syncFlags"]), (ulong)((long)reader["syncFolder"]), (reader["contentVersionId"] is DBNull ? null : reader["contentVersionId"]));
			// Attributes are read through the read connection with a command made for this call,
			// so each loaded folder costs one extra query.
			using (IDbCommand dbCommand = this.databaseReadConnection.CreateCommand())
			{
				dbCommand.CommandText = "select name, value from FolderAttributes where parentId=@parentId";
				Database.AddParameter(dbCommand, "@parentId", folder.Oid);
				using (IDataReader dataReader = dbCommand.ExecuteReader())
				{
					while (dataReader.Read())
					{
						folder.Properties.Add((string)dataReader[0], dataReader[1]);
					}
				}
			}
			return folder;
		}

		protected override IFolder Store(IFolder item)
		{
			// Parameters are bound on the shared prepared command and removed right after it
			// executes, so the next Store starts with none.
			Database.AddParameter(this.addCommand, "@name", item.Name);
			Database.AddParameter(this.addCommand, "@delimiter", item.Delimiter.ToString());
			Database.AddParameter(this.addCommand, "@parentFolderId", item.ParentFolderId);
			Database.AddParameter(this.addCommand, "@uniqueId", item.UniqueId);
			Database.AddParameter(this.addCommand, "@versionId", item.VersionId);
			Database.AddParameter(this.addCommand, "@flags", (ulong)((long)item.Flags));
			Database.AddParameter(this.addCommand, "@syncFlags", item.SynchronizationFlags);
			Database.AddParameter(this.addCommand, "@syncFolder", item.OldFolderId);
			Database.AddParameter(this.addCommand, "@contentVersionId", item.ContentVersionId);
			IFolder folder;
			using (IDataReader dataReader = this.addCommand.ExecuteReader())
			{
				Database.ClearParameters(this.addCommand);
				dataReader.Read();
				ulong num = (ulong)((long)dataReader["oid"]);
				// Any attribute rows already recorded under the new id are deleted first, so the
				// stored set matches item.Properties exactly.
				Database.AddParameter(this.clearPropertiesCommand, "@parentId", num);
				this.clearPropertiesCommand.ExecuteNonQuery();
				Database.ClearParameters(this.clearPropertiesCommand);
				foreach (KeyValuePair<string, object> current in item.Properties)
				{
					Database.AddParameter(this.addPropertyCommand, "@parentId", num);
					Database.AddParameter(this.addPropertyCommand, "@name", current.Key);
					Database.AddParameter(this.addPropertyCommand, "@value", current.Value);
					this.addPropertyCommand.ExecuteNonQuery();
					Database.ClearParameters(this.addPropertyCommand);
				}
				// The result is a new object holding the database-assigned id and path; the item
				// that was passed in is not given the id.
				FolderRepositoryItem folder2 = new FolderRepositoryItem((ulong)((long)dataReader["oid"]), item.ParentFolderId, item.Name, item.Delimiter, (string)dataReader["path"], item.Flags, item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.ContentVersionId);
				foreach (KeyValuePair<string, object> current2 in item.Properties)
				{
					folder2.Properties.Add(current2);
				}
				folder = folder2;
			}
			return folder;
		}

		protected override void Update(IEnumerable<IFolder> items, IEnumerable<string> propertyNames)
		{
			foreach (IFolder current in items)
			{
				foreach (string current2 in propertyNames)
				{
					// Both "properties" and any "properties:…" name rewrite the whole attribute
					// set by deleting every row for the folder and inserting each current pair, so
					// several such names rewrite it several times.
					if (string.Equals(current2, "properties") || (current2 != null && current2.StartsWith("properties:")))
					{
						Database.AddParameter(this.clearPropertiesCommand, "@parentId", current.Oid);
						this.clearPropertiesCommand.ExecuteNonQuery();
						Database.ClearParameters(this.clearPropertiesCommand);
						foreach (KeyValuePair<string, object> current3 in current.Properties)
						{
							Database.AddParameter(this.addPropertyCommand, "@parentId", current.Oid);
							Database.AddParameter(this.addPropertyCommand, "@name", current3.Key);
							Database.AddParameter(this.addPropertyCommand, "@value", current3.Value);
							this.addPropertyCommand.ExecuteNonQuery();
							Database.ClearParameters(this.addPropertyCommand);
						}
						continue;
					}
					// An unmatched name throws NotSupportedException before CommandText is built,
					// so only the listed column names reach string.Format.
					using (IDbCommand dbCommand = this.databaseConnection.CreateCommand())
					{
						string str = "@" + current2;
						if (string.Equals(current2, "name"))
						{
							Database.AddParameter(dbCommand, str, current.Name);
						}
						else if (string.Equals(current2, "parentFolderId"))
						{
							Database.AddParameter(dbCommand, str, current.ParentFolderId);
						}
						else if (string.Equals(current2, "flags"))
						{
							Database.AddParameter(dbCommand, str, current.Flags);
						}
						else if (string.Equals(current2, "delimiter"))
						{
							Database.AddParameter(dbCommand, str, current.Delimiter.ToString());
						}
						else if (string.Equals(current2, "uniqueId"))
						{
							Database.AddParameter(dbCommand, str, current.UniqueId);
						}
						else if (string.Equals(current2, "versionId"))
						{
							Database.AddParameter(dbCommand, str, current.VersionId);
						}
						else if (string.Equals(current2, "syncFlags"))
						{
							Database.AddParameter(dbCommand, str, current.SynchronizationFlags);
						}
						else if (string.Equals(current2, "syncFolder"))
						{
							Database.AddParameter(dbCommand, str, current.OldFolderId);
						}
						else if (string.Equals(current2, "contentVersionId"))
						{
							Database.AddParameter(dbCommand, str, current.ContentVersionId);
						}
						else
						{
							throw new NotSupportedException("TODO_STORAGE");
						}
						dbCommand.CommandText = string.Format("UPDATE folders.Folders SET {0}=@{0} WHERE id=@id;", current2);
						Database.AddParameter(dbCommand, "@id", current.Oid);
						// A move rewrites the folder's path and every path under it.
						// @oldPrefixLength is the old parent part, e.g. 4 for path "A/B/C" with
						// name "C", so under new parent "X" with '/', "A/B/C" becomes "X/C" and
						// "A/B/C/D" becomes "X/C/D". The WHERE clause compares the path plus
						// delimiter, which includes the folder itself.
						if (current2 == "parentFolderId")
						{
							dbCommand.CommandText += ";UPDATE folders.Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM folders.Folders WHERE \"id\"=@parentFolderId) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\';SELECT \"path\" FROM folders.Folders WHERE \"id\"=@id";
							// Percent signs in the old path are escaped so that LIKE treats them
							// literally, matching ESCAPE '\'.
							Database.AddParameter(dbCommand, "@oldPrefix", (current.Path + current.Delimiter.ToString()).Replace("%", "\\%"));
							Database.AddParameter(dbCommand, "@oldPrefixLength", current.Path.Length - current.Name.Length);
							string path = current.Path;
							// The scalar read back becomes the folder's new path; the old path is
							// kept so cached descendants can be recognised.
							current.Path = (string)dbCommand.ExecuteScalar();
							// Items found through the write connection that still carry the old
							// prefix get their in-memory path rebuilt the same way, e.g. "A/B/C/D"
							// becomes "X/C/D".
							foreach (IFolder current4 in base.FindInWriteConnection(new QueryDefinition(new FieldQuery("path", current.Path + current.Delimiter, FieldQuery.QueryMatchType.StartsWith))))
							{
								if (current4.Path.StartsWith(path + current.Delimiter))
								{
									current4.Path = current.Path + current4.Path.Substring(path.Length);
								}
							}
						}
						else if (current2 == "name")
						{
							// A rename keeps the parent part and swaps the name: @oldPrefixLength
							// is the whole old path, so with parent "A", old path "A/B" and new
							// name "Z", "A/B" becomes "A/Z" and "A/B/C" becomes "A/Z/C".
							dbCommand.CommandText += ";UPDATE folders.Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM folders.Folders WHERE \"id\"=@parentFolderId) || @name || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\';SELECT \"path\" FROM folders.Folders WHERE \"id\"=@id";
							Database.AddParameter(dbCommand, "@oldPrefix", (current.Path + current.Delimiter.ToString()).Replace("%", "\\%"));
							Database.AddParameter(dbCommand, "@oldPrefixLength", current.Path.Length);
							Database.AddParameter(dbCommand, "@parentFolderId", current.ParentFolderId);
							string path2 = current.Path;
							current.Path = (string)dbCommand.ExecuteScalar();
							foreach (IFolder current5 in base.FindInWriteConnection(new QueryDefinition(new FieldQuery("path", current.Path + current.Delimiter, FieldQuery.QueryMatchType.StartsWith))))
							{
								if (current5.Path.StartsWith(path2 + current.Delimiter))
								{
									current5.Path = current.Path + current5.Path.Substring(path2.Length);
								}
							}
						}
						else if (current2 == "delimiter")
						{
							// The path rewrite is placed before the column update because its
							// WHERE reads the stored delimiter, which must still be the old one.
							// The length skips the old delimiter, so changing '/' to '.' on "A"
							// turns "A/B" into "A.B". The folder's own path has no trailing
							// delimiter and is left unchanged.
							dbCommand.CommandText = "UPDATE folders.Folders SET \"path\"=(SELECT \"path\" || @delimiter FROM folders.Folders WHERE \"id\"=@id) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE \"path\" LIKE (REPLACE((SELECT \"path\" || \"delimiter\" FROM folders.Folders WHERE \"id\"=@id),'%','\\%') || '%') ESCAPE '\\';" + dbCommand.CommandText;
							Database.AddParameter(dbCommand, "@oldPrefixLength", current.Path.Length + 1);
							dbCommand.ExecuteNonQuery();
							// The lookup uses the new delimiter because the database paths have
							// already been rewritten; the in-memory paths are then rebuilt with
							// the same offset.
							foreach (IFolder current6 in base.FindInWriteConnection(new QueryDefinition(new FieldQuery("path", current.Path + current.Delimiter, FieldQuery.QueryMatchType.StartsWith))))
							{
								current6.Path = current.Path + current.Delimiter.ToString() + current6.Path.Substring(current.Path.Length + 1);
							}
						}
						else
						{
							dbCommand.ExecuteNonQuery();
						}
					}
				}
			}
		}

		protected override void Invalidate<ST>(IEnumerable<ST> items)
		{
			// After the base handling, each item is also flagged Deleted in memory; an ST that
			// cannot be cast to IFolder throws here.
			base.Invalidate<ST>(items);
			foreach (ST current in items)
			{
				IFolder folder = (IFolder)((object)current);
				folder.Flags |= FolderFlags.Deleted;
			}
		}

		protected override void RemoveOids<ST>(object senderContext, string oidList, IEnumerable<ST> items)
		{
			// Only entries that parse as signed integers are kept, reformatted with the invariant
			// culture, so the IN list holds only numbers; e.g. "3, 7,x" yields "3,7". A null
			// oidList leaves the list empty. The attribute rows are deleted before the base
			// removes the folders.
			List<string> oids = new List<string>();
			if (oidList != null)
			{
				foreach (string part in oidList.Split(','))
				{
					long oid;
					if (long.TryParse(part.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out oid))
					{
						oids.Add(oid.ToString(CultureInfo.InvariantCulture));
					}
				}
			}
			using (IDbCommand dbCommand = this.databaseConnection.CreateCommand())
			{
				dbCommand.CommandText = "DELETE FROM folders.FolderAttributes WHERE \"parentId\" IN (" + string.Join(",", oids) + ")";
				dbCommand.Prepare();
				dbCommand.ExecuteNonQuery();
			}
			base.RemoveOids<ST>(senderContext, oidList, items);
		}

		/// <summary>
		/// Turns conditions on "folderPath" and "folderFlags" into a test on the item's "folder"
		/// column by converting the same test against folders.Folders "path" or "flags" and
		/// wrapping it in an IN subquery. With IdentifierFiltering set, the subquery is also tied
		/// to the outer row by "id"="folder". Any other condition returns false with processedQuery
		/// null.
		/// </summary>
		internal static bool FindItemWithFolderCallback(QueryCondition query, QueryContext context, out string processedQuery)
		{
			FieldQuery fieldQuery = query as FieldQuery;
			if (fieldQuery != null && fieldQuery.Name == "folderPath")
			{
				string text = QueryProcessor.ConvertQuery(fieldQuery.UpdateName("path"));
				if ((context & QueryContext.IdentifierFiltering) != 0)
				{
					processedQuery = string.Format(CultureInfo.InvariantCulture, "\"folder\" IN (SELECT \"id\" FROM folders.Folders WHERE \"id\"=\"folder\" AND {0})", new object[]
					{
						text
					});
				}
				else
				{
					processedQuery = string.Format(CultureInfo.InvariantCulture, "\"folder\" IN (SELECT \"id\" FROM folders.Folders WHERE {0})", new object[]
					{
						text
					});
				}
				return true;
			}
			FlagsQuery flagsQuery = query as FlagsQuery;
			if (flagsQuery != null && flagsQuery.Name == "folderFlags")
			{
				string text2 = QueryProcessor.ConvertQuery(new FlagsQuery("flags", flagsQuery.Value));
				if ((context & QueryContext.IdentifierFiltering) != 0)
				{
					processedQuery = string.Format(CultureInfo.InvariantCulture, "\"folder\" IN (SELECT \"id\" FROM folders.Folders WHERE \"id\"=\"folder\" AND {0})", new object[]
					{
						text2
					});
				}
				else
				{
					processedQuery = string.Format(CultureInfo.InvariantCulture, "\"folder\" IN (SELECT \"id\" FROM folders.Folders WHERE {0})", new object[]
					{
						text2
					});
				}
				return true;
			}
			processedQuery = null;
			return false;
		}
	}
}
