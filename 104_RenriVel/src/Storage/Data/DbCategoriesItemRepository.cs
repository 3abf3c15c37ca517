using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data.SQLite;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Provides category extensions for items.
    /// </summary>
    internal abstract class DbCategoriesItemRepository<TStorageItem> : DbRepository<TStorageItem>, ICategoriesItemRepository<TStorageItem> where TStorageItem : class, ICategorizableRepositoryItemInternal
    {
        /// <summary>
        /// The category repository is shared, so this instance subscribes to its relation events in
        /// the constructor and must unsubscribe in Dispose, or the shared repository keeps this one
        /// alive and keeps calling it.
        /// </summary>
        private readonly ICategoryRepository categoryRepository;

        // only send one error report per application session to prevent spam
        private static bool zombieRelationAlreadySent = false;

        /// <summary>
        /// Gets the <see cref="CategoryParentType"/> or the item type.
        /// </summary>
        /// <value>The parent type.</value>
        protected abstract CategoryParentTypes CategoryParentType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DbCategoriesItemRepository&lt;TStorageItem&gt;"/> class.
        /// </summary>
        /// <param name="compactor">The compactor.</param>
        /// <param name="indexTable"></param>
        /// <param name="readWriteDatabaseNames">The read write database names.</param>
        /// <param name="readOnlyDatabaseNames">The read only database names.</param>
        protected DbCategoriesItemRepository(Compactor compactor, string indexTable, string[] readWriteDatabaseNames, string[] readOnlyDatabaseNames) :
            base(compactor, indexTable, UpdateReadWriteDatabaseNames(readWriteDatabaseNames), UpdateReadOnlyDatabaseNames(readOnlyDatabaseNames))
        {
            // Every relation event for any parent type reaches this handler set; each handler
            // filters by CategoryParentType before touching items.
            categoryRepository = RepositoryFactory.CategoryRepository;
            categoryRepository.AddingRelations += categoryRepository_AddingRelations;
            categoryRepository.AddedRelations += categoryRepository_AddedRelations;
            categoryRepository.ModifyingRelations += categoryRepository_ModifyingRelations;
            categoryRepository.ModifiedRelations += categoryRepository_ModifiedRelations;
            categoryRepository.RemovingRelations += categoryRepository_RemovingRelations;
            categoryRepository.RemovedRelations += categoryRepository_RemovedRelations;
        }

        /// <summary>
        /// Returns the array unchanged; only the read-only list gets the extra database.
        /// </summary>
        private static string[] UpdateReadWriteDatabaseNames(string[] readWriteDatabaseNames)
        {
            return readWriteDatabaseNames;
        }

        /// <summary>
        /// Appends "category_index" after the given names so the category relation table can be
        /// referenced in generated SQL. With names {"a", "b"} the result is {"a", "b",
        /// "category_index"}. A null input throws.
        /// </summary>
        private static string[] UpdateReadOnlyDatabaseNames(string[] readOnlyDatabaseNames)
        {
            // add some databases
            string[] tempReadOnlyDatabases = new string[readOnlyDatabaseNames.Length + 1];

            // copy the old databases
            int i = 0;
            foreach (string database in readOnlyDatabaseNames)
            {
                tempReadOnlyDatabases[i++] = database;
            }

            // add the new one
            tempReadOnlyDatabases[i] = "category_index";

            return tempReadOnlyDatabases;
        }

        /// <summary>
        /// Unsubscribes the same six handlers the constructor attached; the two lists must stay
        /// matched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                categoryRepository.AddingRelations -= categoryRepository_AddingRelations;
                categoryRepository.AddedRelations -= categoryRepository_AddedRelations;
                categoryRepository.ModifyingRelations -= categoryRepository_ModifyingRelations;
                categoryRepository.ModifiedRelations -= categoryRepository_ModifiedRelations;
                categoryRepository.RemovingRelations -= categoryRepository_RemovingRelations;
                categoryRepository.RemovedRelations -= categoryRepository_RemovedRelations;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles processing a query tree for items.
        /// </summary>
        /// <param name="query">The query to handle.</param>
        /// <param name="context">The context of the query.</param>
        /// <param name="processedQuery">The processed query.</param>
        /// <returns>Processed query.</returns>
        protected override bool FindCallback(QueryCondition query, QueryContext context, out string processedQuery)
        {
            // A "categoryId" condition has no column in the item table, so it is rewritten as a
            // subquery on category_index.CategoryRelations restricted to this repository's parent
            // type. Any other name falls through to the base handler.
            FieldQuery fieldQuery = query as FieldQuery;
            if (fieldQuery != null)
            {
                // The match is case-sensitive: "CategoryId" is not rewritten and goes to the base
                // handler.
                if (string.Compare(fieldQuery.Name, "categoryId", StringComparison.InvariantCulture) == 0)
                {
                    // The inner condition is rebuilt under the same name so the converted SQL
                    // refers to the relation table's categoryId column.
                    string queryString = Query.Db.QueryProcessor.ConvertQuery(new FieldQuery("categoryId", fieldQuery.Value as string, fieldQuery.Match));

                    // The parentType filter stops relations that belong to other item types with
                    // the same oid from matching.
                    processedQuery = string.Format(@"""id"" IN (SELECT ""parentId"" FROM category_index.CategoryRelations WHERE {0}.""id"" = ""category_index"".""CategoryRelations"".""parentId"" AND {1} AND category_index.CategoryRelations.parentType = {2})", indexTable, queryString, (ulong)CategoryParentType);
                    return true;
                }
            }

            ListQuery listQuery = query as ListQuery;
            if (listQuery != null)
            {
                if (string.Compare(listQuery.Name, "categoryId", StringComparison.InvariantCulture) == 0)
                {
                    string queryString = Query.Db.QueryProcessor.ConvertQuery(new ListQuery("categoryId", listQuery.Values));

                    processedQuery = string.Format(@"""id"" IN (SELECT ""parentId"" FROM category_index.CategoryRelations WHERE {0}.""id"" = ""category_index"".""CategoryRelations"".""parentId"" AND {1} AND category_index.CategoryRelations.parentType = {2})", indexTable, queryString, (ulong)CategoryParentType); 
                    return true;
                }
            }

            IntegerListQuery integerListQuery = query as IntegerListQuery;
            if (integerListQuery != null)
            {
                if (string.Compare(integerListQuery.Name, "categoryId", StringComparison.InvariantCulture) == 0)
                {
                    string queryString = Query.Db.QueryProcessor.ConvertQuery(new IntegerListQuery("categoryId", integerListQuery.Values));

                    processedQuery = string.Format(@"""id"" IN (SELECT ""parentId"" FROM category_index.CategoryRelations WHERE {0}.""id"" = ""category_index"".""CategoryRelations"".""parentId"" AND {1} AND category_index.CategoryRelations.parentType = {2})", indexTable, queryString, (ulong)CategoryParentType);
                    return true;
                }
            }

            // Reached by every condition that is not a categoryId field, list or integer-list
            // query.
            return base.FindCallback(query, context, out processedQuery);
        }

        /// <summary>
        /// Removes the oids and its relations.
        /// </summary>
        /// <param name="senderContext">The sender context.</param>
        /// <param name="oidList">The oid list (or query) to remove.</param>
        /// <param name="items">The items to remove.</param>
        protected override void RemoveOids<ST>(object senderContext, string oidList, IEnumerable<ST> items)
        {
            // Items are removed first and their category relations afterwards; a failure in the
            // base removal leaves the relations in place.
            base.RemoveOids<ST>(senderContext, oidList, items);
            CategoryRepository.RemoveItemRelations(items);
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.AddingRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_AddingRelations(object sender, ItemEventArgs<CategoryRelation> e)
        {
            // "Adding" handlers run before the relation change, so they only announce the affected
            // items; the relations themselves are applied in the matching "Added" handler.
            var items = GetItemsFromRelations(e.Items);
            // Relations for other parent types, or whose parents are not found, yield no items and
            // therefore no event.
            if (items.Count == 0) return;

            OnModifyingItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(new string[] { "category", "CategoryRelation.Add" }, items));
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.AddedRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_AddedRelations(object sender, ItemEventArgs<CategoryRelation> e)
        {
            // The relations are narrowed to this parent type first so that a relation for another
            // item type with the same oid is never applied here.
            var filteredRelations = FilterRelations(e.Items);

            // check we have any items to update
            if (filteredRelations.Count == 0) return;

            var items = GetItemsFromRelations(filteredRelations);
            var dictionary = BuildItemDictionary(items);

            // The cast assumes every relation in the event is a DbCategoryRelation; any other
            // CategoryRelation type throws InvalidCastException.
            foreach (DbCategoryRelation relation in filteredRelations)
            {
                TStorageItem item;
                // A relation whose parent oid was not returned by the lookup refers to an item
                // that no longer exists; it is reported and skipped, and the rest are still
                // applied.
                if (dictionary.TryGetValue(relation.parentOid, out item))
                {
                    item.AddCategoryRelationInternal(relation);
                }
                else
                {
                    // zombie category
                    ReportZombieRelationOnce(relation);
                }
            }

            OnModifiedItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(new string[] { "category", "CategoryRelation.Add" }, items));
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.ModifyingRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemPropertyChangedEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_ModifyingRelations(object sender, ItemPropertyChangedEventArgs<CategoryRelation> e)
        {
            var items = GetItemsFromRelations(e.Items);
            if (items.Count == 0) return;

            // The relation's property names are prefixed with "CategoryRelation" and "category" is
            // added, so listeners can tell category changes from changes to the item's own fields.
            ICollection<string> changedProperties = ItemPropertyChangedEventArgs<object>.PrependClassName("CategoryRelation", e.PropertyNames);
            changedProperties.Add("category");

            OnModifyingItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(changedProperties, items));
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.ModifiedRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemPropertyChangedEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_ModifiedRelations(object sender, ItemPropertyChangedEventArgs<CategoryRelation> e)
        {
            var filteredRelations = FilterRelations(e.Items);

            // check we have any items to update
            if (filteredRelations.Count == 0) return;

            var items = GetItemsFromRelations(filteredRelations);
            var dictionary = BuildItemDictionary(items);

            foreach (DbCategoryRelation relation in filteredRelations)
            {
                TStorageItem item;
                if (dictionary.TryGetValue(relation.parentOid, out item))
                {
                    item.ModifyCategoryRelationInternal(relation);
                }
                else
                {
                    // zombie category
                    ReportZombieRelationOnce(relation);
                }
            }

            // resort the categories if we changed the priority
            if (e.PropertyNames.Contains("Category.priority"))
            {
                foreach (TStorageItem item in items)
                {
                    item.SortCategories();
                }
            }

            ICollection<string> changedProperties = ItemPropertyChangedEventArgs<object>.PrependClassName("CategoryRelation", e.PropertyNames);
            changedProperties.Add("category");

            OnModifiedItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(changedProperties, items));
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.RemovingRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_RemovingRelations(object sender, ItemEventArgs<CategoryRelation> e)
        {
            var items = GetItemsFromRelations(e.Items);
            if (items.Count == 0) return;

            OnModifyingItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(new string[] { "category", "CategoryRelation.Remove" }, items));
        }

        /// <summary>
        /// Handler for the <see cref="ICategoryRepository.RemovedRelations"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">An <see cref="ItemEventArgs&lt;CategoryRelation&gt;"/> instance containing the event data.</param>
        protected void categoryRepository_RemovedRelations(object sender, ItemEventArgs<CategoryRelation> e)
        {
            var filteredRelations = FilterRelations(e.Items);

            // check we have any items to update
            if (filteredRelations.Count == 0) return;

            var items = GetItemsFromRelations(filteredRelations);
            var dictionary = BuildItemDictionary(items);

            foreach (DbCategoryRelation relation in filteredRelations)
            {
                TStorageItem item;
                if (dictionary.TryGetValue(relation.parentOid, out item))
                {
                    item.RemoveCategoryRelationInternal(relation);
                }
                else
                {
                    // zombie category
                    ReportZombieRelationOnce(relation);
                }
            }

            OnModifiedItems(this, new ItemPropertyChangedEventArgs<TStorageItem>(new string[] { "category", "CategoryRelation.Remove" }, items));
        }

        /// <summary>
        /// The flag is set before the report is sent, so even a report that throws is never
        /// retried. Any exception is swallowed so a reporting failure cannot interrupt the relation
        /// event.
        /// </summary>
        private static void ReportZombieRelationOnce(DbCategoryRelation relation)
        {
            if (!zombieRelationAlreadySent)
            {
                zombieRelationAlreadySent = true; // set this here so we don't send more than one of these.

                try
                {
                    ErrorReporter.CreateReportService().ReportCommentAsync("REPORT_SERVICE_KEY",
                        string.Format("{0} ({1})\r\nWindows: {2}\r\nFramework: {3}\r\n\r\nZombie Relation: Category: {4}({5}), Relation: {6}({7})", BrandingUtils.BrandName, System.Windows.Forms.Application.ProductVersion, System.Environment.OSVersion, System.Environment.Version,
                        relation.Category.Name, relation.Category.Oid, relation.ParentType.ToString(), relation.ParentOid));
                }
                catch
                {
                    // eat it
                }
            }
        }

        #region Helper Methods
        protected ICategoryRepository CategoryRepository
        {
            get { return categoryRepository; }
        }

        /// <summary>
        /// Gets the items from relations.
        /// </summary>
        /// <param name="relations">The relations.</param>
        /// <returns></returns>
        protected IList<TStorageItem> GetItemsFromRelations(IList<CategoryRelation> relations)
        {
            Dictionary<ulong, object> uniqueOids = new Dictionary<ulong, object>();
            foreach (CategoryRelation relation in relations)
            {
                if (relation.ParentType == CategoryParentType)
                {
                    // Using a dictionary key removes duplicates when several relations share a
                    // parent.
                    uniqueOids[relation.ParentOid] = null;
                }
            }

            List<TStorageItem> items = new List<TStorageItem>(uniqueOids.Count);
            items.AddRange(Find(new QueryDefinition(new IntegerListQuery("id", uniqueOids.Keys))));
            return items;
        }

        /// <summary>
        /// Filters the items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        protected List<TStorageItem> FilterItems(IList<ICategorizableRepositoryItem> items)
        {
            List<TStorageItem> filteredItems = new List<TStorageItem>();
            foreach (ICategorizableRepositoryItem item in items)
            {
                if (item.CategoryParentType == CategoryParentType)
                {
                    filteredItems.Add((TStorageItem)item);
                }
            }
            return filteredItems;
        }

        /// <summary>
        /// Filters the relations.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        protected List<CategoryRelation> FilterRelations(IList<CategoryRelation> items)
        {
            var filteredItems = new List<CategoryRelation>();
            foreach (CategoryRelation item in items)
            {
                if (item.ParentType == CategoryParentType)
                {
                    filteredItems.Add(item);
                }
            }
            return filteredItems;
        }

        /// <summary>
        /// Builds the item dictionary.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        protected Dictionary<ulong, TStorageItem> BuildItemDictionary(IList<TStorageItem> items)
        {
            var dictionary = new Dictionary<ulong, TStorageItem>(items.Count);
            foreach (TStorageItem item in items)
            {
                dictionary.Add(item.Oid, item);
            }
            return dictionary;
        }
        #endregion

        #region ICategorizableRepositoryItem Members
        /// <summary>
        /// Internal method; Adds a category relation without generating events.
        /// </summary>
        /// <param name="parentItem">The parent item.</param>
        /// <param name="items">The items.</param>
        /// <param name="targetCollection">The target collection.</param>
        /// <returns></returns>
        internal IEnumerable<CategoryRelation> AddCategoryRelations(ICategorizableRepositoryItem parentItem, IEnumerable<CategoryRelation> items, ICollection<CategoryRelation> targetCollection)
        {
            IEnumerable<CategoryRelation> newRelations;
            // The reserved lock is held across the category repository call so the relation write
            // is not interleaved with other writes on this repository's database.
            using (databaseLock.ReservedLock())
            {
                newRelations = categoryRepository.AddRelation(parentItem, items, targetCollection);
            }
            return newRelations;
        }

        /// <summary>
        /// Internal method; Removes a category relation without generating events.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        internal bool RemoveCategoryRelations(IEnumerable<CategoryRelation> items)
        {
            bool success;
            using (databaseLock.ReservedLock())
            {
                success = categoryRepository.RemoveRelations(items);
            }
            return success;
        }

        /// <summary>
        /// Finds the items by category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns></returns>
        public IEnumerable<TStorageItem> FindItemsByCategory(ICategoryRepositoryItem category)
        {
            // Looks up parent oids for this repository's parent type only, then loads the matching
            // items; an empty oid list gives an empty result.
            IList<ulong> parentOids = categoryRepository.GetParentOidsForCategories(new ICategoryRepositoryItem[] { category }, CategoryParentType);
            return Find(new QueryDefinition(new IntegerListQuery("id", parentOids)));
        }

        /// <summary>
        /// Adds the items to the specified categories.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="categories">The categories.</param>
        public void AddItemsCategories(IEnumerable<TStorageItem> items, IEnumerable<ICategoryRepositoryItem> categories)
        {
            using (databaseLock.ReservedLock())
            {
                categoryRepository.AddItemsCategories(items, categories);
            }
        }

        /// <summary>
        /// Removes the items fromm the specified categories.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="categories">The categories.</param>
        public void RemoveItemsCategories(IEnumerable<TStorageItem> items, IEnumerable<ICategoryRepositoryItem> categories)
        {
            using (databaseLock.ReservedLock())
            {
                categoryRepository.RemoveItemsCategories(items, categories);
            }
        }

        /// <summary>
        /// Sets the items to be only in the specified categories.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="categories">The categories.</param>
        public void SetItemsCategories(IEnumerable<TStorageItem> items, IEnumerable<ICategoryRepositoryItem> categories)
        {
            using (databaseLock.ReservedLock())
            {
                categoryRepository.SetItemsCategories(items, categories);
            }
        }

        /// <summary>
        /// Like the other category edits, runs under the reserved database lock.
        /// </summary>
        public void ClearItemsCategories(IEnumerable<TStorageItem> items)
        {
            using (databaseLock.ReservedLock())
            {
                categoryRepository.ClearItemsCategories(items);
            }
        }
        #endregion
    }
}
