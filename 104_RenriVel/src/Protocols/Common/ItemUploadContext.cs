/*
 * Tracks items being uploaded from a folder until each one is committed, removed, reverted or
 * reported as failed, advancing the thread's WorkerStatus progress as each is settled. Commit and
 * Remove drop an item from the pending map. Items still pending when Dispose runs, and still
 * carrying a unique id, get bit 1 set in their synchronization flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using MailExceptions;

namespace RenriVel.Protocols.Common
{
    /// <remarks>
    /// ItemUploadContext caches extracted items per folder instance. This means that you MUST NOT try to
    /// keep multiple instances active simultaneously for the same folder. 
    /// </remarks>
    partial class ItemUploadContext<TItem, TStorageItem> : ItemContext, IItemUploadContext<TItem> 
        where TItem : Item<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        /// <summary>
        /// Pending items keyed by their data object's oid.
        /// </summary>
        readonly IDictionary<ulong, TItem> items;

        public void Commit(TItem item, params string[] additionalProperties)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            items.Remove(item.DataObject.Oid);
            // Writes only the sync fields uniqueId, versionId and syncFlags plus any extra names
            // passed in; Union drops duplicates.
            item.Repository.ModifyItem(item.DataObject, new string[] { "uniqueId", "versionId", "syncFlags" }.Union(additionalProperties));

            var status = Commands.WorkerStatus.ThreadInstance;
            // Progress here is capped at ProgressMaximum itself.
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
        }

        public virtual void Revert(TItem item, Func<object, TItem> getItem)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (getItem == null)
                throw new ArgumentNullException("getItem");

            // Without a unique id, or when getItem returns null, there is no original to fall back
            // on, so the item is simply removed from the folder.
            TItem originalItem = item.DataObject.UniqueId != null ? getItem(item.DataObject.UniqueId) : null;

            if (originalItem == null)
            {
                Folder.GetItems<TItem>().Remove(item);
            }
            else
            {
                // The local item's unique id is cleared before it is removed, and the original is
                // then added in its place.
                item.DataObject.UniqueId = null;
                Folder.GetItems<TItem>().Remove(item);
                Folder.GetItems<TItem>().Add(originalItem);
            }
        }

        public void Error(TItem item, string message, bool transient)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (message == null)
                throw new ArgumentNullException("message");

            var status = Commands.WorkerStatus.ThreadInstance;
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
            // The item stays in the pending map, so Dispose will flag it if it has a unique id.
            status.ReportException(new OperationException(message));
        }

        /// <summary>
        /// Settles an item without writing it: the item leaves the pending map and counts toward
        /// progress.
        /// </summary>
        protected void Remove(TItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            items.Remove(item.DataObject.Oid);

            var status = Commands.WorkerStatus.ThreadInstance;
            status.Progress = Math.Min(status.ProgressMaximum, status.Progress + 1);
        }

        /// <summary>
        /// These defaults describe flat items with no parent and no children.
        /// </summary>
        public virtual TItem GetParent(TItem item)
        {
            return null;
        }

        public virtual IEnumerable<TItem> GetChildren(TItem item)
        {
            return Enumerable.Empty<TItem>();
        }

        public void Dispose()
        {
            foreach (TItem item in items.Values)
            {
                if (item.DataObject.UniqueId != null)
                    item.DataObject.SynchronizationFlags |= 1;
            }
        }
    }
}
