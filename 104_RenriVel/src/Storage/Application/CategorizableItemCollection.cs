/*
 * Category operations for collections whose items can carry categories. Each public category is
 * turned into its stored category data object through the CategoriesManager singleton, and the
 * work is handed to the item repository seen as a category repository. The four bulk methods share
 * one order of steps. They wrap the items in ItemsToModify, change the stored items through the
 * repository, and only then call SynchronizeModify with the single field name "category", so the
 * change is reported after it has been stored.
 */
namespace RenriVel.Storage.Application
{
    using System.Collections.Generic;
    using RenriVel.Categories;
    using RenriVel.Storage.Application.Categories;
    using RenriVel.Storage.Category.Data;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Query;

    public abstract class CategorizableItemCollection<TItem, TStorageItem> : ItemCollection<TItem, TStorageItem>, ICategorizableItemCollection<TItem>
        where TItem : Item<TItem, TStorageItem>, ICategorizableItem, new()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        internal CategorizableItemCollection(Folder folder, FolderType resourceType, IRepository<TStorageItem> repository) :
            base(folder, resourceType, repository)
        {
        }

        /// <summary>
        /// Casts the shared itemRepository on every read, so a repository that does not implement
        /// ICategoriesItemRepository fails with InvalidCastException here, at first use, and not in
        /// the constructor.
        /// </summary>
        protected ICategoriesItemRepository<TStorageItem> CategoriesRepository
        {
            get
            {
                return (ICategoriesItemRepository<TStorageItem>) this.itemRepository;
            }
        }

        /// <summary>
        /// Gets items with given category
        /// </summary>
        /// <param name="category">The category</param>
        /// <returns>The list of items</returns>
        public IEnumerable<TItem> FindItemsByCategory(ICategory category)
        {
            CategoryItem categoryItem = CategoriesManager.Instance.GetCategoryItem(category);

            foreach (TStorageItem repositoryItem in this.CategoriesRepository.FindItemsByCategory(categoryItem.DataObject))
            {
                yield return this.CreateItemObject(repositoryItem);
            }
        }

        public virtual void AddItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories)
        {
            ItemsToModify itemsToModify = new ItemsToModify(items);

            // The category list is built in full before the repository call, so the categories are
            // enumerated exactly once.
            CategoriesRepository.AddItemsCategories(itemsToModify.StorageItems, getCategoriesIRepositoryItems(categories));

            SynchronizeModify(itemsToModify, new[] { "category" });
        }

        public virtual void SetItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories)
        {
            ItemsToModify itemsToModify = new ItemsToModify(items);

            CategoriesRepository.SetItemsCategories(itemsToModify.StorageItems, getCategoriesIRepositoryItems(categories));

            SynchronizeModify(itemsToModify, new[] { "category" });
        }

        public virtual void RemoveItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories)
        {
            ItemsToModify itemsToModify = new ItemsToModify(items);

            CategoriesRepository.RemoveItemsCategories(itemsToModify.StorageItems, getCategoriesIRepositoryItems(categories));

            SynchronizeModify(itemsToModify, new[] { "category" });
        }

        public virtual void ClearItemsCategories(IEnumerable<TItem> items)
        {
            ItemsToModify itemsToModify = new ItemsToModify(items);

            // Clearing needs no category list; it passes only the stored items.
            CategoriesRepository.ClearItemsCategories(itemsToModify.StorageItems);

            SynchronizeModify(itemsToModify, new[] { "category" });
        }

        /// <summary>
        /// Gets repository interface for internal category database objects
        /// </summary>
        /// <param name="categories">The source public category list</param>
        /// <returns>The list of internal category database objects</returns>
        private IEnumerable<ICategoryRepositoryItem> getCategoriesIRepositoryItems(IEnumerable<ICategory> categories)
        {
            List<ICategoryRepositoryItem> result = new List<ICategoryRepositoryItem>();

            foreach (ICategory category in categories)
            {
                result.Add(CategoriesManager.Instance.GetCategoryItem(category).DataObject);
            }

            return result;
        }
    }
}
