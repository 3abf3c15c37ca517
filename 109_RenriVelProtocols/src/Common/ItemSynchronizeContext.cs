using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Common;

public class ItemSynchronizeContext<TItem, TStorageItem>(WorkerStatus workerStatus, Folder folder) : ItemContext(folder), IItemSynchronizeContext<TItem>
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
    where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
{
    private readonly WorkerStatus workerStatus = workerStatus;
    /// <summary>
    /// Both maps stay null until the first rebuild fills them.
    /// </summary>
    private Dictionary<UniqueId, VersionId> uniqueIdToVersionId = null;
    private Dictionary<UniqueId, ulong> uniqueIdToOid;
    /// <summary>
    /// Progress is buffered here and only written to the status by FlushProgress.
    /// </summary>
    private int tempProgress = workerStatus.Progress;

    protected IRepository<TStorageItem> Repository { get; } = ((ItemCollection<TItem, TStorageItem>)folder.GetItems<TItem>()).ItemRepository;

    protected virtual long GetSize(TItem item)
    {
        return 0;
    }

    /// <summary>
    /// Drops obsolete ids from both maps, then deletes matching stored items in this folder.
    /// </summary>
    protected virtual void RemoveItems(IReadOnlyCollection<UniqueId> obsoleteItems, Dictionary<UniqueId, VersionId> uniqueIdToVersionId, Dictionary<UniqueId, ulong> uniqueIdToOid)
    {
        foreach (UniqueId id in obsoleteItems)
        {
            uniqueIdToVersionId.Remove(id);
            uniqueIdToOid.Remove(id);
        }

        // Nothing to query for an empty set, and First below would throw.
        if (obsoleteItems.Count == 0)
        {
            return;
        }

        // The first id decides whether string or numeric unique ids are queried, so all ids are
        // taken to be of one kind.
        QueryCondition query = obsoleteItems.First().IsString
            ? new UniqueIdQuery<string>([.. obsoleteItems.Select(i => i.StringValue)])
            : new UniqueIdQuery<ulong>([.. obsoleteItems.Select(i => UniqueId.ToQueryValue(i.LongValue))]);

        var itemsToRemove = Repository.Find(BooleanQuery.MatchAll(Folder.Query, query, new SyncFolderIdQuery(0UL)));
        Repository.Remove(itemsToRemove);
    }

    public int ItemCountEstimate
    {
        get => workerStatus.ProgressMaximum;
        // The maximum is at least 1 and progress is held below it, so an estimate never shows
        // completion; e.g. estimate 0 gives maximum 1 and progress 0.
        set => workerStatus.Progress = Math.Min(workerStatus.Progress, (workerStatus.ProgressMaximum = Math.Max(value, 1)) - 1);
    }

    public int Progress
    {
        get => tempProgress;
        // Negative values are stored as 0.
        set => tempProgress = Math.Max(value, 0);
    }

    public void FlushProgress()
    {
        // Kept one below the maximum so that only finishing the work can report full progress.
        workerStatus.Progress = Math.Max(0, Math.Min(Progress, workerStatus.ProgressMaximum - 1));
    }

    public void UpdateStatus(string caption, string detail)
    {
        workerStatus.UpdateStatus(caption, detail);
    }

    public void ReportException(Exception e)
    {
        workerStatus.ReportException(e);
    }

    public void AddCustomLogEntry(string caption, string detail)
    {
        workerStatus.AddCustomLogEntry(caption, detail);
    }

    /// <summary>
    /// Returns the cached maps, building them once from stored items in this folder with a
    /// non-empty unique id.
    /// </summary>
    private (Dictionary<UniqueId, VersionId>, Dictionary<UniqueId, ulong>) RebuildCache()
    {
        var uidToVid = uniqueIdToVersionId;
        var uidToOid = uniqueIdToOid;
        if (uidToVid is not null && uidToOid is not null)
        {
            return (uidToVid, uidToOid);
        }

        // Fields are assigned before iterating, so a failure partway leaves partly filled maps
        // that later calls reuse.
        uidToVid = uniqueIdToVersionId = [];
        uidToOid = uniqueIdToOid = [];

        var condition = BooleanQuery.MatchAll(
            Folder.Query,
            new NotQuery(new EmptyUniqueIdQuery()),
            new SyncFolderIdQuery(0UL)
        );

        Repository.IterateRecordIds(ids =>
        {
            var uniqueId = ids.UniqueId;
            // Records without a unique id are skipped; a repeated id keeps the last record seen.
            if (uniqueId is not null)
            {
                uidToVid[uniqueId] = ids.VersionId;
                uidToOid[uniqueId] = ids.Oid;
            }
        }, condition);

        return (uidToVid, uidToOid);
    }

    public void Dispose()
    {
    }
}
