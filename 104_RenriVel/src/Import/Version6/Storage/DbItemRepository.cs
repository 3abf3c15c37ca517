/*
 * Base for version 6 import repositories whose items carry categories. The constructor builds and
 * prepares one shared command that joins CategoryRelations to Categories and filters by a parent
 * id and by a parent type that the subclass fixes. LoadCategoryNames reuses that command under a
 * lock, and OnDisposing disposes it before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RenriVel.Storage.Data;

namespace RenriVel.Import.Version6.Storage
{
    internal abstract class DbItemRepository<TStorageItem> : DbRepositoryV6<TStorageItem>
        where TStorageItem : class, IRepositoryItem, ICategorizableRepositoryItem
    {
        private readonly IDbCommand loadCategoryNamesCommand;
        protected DbItemRepository(DataStore dataStore, string dbLocation, ulong categoryParentType, string indexTable, string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames)
            : base(dataStore, dbLocation, indexTable, readWriteDatabaseNames, readOnlyDatabaseNames)
        {
            this.loadCategoryNamesCommand = this.databaseConnection.CreateCommand();
            // The parent type is written into the SQL as a number, so 3 gives parentType = 3, and
            // only the parent id stays a parameter.
            this.loadCategoryNamesCommand.CommandText = "select \"Categories\".\"name\" from \"CategoryRelations\" left join \"Categories\" on " +
                "\"CategoryRelations\".\"categoryId\" = \"Categories\".\"id\" where \"CategoryRelations\".\"parentId\" = @parentId and \"CategoryRelations\".\"parentType\" = " + categoryParentType;
            this.loadCategoryNamesCommand.Prepare();
        }

        protected override void OnDisposing()
        {
            this.loadCategoryNamesCommand.Dispose();
            base.OnDisposing();
        }

        protected HashSet<string> LoadCategoryNames(ulong parentId)
        {
            // Names that differ only in case become one entry, so Work and work give a single
            // category.
            HashSet<string> categories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The lock stops one call from setting the parameter on the shared command while
            // another call is running it.
            lock (this.loadCategoryNamesCommand)
            {
                AddParameter(this.loadCategoryNamesCommand, "@parentId", parentId);

                using (IDataReader reader = this.loadCategoryNamesCommand.ExecuteReaderClearParams(_ => { }))
                {
                    while (reader.Read())
                    {
                        categories.Add(reader.GetString(0));
                    }
                }
            }

            return categories;
        }
    }
}
