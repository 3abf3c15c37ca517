using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.Common;

public class ItemSynchronizeContext<TItem, TStorageItem>(WorkerStatus workerStatus, Folder folder) : ItemContext(folder), IItemSynchronizeContext<TItem>, IDisposable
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

        var itemsToRemove = Repository.Find(BooleanQuery.MatchAll(Folder.Query.Condition, query, new SyncFolderIdQuery(0UL)));
        Repository.Remove(itemsToRemove);
    }

    /// <summary>
    /// Saves converted items in batches of at most 10, or sooner once a batch reaches 10 MB,
    /// recording each item's version and oid in the maps.
    /// </summary>
    protected virtual void StoreItems(SynchronizationType synchronizationType, IEnumerable<TItem> newItems,
        Dictionary<UniqueId, VersionId> uniqueIdToVersionId, Dictionary<UniqueId, ulong> uniqueIdToOid)
    {
        IItemCollection<TItem> items = Folder.GetItems<TItem>();
        List<TItem> itemList = [];
        long storageSize = 0;

        foreach (TItem item in newItems)
        {
            itemList.Add(item);
            if (item.DataObject.UniqueId is not null)
            {
                uniqueIdToVersionId[item.DataObject.UniqueId] = item.DataObject.VersionId;
            }
            storageSize += GetSize(item);

            if (itemList.Count == 10 || storageSize >= 10 * 1024 * 1024)
            {
                StoreBatch(items, itemList, uniqueIdToOid);
                storageSize = 0;
            }
        }

        if (itemList.Count > 0)
        {
            StoreBatch(items, itemList, uniqueIdToOid);
        }
    }

    /// <summary>
    /// Oids are read only after AddRange, because the oid is assigned when the item is stored.
    /// The items come from the server, so the synchronizers skip them (no upload is queued).
    /// </summary>
    private static void StoreBatch(IItemCollection<TItem> items, List<TItem> itemList, Dictionary<UniqueId, ulong> uniqueIdToOid)
    {
        using (new ThreadSynchronizerContext())
            items.AddRange(itemList);
        foreach (TItem i in itemList)
        {
            if (i.DataObject.UniqueId is not null)
            {
                uniqueIdToOid[i.DataObject.UniqueId] = i.DataObject.Oid;
            }
        }
        itemList.Clear();
    }

    /// <summary>
    /// A full listing (Full, Slow or New) deletes every stored item it does not name; any other type
    /// is a change list that only touches the ids it names. An item is changed when hasChanged
    /// says so or, without hasChanged, when its version differs from the stored one.
    /// </summary>
    public void Synchronize<T>(SynchronizationType synchronizationType, IEnumerable<T> items,
        Func<T, UniqueId> getUniqueId,
        Func<T, VersionId> getVersionId,
        Func<T, VersionId, bool> hasChanged,
        Func<T, bool> isDeleted,
        Func<IEnumerable<T>, IEnumerable<TItem>> convertItems,
        Action<TItem, T> updateItem = null)
    {
        var (uidToVid, uidToOid) = RebuildCache();
        bool fullListing = synchronizationType is SynchronizationType.Full or SynchronizationType.Slow or SynchronizationType.New;
        HashSet<UniqueId> obsoleteItems = fullListing ? [.. uidToVid.Keys] : [];
        HashSet<UniqueId> itemsToDelete = [];
        List<T> itemsToStore = [];

        foreach (T item in items)
        {
            UniqueId uniqueId = getUniqueId(item);
            bool deleted = isDeleted != null && isDeleted(item);

            if (uniqueId is null)
            {
                continue;
            }

            if (!uidToVid.TryGetValue(uniqueId, out VersionId versionId))
            {
                // A deletion for an item never stored locally needs no action.
                if (!deleted)
                {
                    itemsToStore.Add(item);
                }
                continue;
            }

            obsoleteItems.Remove(uniqueId);

            if (deleted)
            {
                itemsToDelete.Add(uniqueId);
                continue;
            }

            bool changed = hasChanged != null ? hasChanged(item, versionId) : !Equals(getVersionId?.Invoke(item), versionId);
            if (!changed)
            {
                continue;
            }

            // Without an update callback a changed item is replaced: the old copy is deleted and
            // the new one stored.
            if (updateItem == null || !uidToOid.TryGetValue(uniqueId, out ulong oid))
            {
                itemsToDelete.Add(uniqueId);
                itemsToStore.Add(item);
            }
            else
            {
                // Wraps the stored record in a new item through TItem's (Folder, storage item)
                // constructor so the callback can edit it in place.
                updateItem((TItem)Activator.CreateInstance(typeof(TItem),
                    System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                    null, [Folder, Repository.FindByOid(oid)], null), item);
                Progress++;
            }
        }

        itemsToDelete.UnionWith(obsoleteItems);

        // Deletions run before stores so a replaced item's old copy is gone before its new copy
        // is added.
        if (itemsToDelete.Count > 0)
        {
            RemoveItems(itemsToDelete, uidToVid, uidToOid);
            Progress += itemsToDelete.Count;
            FlushProgress();
        }

        if (itemsToStore.Count > 0)
        {
            // Conversion runs lazily in chunks of 10 as StoreItems enumerates, so progress moves
            // as each chunk is converted.
            StoreItems(synchronizationType, itemsToStore.Chunk(10).SelectMany(block =>
            {
                IEnumerable<TItem> newItems = convertItems(block);
                Progress += block.Length;
                FlushProgress();
                return newItems;
            }), uidToVid, uidToOid);
        }

        FlushProgress();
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
            Folder.Query.Condition,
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
