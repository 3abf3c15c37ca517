/*
 * Reads folder rows from the folders.Folders table of the old store into Folder objects and
 * refuses every write. Load builds a Folder from the current row, then runs a second query on
 * FolderAttributes keyed by that folder's Oid and adds each name/value pair to its Properties.
 * Store, Update and RemoveOids throw NotSupportedException.
 */
using System;
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage;
using System.Security.Cryptography;
using RenriVel.Mail;
using RenriVel.Contact;
using RenriVel.Categories;
using RenriVel.Accounts;
using RenriVel.Storage.Schedule;

namespace RenriVel.Importers.Version6.Storage
{
	class DbFolderRepository : DbRepository<IFolder>
	{
		public DbFolderRepository(
			DataStore dataStore) :
			base(
				dataStore,
				"",
				"folders.Folders",
				new string[]
				{
					"folders"
				})
		{
		}

		protected override IFolder Load(IDataReader reader)
		{
			// Integer columns come back as long and are cast through long to ulong. The delimiter
			// is the first character of its string, so an empty delimiter string makes this throw.
			// Null uniqueId, versionId and contentVersionId become null.
			Folder folder = new Folder(
				(ulong)(long)reader["id"],
				(ulong)(long)reader["parentFolderId"],
				(string)reader["name"],
				((string)reader["delimiter"])[0],
				reader["path"] as string,
				(FolderFlags)(long)reader["flags"],
				reader["uniqueId"] is DBNull ? null : reader["uniqueId"],
				reader["versionId"] is DBNull ? null : reader["versionId"],
				(ulong)(long)reader["syncFlags"],
				(ulong)(long)reader["syncFolder"],
				reader["contentVersionId"] is DBNull ? null : reader["contentVersionId"]);
			// This attribute query uses folder.Oid, so it can only run once the Folder above has
			// been built.
			using (IDbCommand command = databaseConnection.CreateCommand())
			{
				command.CommandText = "select name, value from FolderAttributes where parentId=@parentId";
				AddParameter(command, "@parentId", folder.Oid);
				using (IDataReader attrReader = command.ExecuteReader())
				{
					while (attrReader.Read())
					{
						folder.Properties.Add((string)attrReader[0], attrReader[1]);
					}
				}
			}
			return folder;
		}

		protected override IFolder Store(IFolder item)
		{
			throw new NotSupportedException();
		}

		protected override void Update(IEnumerable<IFolder> items, IEnumerable<string> propertyNames)
		{
			throw new NotSupportedException();
		}

		protected override void RemoveOids(object senderContext, string oidList)
		{
			throw new NotSupportedException();
		}
	}
}
