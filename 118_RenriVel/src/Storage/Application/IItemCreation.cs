using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application {
    /// <summary>
    /// Static factory for items built from a storage item; the constraints tie the item and storage
    /// types together.
    /// </summary>
    public interface IItemCreation<TItem, TStorageItem> : IItemPlaceholderCreation<TItem>
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem {
        // Each item type wraps an existing storage item that lives in folder with its own
        // "public static TItem Create(Folder folder, TStorageItem storageItem)" (net48 has no
        // static abstract interface members).
    }

    public interface IItemPlaceholderCreation<TItem> {
        // Each item type creates an item with no stored data behind it with its own
        // "public static TItem CreatePlaceholder()".
    }
}
