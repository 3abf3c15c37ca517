using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Category;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Commands;
using RenriVel.Schedule;
using RenriVel.Schedule.Imip;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Utils;
using RenriVel.VObject;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Upload context for one item type, tracking per-item and total upload progress reported
    /// through the worker status.
    /// </summary>
    internal class ItemUploadContext<TItem, TStorageItem> : ItemContext, IItemUploadContext<TItem>, IDisposable
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        private readonly WorkerStatus workerStatus;

        /// <summary>
        /// Keyed by item id; each entry holds the item, bytes processed so far and its total size.
        /// </summary>
        private readonly Dictionary<ulong, (TItem Item, long Processed, long Size)> items;

        private readonly string workerCaption;
        private long totalProgress, totalMaxProgress;
        private int percentage;

        public ItemUploadContext(WorkerStatus workerStatus, Folder folder, IEnumerable<TItem> items)
            : base(folder)
        {
            this.workerStatus = workerStatus;
            this.workerCaption = workerStatus.Caption;
            this.items = items.ToDictionary(i => i.DataObject.Oid, i => (i, 0L, 0L));
            this.Repository = ((ItemCollection<TItem, TStorageItem>)folder.GetItems<TItem>()).ItemRepository;
        }

        protected IRepository<TStorageItem> Repository { get; }

        /// <summary>
        /// Saves the server identity of an uploaded item together with the extra properties, and
        /// advances progress by one, capped at the maximum.
        /// </summary>
        public void Commit(TItem item, params string[] additionalProperties)
        {
            if (item is null)
                throw new ArgumentNullException(nameof(item));

            // The pending-upload mark is cleared, since the item now matches the server.
            item.DataObject.SynchronizationFlags &= ~1UL;
            items.Remove(item.DataObject.Oid);
            // Union drops duplicates, so naming a base property again is harmless.
            Repository.Modify(null, [item.DataObject], BASE_PROPERTIES.Union(additionalProperties ?? []).ToList());

            workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
        }

        /// <summary>
        /// Puts the server copy back in place of the local item; with no server copy the local
        /// item is only removed.
        /// </summary>
        public virtual void Revert(TItem item, Func<object, TItem> getItem)
        {
            if (item is null)
                throw new ArgumentNullException(nameof(item));

            if (getItem is null)
                throw new ArgumentNullException(nameof(getItem));

            items.Remove(item.DataObject.Oid);
            TItem originalItem = item.DataObject.UniqueId is not null ? getItem(item.DataObject.UniqueId) : null;

            if (originalItem is null)
            {
                Folder.GetItems<TItem>().Remove(item);
            }
            else
            {
                // Clears the unique id before removing so the restored original is the only item
                // with that id.
                item.DataObject.UniqueId = null;
                Folder.GetItems<TItem>().Remove(item);
                Folder.GetItems<TItem>().Add(originalItem);
            }

            workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
        }

        /// <summary>
        /// Drops an item from the pending uploads without saving it, and advances progress by one,
        /// capped at the maximum.
        /// </summary>
        protected void Remove(TItem item)
        {
            items.Remove(item.DataObject.Oid);
            workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
        }

        /// <summary>
        /// Reports a failed upload. The item stays marked for upload, so a later GoOnline tries it
        /// again.
        /// </summary>
        public void Error(TItem item, string message, bool transient = false)
        {
            if (item is null)
                throw new ArgumentNullException(nameof(item));

            if (message is null)
                throw new ArgumentNullException(nameof(message));

            workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
            workerStatus.ReportException(new ItemOperationException(Folder.Account, message, item, item.GetPersistentId()));
        }

        /// <summary>
        /// Ends the upload early: byte progress is dropped and the caption put back; the items not
        /// committed keep their pending-upload mark (see Dispose).
        /// </summary>
        public void Cancel()
        {
            totalProgress = totalMaxProgress = 0;
            percentage = 0;
            workerStatus.UpdateStatus(workerCaption, workerStatus.Detail);
        }

        /// <summary>
        /// Records the size in bytes of an item being uploaded, for the byte progress shown in the
        /// caption.
        /// </summary>
        public void SetUploadSize(TItem item, long size)
        {
            if (items.TryGetValue(item.DataObject.Oid, out var entry))
            {
                totalMaxProgress += size - entry.Size;
                items[item.DataObject.Oid] = (entry.Item, entry.Processed, size);
                UpdatePercentage();
            }
        }

        /// <summary>
        /// Records how many bytes of an item have been sent so far.
        /// </summary>
        public void ReportUploadProgress(TItem item, long processed)
        {
            if (items.TryGetValue(item.DataObject.Oid, out var entry))
            {
                totalProgress += processed - entry.Processed;
                items[item.DataObject.Oid] = (entry.Item, processed, entry.Size);
                UpdatePercentage();
            }
        }

        /// <summary>
        /// The caption shows the share of all bytes sent; it is updated only when the whole
        /// percentage changes.
        /// </summary>
        private void UpdatePercentage()
        {
            int newPercentage = totalMaxProgress > 0 ? (int)Math.Min(100, totalProgress * 100 / totalMaxProgress) : 0;
            if (newPercentage != percentage)
            {
                percentage = newPercentage;
                workerStatus.UpdateStatus(string.Format("{0} ({1} %)", workerCaption, percentage), workerStatus.Detail);
            }
        }

        /// <summary>
        /// Items neither committed nor reverted keep their pending-upload mark.
        /// </summary>
        public void Dispose()
        {
            foreach (var (item, _, _) in items.Values)
            {
                if (item.DataObject.UniqueId is not null)
                    item.DataObject.SynchronizationFlags |= 1;
            }
        }

        /// <summary>
        /// Base returns null, so items have no parent unless a model-specific subclass supplies
        /// one.
        /// </summary>
        public virtual TItem? GetParent(TItem item)
        {
            return null; // Override in model specific implementation
        }

        /// <summary>
        /// Base returns an empty sequence; subclasses that model hierarchies override this.
        /// </summary>
        public virtual IEnumerable<TItem> GetChildren(TItem item)
        {
            return Enumerable.Empty<TItem>(); // Override in model specific implementation
        }


        /// <summary>
        /// Properties common to every item kind.
        /// </summary>
        private static readonly string[] BASE_PROPERTIES = ["uniqueId", "versionId", "syncFlags"];
    }
}
