/*
 * Keeps a folder's stored items in step with a list of items read from a remote source. On its
 * first call, Synchronize loads a cache that maps each stored unique id to its version id and oid.
 * It then compares the incoming items against a copy of that cache to decide what to delete and
 * what to store. Deletions go through RemoveItems and run before StoreItems, which converts and
 * adds new items in batches and writes their ids back into the cache. Progress is reported on the
 * thread's WorkerStatus throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Interlocked = System.Threading.Interlocked;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Mail;
using RenriVel.Commands;
using RenriVel.Utils;

namespace RenriVel.Protocols.Common
{
    /// <remarks>
    /// ItemSynchronizeContext caches extracted items per folder instance. This means that you MUST NOT try to
    /// keep multiple instances active simultaneously for the same folder. 
    /// </remarks>
    class ItemSynchronizeContext<TItem, TStorageItem> : ItemContext, IItemSynchronizeContext<TItem> 
        where TItem : Item<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        readonly IRepository<TStorageItem> repository;
        /// <summary>
        /// Both maps stay null until the first Synchronize call fills them; StoreItems and
        /// RemoveItems write to them, so they need that call to have happened first.
        /// </summary>
        Dictionary<object, object> uniqueIdToVersionId; // unique id -> version id
        Dictionary<object, ulong> uniqueIdToOid;        // unique id -> item oid 

        public ItemSynchronizeContext(Folder folder)
            : base(folder)
        {
            // Taken from the folder's full item collection; the cast throws if that collection is
            // not an ItemCollection of these two types.
            this.repository = ((ItemCollection<TItem, TStorageItem>)Folder.AllItems.GetItems<TItem>()).ItemRepository;
            this.uniqueIdToVersionId = null;
        }

        protected IRepository<TStorageItem> Repository
        {
            get { return repository; }
        }

        /// <summary>
        /// Size that counts toward the StoreItems batch limit; returning 0 here leaves only the
        /// ten-item limit in force.
        /// </summary>
        protected virtual long GetSize(TItem item)
        {
            return 0;
        }

        protected virtual void StoreItems(SynchronizationType synchronizationType, IEnumerable<TItem> newItems)
        {
            IItemCollection<TItem> items = Folder.GetItems<TItem>();
            List<TItem> itemList = new List<TItem>();
            long storageSize = 0;

            foreach (TItem item in newItems)
            {
                itemList.Add(item);
                // The version id is cached as each item is seen, while the oid is recorded only
                // after AddRange has added the batch.
                uniqueIdToVersionId[item.DataObject.UniqueId] = item.DataObject.VersionId;
                storageSize += GetSize(item);

                // Flushes when ten items are pending or their summed size reaches 10 MiB
                // (10,485,760 bytes); for example, three 4 MiB items reach 12 MiB and are added as
                // one batch.
                if (itemList.Count == 10 || storageSize >= 10 * 1024 * 1024)
                {
                    items.AddRange(itemList);
                    itemList.ForEach(i => uniqueIdToOid[i.DataObject.UniqueId] = i.DataObject.Oid);
                    itemList.Clear();
                    storageSize = 0;
                }
            }

            if (itemList.Count > 0)
            {
                items.AddRange(itemList);
                itemList.ForEach(i => uniqueIdToOid[i.DataObject.UniqueId] = i.DataObject.Oid);
            }
        }

        /// <summary>
        /// Drops the ids from both caches, then deletes the stored items in this folder that have a
        /// matching unique id and a syncFolder of 0; ids are matched by their string form.
        /// </summary>
        protected virtual void RemoveItems(IEnumerable<object> obsoleteItems)
        {
            foreach (object uniqueId in obsoleteItems)
            {
                uniqueIdToVersionId.Remove(uniqueId);
                uniqueIdToOid.Remove(uniqueId);
            }

            IEnumerable<TStorageItem> storageItems = Repository.Find(new QueryDefinition(new BooleanQuery(true,
                Folder.Query.Condition,
                new ListQuery("uniqueId", obsoleteItems.Select(i => i.ToString())),
                new FieldQuery("syncFolder", 0))));

            Repository.Remove(storageItems);
        }

        /// <summary>
        /// The setter keeps the maximum at least 1, so the caps at ProgressMaximum - 1 used below
        /// never go negative.
        /// </summary>
        public int ItemCountEstimate
        {
            get { return WorkerStatus.ThreadInstance.ProgressMaximum; }
            set { WorkerStatus.ThreadInstance.ProgressMaximum = Math.Max(value, 1); }
        }

        public void Synchronize<T>(SynchronizationType synchronizationType, IEnumerable<T> items,
            Func<T, object> getUniqueId,
            Func<T, object, bool> hasChanged,
            Func<T, bool> isDeleted,
            Func<IEnumerable<T>, IEnumerable<TItem>> convertItems,
            Action<TItem, T> updateItem)
        {
            WorkerStatus status = WorkerStatus.ThreadInstance;

            // Builds the cache once per instance; Keys follow the sort fields, so Keys[0] is the
            // unique id and Keys[1] the version id, and if a unique id appears twice, the entry
            // with the highest version id is written last and kept.
            if (uniqueIdToVersionId == null)
            {
                uniqueIdToVersionId = new Dictionary<object, object>();
                uniqueIdToOid = new Dictionary<object, ulong>();

                QueryCondition queryCondition = new BooleanQuery(true,
                    Folder.Query.Condition,
                    new NotQuery(new FieldQuery("uniqueId")),
                    new FieldQuery("syncFolder", 0));

                List<SortKey> result = Repository.FindOids(queryCondition, System.Threading.CancellationToken.None, new Query.SortField("uniqueId", Query.SortField.SortOrder.Ascending),
                                                                                                              new Query.SortField("versionId", Query.SortField.SortOrder.Ascending));

                foreach (SortKey item in result)
                {
                    uniqueIdToVersionId[item.Keys[0]] = item.Keys[1];
                    uniqueIdToOid[item.Keys[0]] = item.Oid;
                }
            }

            // Working copy of the cache: entries still in it at the end are stored items that no
            // unchanged incoming item matched.
            Dictionary<object, object> obsoleteItems = new Dictionary<object, object>(uniqueIdToVersionId);

            List<object> itemsToDelete = new List<object>();
            List<T> itemsToStore = new List<T>();
            int removedItemCount = 0;

            // Items mode treats the input as the complete list: deleted entries are skipped, new
            // or changed items are stored, and only unchanged items are struck from obsoleteItems.
            if (synchronizationType == SynchronizationType.Items)
            {
                foreach (T item in items)
                {
                    if (isDeleted(item))
                        continue;

                    object uniqueId = getUniqueId(item);
                    object versionId;

                    if (!obsoleteItems.TryGetValue(uniqueId, out versionId))
                    {
                        itemsToStore.Add(item);
                    }
                    else if (hasChanged(item, versionId))
                    {
                        itemsToStore.Add(item);
                    }
                    else
                    {
                        obsoleteItems.Remove(uniqueId);
                    }
                }

                // Every id left here is deleted, both cached ids missing from the input and
                // changed items, whose old copies give way to the newly stored ones.
                if (obsoleteItems.Count > 0)
                {
                    itemsToDelete.AddRange(obsoleteItems.Keys);
                    removedItemCount = obsoleteItems.Count;
                }
            }
            else
            {
                // Other modes treat the input as changes only: unknown deleted items are ignored,
                // unknown live items are stored, and known items are deleted, replaced or updated
                // in place.
                foreach (T item in items)
                {
                    object uniqueId = getUniqueId(item);
                    object versionId;

                    if (obsoleteItems.TryGetValue(uniqueId, out versionId))
                    {
                        if (isDeleted(item))
                        {
                            removedItemCount++;
                            itemsToDelete.Add(uniqueId);
                            continue;
                        }

                        if (hasChanged(item, versionId))
                        {
                            // Without updateItem, a changed item is replaced: its old copy is
                            // deleted and the new one stored.
                            if (updateItem == null)
                            {
                                itemsToDelete.Add(uniqueId);
                                itemsToStore.Add(item);
                            }
                            else
                            {
                                // Wraps the stored item found by its cached oid through TItem's
                                // non-public (Folder, storage item) constructor and lets
                                // updateItem apply the change to it.
                                updateItem((TItem)Activator.CreateInstance(typeof(TItem), 
                                    System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { Folder, Repository.FindByOid(uniqueIdToOid[uniqueId]) }, null), item);
                                // Progress is capped at ProgressMaximum - 1 here and below, so
                                // this method never reports the work as complete.
                                status.Progress = Math.Min(status.Progress + 1, status.ProgressMaximum - 1);
                            }
                        }
                    }
                    else
                    {
                        if (isDeleted(item))
                        {
                            continue;
                        }

                        itemsToStore.Add(item);
                    }
                }
            }

            // Deletion runs before storing because RemoveItems deletes by unique id; in the
            // reverse order it would also delete the new copies of replaced items and clear their
            // fresh cache entries.
            if (itemsToDelete.Count > 0)
            {
                RemoveItems(itemsToDelete);
                status.Progress = Math.Min(status.Progress + removedItemCount, status.ProgressMaximum - 1);
            }

            if (itemsToStore.Count > 0)
            {
                // Conversion is lazy: each block of ten is converted and counted toward progress
                // only when StoreItems enumerates it.
                StoreItems(synchronizationType, itemsToStore.Chunk(10).SelectMany(i =>
                {
                    T[] itemBlock = i.ToArray();
                    IEnumerable<TItem> newItems = convertItems(itemBlock);
                    status.Progress = Math.Min(status.Progress + itemBlock.Length, status.ProgressMaximum - 1);
                    return newItems;
                }));
            }
        }

        public void Dispose()
        {
        }
    }
}
