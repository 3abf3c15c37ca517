/*
 * Per-type item synchronizer called with a folder and repository items. Add takes an optional
 * completion callback and cancellation. Copy and move are each split into a Pre and a Post call,
 * and copies pass source/target item pairs. Remove returns a result, and Modify receives item
 * pairs with the changed field names. Folder synchronization and item prefetch run at a given
 * priority.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Synchronization
{
    public interface IItemSynchronizer<TStorageItem> : ISyncPriorityItemSynchronizer
    {
        void Add(Folder folder, IEnumerable<TStorageItem> items);
        void Add(Folder folder, IEnumerable<TStorageItem> items, System.Action<CompletionEventArgs> completed, CancellationToken cancellationToken);

        void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder);
        void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder);
            
        /// <summary>
        /// Of the split operations, only PreMove returns a value, a MoveResult.
        /// </summary>
        MoveResult PreMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder);
        void PostMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder);

        RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items, System.Action<CompletionEventArgs> completed);

        void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields);

        void Synchronize(Folder folder, SynchronizationPriority priority, System.Action<CompletionEventArgs> completed);
        void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, CancellationToken cancellationToken, System.Action<CompletionEventArgs> completed);
    }
}
