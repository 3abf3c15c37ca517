/*
 * Lets callers pass another IItemCollection to the bulk add, remove, move, copy and category
 * operations in place of a plain item collection. Each overload spreads the source items into a
 * new collection expression and forwards every other argument unchanged to the matching overload,
 * which does all the work. ForEachFolder stands apart: it partitions any sequence of
 * folder-bearing items by folder and invokes a callback once per folder.
 */
namespace RenriVel.Storage.Application;

using RenriVel.Collections;
using RenriVel.Commands;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public static class ItemCollectionExtensions
{
    /// <summary>
    /// The spread enumerates items once at call time, so later changes to the source collection do
    /// not affect the set that is forwarded.
    /// </summary>
    public static void AddRange<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, CancellationToken cancellationToken = default)
        => itemCollection.AddRange([.. items], cancellationToken);

    public static void AddRange<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, Action<CompletionEventArgs> uploadCompleted, CancellationToken cancellationToken = default)
        => itemCollection.AddRange([.. items], uploadCompleted, cancellationToken);

    public static bool RemoveRange<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, CancellationToken cancellationToken = default)
        => itemCollection.RemoveRange([.. items], cancellationToken);

    /// <summary>
    /// The optional arguments, including the category-name list that defaults to null, are passed
    /// through in the same order.
    /// </summary>
    public static void MoveRange<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, Folder destinationFolder, CancellationToken cancellationToken = default, List<string>? additionalCategoryNamesToRemove = null)
        => itemCollection.MoveRange([.. items], destinationFolder, cancellationToken, additionalCategoryNamesToRemove);

    public static List<TItem> CopyRange<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, Folder destinationFolder, CancellationToken cancellationToken = default, List<string>? additionalCategoryNamesToRemove = null)
        => itemCollection.CopyRange([.. items], destinationFolder, cancellationToken, additionalCategoryNamesToRemove);

    public static void AddItemsCategories<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, IReadOnlyList<string> categoryNames)
        => itemCollection.AddItemsCategories([.. items], categoryNames);

    public static void SetItemsCategories<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, IReadOnlyList<string> categoryNames)
        => itemCollection.SetItemsCategories([.. items], categoryNames);

    public static void RemoveItemsCategories<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, IReadOnlyList<string> categoryNames)
        => itemCollection.RemoveItemsCategories([.. items], categoryNames);

    public static void ClearItemsCategories<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items)
        => itemCollection.ClearItemsCategories([.. items]);

    public static void RenameItemsCategory<TItem>(this IItemCollection<TItem> itemCollection, IItemCollection<TItem> items, string oldCategoryName, string categoryName)
        => itemCollection.RenameItemsCategory([.. items], oldCategoryName, categoryName);

    /// <summary>
    /// GroupBy keeps groups in the order each folder first appears, and ToList builds every group
    /// before any callback runs. For items A in f1, B in f2 and C in f1, action runs with (f1, [A,
    /// C]) and then (f2, [B]). An empty sequence calls action zero times.
    /// </summary>
    public static void ForEachFolder<TItem>(this IEnumerable<TItem> items, Action<Folder, IReadOnlyList<TItem>> action) where TItem : IItemWithFolder
        => items.GroupBy(m => m.Folder).ToList().ForEach(g => action(g.Key, g.ToList()));
}
