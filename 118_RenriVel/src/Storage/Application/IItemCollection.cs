/*
 * Collection contract for items of one type. It offers enumeration, Count and IsReadOnly, single
 * and batch add, remove, move and copy, bulk category edits, change events, activation, and folder
 * synchronization. Most operations come in pairs, one without a CancellationToken and one with it.
 * Removals return a bool, and copies return TItem values, either one item or a list.
 */
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Storage.Application;

public interface IItemCollection<TItem>: IEnumerable<TItem> {
    int Count { get; }
    bool IsReadOnly { get; }

    void Add(TItem item);
    void Add(TItem item, CancellationToken cancellationToken);
    void Clear();
    bool Contains(TItem item);
    bool Remove(TItem item);
    bool Remove(TItem item, CancellationToken cancellationToken);

    /// <summary>
    /// Batch operations take an IReadOnlyList, so callers pass an indexed, materialized list rather
    /// than a lazy sequence.
    /// </summary>
    void AddRange(IReadOnlyList<TItem> items);
    void AddRange(IReadOnlyList<TItem> items, CancellationToken cancellationToken);
    /// <summary>
    /// AddRange is the only add operation that takes a completion callback, here for the upload.
    /// </summary>
    void AddRange(IReadOnlyList<TItem> items, Action<CompletionEventArgs> uploadCompleted, CancellationToken cancellationToken);
    bool RemoveRange(IReadOnlyList<TItem> items);
    bool RemoveRange(IReadOnlyList<TItem> items, CancellationToken cancellationToken);

    void Move(TItem item, Folder destinationFolder);
    void Move(TItem item, Folder destinationFolder, CancellationToken cancellationToken);
    void MoveRange(IReadOnlyList<TItem> items, Folder destinationFolder);
    /// <summary>
    /// additionalCategoryNamesToRemove defaults to null, so callers may omit it; the shorter
    /// overload takes neither it nor a token.
    /// </summary>
    void MoveRange(IReadOnlyList<TItem> items, Folder destinationFolder, CancellationToken cancellationToken, List<string> additionalCategoryNamesToRemove = null);
    TItem Copy(TItem item, Folder destinationFolder);
    TItem Copy(TItem item, Folder destinationFolder, CancellationToken cancellationToken);
    List<TItem> CopyRange(IReadOnlyList<TItem> items, Folder destinationFolder);
    List<TItem> CopyRange(IReadOnlyList<TItem> items, Folder destinationFolder, CancellationToken cancellationToken, List<string> additionalCategoryNamesToRemove = null);

    // Category support is only for items with Item.DefaultItemType == ItemType.Task || ItemType.Mail || ItemType.Contact || ItemType.Event || ItemType.IndexedAttachment
    // Default ItemType derived from collection (e.g. folder)
    void AddItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames);
    void SetItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames);
    void RemoveItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames);
    void ClearItemsCategories(IReadOnlyList<TItem> items);
    void RenameItemsCategory(IReadOnlyList<TItem> items, string oldCategoryName, string categoryName);

    /// <summary>
    /// NewItems and RemoveItems deliver the affected items in ItemEventArgs, while RefreshItems
    /// delivers property-change args.
    /// </summary>
    event System.EventHandler<ItemEventArgs<TItem>> NewItems;
    event System.EventHandler<ItemEventArgs<TItem>> RemoveItems;
    event System.EventHandler<ItemPropertyChangedEventArgs<TItem>> RefreshItems;

    /// <summary>
    /// Activate and Deactivate share an optional visual flag that defaults to false.
    /// </summary>
    void Activate(bool visual = false);
    void Deactivate(bool visual = false);

    // Work only for folders
    /// <summary>
    /// Starts synchronization for this collection. Works for folders only.
    /// </summary>
    void Synchronize();
    void Synchronize(System.Action<CompletionEventArgs> completed);
    void Synchronize(SynchronizationPriority priority, System.Action<CompletionEventArgs> completed);

    /// <summary>
    /// Gets a Query to filter the items by persistent ids in an enabled index.
    /// </summary>
    QueryCondition GetItemsByPersistentIdsQuery(
        List<string> persistentItemIds);
}
