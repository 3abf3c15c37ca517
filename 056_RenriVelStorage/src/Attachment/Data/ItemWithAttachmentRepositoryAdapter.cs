/*
 * Wraps a repository of items that can own attachments and passes its members through to it. The
 * one added behaviour is a cascading delete. When the inner repository raises RemovingItems, the
 * adapter finds attachments whose owning oid is among the removed items and whose kind matches
 * itemType, and removes them from the attachment repository. Event subscriptions go straight to
 * the inner repository, so handlers receive its events directly. Interfaces such as compaction and
 * backup are reached by casting the inner repository, which throws InvalidCastException if it does
 * not implement them.
 */
using RenriVel.Storage.Attachment.Query;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace RenriVel.Storage.Attachment.Data
{
    public class ItemWithAttachmentRepositoryAdapter<TStorageItem> : IRepository<TStorageItem>, IRepositoryBase, IDisposable, ICompactable, IBackupCapableRepository, IRepositoryWithLocalTimeCache where TStorageItem: IRepositoryItem
    {
        /// <summary>
        /// Does all the actual storage work and is disposed together with the adapter.
        /// </summary>
        private IRepository<TStorageItem> innerRepository;

        /// <summary>
        /// Used only to find and remove the attachments of removed items; the adapter never
        /// disposes it.
        /// </summary>
        private IRepository<IAttachmentRepositoryItem> attachmentRepository;

        /// <summary>
        /// Matched against the type column, so removals select only attachments of this item kind.
        /// </summary>
        private AttachmentsItemType itemType;

        public ItemWithAttachmentRepositoryAdapter(IRepository<TStorageItem> innerRepository, IRepository<IAttachmentRepositoryItem> attachmentRepository, AttachmentsItemType itemType)
        {
            this.innerRepository = innerRepository;
            this.attachmentRepository = attachmentRepository;
            this.itemType = itemType;
            // The cleanup handler is attached at construction, so it runs whenever the inner
            // repository raises RemovingItems.
            innerRepository.RemovingItems  += InnerRepository_RemovingItems;
        }

        private void InnerRepository_RemovingItems(object sender, ItemEventArgs<TStorageItem> e)
        {
            // Example: removing items 3 and 8 with itemType Note finds the attachments with
            // attachmentsItemId 3 or 8 and type Note. Those attachments are removed while the
            // RemovingItems event is being handled.
            attachmentRepository.Remove(attachmentRepository.Find(new AttachmentItemIdQuery(e.Items.Select(i => i.Oid).ToArray(), itemType)));
        }

        /// <summary>
        /// The accessors add and remove handlers on the inner repository, so the adapter keeps no
        /// handler list of its own.
        /// </summary>
        public event EventHandler<ItemEventArgs<TStorageItem>> AddedItems
        {
            add
            {
                innerRepository.AddedItems += value;
            }
            remove
            {
                innerRepository.AddedItems -= value;
            }
        }

        public event EventHandler<ItemPropertyChangedEventArgs<TStorageItem>> ModifiedItems
        {
            add
            {
                innerRepository.ModifiedItems += value;
            }
            remove
            {
                innerRepository.ModifiedItems -= value;
            }
        }

        public event EventHandler<ItemPropertyChangedEventArgs<TStorageItem>> ModifyingItems
        {
            add
            {
                innerRepository.ModifyingItems += value;
            }
            remove
            {
                innerRepository.ModifyingItems -= value;
            }
        }

        public event EventHandler<ItemEventArgs<TStorageItem>> RemovedItems
        {
            add
            {
                innerRepository.RemovedItems += value;
            }
            remove
            {
                innerRepository.RemovedItems -= value;
            }
        }

        /// <summary>
        /// Handlers added here sit on the same event as the adapter's own cleanup handler.
        /// </summary>
        public event EventHandler<ItemEventArgs<TStorageItem>> RemovingItems
        {
            add
            {
                innerRepository.RemovingItems += value;
            }
            remove
            {
                innerRepository.RemovingItems -= value;
            }
        }

        public long Repair(RepairMode mode, CancellationToken token)
        {
            return innerRepository.Repair(mode, token);
        }

        public IEnumerable<TStorageItem> Add<ST>(object senderContext, IEnumerable<ST> items) where ST : TStorageItem
        {
            return innerRepository.Add(senderContext, items);
        }

        /// <summary>
        /// Stored on the adapter itself and not passed through to the inner repository.
        /// </summary>
        int ICompactable.CompactorSlot { get; set; }

        public long Compact(long pages)
        {
            // Throws InvalidCastException if the inner repository is not ICompactable.
            return ((ICompactable) innerRepository).Compact(pages);
        }

        public void Dispose()
        {
            // Unsubscribes before disposing so the inner repository no longer refers to this
            // adapter. The attachment repository stays open.
            innerRepository.RemovingItems -= InnerRepository_RemovingItems;
            ((IDisposable)innerRepository).Dispose();
        }

        public IEnumerable<TStorageItem> Find(QueryCondition condition = null, OrderModifier order = null, int? limit = null)
        {
            return innerRepository.Find(condition, order, limit);
        }

        public TStorageItem FindByOid(ulong oid)
        {
            return innerRepository.FindByOid(oid);
        }

        public TStorageItem[] FindByOids(IList<ulong> oids)
        {
            return innerRepository.FindByOids(oids);
        }

        public void FindByOids(IList<ulong> oids, TStorageItem[] items)
        {
            innerRepository.FindByOids(oids, items);
        }

        public List<SortKey> FindOids(QueryCondition condition, CancellationToken cancellationToken, params SortField[] sortKeys)
        {
            return innerRepository.FindOids(condition, cancellationToken, sortKeys);
        }

        public List<SortKey> FindOids(QueryCondition condition, OrderModifier order, int? limit, CancellationToken cancellationToken, params SortField[] sortKeys)
        {
            return innerRepository.FindOids(condition, order, limit, cancellationToken, sortKeys);
        }

        public void IterateOids(Action<SortKey> callback, QueryCondition condition, params SortField[] sortKeys)
        {
            innerRepository.IterateOids(callback, condition, sortKeys);
        }

        public void IterateRecordIds(Action<RecordIds> callback, QueryCondition condition)
        {
            innerRepository.IterateRecordIds(callback, condition);
        }

        public ulong GetCount(QueryCondition query)
        {
            return innerRepository.GetCount(query);
        }

        public long GetFreePageCount()
        {
            return ((ICompactable)innerRepository).GetFreePageCount();
        }

        public ulong GetMax(string propertyName, QueryCondition query)
        {
            return innerRepository.GetMax(propertyName, query);
        }

        public ulong GetMin(string propertyName, QueryCondition query)
        {
            return innerRepository.GetMin(propertyName, query);
        }

        public void ModifyItem<ST>(object senderContext, ST item, IReadOnlyList<string> propertyNames) where ST : TStorageItem
        {
            innerRepository.ModifyItem(senderContext, item, propertyNames);
        }

        public void Modify<ST>(object senderContext, IEnumerable<ST> items, IReadOnlyList<string> propertyNames) where ST : TStorageItem
        {
            innerRepository.Modify(senderContext, items, propertyNames);
        }

        /// <summary>
        /// Attachment cleanup happens through the inner repository's RemovingItems event, not in
        /// this method.
        /// </summary>
        public void Remove<ST>(object senderContext, IEnumerable<ST> items) where ST : TStorageItem
        {
            innerRepository.Remove(senderContext, items);
        }

        public TStorageItem Revert(ulong oid)
        {
            return innerRepository.Revert(oid);
        }

        /// <summary>
        /// Backs up only the inner repository; the attachment repository is not part of this
        /// backup.
        /// </summary>
        public void Backup(string dataStoreLocation, IDbConnection sourceConnection, IDbConnection destinationConnection, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            ((IBackupCapableRepository)innerRepository).Backup(dataStoreLocation, sourceConnection, destinationConnection, token, progressTracker);
        }

        public IDisposable AcquireReservedLock()
        {
            return ((IBackupCapableRepository)innerRepository).AcquireReservedLock();
        }

        public IDbTransaction StartImmediateReadTransaction(IDbConnection backupSourceConnection)
        {
            return ((IBackupCapableRepository)innerRepository).StartImmediateReadTransaction(backupSourceConnection);
        }

        /// <summary>
        /// Like the other backup members, this casts the inner repository and throws if it does not
        /// implement IBackupCapableRepository.
        /// </summary>
        public long TotalSize => ((IBackupCapableRepository)innerRepository).TotalSize;

        public IDbConnection CreateBackupConnection()
        {
            return ((IBackupCapableRepository)innerRepository).CreateBackupConnection();
        }

        public void CheckpointDatabase()
        {
            innerRepository.CheckpointDatabase();
        }

        public void InvalidateLocalTimeCache()
        {
            // Unlike the casts above, a repository without a local time cache is skipped silently.
            if (innerRepository is IRepositoryWithLocalTimeCache repositoryWithLocalTimeCache)
            {
                repositoryWithLocalTimeCache.InvalidateLocalTimeCache();
            }
        }

        /// <summary>
        /// Returns the inner repository's statistics only.
        /// </summary>
        public IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
        {
            return innerRepository.GetStatistics(cancellationToken);
        }
    }
}
