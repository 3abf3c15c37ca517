using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common;

/// <summary>
/// Tracks a move of items from this folder into the target folder.
/// </summary>
internal class ItemMoveContext<TItem, TStorageItem> : ItemContext, IItemMoveContext<TItem>, IDisposable
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
    where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
{
    /// <summary>
    /// The upload list adds sync flags to the base properties.
    /// </summary>
    private static readonly string[] BASE_PROPERTIES = ["uniqueId", "versionId", "syncFolder"];
    private static readonly string[] UPLOAD_PROPERTIES = ["uniqueId", "versionId", "syncFolder", "syncFlags"];
    private static readonly string[] MODIFIED_UNIQUEID_VERSIONID_FOLDER_SYNCFOLDER = ["uniqueId", "versionId", "folder", "syncFolder"];
    private readonly WorkerStatus workerStatus;
    private readonly IDictionary<ulong, TItem> items;
    private readonly Folder targetFolder;

    public ItemMoveContext(WorkerStatus workerStatus, Folder folder, IEnumerable<TItem> items, Folder targetFolder) : base(folder)
    {
        this.workerStatus = workerStatus;
        // Keys items by storage oid; duplicate oids make ToDictionary throw.
        this.items = items.ToDictionary(i => i.DataObject.Oid);
        this.targetFolder = targetFolder;
    }

    private IRepository<TStorageItem> Repository => ((ItemCollection<TItem, TStorageItem>)targetFolder.GetItems<TItem>()).ItemRepository;

    /// <summary>
    /// The item now stands in the target folder on the server: its new identity is saved and
    /// the source-folder mark is cleared.
    /// </summary>
    public void Commit(TItem item, IEnumerable<string> additionalProperties = null)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        items.Remove(item.DataObject.Oid);
        item.DataObject.OldFolderId = 0;
        Repository.Modify(null, [item.DataObject], BASE_PROPERTIES.Union(additionalProperties ?? []).ToList());
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    /// <summary>
    /// The move failed: the item goes back to the source folder, where it still is on the
    /// server.
    /// </summary>
    public void Revert(TItem item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        items.Remove(item.DataObject.Oid);
        item.DataObject.FolderId = Folder.dataObject.Oid;
        item.DataObject.OldFolderId = 0;
        Repository.Modify(null, [item.DataObject], MODIFIED_UNIQUEID_VERSIONID_FOLDER_SYNCFOLDER);
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    /// <summary>
    /// The item cannot be moved on the server: it loses its server identity and is uploaded to
    /// the target folder as a new item once the move ends (see <see cref="ItemsToUpload"/>).
    /// </summary>
    public void Upload(TItem item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        items.Remove(item.DataObject.Oid);
        item.DataObject.UniqueId = null;
        item.DataObject.VersionId = null;
        item.DataObject.OldFolderId = 0;
        // Bit 1 marks the pending upload, so GoOnline uploads the item again if this upload
        // never runs.
        item.DataObject.SynchronizationFlags |= 1;
        Repository.Modify(null, [item.DataObject], UPLOAD_PROPERTIES);
        (ItemsToUpload ??= []).Add(item);
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    /// <summary>
    /// The item is to be deleted on the server: it is marked deleted, so the next delete pass
    /// removes it there and then locally.
    /// </summary>
    public void Delete(TItem item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        items.Remove(item.DataObject.Oid);
        item.DataObject.Flags |= ItemFlags.Deleted;
        item.DataObject.OldFolderId = 0;
        Repository.Modify(null, [item.DataObject], ["flags", "isDeleted", "syncFolder"]);
        workerStatus.Progress = Math.Min(workerStatus.ProgressMaximum, workerStatus.Progress + 1);
    }

    public void Dispose()
    {
    }

    public IList<TItem> ItemsToUpload { get; private set; }
}
