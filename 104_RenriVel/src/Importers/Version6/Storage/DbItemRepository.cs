/*
 * Base for repositories whose items carry categories. On top of DbRepository it prepares, once per
 * instance, a query that joins CategoryRelations with Categories and returns the category names
 * linked to a parent id. The parent type is written into the SQL text as a number given by the
 * subclass, so each instance matches one kind of item only. LoadCategoryNames reuses the prepared
 * command under the database read lock and a lock on the command itself, and Dispose releases the
 * command before the base teardown.
 */
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage;
using RenriVel.Storage.Mail.Data;
using RenriVel.Mail;
using RenriVel.Contact;
using RenriVel.Categories;
using RenriVel.Accounts;
using RenriVel.Storage.Schedule;

namespace RenriVel.Importers.Version6.Storage
{
    abstract class DbItemRepository<TStorageItem> : DbRepository<TStorageItem>
		where TStorageItem : class, IRepositoryItem, ICategorizableRepositoryItem
	{
        private readonly IDbCommand loadCategoryNamesCommand;

        protected DbItemRepository(
            DataStore dataStore,
            string dbLocation,
            ulong categoryParentType,
            string indexTable,
            string[] readWriteDatabaseNames,
            string[] readOnlyDatabaseNames) :
            base(
                dataStore,
                dbLocation,
                indexTable,
                readWriteDatabaseNames,
                readOnlyDatabaseNames)
        {
            loadCategoryNamesCommand = this.databaseConnection.CreateCommand();
            // categoryParentType is concatenated into the SQL as a number, so only @parentId
            // changes between calls. For example, the mail subclass passes 4096 and gets a query
            // restricted to parentType = 4096.
            loadCategoryNamesCommand.CommandText =
                "select " + Quote("Categories") + "." + Quote("name") +
                    " from " + Quote("CategoryRelations") +
                    " left join " + Quote("Categories") +
                    " on " + Quote("CategoryRelations") + "." + Quote("categoryId") +
                        " = " + Quote("Categories") + "." + Quote("id") +
                    " where " + Quote("CategoryRelations") + "." + Quote("parentId") + " = @parentId and " +
                        Quote("CategoryRelations") + "." + Quote("parentType") +
                        " = " + categoryParentType;
            loadCategoryNamesCommand.Prepare();
        }

        protected override void Dispose(bool disposing)
        {
            loadCategoryNamesCommand.Dispose();
            
            base.Dispose(disposing);
        }

        protected List<string> LoadCategoryNames(ulong parentId)
        {
            List<string> categoryNames = new List<string>();

            // The command is shared by every caller, so adding the parameter, reading and clearing
            // it must all happen inside the command lock.
            using (databaseLock.ReadLock())
            lock (loadCategoryNamesCommand)
            {
                AddParameter(loadCategoryNamesCommand, "@parentId", parentId);

                using (IDataReader reader = loadCategoryNamesCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        categoryNames.Add(reader.GetString(0));
                    }
                }

                ClearParameters(loadCategoryNamesCommand);
            }

            // Returns an empty list when the parent has no matching category relations.
            return categoryNames;
        }
	}
}
