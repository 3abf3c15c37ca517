/*
 * Connects a folder's local item repository to a remote protocol. Subclasses supply Synchronize,
 * Upload and Delete, and may also supply Move and PrefetchItems; this base class decides when each
 * one runs and queues it as a request through RunRequest. Local changes arrive through the
 * IItemSynchronizer methods (Add, Move, Remove, PreCopy), which mark storage items with sync
 * flags, the Deleted flag or an old folder id, persist them and queue the matching request.
 * GoOnline takes the queue from the account and replays any marks left while offline, and
 * GoOffline clears it. Several entry points read that shared queue field before they act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using RenriVel.Commands;
using MailExceptions;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using ItemFlags = RenriVel.Storage.ItemFlags;
using ProtocolStrings = RenriVel.Resources.Protocols.Common;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// TItem wraps a TStorageItem inside a Folder, and TStorageItem is the persisted record that
    /// carries folder, account and synchronization fields.
    /// </summary>
    internal abstract class ItemSynchronizer<TItem, TStorageItem> : RequestIssuer, IItemSynchronizer<TStorageItem>
        where TItem : Item<TItem, TStorageItem>, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        /// <summary>
        /// The account whose configuration UID limits every repository query, and whose queue and
        /// online state drive requests.
        /// </summary>
        protected readonly SynchronizableAccount account;
        /// <summary>
        /// Set under onlineLock but read without the lock in Add, Remove, Synchronize and
        /// EnqueueSynchronize, which is why it is volatile; a null value means offline.
        /// </summary>
        private volatile SynchronizationQueue queue;
        private readonly object onlineLock;
        /// <summary>
        /// Resolved once for each closed generic type by the static constructor and used by
        /// StorageItemToItem.
        /// </summary>
        private static readonly ConstructorInfo itemConstructor;

        protected abstract void Synchronize(IItemSynchronizeContext<TItem> synchronizeContext, Folder folder, CancellationToken cancellationToken);

        protected abstract void Delete(IItemDeleteContext<TItem> deleteContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken);

        protected abstract void Upload(IItemUploadContext<TItem> uploadContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken);

        static ItemSynchronizer()
        {
            // Looks up a non-public instance constructor taking (Folder, TStorageItem). Every
            // TItem used here must declare one, or StorageItemToItem has nothing to invoke.
            itemConstructor =
                typeof (TItem).GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, new[]
                    {
                        typeof (Folder),
                        typeof (TStorageItem)
                    }, null);
        }

        protected ItemSynchronizer(SynchronizableAccount account)
            : base(account)
        {
            this.account = account;
            this.onlineLock = new object();
        }

        /// <summary>
        /// When true, GoOnline queues nothing, and Add, Move and Remove undo or refuse the local
        /// change and throw OperationException.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        protected IRepository<TStorageItem> Repository
        {
            get
            {
                // Reaches the repository by casting the collection for TItem to
                // ItemCollection<TItem, TStorageItem>; the cast throws if that collection is of
                // any other type.
                return ((ItemCollection<TItem, TStorageItem>)Folder.AllItems.GetItems<TItem>()).ItemRepository;
            }
        }

        protected TItem StorageItemToItem(Folder folder, TStorageItem storageItem)
        {
            // Builds a fresh TItem around the storage record through reflection, so each call
            // returns a new wrapper even for the same record.
            return (TItem)itemConstructor.Invoke(new object[]
            {
                folder,
                storageItem
            });
        }

        public virtual void GoOnline()
        {
            // The lock keeps GoOnline and GoOffline from interleaving, so the queue and the replay
            // of pending work change together.
            lock (onlineLock)
            {
                this.queue = account.Queue;
                // Makes the new queue visible to other threads before any request is queued from
                // the replay below.
                Thread.MemoryBarrier();

                if (!IsReadOnly)
                {
                    // Runs first so that entries removed here are not picked up by the upload and
                    // delete scans that follow.
                    DeleteNonuploadedItems();

                    // Matches this account's items that have no unique id or carry the Upload
                    // flag, which is the same test EnqueueUpload applies again when the request
                    // runs.
                    List<TStorageItem> uploadItems = new List<TStorageItem>(
                             Repository.Find(
                                 new QueryDefinition(
                                     new BooleanQuery(
                                         true,
                                         new FieldQuery("account", account.Configuration.ConfigurationUID),
                                         new BooleanQuery(
                                             false,
                                             new FieldQuery("uniqueId", (string)null),
                                             new FlagsQuery("syncFlags", SynchronizationFlags.Upload))))));
                    // Collects items that Remove flagged Deleted but whose server delete was never
                    // carried out, so the delete is sent now.
                    var deleteItems = new List<TStorageItem>(
                                             Repository.Find(
                                                 new QueryDefinition(
                                                     new BooleanQuery(
                                                         true,
                                                         new FieldQuery("account", account.Configuration.ConfigurationUID),
                                                         new FlagsQuery((ulong)ItemFlags.Deleted)))));
                    if (uploadItems.Count > 0)
                    {
                        // Uploads are queued one request per folder id, for example items in
                        // folders 5, 5 and 9 give two requests.
                        foreach (
                            var group in uploadItems.GroupBy(item =>
                            {
                                return item.FolderId;
                            }))
                        {
                            // A folder id that no longer resolves to a folder is skipped, and its
                            // items stay flagged for a later GoOnline.
                            Folder folder = Folder.GetFolderObjectByOid(group.Key);

                            if (folder != null)
                            {
                                try
                                {
                                    // ShouldUpload lets a subclass drop items; a folder whose list
                                    // ends up empty queues no request.
                                    List<TItem> itemsToUpload = group.Select(i => StorageItemToItem(folder, i)).Where(item => ShouldUpload(folder, item)).ToList();

                                    if (itemsToUpload.Count > 0)
                                    {
                                        EnqueueUpload(folder, itemsToUpload);
                                    }
                                }
                                catch (OperationException)
                                {
                                    // An OperationException while wrapping or filtering one
                                    // folder's items skips only that folder, and the remaining
                                    // groups are still processed.
                                    continue;
                                }
                            }
                        }
                    }

                    if (deleteItems.Count > 0)
                    {
                        foreach (
                            IGrouping<ulong, TStorageItem> group in deleteItems.GroupBy(item =>
                            {
                                return item.FolderId;
                            }))
                        {
                            Folder folder = Folder.GetFolderObjectByOid(group.Key);

                            if (folder != null)
                            {
                                // The Select runs lazily, so the wrappers are built when the
                                // delete request runs, not here.
                                EnqueueDelete(folder, group.Select(i => StorageItemToItem(folder, i)));
                            }
                        }
                    }

                    // A pending move is an item whose syncFolder field is non-zero, which is the
                    // state Move leaves after it sets OldFolderId.
                    if (SupportsMove)
                    {
                        List<TStorageItem> moveItems = new List<TStorageItem>(
                            Repository.Find(
                                new QueryDefinition(
                                    new BooleanQuery(
                                        true,
                                        new FieldQuery("account", account.Configuration.ConfigurationUID),
                                        new NotQuery(
                                            new FieldQuery("syncFolder", 0u))))));

                        foreach (
                            var group in moveItems.GroupBy(item =>
                            {
                                // Groups by source and target pair, so each distinct move gets its
                                // own request.
                                return new { FolderId = item.FolderId, OldFolderId = item.OldFolderId };
                            }))
                        {
                            // The old folder id is treated as the source of the move, and the
                            // wrappers are built against that folder.
                            Folder folder = Folder.GetFolderObjectByOid(group.Key.OldFolderId);
                            Folder folderTarget = Folder.GetFolderObjectByOid(group.Key.FolderId);

                            if (folder != null && folderTarget != null)
                            {
                                EnqueueMove(folder, group.Select(i => StorageItemToItem(folder, i)), folderTarget);
                            }
                        }
                    }
                }
            }
        }

        private void DeleteNonuploadedItems()
        {
            // Removes every entry that the nonUploadedAndMarkedForDeleteAccount field query
            // matches for this account from the local repository, without queuing any server
            // request.
            var query = new QueryDefinition(new FieldQuery("nonUploadedAndMarkedForDeleteAccount", account.Configuration.ConfigurationUID));

            Repository.Remove(Repository.Find(query));
        }

        public virtual void GoOffline()
        {
            lock (onlineLock)
            {
                // Once the queue is null, Synchronize reports Aborted, and the queue checks in Add
                // and Remove no longer match.
                this.queue = null;
            }
        }

        protected virtual bool ShouldSynchronize(Folder folder, SynchronizationPriority priority)
        {
            // By default only forced priorities synchronize, so a plain background or foreground
            // request completes at once with RanToCompletion.
            return (priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced);
        }

        protected virtual bool SupportsPrefetch
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called only when SupportsPrefetch is true; the base version does nothing.
        /// </summary>
        protected virtual void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, CancellationToken cancellationToken)
        {
        }

        protected virtual bool ShouldUpload(Folder folder, TItem item)
        {
            return true;
        }

        protected virtual bool SupportsMove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called only when SupportsMove is true; a subclass fills moveContext.ItemsToUpload when
        /// moved items must be uploaded again.
        /// </summary>
        protected virtual void Move(IItemMoveContext<TItem> moveContext, Folder folder, IEnumerable<TItem> items, Folder targetFolder, CancellationToken cancellationToken)
        {
        }

        private void EnqueueDelete(Folder folder, IEnumerable<TItem> items)
        {
            this.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                { 
                    // A folder that has no server identity yet cannot take deletes, so the request
                    // ends without touching the items.
                    if (folder.dataObject.UniqueId == null)
                    {
                        return;
                    }

                    // Items that never got a unique id exist only locally, so only items that have
                    // one are passed to Delete.
                    List<TItem> itemsList = items.Where(i => i.DataObject.UniqueId != null).ToList();

                    status.UpdateStatus(string.Format(ProtocolStrings.DeleteItems, folder.DisplayPath), "");
                    status.Progress = 0;
                    // Progress runs from 0 to the filtered count, for example 3 of 5 items that
                    // have ids gives a maximum of 3.
                    status.ProgressMaximum = itemsList.Count;

                    using (ItemDeleteContext<TItem, TStorageItem> deleteContext = new ItemDeleteContext<TItem, TStorageItem>(folder, this.Repository))
                    {
                        this.Delete(deleteContext, folder, itemsList, cancellationToken);
                    }
                },
                null,
                ProtocolStrings.DeleteItemsError,
                folder.DisplayPath);
        }

        private void EnqueueUpload(Folder folder, IEnumerable<TItem> items)
        {
            this.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    // Items are left unchanged when the folder has no unique id, and they keep
                    // their flags for a later replay in GoOnline.
                    if (folder.dataObject.UniqueId == null)
                    {
                        return;
                    }

                    // This test runs when the request executes, so an item uploaded or removed
                    // since it was queued, meaning it has an id and no Upload flag, is skipped.
                    List<TItem> itemsToSynchronize = items.Where(i => i.DataObject.UniqueId == null || (i.DataObject.SynchronizationFlags & SynchronizationFlags.Upload) != 0ul).ToList();

                    status.UpdateStatus(string.Format(ProtocolStrings.UploadItems, folder.DisplayPath), "");
                    status.Progress = 0;
                    status.ProgressMaximum = itemsToSynchronize.Count;

                    // EventItem and TaskItem get a schedule-specific context and every other TItem
                    // gets the generic one. The result is cast to IItemUploadContext<TItem>, so
                    // each branch's type must implement it for the matching TItem.
                    using (IDisposable uploadContext =
                        typeof(TItem) == typeof(EventItem) ?
                            (IDisposable)new ScheduleItemUploadContext<EventItem>(folder, itemsToSynchronize.Select(i => i as EventItem)) :
                            typeof(TItem) == typeof(TaskItem) ?
                                (IDisposable)new ScheduleItemUploadContext<TaskItem>(folder, itemsToSynchronize.Select(i => i as TaskItem)) :
                                new ItemUploadContext<TItem, TStorageItem>(folder, itemsToSynchronize))
                    {
                        this.Upload((IItemUploadContext<TItem>)uploadContext, folder, itemsToSynchronize, cancellationToken);
                    }
                },
                null,
                ProtocolStrings.UploadItemsError,
                folder.DisplayPath);
        }

        private void EnqueueMove(Folder folder, IEnumerable<TItem> items, Folder targetFolder)
        {
            this.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    if (folder.dataObject.UniqueId == null)
                    {
                        return;
                    }

                    // Keeps only items whose recorded origin is this source folder and that exist
                    // on the server. For example, after moves 5 to 7 to 9 the item has OldFolderId
                    // 5, so a request whose source is 7 skips it.
                    List<TItem> itemsSelected = items.Where(i => i.DataObject.OldFolderId == folder.dataObject.Oid && i.DataObject.UniqueId != null).ToList();

                    status.UpdateStatus(string.Format(ProtocolStrings.MoveItems, folder.DisplayPath, targetFolder.DisplayPath), "");
                    status.Progress = 0;
                    status.ProgressMaximum = itemsSelected.Count;

                    using (ItemMoveContext<TItem, TStorageItem> moveContext =
                        new ItemMoveContext<TItem, TStorageItem>(folder, itemsSelected, targetFolder))
                    {
                        this.Move(moveContext, folder, itemsSelected, targetFolder, cancellationToken);

                        if (moveContext.ItemsToUpload != null)
                        {
                            // Items that Move reports as needing upload are queued as an upload
                            // for the source folder, in a separate request after this one.
                            EnqueueUpload(folder, moveContext.ItemsToUpload);
                        }
                    }
                },
                null,
                ProtocolStrings.MoveItemsError,
                folder.DisplayPath,
                targetFolder.DisplayPath);
        }

        private void EnqueueSynchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            // The first action runs when the account is online and the second when it is not. The
            // second reports Aborted so that callers always receive a completion.
            this.account.RunIfOnline(
                () =>
                {
                    // Forced priorities map to High and every other priority maps to Low.
                    OperationPriority requestPriority = (priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced) ? OperationPriority.High : OperationPriority.Low;
                    IItemCollection<TItem> items = folder.GetItems<TItem>();
                    // Holds the pending synchronization command for this folder's collection, so
                    // repeated requests reuse it instead of queuing a second one.
                    Command command = (Command)items.ItemSynchronizerContext;

                    if (command == null)
                    {
                        command = RunRequest(
                            delegate(WorkerStatus status, CancellationToken cancellationToken)
                            {
                                if (folder.dataObject.UniqueId == null)
                                {
                                    return;
                                }

                                status.UpdateStatus(string.Format(ProtocolStrings.SynchronizeItems, folder.DisplayPath), "");
                                status.ProgressMaximum = 1;
                                status.Progress = 0;

                                using (IDisposable synchronizeContext =
                                    typeof (TItem) == typeof (EventItem) ? (IDisposable)new ScheduleItemSynchronizeContext<EventItem>(folder) :
                                    typeof (TItem) == typeof (TaskItem) ? (IDisposable)new ScheduleItemSynchronizeContext<TaskItem>(folder):
                                    typeof (TItem) == typeof (MailItem) ? (IDisposable)new MailItemSynchronizeContext(folder):
                                    new ItemSynchronizeContext<TItem, TStorageItem>(folder))
                                {
                                    this.Synchronize((IItemSynchronizeContext<TItem>)synchronizeContext, folder, cancellationToken);
                                }

                                // After a successful synchronize, folders set to keep bodies
                                // offline have their still-undownloaded mail prefetched in the
                                // same request.
                                if (folder.OfflineSynchronizationMode == OfflineSynchronizationMode.Body || folder.OfflineSynchronizationMode == OfflineSynchronizationMode.BodyAndAttachments)
                                {
                                    if (folder.HasOfflineOptions)
                                    {
                                        // In Body mode, items with downloadState of at most 1 are
                                        // selected. In BodyAndAttachments mode, items with
                                        // downloadState of at most 2 are selected.
                                        var conditional = (folder.OfflineSynchronizationMode == OfflineSynchronizationMode.Body) ? new FieldQuery("downloadState", 1.ToString(), FieldQuery.QueryMatchType.SmallerOrEqual) : new FieldQuery("downloadState", 2.ToString(), FieldQuery.QueryMatchType.SmallerOrEqual);
                                        var query = new BooleanQuery(
                                                true,
                                                new QueryCondition[]
                                            {
                                                new FieldQuery(
                                                    "folder",
                                                    folder.dataObject.Oid),
                                                conditional
                                            });

                                        IFilteredFolder filteredFolder = folder.CreateFilteredFolder(new QueryDefinition(query));

                                        var mailItems = (from mailItem in filteredFolder.MailItems select mailItem).ToList();
                                        if (mailItems.Any())
                                        {
                                            // The prefetch is requested at Background priority
                                            // with no completion callback, so this command does
                                            // not wait for it.
                                            folder.MailItems.Prefetch(mailItems,
                                                                    (folder.OfflineSynchronizationMode == OfflineSynchronizationMode.Body) ?
                                                                    PrefetchType.Body :
                                                                    PrefetchType.BodyAndAttachments,
                                                                    SynchronizationPriority.Background,
                                                                    null);
                                        }
                                    }
                                }
                            },
                            CancellationToken.None,
                            requestPriority,
                            e =>
                            {
                                // Clears the slot once the command ends, whatever the status, so
                                // the next Synchronize creates a new command.
                                items.ItemSynchronizerContext = null;

                                if (completed != null)
                                {
                                    completed(e);
                                }
                            },
                            ProtocolStrings.SynchronizeItemsError,
                            folder.DisplayPath);
                    }
                    else
                    {
                        // An existing command is reprioritized only when the new request is Low,
                        // and in that case PrioritizeCommand is given Low.
                        if (requestPriority == OperationPriority.Low)
                        {
                            this.queue.PrioritizeCommand(command, requestPriority);
                        }

                        if (completed != null)
                        {
                            // A caller that joins an existing command is notified through that
                            // command's Completed event instead of starting new work.
                            command.Completed += (sender, e) => completed(e);
                        }
                    }
                },
                () =>
                {
                    if (completed != null)
                    {
                        completed(new CompletionEventArgs(CompletionStatus.Aborted));
                    }
                });
        }

        private void EnqueuePrefetch(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            this.account.RunIfOnline(
                () =>
                {
                    // Uses the same mapping as EnqueueSynchronize: forced priorities get High and
                    // all others get Low.
                    OperationPriority requestPriority = (priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced) ? OperationPriority.High : OperationPriority.Low;

                    RunRequest(
                        delegate(WorkerStatus status, CancellationToken cancellationToken)
                        { 
                            if (folder.dataObject.UniqueId == null)
                            {
                                return;
                            }

                            this.PrefetchItems(folder, items, prefetchType, cancellationToken);
                        },
                        CancellationToken.None,
                        requestPriority,
                        completed,
                        ProtocolStrings.SynchronizeItemsError,
                        folder.DisplayPath);
                },
                () =>
                {
                    if (completed != null)
                    {
                        completed(new CompletionEventArgs(CompletionStatus.Aborted));
                    }
                });
        }

        void IItemSynchronizer<TStorageItem>.Activate(Folder folder)
        {
        }

        void IItemSynchronizer<TStorageItem>.Deactivate(Folder folder)
        {
        }

        void IItemSynchronizer<TStorageItem>.Add(Folder folder, IEnumerable<TStorageItem> items)
        {
            // When this synchronizer's queue is the current one, additions are not sent back as
            // uploads. The null check keeps two null queues from counting as a match.
            if (SynchronizationQueue.Current == this.queue && SynchronizationQueue.Current!=null)
            {
                return;
            }

            if (this.IsReadOnly)
            {
                // A read-only store does not keep the new records: they are removed from the
                // repository before the OperationException is thrown.
                this.Repository.Remove(items);

                ThrowNotSupportedException();
            }

            // Items are wrapped against the folder they were added to and filtered through
            // ShouldUpload, as GoOnline does.
            var itemsToUpload = items.Select(i => StorageItemToItem(folder, i)).Where(item => ShouldUpload(folder, item)).ToList();

            if (itemsToUpload.Count > 0)
            {
                EnqueueUpload(folder, itemsToUpload);
            }
        }

        void IItemSynchronizer<TStorageItem>.PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
        {
            // Copies lose their sync flags, unique id and version id, so GoOnline and
            // EnqueueUpload treat them as new items to upload instead of as the source items.
            foreach (var pair in items)
            {
                TStorageItem item = pair.Item;
                item.SynchronizationFlags = 0;
                item = pair.Item;
                item.UniqueId = null;
                item = pair.Item;
                item.VersionId = null;
            }
        }

        void IItemSynchronizer<TStorageItem>.PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
        {
        }

        MoveResult IItemSynchronizer<TStorageItem>.Move(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
        {
            if (this.IsReadOnly)
            {
                ThrowNotSupportedException();
            }

            // Moves to another account, or any move when the subclass cannot move, are left to the
            // caller as a delete plus a copy. The accounts are compared by reference.
            if (!this.SupportsMove || !ReferenceEquals(targetFolder.AccountFolder.Account, this.account))
            {
                return MoveResult.DeleteAndCopy;
            }

            foreach (TStorageItem item in items)
            {
                // Each item's folder fields are changed under a lock on that item, so the three
                // assignments are seen together.
                lock (item)
                {
                    // OldFolderId records the folder the item came from and keeps it across later
                    // moves. For example, a move from 5 to 7 sets OldFolderId to 5; a second move
                    // from 7 to 9 keeps 5; a move from 7 back to 5 resets it to 0, meaning no
                    // server move is pending.
                    if (item.OldFolderId == 0UL)
                    {
                        item.OldFolderId = item.FolderId;
                    }
                    else if (item.OldFolderId == targetFolder.dataObject.Oid)
                    {
                        item.OldFolderId = 0UL;
                    }

                    item.MoveFolderId = item.FolderId;
                    item.FolderId = targetFolder.dataObject.Oid;
                }
            }

            // Persists the moved folder fields together, so a restart before the request runs is
            // still found by the syncFolder query in GoOnline.
            this.Repository.Modify(items, "syncFolder", "folder");

            // The wrappers are built against the source folder and lazily, so the filter in
            // EnqueueMove sees the folder fields set above.
            var itemsSelected = items.Select(i => StorageItemToItem(folder, i));

            EnqueueMove(folder, itemsSelected, targetFolder);

            return MoveResult.Moved;
        }

        RemoveResult IItemSynchronizer<TStorageItem>.Remove(Folder folder, IEnumerable<TStorageItem> items)
        {
            if (this.IsReadOnly)
            {
                foreach (TStorageItem item in items)
                {
                    // A read-only store undoes the delete mark and persists that before throwing,
                    // so the item stays visible locally.
                    item.Flags &= ~ItemFlags.Deleted;
                }

                this.Repository.Modify(items, "flags");

                ThrowNotSupportedException();
            }

            foreach (TStorageItem item in items)
            {
                // Clears the Upload flag first, so a removed item is not uploaded by a request
                // that is already queued or by GoOnline.
                item.SynchronizationFlags &= ~SynchronizationFlags.Upload;
            }

            this.Repository.Modify(items, "syncFlags");

            // Removals made while this queue is current end here as Removed, without a delete
            // request. The null check keeps two null queues from counting as a match.
            if (this.queue == SynchronizationQueue.Current && SynchronizationQueue.Current!=null)
            {
                return RemoveResult.Removed;
            }

            foreach (TStorageItem item in items)
            {
                // The Deleted flag is persisted before the request is queued, so if the request
                // never runs, GoOnline finds the item and queues the delete again.
                item.Flags |= ItemFlags.Deleted;
            }

            this.Repository.Modify(items, "flags");

            EnqueueDelete(folder, items.Select(i => StorageItemToItem(folder, i)));

            // RemovePending tells the caller the server delete is still queued.
            return RemoveResult.RemovePending;
        }

        void IItemSynchronizer<TStorageItem>.PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Without prefetch support the call completes at once with RanToCompletion, so callers
            // see success, not an abort.
            if (this.SupportsPrefetch)
            {
                this.EnqueuePrefetch(folder, items, prefetchType, priority, completed);
            }
            else if (completed != null)
            {
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }
        }

        void IItemSynchronizer<TStorageItem>.Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            // A null queue means offline, and the caller gets Aborted without any work being
            // queued.
            if (this.queue == null)
            {
                if (completed != null)
                {
                    completed(new CompletionEventArgs(CompletionStatus.Aborted));
                }

                return;
            }

            if (!this.ShouldSynchronize(folder, priority))
            {
                if (completed != null)
                {
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                }

                return;
            }

            this.EnqueueSynchronize(folder, priority, c => {
                // Only a successful synchronize stamps lastUpdated with the current UTC ticks and
                // persists the folder properties. Aborted or failed runs leave the previous value.
                if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    folder.dataObject.Properties["lastUpdated"] = DateTime.UtcNow.Ticks;
                    RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "properties");
                }

                if (completed != null)
                {
                    completed(c);
                }
            });
        }

        private static void ThrowNotSupportedException()
        {
            // The NotSupportedException is never thrown itself; only its message is carried in an
            // OperationException, which is the type GoOnline catches.
            NotSupportedException exception = new NotSupportedException();
            throw new OperationException(exception.Message);
        }
    }
}
