using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Provides synchronization facilities for mail.
    /// </summary>
    internal abstract class ItemSynchronizer<TAccount, TItem, TStorageItem> :
        IItemSynchronizer<TStorageItem>
        where TAccount : SynchronizableAccount
        where TItem : Item<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder,
            IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        /// <summary>
        /// The <see cref="SynchronizableAccount"/> that
        /// defines the type of synchronization perfomred for news.
        /// </summary>
        protected readonly TAccount account;

        /// <summary>
        /// Stores the synchronization queue for the current synchronization
        /// session.
        /// </summary>
        protected SynchronizationQueue queue;

        /// <summary>
        /// The object that provides synchronization for the <c>GoOnline</c>
        /// and <c>GoOffline</c> methods.
        /// </summary>
        protected object onlineLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSynchronizer"/>
        /// class with the specified data.
        /// </summary>
        /// <param name="account">
        /// The <see cref="SynchronizableAccount"/> that
        /// defines the type of synchronization performed in this class.
        /// </param>
        public ItemSynchronizer(TAccount account)
        {
            this.account = account;
            this.onlineLock = new Object();
        }

        /// <summary>
        /// Resolved on every access through the shared all-items collection, so the cast assumes
        /// that collection is an ItemCollection of the same item and storage types.
        /// </summary>
        private IRepository<TStorageItem> Repository
        {
            get
            {
                return ((ItemCollection<TItem, TStorageItem>)Folder.AllItems.
                    GetItems<TItem>()).ItemRepository;
            }
        }

        internal virtual void GoOnlinePrehook()
        {
            ;
        }

        internal virtual void GoOnlinePosthook()
        {
            ;
        }

        /// <summary>
        /// Invoked when the server is accessible.
        /// </summary>
        public void GoOnline()
        {
            // Holds the same lock as GoOffline, so the queue cannot be cleared while pending
            // uploads and deletes are being queued.
            lock (this.onlineLock)
            {
                // The queue is captured before any Upload or Delete call, because the change
                // handlers compare it with the current queue to spot changes made by
                // synchronization itself.
                this.queue = this.account.Queue;
                GoOnlinePrehook();

                // Pending uploads are this account's items that either have no server identifier
                // yet or carry sync flag 1, the mark Modify sets on locally changed items.
                List<TStorageItem> items = new List<TStorageItem>(
                    Repository.Find(new QueryDefinition(
                    new BooleanQuery(true, new FieldQuery("account",
                    account.Configuration.ConfigurationUID),
                        new BooleanQuery(false, new FieldQuery("uniqueId", null),
                        new FieldQuery("syncFlags", "1"))))));

                // Items carrying flag bit 65536 for this account still wait for a server delete;
                // both lists are copied before any work starts, so the queries are not enumerated
                // while items change.
                List<TStorageItem> obsoleteItems =
                    new List<TStorageItem>(Repository.Find(new QueryDefinition(
                    new BooleanQuery(true, new FieldQuery("account",
                    account.Configuration.ConfigurationUID), new FlagsQuery(
                    65536UL)))));

                if (items.Count > 0)
                {
                    // Uploads are grouped by folder, so each Upload call gets one folder and only
                    // that folder's items.
                    foreach (IGrouping<ulong, TStorageItem> group in
                        items.GroupBy(item => item.FolderId))
                    {
                        Upload(Folder.GetFolderObjectByOid(group.Key), group);
                    }
                }

                if (obsoleteItems.Count > 0)
                {
                    foreach (IGrouping<ulong, TStorageItem> group in
                        obsoleteItems.GroupBy(item => item.FolderId))
                    {
                        Delete(Folder.GetFolderObjectByOid(group.Key), group);
                    }
                }

                // The posthook runs only after every pending upload and delete has been handed
                // over.
                GoOnlinePosthook();
            }
        }

        /// <summary>
        /// Invoked when the server is inaccessible.
        /// </summary>
        public void GoOffline()
        {
            lock (this.onlineLock)
            {
                // With no queue, Synchronize aborts at once and the change handlers no longer
                // match the current queue.
                this.queue = null;
            }
        }

        /// <summary>
        /// Invoked when a folder opens.
        /// </summary>
        /// <param name="folder">
        /// The folder that can be activated.
        /// </param>
        public void Activate(RenriVel.Storage.Application.Folder folder)
        {
        }

        /// <summary>
        /// Invoked when a folder closes.
        /// </summary>
        /// <param name="folder">
        /// The folder that can be deactivated.
        /// </param>
        public void Deactivate(RenriVel.Storage.Application.Folder folder)
        {
        }

        /// <summary>
        /// Occurs when new items are added to the repository.
        /// </summary>
        /// <param name="folder">
        /// The folder where the items are being added.
        /// </param>
        /// <param name="items">
        /// A sequence of items to add.
        /// </param>
        public void Add(RenriVel.Storage.Application.Folder folder,
            IEnumerable<TStorageItem> items)
        {
            // Changes made while this account's own queue is running come from the server and must
            // not be sent back; a null queue never matches, so offline changes still go to Upload.
            if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
            {
                return;
            }

            Upload(folder, items);
        }

        /// <summary>
        /// Occurs when new items are copied to a new folder in the repository.
        /// </summary>
        /// <param name="folder">
        /// The folder where the items are being copied from.
        /// </param>
        /// <param name="items">
        /// A sequence of items to copy.
        /// </param>
        /// <param name="targetFolder">
        /// The folder where the items are being copied to.
        /// </param>
        public void Copy(RenriVel.Storage.Application.Folder folder,
            IEnumerable<RepositoryItemPair<TStorageItem>> items,
            RenriVel.Storage.Application.Folder targetFolder)
        {
            // A copy is a new item on the server, so it drops the source's identifiers and flags,
            // and GoOnline or Add will upload it later.
            foreach (RepositoryItemPair<TStorageItem> value in items)
            {
                value.Item.SynchronizationFlags = 0;
                value.Item.UniqueId = null;
                value.Item.VersionId = null;
            }
        }

        /// <summary>
        /// Occurs when items are moved to a new folder in the repository.
        /// </summary>
        /// <param name="folder">
        /// The folder where the items are being moved from.
        /// </param>
        /// <param name="items">
        /// A sequence of items to move.
        /// </param>
        /// <param name="targetFolder">
        /// The folder where the items are being moved to.
        /// </param>
        /// <returns>
        /// <c>true</c> if the individual <paramref name="items"/> 
        /// in the sequence have been moved to a new folder; otherwise, 
        /// <c>false</c>.
        /// </returns>
        public MoveResult Move(RenriVel.Storage.Application.Folder folder,
            IEnumerable<TStorageItem> items,
            RenriVel.Storage.Application.Folder targetFolder)
        {
            // Moves are never done on the server; the store carries them out as a delete from the
            // source and an add to the target.
            return RenriVel.Storage.Synchronization.MoveResult.DeleteAndCopy;
        }

        /// <summary>
        /// Occurs when items are removed from the repository.
        /// </summary>
        /// <param name="folder">
        /// The folder where the items are being removed from.
        /// </param>
        /// <param name="items">
        /// A sequence of items to remove.
        /// </param>
        /// <returns>
        /// <c>true</c> if the individual <paramref name="items"/> 
        /// in the sequence have been removed; otherwise, <c>false</c>.
        /// </returns>
        public RenriVel.Storage.Synchronization.RemoveResult Remove(
            RenriVel.Storage.Application.Folder folder,
            IEnumerable<TStorageItem> items)
        {
            // The pending-upload mark is cleared and saved first, so a removed item is never
            // uploaded again, even when the removal came from synchronization.
            foreach (TStorageItem item in items)
            {
                ISynchronizableRepositoryItem syncItem =
                    (ISynchronizableRepositoryItem)item;

                syncItem.SynchronizationFlags = 0;
            }
            this.Repository.Modify(items,
                new string[] { "syncFlags" });

            // Removals made by this account's own queue are already done on the server, so the
            // items can go at once.
            if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
            {
                return RemoveResult.Removed;
            }

            foreach (TStorageItem item in items)
            {
                ISynchronizableRepositoryItem syncItem =
                    (ISynchronizableRepositoryItem)item;

                // Removals made by the user are kept with the Deleted flag until the server delete
                // ends, which is why RemovePending is returned.
                syncItem.Flags |= RenriVel.Storage.ItemFlags.Deleted;
            }
            this.Repository.Modify(items,
                new string[] { "flags" });

            Delete(folder, items);
            return RemoveResult.RemovePending;
        }

        /// <summary>
        /// Occurs when items are modified in the repository.
        /// </summary>
        /// <param name="folder">
        /// The folder where the items are being modified.
        /// </param>
        /// <param name="items">
        /// A sequence of items to modify.
        /// </param>
        /// <param name="fields">
        /// The fields that are to be modified.
        /// </param>
        public virtual void Modify(RenriVel.Storage.Application.Folder folder,
            IEnumerable<RepositoryItemPair<TStorageItem>> items,
            IEnumerable<string> fields)
        {
            if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
            {
                return;
            }

            // Only changes to fields other than these three are uploaded; if every changed field
            // is one of them, nothing is sent.
            bool mustSynchronize = false;
            foreach (string field in fields)
            {
                if (field != "overriddenRecurrenceIds" && field != "status" &&
                    field != "avatarHash")
                {
                    mustSynchronize = true;
                    break;
                }
            }

            if (!mustSynchronize)
            {
                return;
            }

            List<TStorageItem> itemsToModify = new List<TStorageItem>();
            foreach (RepositoryItemPair<TStorageItem> pair in items)
            {
                // Bit 1 is saved before the upload starts, so if the upload fails or the program
                // closes, GoOnline finds the item and uploads it again.
                pair.Item.SynchronizationFlags |= 1;
                itemsToModify.Add(pair.Item);
            }

            this.Repository.Modify(itemsToModify,
                new string[] { "syncFlags" });
            Upload(folder, itemsToModify);
        }

        /// <summary>
        /// Prefetches the specified items.
        /// </summary>
        /// <param name="folder">
        /// The folder that contains the items.
        /// </param>
        /// <param name="items">
        /// The items to prefetch.
        /// </param>
        /// <param name="prefetchType">
        /// A list of fields that are to be prefetched.
        /// </param>
        /// <param name="priority">
        /// The priority of the operation.
        /// </param>
        /// <param name="completed">
        /// An action that is invoked when the operation completes.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="folder"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="items"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="completed"/> is null.
        /// </exception>
        public void PrefetchItems(RenriVel.Storage.Application.Folder folder,
            IEnumerable<TStorageItem> items, PrefetchType prefetchType,
            SynchronizationPriority priority, Action<RenriVel.Commands.CompletionEventArgs> completed)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (completed == null)
            {
                throw new ArgumentNullException("completed");
            }

            // Nothing is prefetched here; the callback always gets a run-to-completion result at
            // once.
            completed(new RenriVel.Commands.CompletionEventArgs(
                CompletionStatus.RanToCompletion));
        }

        #region Other methods

        /// <summary>
        /// Stores the specified items in the database and creates message
        /// objects that represents the items.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the new items.
        /// </typeparam>
        /// <param name="folder">
        /// The folder to store the items.
        /// </param>
        /// <param name="newItems">
        /// An array containing the items to store.
        /// </param>
        /// <param name="getItems">
        /// A method that returns an array of <see cref="Item"/> objects
        /// associated with <paramref name="newItems"/>.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="folder"/> is null
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="newItems"/> is null
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="getItems"/> is null
        /// </exception>
        protected void StoreItems<T>(RenriVel.Storage.Application.Folder folder,
            T[] newItems, Func<T[], TItem[]> getItems)
        {
            IItemCollection<TItem> itemCollection = folder.
                GetItems<TItem>();

            // Items are converted and added ten at a time, so at most one small batch of converted
            // objects is held; for 25 items the batches are 10, 10 and 5.
            List<T> batch = new List<T>();
            foreach (T item in newItems)
            {
                batch.Add(item);
                if (batch.Count == 10)
                {
                    itemCollection.AddRange(getItems(batch.ToArray()));
                    batch.Clear();
                }
            }

            if (batch.Count > 0)
            {
                itemCollection.AddRange(getItems(batch.ToArray()));
            }
        }

        /// <summary>
        /// Removes items from a folder with the specified object identifiers.
        /// </summary>
        /// <param name="folder">
        /// The folder to remove the items from.
        /// </param>
        /// <param name="obsoleteItems">
        /// The object identifiers of the items that are to be removed.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="folder"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="obsoleteItems"/> is null.
        /// </exception>
        protected void RemoveItems(RenriVel.Storage.Application.Folder folder,
            ulong[] obsoleteItems)
        {
            // The folder argument is not used; items are matched only by object identifier.
            Repository.Remove(new List<TStorageItem>(Repository.Find(
                new QueryDefinition(new IntegerListQuery("id",
                obsoleteItems)))));
        }

        /// <summary>
        /// Represents the synchronization type.
        /// </summary>
        protected enum SynchronizationType
        {
            /// <summary>
            /// The folder is fully synchronized.
            /// </summary>
            Slow,

            /// <summary>
            /// The folder is synchronized incrementally.
            /// </summary>
            Incremental
        }

        /// <summary>
        /// Fetches feed entries using the specified feed handlers.
        /// </summary>
        /// <typeparam name="TFeedItem">
        /// The type of the feed entries.
        /// </typeparam>
        /// <typeparam name="TFeed">
        /// The type of the feed.
        /// </typeparam>
        /// <param name="status">
        /// A <see cref="WorkerStatus"/> that stores operation status.
        /// </param>
        /// <param name="feed">
        /// The initial feed to start fetching from.
        /// </param>
        /// <param name="getItems">
        /// A method that retrieves the feed entries from the specified
        /// feed.
        /// </param>
        /// <param name="getNextPageToken">
        /// A method that returns the token to use in
        /// <paramref name="getNextFeed"/> or null if there are no more feed
        /// entries that need to be retrieved.
        /// </param>
        /// <param name="getNextFeed">
        /// A method that returns the URI of the next feed.
        /// </param>
        /// <returns>
        /// A sequence that enumerates all feed entries.
        /// </returns>
        protected IEnumerable<TFeedItem> FetchFeed<TFeedItem, TFeed>(
            WorkerStatus status, TFeed feed,
            Func<TFeed, IList<TFeedItem>> getItems,
            Func<TFeed, string> getNextPageToken,
            Func<string, TFeed> getNextFeed)
        {
            // Entries are read lazily: the next page is fetched only after the caller has used
            // every entry on the current page.
            do
            {
                IList<TFeedItem> items = getItems(feed);
                if (items != null)
                {
                    // The maximum grows by each page's size while progress goes back to zero, so
                    // progress runs against a total that keeps growing page by page.
                    status.ProgressMaximum += items.Count;
                    status.Progress = 0;
                    foreach (TFeedItem item in items)
                    {
                        yield return item;
                    }
                }

                // The token is read twice, so getNextPageToken must return the same value for the
                // same feed.
                if (getNextPageToken(feed) != null)
                {
                    feed = getNextFeed(getNextPageToken(feed));
                }
                else
                {
                    break;
                }
            }
            while (true);
        }

        /// <summary>
        /// Synchronizes items using the specified handlers.
        /// </summary>
        /// <typeparam name="T">
        /// The type of items to add.
        /// </typeparam>
        /// <param name="synchronizationType">
        /// The type of the synchronization to perform.
        /// </param>
        /// <param name="folder">
        /// The folder to synchronize items in.
        /// </param>
        /// <param name="items">
        /// A sequence of items to add to the folder.
        /// </param>
        /// <param name="folderVersionId">
        /// The identifier of the new folder version.
        /// </param>
        /// <param name="getUniqueId">
        /// A method that retrieves unique identifier from an item in
        /// <paramref name="items"/>.
        /// </param>
        /// <param name="hasChanged">
        /// A method that determines whether the item has changed.
        /// </param>
        /// <param name="isDeleted">
        /// A method that determines whether the item has been deleted.
        /// </param>
        /// <param name="removeItems">
        /// A method that removes items with the specified object identifiers
        /// from the folder.
        /// </param>
        /// <param name="storeItems">
        /// A method that supplies each record in the feed to the
        /// caller. To avoid memory issues, the records should be batched
        /// into small sequences.
        /// </param>
        /// <param name="updateItem">
        /// A method that updates an item.
        /// </param>
        protected void Synchronize<T>(SynchronizationType synchronizationType,
            RenriVel.Storage.Application.Folder folder,
            IEnumerable<T> items, object folderVersionId,
            Func<T, object> getUniqueId, Func<T, object, bool> hasChanged,
            Func<T, bool> isDeleted,
            Action<RenriVel.Storage.Application.Folder, ulong[]> removeItems,
            Action<RenriVel.Storage.Application.Folder, T[]> storeItems,
            Action<RenriVel.Storage.Application.Folder, TItem, T> updateItem)
        {
            List<ulong> obsoleteItems = new List<ulong>();

            // Query the existing items by using account and folder
            // as search criteria and sort the items by the unique
            // identifier and version.
            Dictionary<object, SortKey> identifiers =
                new Dictionary<object, SortKey>();

            // Only items in this folder that already have a server identifier take part; items not
            // yet uploaded are neither matched nor removed.
            QueryCondition condition = new BooleanQuery(true,
                folder.Query.Condition, new NotQuery(new
                FieldQuery("uniqueId", null)));
            IList<SortKey> results = Repository.FindOids(condition,
                new SortField[]{new SortField("uniqueId",
                        SortField.SortOrder.Ascending),
                    new SortField("versionId",
                        SortField.SortOrder.Ascending)});

            // Create an array that holds the object identifiers
            // of items that need to be removed because of duplicates
            // (message is stored again).
            List<ulong> duplicates = new List<ulong>();
            // Results are sorted by unique identifier and then version, so the first item kept for
            // each identifier has the lowest version and any later ones are removed as duplicates.
            foreach (SortKey sortKey in results)
            {
                if (identifiers.ContainsKey(sortKey.Keys[0]))
                {
                    duplicates.Add(sortKey.Oid);
                }
                else
                {
                    identifiers.Add(sortKey.Keys[0], sortKey);
                }
            }

            if (duplicates.Count > 0)
            {
                List<TStorageItem> messagesToRemove = new List<TStorageItem>(
                    Repository.Find(new QueryDefinition(
                        new IntegerListQuery("id", duplicates))));

                Repository.Remove(messagesToRemove);
            }

            // Compile a list of messages that were deleted or have
            // been modified.
            List<T> cachedNews = new List<T>();
            // A slow sync gets the full server list, so any local item the feed does not name is
            // treated as deleted on the server.
            if (synchronizationType == SynchronizationType.Slow)
            {
                foreach (T item in items)
                {
                    if (isDeleted(item))
                    {
                        continue;
                    }

                    SortKey identifier;
                    if (!identifiers.TryGetValue(getUniqueId(item),
                        out identifier))
                    {
                        cachedNews.Add(item);
                        continue;
                    }

                    if (hasChanged(item, identifier.Keys[1]))
                    {
                        cachedNews.Add(item);
                    }
                    else
                    {
                        // Unchanged items are taken out of the map so that only items missing from
                        // the feed remain in it as obsolete.
                        identifiers.Remove(identifier.Keys[0]);
                    }
                }

                // Add the remaining identifiers to remove list.
                if (identifiers.Count > 0)
                {
                    foreach (SortKey identifier in identifiers.Values)
                    {
                        obsoleteItems.Add(identifier.Oid);
                    }
                }
            }
            else
            {
                // An incremental sync gets only changes, so local items the feed does not mention
                // are kept.
                foreach (T item in items)
                {
                    SortKey identifier;
                    if (identifiers.TryGetValue(getUniqueId(item),
                        out identifier))
                    {
                        if (isDeleted(item))
                        {
                            obsoleteItems.Add(identifier.Oid);
                        }
                        else if (hasChanged(item, identifier.Keys[1]))
                        {
                            // Without an update handler, a changed item is replaced: the old copy
                            // is removed and the new one stored.
                            if (updateItem == null)
                            {
                                obsoleteItems.Add(identifier.Oid);
                                cachedNews.Add(item);
                            }
                            else
                            {
                                // Wraps the stored record in an item object by calling its
                                // non-public constructor that takes a folder and a record.
                                updateItem(folder, (TItem)Activator.
                                    CreateInstance(typeof(TItem), 
                                    BindingFlags.CreateInstance |
                                    BindingFlags.Instance |
                                    BindingFlags.NonPublic, null,
                                    new object[]{folder, Repository.
                                        FindByOid(identifier.Oid)}, null),
                                    item);
                            }
                        }
                    }
                    else if (!isDeleted(item))
                    {
                        cachedNews.Add(item);
                    }
                }
            }

            // Removals run before stores, so a replaced item never exists twice in the folder.
            if (obsoleteItems.Count > 0)
            {
                removeItems(folder, obsoleteItems.ToArray());
            }

            if (cachedNews.Count > 0)
            {
                storeItems(folder, cachedNews.ToArray());
            }

            // Update folder version.
            object oldVersion = folder.dataObject.VersionId;
            // The version is written only when it changed, which saves a folder write on every
            // sync that finds no change.
            if (!object.Equals(oldVersion, folderVersionId))
            {
                folder.dataObject.VersionId = folderVersionId;
                ((IRepository<IFolder>)RepositoryFactory.FolderRepository).ModifyItem(
                    folder.dataObject, "versionId");
            }
        }

        #endregion

        /// <summary>
        /// Performs content synchronization using the specified priority.
        /// </summary>
        /// <param name="folder">
        /// The folder that is to be synchronized.
        /// </param>
        /// <param name="priority">
        /// The priority of synchronization.
        /// </param>
        /// <param name="completed">
        /// An action that is invoked when the synchronization completes.
        /// </param>
        public void Synchronize(Folder folder, SynchronizationPriority priority, Action<RenriVel.Commands.CompletionEventArgs> completed)
        {
            // With no queue the account is offline, so the request is aborted and the caller is
            // still notified.
            if (queue == null)
            {
                if (completed != null)
                {
                    completed(new RenriVel.Commands.CompletionEventArgs(CompletionStatus.Aborted));
                }

                return;
            }

            // Non-mail folders and offline-priority requests are reported as done without any work
            // unless the request is forced to the foreground.
            if ((folder.Type != FolderType.Mail ||
                priority == SynchronizationPriority.Offline) &&
                priority != SynchronizationPriority.ForegroundForced)
            {
                if (completed != null)
                {
                    completed(new RenriVel.Commands.CompletionEventArgs(CompletionStatus.RanToCompletion));
                }

                return;
            }

            this.SynchronizeInt(folder, priority, 
                delegate(RenriVel.Commands.CompletionEventArgs c)
                {
                    if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                    {
                        // The last-update time is recorded only on success, in UTC ticks, so a
                        // failed or aborted sync keeps the earlier time.
                        folder.dataObject.Properties["lastUpdated"] =
                            DateTime.UtcNow.Ticks;
                        ((IRepository<IFolder>)RepositoryFactory.FolderRepository).ModifyItem(
                            folder.dataObject, "properties");
                    }

                    if (completed != null)
                    {
                        completed(c);
                    }
                });
        }

        /// <summary>
        /// Performs synchronization using the specified handlers.
        /// </summary>
        /// <param name="folder">
        /// The folder that is to be synchronized.
        /// </param>
        /// <param name="priority">
        /// The priority of synchronization.
        /// </param>
        /// <param name="completed">
        /// An action that is invoked when the synchronization completes.
        /// </param>
        protected abstract void SynchronizeInt(Folder folder, SynchronizationPriority priority,
            Action<RenriVel.Commands.CompletionEventArgs> completed);

        protected abstract void Delete(Folder folder, IEnumerable<TStorageItem> items);

        protected abstract void Upload(Folder folder, IEnumerable<TStorageItem> items);
    }
}
