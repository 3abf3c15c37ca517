/*
 * Records the results of deleting items in one folder. Commit queues an item's stored record for
 * removal, Revert clears its deleted flag and queues it for a write, and Error reports a failure,
 * first reverting the item when the failure is not transient. Each call advances the worker
 * progress by one, capped at the maximum.
 */
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common;

internal partial class ItemDeleteContext<TItem, TStorageItem>(WorkerStatus workerStatus, Folder folder, IRepository<TStorageItem> repository) : ItemContext(folder), IItemDeleteContext<TItem>, IDisposable
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
    where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
{
    private readonly WorkerStatus workerStatus = workerStatus;
    private readonly IRepository<TStorageItem> repository = repository;
    private readonly List<TStorageItem> itemsToRemove = [];
    private readonly List<TStorageItem> itemsToRevert = [];

    /// <summary>
    /// Only these fields are written for reverted items, and mail items also write conversationId.
    /// </summary>
    private static readonly string[] MODIFIED_FLAGS_ISDELETED = ["flags", "isDeleted"];
    private static readonly string[] MODIFIED_FLAGS_ISDELETED_CONVERSATIONID = ["flags", "isDeleted", "conversationId"];

    public void Commit(TItem item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        itemsToRemove.Add(item.DataObject);
        // The cap holds progress at the maximum when more items are reported than were estimated.
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    /// <summary>
    /// Clears the deleted mark so the item is kept; the change is written in Dispose.
    /// </summary>
    public void Revert(TItem item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        item.DataObject.Flags &= ~ItemFlags.Deleted;
        itemsToRevert.Add(item.DataObject);
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    /// <summary>
    /// Removals and reverts are written in two batches only when the context is disposed, so
    /// nothing reaches the store before then. A reverted mail rejoins its conversation.
    /// </summary>
    public void Dispose()
    {
        if (itemsToRemove.Count > 0)
        {
            // All committed records go to the repository in a single Remove call.
            repository.Remove(null, itemsToRemove);
        }

        if (itemsToRevert.Count > 0)
        {
            repository.Modify(null, itemsToRevert, typeof(TItem) == typeof(Storage.Application.Mail.MailItem) ? MODIFIED_FLAGS_ISDELETED_CONVERSATIONID : MODIFIED_FLAGS_ISDELETED);
        }
    }

    public void Error(TItem item, string message, bool transient)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        if (message is null)
        {
            throw new ArgumentNullException(nameof(message));
        }

        // A transient failure leaves the item's deleted flag set and queues it nowhere, so this
        // context neither removes nor restores it.
        if (!transient)
        {
            Revert(item);
        }

        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
        // The report carries the folder's account, the message, the item and its persistent id.
        workerStatus.ReportException(new ItemOperationException(Folder.Account, message, item, item.GetPersistentId()));
    }
}
