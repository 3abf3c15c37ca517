/*
 * Records the outcome of per-item move and delete operations during synchronization.
 * ItemMoveContext writes each committed item back to its repository at once and collects the items
 * that must be uploaded afresh. ItemDeleteContext only queues committed and reverted items and
 * applies both batches in Dispose, so nothing reaches the repository until the context is
 * disposed. Both advance the current thread's worker progress by one for each item handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Common
{
    internal class ItemMoveContext<TItem, TStorageItem> : ItemContext, IItemMoveContext<TItem>
        where TItem : Item<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        /// <summary>
        /// Keyed by Oid, so ToDictionary throws if the incoming items contain the same Oid twice;
        /// committed items are removed from it.
        /// </summary>
        private readonly IDictionary<ulong, TItem> items;
        private readonly Folder targetFolder;
        private IList<TItem> itemsToUpload;

        public ItemMoveContext(Folder folder, IEnumerable<TItem> items, Folder targetFolder) 
            : base(folder)
        {
            this.items = items.ToDictionary(i => i.DataObject.Oid);
            this.targetFolder = targetFolder;
        }

        public void Commit(TItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            
            items.Remove(item.DataObject.Oid);

            lock (item.DataObject)
            {
                // The lock on the data object guards OldFolderId. An item not yet in the target
                // folder gets the target's Oid, and one already there gets 0. Example: FolderId 5
                // with target Oid 9 gives 9, while FolderId 9 gives 0.
                item.DataObject.OldFolderId = item.DataObject.FolderId != targetFolder.dataObject.Oid ? targetFolder.dataObject.Oid : 0U;
            }

            item.Repository.ModifyItem(
                item.DataObject,
                "uniqueId",
                "versionId",
                "folder",
                "syncFolder");

            WorkerStatus status = WorkerStatus.ThreadInstance;
            // Progress grows by one per item but never past ProgressMaximum; the delete context
            // steps it the same way.
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
        }

        public void Upload(TItem item)
        {
            // Strips the server identity so the item is stored without a UniqueId or VersionId;
            // Commit runs afterwards and recomputes OldFolderId from the target folder.
            item.DataObject.UniqueId = null;
            item.DataObject.VersionId = 0;

            lock (item.DataObject) 
            {
                item.DataObject.OldFolderId = 0;
            }

            Commit(item);

            // The list is created on the first upload, so ItemsToUpload stays null when no item
            // was uploaded.
            itemsToUpload = itemsToUpload ?? new List<TItem>();
            itemsToUpload.Add(item);
        }

        public void Revert(TItem item)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }

        public IList<TItem> ItemsToUpload
        {
            get
            {
                return itemsToUpload;
            }
        }
    }


    internal class ItemDeleteContext<TItem, TStorageItem> : ItemContext, IItemDeleteContext<TItem>
        where TItem : Item<TItem, TStorageItem>, new()  
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        private readonly IRepository<TStorageItem> repository;
        private readonly List<TStorageItem> itemsToRemove = new List<TStorageItem>();
        private readonly List<TStorageItem> itemsToRevert = new List<TStorageItem>();

        public ItemDeleteContext(Folder folder, IRepository<TStorageItem> repository) 
            : base(folder)
        {
            this.repository = repository;
        }

        public void Commit(TItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            itemsToRemove.Add(item.DataObject);

            WorkerStatus status = WorkerStatus.ThreadInstance;
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
        }
                
        public void Revert(TItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Only the in-memory flag changes here; the stored flags change when Dispose writes
            // the revert batch.
            item.DataObject.Flags &= ~Storage.ItemFlags.SynchronizedItemWasDeleted;
            itemsToRevert.Add(item.DataObject);

            WorkerStatus status = WorkerStatus.ThreadInstance;
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
        }

        public void Dispose()
        {
            // Removals are written before reverts, each as one batch call and only when its list
            // is not empty.
            if (itemsToRemove.Count > 0) 
            {
                repository.Remove(itemsToRemove);    
            }

            if (itemsToRevert.Count > 0)
            {
                repository.Modify(itemsToRevert, "flags");
            }
        }
    }
}
