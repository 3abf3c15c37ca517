using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application {
    /// <summary>
    /// Static factory for items built from a storage item; the constraints tie the item and storage
    /// types together.
    /// </summary>
    public interface IItemCreation<TItem, TStorageItem> : IItemPlaceholderCreation<TItem>
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem {
        /// <summary>
        /// Wraps an existing storage item that lives in folder.
        /// </summary>
        static abstract TItem Create(Folder folder, TStorageItem storageItem);
    }

    public interface IItemPlaceholderCreation<TItem> {
        /// <summary>
        /// Creates an item with no stored data behind it.
        /// </summary>
        static abstract TItem CreatePlaceholder();
    }
}
