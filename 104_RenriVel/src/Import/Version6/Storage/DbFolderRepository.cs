/*
 * Reads folders out of the version 6 store's folders.Folders table for import. Load turns one row
 * into a FolderRepositoryItem, then runs a second query against FolderAttributes keyed by that
 * item's Oid and copies each name/value pair into its Properties. Store, Update and RemoveOids
 * throw NotImplementedException, so only reading is supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage
{
    internal class DbFolderRepository : DbRepositoryV6<IFolder>
    {
        /// <summary>
        /// Passes an empty location, folders.Folders as the index table and folders as the database
        /// name to the base repository.
        /// </summary>
        public DbFolderRepository(DataStore dataStore)
            : base(dataStore, "", "folders.Folders", new[] { "folders" })
        {
        }
        protected override IFolder Load(IDataReader reader)
        {
            // Null columns for uniqueId, versionId and contentVersionId become null, and the old
            // store has no display name or color; the delimiter
            // keeps only its first character, so an empty delimiter string throws here.
            var folder = new FolderRepositoryItem(reader.GetUInt64("id"), reader.GetUInt64("parentFolderId"),
                (string)reader["name"], ((string)reader["delimiter"])[0], reader["path"] as string,
				(FolderFlags)reader.GetInt64("flags"), reader.GetUniqueId("uniqueId"), reader.GetVersionId("versionId"),
                reader.GetUInt64("syncFlags"), reader.GetUInt64("syncFolder"), reader["contentVersionId"] is DBNull ? null : reader["contentVersionId"], null, null);

            // A new command is created and disposed for every loaded folder, so each folder row
            // costs one extra query.
            using (IDbCommand attrCommand = this.databaseConnection.CreateCommand())
            {
                attrCommand.CommandText = "select name, value from FolderAttributes where parentId=@parentId";
                AddParameter(attrCommand, "@parentId", folder.Oid);

                using (IDataReader attrReader = attrCommand.ExecuteReader())
                {
                    while (attrReader.Read())
                    {
                        // Attribute values stored as DBNull reach Properties as null rather than
                        // as DBNull.
                        folder.Properties.Add((string)attrReader[0], attrReader[1] is DBNull ? null : attrReader[1]);
                    }
                }
            }

            return folder;
        }
        /// <summary>
        /// This import source does not support writing, so this override and the two below it
        /// throw.
        /// </summary>
        protected override IFolder Store(IFolder item)
        {
            throw new NotImplementedException();
        }
        protected override void Update(IEnumerable<IFolder> items, IEnumerable<string> propertyNames)
        {
            throw new NotImplementedException();
        }

        protected override void RemoveOids(object senderContext, string oidList)
        {
            throw new NotImplementedException();
        }
    }
}
