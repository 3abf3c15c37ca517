using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common;

/// <summary>
/// Tracks a move of items from this folder into the target folder.
/// </summary>
internal class ItemMoveContext<TItem, TStorageItem> : ItemContext, IItemMoveContext<TItem>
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
        // Keys items by persistent id; duplicate ids make ToDictionary throw.
        this.items = items.ToDictionary(i => i.GetPersistentId());
        this.targetFolder = targetFolder;
    }

    public void Dispose()
    {
    }

    public IList<TItem> ItemsToUpload { get; private set; }
}
