using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Threading;
using System.Buffers;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MailDownloadState = RenriVel.Storage.Mail.MailDownloadState;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Base class for all synchronizers whose sync engine communicates with an actual remote server, e.g. IMAP, ActiveSync, etc.
    /// </summary>
    /// <typeparam name="TItem">The type of items being synchronized.</typeparam>
    /// <typeparam name="TStorageItem">The repository item type of the items being synchronized.</typeparam>
    public abstract class ItemSynchronizer<TItem, TStorageItem> : RequestIssuer, IItemSynchronizer<TStorageItem>, ISyncPriorityItemSynchronizer
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
        where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        /// <summary>
        /// Gets the account being synchronized.
        /// </summary>
        protected readonly SynchronizableAccount account;
        private volatile ISynchronizationQueue queue;

        private readonly Lock onlineLock;

        private DateTime wentOnlineAt;

        /// <summary>
        /// Creates a new instance of the ItemSynchronizer class.
        /// </summary>
        /// <param name="account">The <see cref="SynchronizableAccount"/> being synchronized.</param>
        protected ItemSynchronizer(SynchronizableAccount account)
            : base(account)
        {
            this.account = account;
            this.onlineLock = new Lock();
        }

        /// <summary>
        /// Gets a value indicating if the synchronizer is read-only, i.e. does not upload items to the remote server.
        /// </summary>
        protected virtual bool IsReadOnly => false;

        /// <summary>
        /// Maps TItem to its folder type; any other item type throws.
        /// </summary>
        private static FolderType ResourceType
        {
            get
            {
                if (typeof(TItem) == typeof(MailItem))
                    return FolderType.Mail;
                else if (typeof(TItem) == typeof(ContactItem))
                    return FolderType.Contact;
                else if (typeof(TItem) == typeof(EventItem))
                    return FolderType.Event;
                else if (typeof(TItem) == typeof(TaskItem))
                    return FolderType.Task;
                else if (typeof(TItem) == typeof(NoteItem))
                    return FolderType.Note;

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the item repository.
        /// </summary>
        protected IRepository<TStorageItem> Repository
        {
            // Picks the repository for TItem; the cast relies on TStorageItem matching that
            // repository's item type.
            get
            {
                if (typeof(TItem) == typeof(MailItem))
                    return (IRepository<TStorageItem>)account.ItemRepositories.MailRepository;
                else if (typeof(TItem) == typeof(ContactItem))
                    return (IRepository<TStorageItem>)account.ItemRepositories.ContactRepository;
                else if (typeof(TItem) == typeof(EventItem))
                    return (IRepository<TStorageItem>)account.ItemRepositories.EventRepository;
                else if (typeof(TItem) == typeof(TaskItem))
                    return (IRepository<TStorageItem>)account.ItemRepositories.TaskRepository;
                else if (typeof(TItem) == typeof(NoteItem))
                    return (IRepository<TStorageItem>)account.ItemRepositories.NoteRepository;

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wraps a stored record of folder in a new item through TItem's (Folder, storage item)
        /// constructor.
        /// </summary>
        protected TItem StorageItemToItem(Folder folder, TStorageItem storageItem)
        {
            return (TItem)Activator.CreateInstance(typeof(TItem),
                System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                null, [folder, storageItem], null);
        }

        /// <summary>
        /// Implement this in derived classes to synchronize items of a specific type.
        /// </summary>
        protected abstract void Synchronize(IItemSynchronizeContext<TItem> synchronizeContext, Folder folder, CancellationToken cancellationToken);

        /// <summary>
        /// Implement this to delete a set of items from the remote server.
        /// </summary>
        /// <param name="deleteContext">An <see cref="IItemDeleteContext{TItem}"/> used to indicate progress of the deletion.</param>
        /// <param name="folder">The folder to delete the items from.</param>
        /// <param name="items">The items to be deleted.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to abort the operation.</param>
        protected abstract void Delete(IItemDeleteContext<TItem> deleteContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken);

        /// <summary>
        /// Implement this to upload a set of items to the remote server.
        /// </summary>
        /// <param name="uploadContext">An <see cref="IItemUploadContext{TItem}"/> used to indicate progress of the upload.</param>
        /// <param name="folder">The <see cref="Folder"/> into which the items will be saved.</param>
        /// <param name="items">The items to upload to the remote server.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to abort the operation.</param>
        protected abstract void Upload(IItemUploadContext<TItem> uploadContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the amount of items to download or upload at a time / without giving up ownership of the connection.
        /// </summary>
        protected virtual int DefaultChunkSize => 100;

        /// <summary>
        /// Go online, i.e. start listening to changes to the local item repository and mirror those changes to the remote server.
        /// </summary>
        public virtual void GoOnline()
        {
            using (onlineLock.EnterScope())
            {
                // queue is volatile and set under onlineLock; a null queue means offline, and
                // Synchronize and SynchronizeFastAsync check it before queuing.
                queue = account.Queue;
                var folderCache = account.FolderCache;
                // wentOnlineAt starts the 30-second window in ShouldSynchronize during which
                // background syncs ignore the 15-minute limit.
                wentOnlineAt = DateTime.UtcNow;
                Thread.MemoryBarrier();

                if (!IsReadOnly)
                {
                    // Items that never reached the server and are marked for deletion are removed
                    // locally first, so they are not uploaded and then deleted.
                    DeleteNonuploadedItems();

                    //find and re-enqueue all items that are marked for upload
                    var uploads = new List<TStorageItem>(Repository.Find(BooleanQuery.MatchAny(
                        new EmptyUniqueIdQuery(),
                        new SyncFlagsQuery(1ul)), null));

                    var deletes = new List<TStorageItem>(Repository.Find(new DeletedQuery()));

                    if (uploads.Count > 0)
                    {
                        // Uploads, deletes and moves are grouped per folder and queued only for
                        // writable folders handled by this same synchronizer instance.
                        foreach (var group in uploads.GroupBy(item => item.FolderId))
                        {
                            var folder = folderCache.GetFolder(group.Key);

                            if (folder != null &&
                                !folder.IsReadOnly &&
                                IsSynchronizedFolder(folder))
                            {
                                try
                                {
                                    // A conversion failure for one folder skips only that folder's
                                    // uploads; other folders still go through.
                                    var itemsToUpload = group.Select(i => StorageItemToItem(folder, i)).Where(item => ShouldUpload(folder, item)).ToList();
                                    if (itemsToUpload.Count > 0)
                                        EnqueueUpload(folder, itemsToUpload);
                                }
                                catch (OperationException)
                                {
                                }
                            }
                        }
                    }

                    if (deletes.Count > 0)
                    {
                        foreach (var group in deletes.GroupBy(item => item.FolderId))
                        {
                            var folder = folderCache.GetFolder(group.Key);

                            if (folder != null &&
                                !folder.IsReadOnly &&
                                IsSynchronizedFolder(folder))
                            {
                                EnqueueDelete(folder, group.Select(i => StorageItemToItem(folder, i)));
                            }
                        }
                    }

                    if (SupportsMove)
                    {
                        // Items whose OldFolderId (the sync folder) is non-zero are still on the server in the
                        // folder they are moved from; moves are grouped by source and target pair.
                        foreach (var group in new List<TStorageItem>(Repository.Find(new NotQuery(new SyncFolderIdQuery(0)))).GroupBy(item => (item.FolderId, item.OldFolderId)))
                        {
                            var oldFolder = folderCache.GetFolder(group.Key.OldFolderId);

                            if (oldFolder != null)
                            {
                                var newFolder = folderCache.GetFolder(group.Key.FolderId);

                                if (newFolder != null &&
                                    IsSynchronizedFolder(oldFolder))
                                {
                                    EnqueueMove(oldFolder, group.Select(i => StorageItemToItem(oldFolder, i)), newFolder);
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool IsSynchronizedFolder(Folder folder)
        {
            // Another synchronizer instance may own the folder; only a folder mapped to this exact
            // instance counts.
            return
                account.TryGetItemSynchronizer<TStorageItem>(folder, ResourceType, out var s) &&
                ReferenceEquals(s, this);
        }

        private void DeleteNonuploadedItems()
        {
            Repository.Remove(Repository.Find(new NonUploadedAndMarkedForDeleteQuery()));
        }

        /// <summary>
        /// Go offline, i.e. stop listening to changes to the local item repository.
        /// </summary>
        public virtual void GoOffline()
        {
            using var _ = WatchDog.DebugWatch($@"{account.Configuration?.AccountName}, {account.Configuration?.AccountName}", 1000);

            using (onlineLock.EnterScope())
            {
                // Clearing queue makes further Synchronize calls answer Aborted; commands already
                // queued are only forgotten here, not cancelled.
                queue = null;

                lock (activeSlowSynchronizeCommands)
                {
                    activeSlowSynchronizeCommands.Clear();
                }

                lock (activeFastSynchronizeCommands)
                {
                    activeFastSynchronizeCommands.Clear();
                    // Waiters on forgotten fast syncs get no callback from these tables after
                    // this.
                    pendingFastSynchronizeCommands.Clear();
                }
            }
        }

        #region Synchronization

        /// <summary>
        /// Determines if synchronization should be performed at the moment for the specified folder and
        /// with the specified priority.
        /// </summary>
        /// <param name="folder">The folder to synchronize.</param>
        /// <param name="priority">The <see cref="SynchronizationPriority"/> passed from the calling method.</param>
        /// <param name="fast">If a fast synchronization is to be done with this call.</param>
        /// <returns>True if the item synchronizer should synchronize the folder.</returns>
        protected virtual bool ShouldSynchronize(Folder folder, SynchronizationPriority priority, bool fast)
        {
            //don't sync folders that are hidden, suspended or caught in a suspicious loop
            if ((folder.Flags & (FolderFlags.Hidden | FolderFlags.SynchronizationSuspended | FolderFlags.SynchronizationSuspiciousLoop)) != 0)
                return false;

            if (fast)
                return true;

            // Background or Low sync runs only if the folder was last updated 15 or more minutes
            // ago, or within 30 seconds of going online. Example: updated 10 minutes ago and
            // online for 5 minutes gives a skip.
            if (priority == SynchronizationPriority.Background || priority == SynchronizationPriority.Background)
            {
                //don't sync if it was last synchronized <15 minutes ago and this is a background sync and the app is not just starting
                if (folder.LastUpdatedUtc != null)
                {
                    var now = DateTime.UtcNow;
                    return
                        folder.LastUpdatedUtc.Value.AddMinutes(15) <= now ||
                        wentOnlineAt.AddSeconds(30) >= now;
                }

                return true; //never been synced, go ahead
            }

            return true;
        }

        /// <summary>
        /// Implement to fast synchronize items.
        /// </summary>
        /// <param name="synchronizeContext">This context is used to keep track of already processed items.</param>
        /// <param name="folder">The folder to be synchronized.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to abort the operation.</param>
        protected virtual void SynchronizeFast(IItemSynchronizeContext<TItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("This synchronizer does not support fast synchronization");
        }

        /// <summary>
        /// Fast synchronizes a single folder.
        /// </summary>
        /// <param name="folder">The folder to synchronize.</param>
        /// <param name="cancellationToken">Used to abort the operation.</param>
        /// <returns>A <see cref="Task"/> that's run when the operation has completed.</returns>
        protected Task SynchronizeFastAsync(Folder folder, CancellationToken cancellationToken)
        {
            if (!ShouldSynchronize(folder, SynchronizationPriority.Foreground, fast: true))
                return Task.CompletedTask;

            // Offline is reported as cancellation to the awaiting caller.
            if (queue == null)
                throw new OperationCanceledException();

            // Continuations run asynchronously, so the completion callback does not run the
            // awaiting caller's code inline.
            TaskCompletionSource tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

            EnqueueSynchronize(folder, true, false, cancellationToken, e =>
            {
                var exception = e.Exception;
                if (exception != null)
                    tcs.TrySetException(exception);
                else if (e.CompletionStatus == CompletionStatus.Aborted)
                    tcs.TrySetCanceled();
                else
                    tcs.TrySetResult();
            });

            // Cancelling the token ends the wait even if the queued command keeps going.
            return tcs.Task.WaitAsync(cancellationToken);
        }
        #endregion

        /// <summary>
        /// Gets a value indicating if this synchronizer supports prefetching items.
        /// </summary>
        protected virtual bool SupportsPrefetch => false;


        /// <summary>
        /// Implement this in derived classes to support prefetching.
        /// </summary>
        /// <param name="progress">An object used to receive progress updates.</param>
        /// <param name="folder">The folder that contains the items being prefetched.</param>
        /// <param name="items">The items being prefetched.</param>
        /// <param name="prefetchType">The type of prefetching that should be done.</param>
        /// <param name="required">If the items must be prefetched, even if it violates some rule in place.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to abort the operation.</param>
        protected virtual void PrefetchItems(IPrefetchProgress progress, Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, bool required, CancellationToken cancellationToken)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance determines if this item synchronized supports moving items 
        /// between folders.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance supports move; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool SupportsMove => false;

        /// <summary>
        /// When overridden in a derived class determines whether a certain item should be uploaded.
        /// </summary>
        /// <param name="folder">The folder that will contain the uploaded item.</param>
        /// <param name="item">The item that should be tested.</param>
        /// <returns>True if the item should be uploaded.</returns>
        protected virtual bool ShouldUpload(Folder folder, TItem item)
        {
            return true;
        }

        /// <summary>
        /// Moves the set of items between the specified folders.
        /// </summary>
        protected virtual void Move(IItemMoveContext<TItem> moveContext, Folder folder, IEnumerable<TItem> items, Folder targetFolder, CancellationToken cancellationToken)
        {
        }

        private void EnqueueDelete(Folder folder, IEnumerable<TItem> items, Action<CompletionEventArgs> completed = null)
        {
            RunRequest((status, cancellationToken) =>
            {
                // A folder without a server id has nothing on the server to change, so the request
                // does nothing.
                if (folder.dataObject.UniqueId == null)
                    return;

                // Newly created items never reached the server, so they are not deleted remotely.
                var itemsToDelete = items.Where(i => i is not TStorageItem item || item.UniqueId != null).ToList();

                if (itemsToDelete.Count == 0)
                    return;

                status.InitStatus(
                    0,
                    itemsToDelete.Count,
                    WorkerStatus.WorkerStatusType.Delete,
                    WorkerStatus.WorkerProgressType.Percent,
                    string.Format(Protocols.Resources.Protocols.Common.DeleteItems, folder.DisplayPathWithoutRoot),
                    string.Empty);

                using (var iduc = new ItemDeleteContext<TItem, TStorageItem>(status, folder, Repository))
                {
                    // Work is sent in chunks of DefaultChunkSize, with cancellation checked
                    // between chunks.
                    foreach (var chunk in itemsToDelete.Chunk(DefaultChunkSize))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        Delete(iduc, folder, chunk, cancellationToken);
                    }
                }
            }, default, priority: OperationPriority.Background, runInPlace: ThreadSynchronizerContext.CurrentContext?.RunUploadInPlace, completed: completed, errorFormat: Protocols.Resources.Protocols.Common.DeleteItemsError, folder.DisplayPath);
        }

        private void EnqueueUpload(Folder folder, IEnumerable<TItem> items, Action<CompletionEventArgs> completed = null, CancellationToken cancellationToken = default)
        {
            RunRequest((status, cancellationToken) =>
            {
                if (folder.dataObject.UniqueId == null)
                    return;

                // ShouldUpload is checked again when the request runs, and items deleted since
                // queuing are dropped.
                var itemsToUpload = items.Where(item => ShouldUpload(folder, item)).Where(item => item is not TStorageItem i || (i.Flags & ItemFlags.Deleted) == 0).ToList();

                if (itemsToUpload.Count == 0)
                    return;

                IDisposable iuc;

                // Event and task items get a schedule-aware context; the cast to
                // IItemUploadContext assumes every context here implements it.
                if (typeof(TItem) == typeof(EventItem))
                    iuc = new ScheduleItemUploadContext<EventItem>(status, folder, itemsToUpload.Cast<EventItem>());
                else if (typeof(TItem) == typeof(TaskItem))
                    iuc = new ScheduleItemUploadContext<TaskItem>(status, folder, itemsToUpload.Cast<TaskItem>());
                else
                    iuc = new ItemUploadContext<TItem, TStorageItem>(status, folder, itemsToUpload);

                using (iuc)
                {
                    foreach (var chunk in itemsToUpload.Chunk(DefaultChunkSize))
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        Upload((IItemUploadContext<TItem>)iuc, folder, chunk, cancellationToken);
                    }
                }
            }, cancellationToken, priority: OperationPriority.Background, runInPlace: ThreadSynchronizerContext.CurrentContext?.RunUploadInPlace, completed: completed, errorFormat: Protocols.Resources.Protocols.Common.UploadItemsError, folder.DisplayPath);
        }

        private void EnqueueMove(Folder folder, IEnumerable<TItem> items, Folder targetFolder)
        {
            RunRequest((status, cancellationToken) =>
            {
                if (folder.dataObject.UniqueId == null)
                    return;

                // Newly created items are not on the server yet, so they are not moved remotely.
                var itemsToMove = items.Where(item => item is not TStorageItem i || i.UniqueId != null).ToList();

                if (itemsToMove.Count == 0)
                    return;

                status.InitStatus(
                    0,
                    itemsToMove.Count,
                    WorkerStatus.WorkerStatusType.Move,
                    WorkerStatus.WorkerProgressType.Percent,
                    string.Format(Protocols.Resources.Protocols.Common.MoveItems, folder.DisplayPathWithoutRoot, targetFolder.DisplayPathWithoutRoot),
                    string.Empty);

                using var itemMoveContext = new ItemMoveContext<TItem, TStorageItem>(status, folder, itemsToMove, targetFolder);
                try
                {
                    foreach (var chunk in itemsToMove.Chunk(DefaultChunkSize))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        Move(itemMoveContext, folder, chunk, targetFolder, cancellationToken);
                    }
                }
                finally
                {
                    // Items the move could not carry are uploaded to the target, even when the
                    // move threw or was cancelled.
                    if (itemMoveContext.ItemsToUpload != null)
                        EnqueueUpload(targetFolder, itemMoveContext.ItemsToUpload);
                }
            }, default, priority: OperationPriority.Background, runInPlace: ThreadSynchronizerContext.CurrentContext?.RunUploadInPlace, completed: null, errorFormat: Protocols.Resources.Protocols.Common.MoveItemsError, folder.DisplayPath, targetFolder.DisplayPath);
        }

        private void EnqueueSynchronize(Folder folder, bool fast, bool rerunIfActive, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            // When the account is offline the request is not queued and the caller gets Aborted.
            account.RunIfOnline(() =>
            {
                // Loads the folder's items before any command is created; the result is not used
                // here.
                folder.GetItems<TItem>();

                StrongBox<Action<CompletionEventArgs>> callbacks = null;
                StrongBox<CompletionEventArgs> argsBox = null;

                Command CreateSynchronizeCommand()
                {
                    var syncStartTime = default(DateTime);
                    // This is an exact type comparison: only a synchronizer whose TStorageItem is
                    // IMailRepositoryItem itself counts as mail.
                    bool mailSync = (folder.Type & FolderType.Mail) != 0 && typeof(TStorageItem) == typeof(IMailRepositoryItem);
                    if (mailSync && (folder.SpecialType == SpecialFolderType.Inbox || folder.SpecialType == SpecialFolderType.All))
                    {
                        // The Inbox or All folder keeps the time of the previous non-fast sync
                        // start; that time, not the current one, becomes syncStartTime, so mail
                        // received since the last full sync is prefetched.
                        if (folder.dataObject.Properties.TryGetValue<long>("lastMailSync", out var oldStartTime))
                        {
                            syncStartTime = new DateTime(oldStartTime, DateTimeKind.Utc);
                            // A fast sync reads the marker but does not advance it, so the next
                            // full sync still covers everything since the last full sync.
                            if (!fast)
                            {
                                folder.dataObject.Properties["lastMailSync"] = DateTime.UtcNow.Ticks;
                                folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, MODIFIED_PROPERTIES);
                            }
                        }
                        else
                        {
                            // On the first sync the marker is set one day back, so prefetch covers
                            // mail received in the last 24 hours.
                            folder.dataObject.Properties["lastMailSync"] = (syncStartTime = DateTime.UtcNow.AddDays(-1)).Ticks;
                            folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, MODIFIED_PROPERTIES);
                        }
                    }

                    return RunRequest((status, ct) =>
                    {
                        if (fast)
                        {
                            lock (activeFastSynchronizeCommands)
                            {
                                // A non-null argsBox value means a command sharing this pending
                                // entry already finished, so this run does nothing and its caller
                                // is answered with the stored result.
                                if (argsBox?.Value != null)
                                    return;

                                // The first fast command to start for a folder becomes the active
                                // one and moves it from pending to active; later callers append
                                // their callbacks to its chain.
                                if (!activeFastSynchronizeCommands.TryGetValue(folder, out _))
                                {
                                    callbacks = new StrongBox<Action<CompletionEventArgs>>(completed);
                                    activeFastSynchronizeCommands.Add(folder, callbacks);
                                    pendingFastSynchronizeCommands.Remove(folder);
                                }
                            }
                        }

                        if (folder.dataObject.UniqueId == null)
                            return;

                        if (folder.Flags.HasFlag(FolderFlags.SynchronizationSuspended))
                            return;

                        status.InitStatus(
                            0,
                            1,
                            WorkerStatus.WorkerStatusType.Sync,
                            WorkerStatus.WorkerProgressType.Infinite,
                            string.Format(Protocols.Resources.Protocols.Common.SynchronizeItems, folder.DisplayPathWithoutRoot),
                            "");

                        IDisposable iduc;

                        // A derived class may supply its own context; the cast below assumes it
                        // implements IItemSynchronizeContext.
                        var customContext = GetCustomSynchronizeContext(status, folder);
                        if (customContext != null)
                            iduc = customContext;
                        else if (typeof(TItem) == typeof(EventItem))
                            iduc = new ScheduleItemSynchronizeContext<EventItem>(status, folder);
                        else if (typeof(TItem) == typeof(TaskItem))
                            iduc = new ScheduleItemSynchronizeContext<TaskItem>(status, folder);
                        else if (typeof(TItem) == typeof(MailItem))
                            iduc = new MailItemSynchronizeContext(status, folder, ct);
                        else
                            iduc = new ItemSynchronizeContext<TItem, TStorageItem>(status, folder);

                        using (iduc)
                        {
                            if (fast)
                            {
                                SynchronizeFast((IItemSynchronizeContext<TItem>)iduc, folder, ct);
                            }
                            else
                            {
                                Synchronize((IItemSynchronizeContext<TItem>)iduc, folder, ct);

                                if (typeof(TItem) == typeof(MailItem))
                                {
                                    using (new ThreadSynchronizerContext(runInPlace: true))
                                    {
                                        // Clearing NotSynchronized in place applies the flag
                                        // change on this thread instead of queuing it as another
                                        // upload.
                                        folder.Flags &= ~FolderFlags.NotSynchronized;
                                    }
                                }

                                // The finish time is recorded only after a full, non-fast sync
                                // that did not throw.
                                folder.dataObject.Properties["lastSyncFinishedAt"] = DateTime.UtcNow.Ticks;
                                folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, MODIFIED_PROPERTIES);
                            }
                        }

                        // Runs after fast syncs too; for those the classification-only path is
                        // skipped, so a fast sync with nothing to prefetch queues no
                        // classification.
                        EnqueueMailPrefetchAndClassification(folder, fast, syncStartTime);
                    }, cancellationToken, priority: fast ? OperationPriority.Background : OperationPriority.AfterNormal, null, RenriVel.Protocols.Resources.Protocols.Common.SynchronizeItemsError, folder.DisplayPath);
                }

                if (!fast)
                {
                    lock (activeSlowSynchronizeCommands)
                    {
                        if (!activeSlowSynchronizeCommands.TryGetValue(folder, out var command))
                        {
                            command = CreateSynchronizeCommand();
                            activeSlowSynchronizeCommands.Add(folder, command);
                            command.Completed += OnSlowSynchronizeCompleted;
                        }
                        else if (rerunIfActive)
                        {
                            // With rerunIfActive, a caller that arrives during a running slow sync
                            // is queued for one more run after it, because the running pass may
                            // have started before the change it wants to see; callbacks from
                            // several such callers merge into one rerun.
                            if (pendingSlowSynchronizeCallbacks.TryGetValue(folder, out var pendingCallbacks))
                                pendingCallbacks.Value += completed;
                            else
                                pendingSlowSynchronizeCallbacks.Add(folder, new StrongBox<Action<CompletionEventArgs>>(completed));
                        }
                        else
                        {
                            // Without rerunIfActive, the caller simply shares the result of the
                            // slow sync already running.
                            command.Completed += (sender, e) => completed(e);
                        }

                        // Visible folders are moved ahead in the background queue, whether the
                        // command is new or already running.
                        if (folder.IsVisible)
                            Queue?.PrioritizeBackgroundCommand(command);
                    }
                }
                else
                {
                    lock (activeFastSynchronizeCommands)
                    {
                        // While a fast sync is running for the folder, the new caller's callback
                        // joins its chain and no new command is created.
                        if (activeFastSynchronizeCommands.TryGetValue(folder, out var activeCallbacks))
                        {
                            activeCallbacks.Value += completed;
                            return;
                        }

                        if (!pendingFastSynchronizeCommands.TryGetValue(folder, out argsBox))
                        {
                            argsBox = new StrongBox<CompletionEventArgs>();
                            pendingFastSynchronizeCommands.Add(folder, argsBox);
                        }
                    }

                    CreateSynchronizeCommand().Completed += OnFastSynchronizeCompleted;
                }

                void OnSlowSynchronizeCompleted(object sender, CompletionEventArgs e)
                {
                    StrongBox<Action<CompletionEventArgs>> pendingCallbacks = null;

                    // The active entry and the pending rerun callbacks are taken under one lock,
                    // so a caller cannot add to the rerun list after it was read here.
                    lock (activeSlowSynchronizeCommands)
                    {
                        activeSlowSynchronizeCommands.Remove(folder);
                        if (pendingSlowSynchronizeCallbacks.TryGetValue(folder, out pendingCallbacks))
                            pendingSlowSynchronizeCallbacks.Remove(folder);
                    }

                    // The rerun is started only after this run's own callback, and the folder
                    // entry has already been removed, so the rerun can register a fresh command.
                    completed?.Invoke(e);

                    var rerunCallbacks = pendingCallbacks?.Value;
                    if (rerunCallbacks != null)
                        EnqueueSynchronize(folder, false, true, cancellationToken, rerunCallbacks);
                }

                // A fast sync that finds another fast sync already active for the folder never
                // sets callbacks; that command only records its result in the shared argsBox, and
                // its caller is served from there or from the active command's callback chain.
                void OnFastSynchronizeCompleted(object sender, CompletionEventArgs e)
                {
                    Action<CompletionEventArgs> callback;
                    CompletionEventArgs args;

                    lock (activeFastSynchronizeCommands)
                    {
                        // callbacks is non-null only for the command that registered itself as the
                        // active fast sync, so only that command removes the folder entry and
                        // invokes every callback merged into the chain.
                        if (callbacks != null)
                        {
                            argsBox.Value = e;
                            activeFastSynchronizeCommands.Remove(folder);
                            callback = callbacks.Value;
                            args = e;
                        }
                        else
                        {
                            // An aborted command drops the pending entry only if it is still the
                            // entry this call created; a newer entry for the same folder is kept.
                            if (e.CompletionStatus == CompletionStatus.Aborted &&
                                pendingFastSynchronizeCommands.TryGetValue(folder, out var pendingArgsBox) &&
                                ReferenceEquals(pendingArgsBox, argsBox))
                            {
                                pendingFastSynchronizeCommands.Remove(folder);
                            }

                            // When another fast sync already stored a result in this argsBox, that
                            // earlier result is passed to this caller instead of its own, so all
                            // waiters on one pending entry see the same outcome.
                            if (argsBox.Value != null)
                            {
                                callback = completed;
                                args = argsBox.Value;
                            }
                            else
                            {
                                argsBox.Value = e;
                                callback = completed;
                                args = e;
                            }
                        }
                    }

                    callback?.Invoke(args);
                }
            }, () => completed?.Invoke(CompletionEventArgs.Aborted));
        }

        #region Mail Prefetch and Classification

        /// <summary>
        /// Enqueues prefetch of all items in the specified folder that has Mail as the <see cref="FolderType"/>,
        /// using the folder's OfflineSynchronizationMode setting. After prefetch has been done, classification
        /// of the items is enqueued as well.
        /// </summary>
        /// <param name="folder">The folder whose items should be prefetched and classified.</param>
        public void EnqueueMailPrefetchAndClassification(Folder folder)
        {
            var syncStartTime = DateTime.UtcNow;
            if ((folder.Type & FolderType.Mail) != 0 && typeof(TStorageItem) == typeof(IMailRepositoryItem))
            {
                if ((folder.SpecialType == SpecialFolderType.Inbox || folder.SpecialType == SpecialFolderType.All) && folder.dataObject.Properties.TryGetValue<long>("lastMailSync", out var oldsyncStartTime))
                    syncStartTime = new DateTime(oldsyncStartTime, DateTimeKind.Utc);
            }
            EnqueueMailPrefetchAndClassification(folder, false, syncStartTime);
        }

        private void EnqueueMailPrefetchAndClassification(Folder folder, bool fast, DateTime syncStartTime)
        {
            var offlineRoot = folder.OfflineSynchronizationRoot;
            var offlineSynchronizationMode = offlineRoot.OfflineSynchronizationMode;

            // Everything modes prefetch every folder of the offline root; otherwise only Inbox or
            // All, once a start time is known and the account has not set PrefetchNewMailsInInbox
            // to false.
            var prefetchAndClassify =
                (folder.Type & FolderType.Mail) != 0 &&
                typeof(TStorageItem) == typeof(IMailRepositoryItem) &&
                (offlineSynchronizationMode == OfflineSynchronizationMode.BodyAndAttachments ||
                offlineSynchronizationMode == OfflineSynchronizationMode.EverythingDAutoUpdate ||
                (folder.SpecialType == SpecialFolderType.Inbox || folder.SpecialType == SpecialFolderType.All) && syncStartTime != default && (account as ISynchronizableMailAccount)?.PrefetchNewMailsInInbox != false);

            if (prefetchAndClassify)
            {
                QueryCondition downloadStateQuery;
                PrefetchType prefetchType;

                if (offlineRoot.OfflineSynchronizationMode == OfflineSynchronizationMode.BodyAndAttachments)
                {
                    //all except Deleted
                    downloadStateQuery = new DownloadStateQuery(MailDownloadState.NotDownloaded, MailDownloadState.DownloadingHeader);
                    prefetchType = PrefetchType.BodyAndAttachments;
                }
                else if (offlineRoot.OfflineSynchronizationMode == OfflineSynchronizationMode.EverythingDAutoUpdate)
                {
                    //anything but Deleted
                    downloadStateQuery = new NotQuery(new DownloadStateQuery(MailDownloadState.Deleted));
                    prefetchType = PrefetchType.NonDeletedOnly;
                }
                else
                {
                    //all new email since the last syncronization, restricted to the inbox category in the all mail folder
                    downloadStateQuery = new DownloadStateQuery(MailDownloadState.NotDownloaded, MailDownloadState.DownloadingHeader);
                    // In the All folder only mail with the Inbox category received since
                    // syncStartTime is taken; other folders use the date limit alone.
                    if (folder.SpecialType == SpecialFolderType.All)
                    {
                        downloadStateQuery = BooleanQuery.MatchAll(
                            downloadStateQuery,
                            new ReceivedDateQuery(syncStartTime, DateTime.MaxValue),
                            new CategoryNameQuery("\\Inbox")
                           );
                    }
                    else
                    {
                        downloadStateQuery = BooleanQuery.MatchAll(
                            downloadStateQuery,
                            new ReceivedDateQuery(syncStartTime, DateTime.MaxValue)
                        );
                    }
                    prefetchType = PrefetchType.BodyAndAttachments;
                }

                var query = BooleanQuery.MatchAll(
                    new FolderIdQuery(folder.dataObject.Oid),
                    downloadStateQuery);

                var items = folder.ItemRepositories.MailRepository.Find(query, new OrderModifier(MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending)));
                int itemsToDownload = (int)folder.ItemRepositories.MailRepository.GetCount(query);
                // folder.MailItems.Count may be smaller than the remaining count, so the clamp
                // keeps the starting progress from going negative.
                int itemsAlreadyDownloaded = Math.Max(0, folder.MailItems.Count - itemsToDownload);
                // When at least 100 items remain and 97% or more are already downloaded, the bar
                // starts at zero. Example: 100 to download and 3300 done gives 3300/3400 ≈ 0.97,
                // so progress runs 0..100 instead of 3300..3400.
                if (itemsToDownload >= 100 && itemsAlreadyDownloaded / (double)(itemsAlreadyDownloaded + itemsToDownload) >= 0.97)
                    itemsAlreadyDownloaded = 0;

                if (itemsToDownload > 0)
                {
                    var cts = new CancellationTokenSource();

                    // Switching the offline mode while prefetch runs cancels it; the handler is
                    // removed and the source disposed in the completion callback.
                    void OnOfflineSynchronizationModePropertyChanged(object sender, PropertyChangedEventArgs args)
                    {
                        if (args.PropertyName == "offlineSynchronizationMode" &&
                            offlineRoot.OfflineSynchronizationMode != offlineSynchronizationMode)
                        {
                            cts.CancelSafely();
                        }
                    }

                    offlineRoot.PropertyChanged += OnOfflineSynchronizationModePropertyChanged;

                    EnqueuePrefetch(folder, (IEnumerable<TStorageItem>)items, itemsToDownload, itemsAlreadyDownloaded, prefetchType, false, SynchronizationPriority.Background, cts.Token, e =>
                    {
                        offlineRoot.PropertyChanged -= OnOfflineSynchronizationModePropertyChanged;
                        cts.Dispose();

                        // Classification always follows a prefetch, whether it completed, failed
                        // or was cancelled.
                        EnqueueMailClassification(folder);
                    });
                }
                else
                {
                    if (!fast)
                        EnqueueMailClassification(folder);
                }
            }
            else
            {
                if (!fast)
                    EnqueueMailClassification(folder);
            }
        }

        private void EnqueueMailClassification(Folder folder)
        {
            // No classification is queued when the classifier is the null implementation, the
            // folder has no server id, is suspended, is not mail, or the account classifies
            // offline.
            if (account.Controller.MailClassifier is NullMailClassifier)
                return;

            if (folder.dataObject.UniqueId == null)
                return;

            if (folder.Flags.HasFlag(FolderFlags.SynchronizationSuspended))
                return;

            if ((folder.Type & FolderType.Mail) == 0 || typeof(TStorageItem) != typeof(IMailRepositoryItem))
                return;

            if (account is not SynchronizableMailAccount sma)
                return;

            if (sma.ClassifyOffline)
                return;

            var enqueued = false;

            lock (pendingClassifyOperations)
            {
                // Only one classification request per folder may be pending; a second call while
                // one is queued or running returns at once without queuing a second request.
                if (!pendingClassifyOperations.Add(folder))
                    return;
            }

            CancellationTokenSource cts;

            try
            {
                // The All folder of a Google account is classified regardless of the per-folder
                // setting and is not watched for that setting being turned off.
                var allMail = folder.SpecialType == SpecialFolderType.All && AccountUtils.IsGoogle(folder.Account);

                if (!allMail &&
                    !account.Controller.IsMailClassificationEnabled(folder))
                    return;

                // All bits of MailClassification are passed, so every mail matching this query in
                // the folder is counted.
                QueryCondition query = new MailClassificationQuery(unchecked((MailClassification)~0));

                //only count mails that need classification
                query = BooleanQuery.MatchAll(
                    new FolderIdQuery(folder.dataObject.Oid),
                    query);

                var countForClassification = (int)folder.ItemRepositories.MailRepository.GetCount(query);
                if (countForClassification == 0)
                    return;

                // Clamped at zero in case MailItems.Count is below the count to classify.
                int initialProgress = Math.Max(0, folder.MailItems.Count - countForClassification);

                cts = new CancellationTokenSource();

                if (!allMail)
                {
                    folder.PropertyChanged += OnFolderPropertyChanged;
                }

                enqueued = true;

                // The set entry is released only in the continuation after the request ends, or by
                // the catch or finally below when nothing was enqueued; the enqueued flag keeps
                // the finally from releasing an entry that a running request still owns.
                RunRequest(async (status, cancellationToken) =>
                {
                    if (folder.Flags.HasFlag(FolderFlags.SynchronizationSuspended))
                        return;

                    var items = folder.ItemRepositories.MailRepository.Find(query, new OrderModifier(MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending)));

                    status.InitStatus(
                       initialProgress,
                       countForClassification + initialProgress,
                       WorkerStatus.WorkerStatusType.Sync,
                       WorkerStatus.WorkerProgressType.Percent,
                       string.Format(RenriVel.Resources.Classification.ClassifyingMessages, folder.DisplayPathWithoutRoot),
                       string.Empty);

                    //grouping per conversation id so the last email of a conversation is not missed

                    try
                    {
                        var progress = new ClassifyProgress(status);
                        var sortedItems = new List<IMailRepositoryItem>(Math.Min(1000, countForClassification));

                        foreach (var chunk in items.Chunk(1000))
                        {
                            sortedItems.Clear();
                            // Within each chunk of 1000, conversations are ordered newest first by
                            // their latest message, and each conversation's messages oldest first,
                            // so every conversation's messages are classified together up to its
                            // newest one.
                            sortedItems.AddRange(chunk
                                .GroupBy(mi => mi.ConversationId)
                                .OrderByDescending(g => g.Max(mi => mi.ReceivedDate))
                                .SelectMany(g => g.OrderBy(mi => mi.ReceivedDate)));
                            await ClassifyAsync(progress, folder, sortedItems, cancellationToken).ConfigureAwait(false);

                            // ClassifyAsync returns synchronously by default, so this yield lets
                            // other work run between chunks.
                            await Task.Yield();//since ClassifyAsync is not async.//
                        }
                    }
                    catch
                    {
                        // Same as in prefetch: a retry resumes the progress bar at the point
                        // reached. Example: stopped at 250 of 800 gives initial 250 and count 550.
                        initialProgress = status.Progress;
                        countForClassification = Math.Max(0, status.ProgressMaximum - status.Progress);
                        throw;
                    }
                }, cts.Token, OperationPriority.AfterNormal, string.Empty).ContinueWith(t =>
                {
                    // Reading Exception marks the failure as observed, so it is not reported as an
                    // unobserved task exception.
                    _ = t.Exception; //observe the exception; it is handled elsewhere

                    lock (pendingClassifyOperations)
                    {
                        pendingClassifyOperations.Remove(folder);
                    }

                    if (!allMail)
                        folder.PropertyChanged -= OnFolderPropertyChanged;
                });

            }
            catch
            {
                lock (pendingClassifyOperations)
                {
                    pendingClassifyOperations.Remove(folder);
                }

                throw;

            }
            finally
            {
                if (!enqueued)
                {
                    lock (pendingClassifyOperations)
                    {
                        pendingClassifyOperations.Remove(folder);
                    }
                }
            }

            // Cancels classification when the folder's properties change and classification has
            // been turned off for it.
            void OnFolderPropertyChanged(object sender, PropertyChangedEventArgs args)
            {
                if (args.PropertyName == "properties" && !account.Controller.IsMailClassificationEnabled(folder))
                {
                    cts.CancelSafely();
                }
            }
        }
        #endregion

        /// <summary>
        /// When overriden in a derived class performs the mail classification.
        /// </summary>
        /// <param name="progress">An object that is used to report progress information.</param>
        /// <param name="folder">That folder containing the items being classified.</param>
        /// <param name="items">The items to classify.</param>
        /// <param name="cancellationToken">An object that is used to request cancelling the operation.</param>
        protected virtual Task ClassifyAsync(IProgress<int> progress, Folder folder, IEnumerable<IMailRepositoryItem> items, CancellationToken cancellationToken)
        {
            global::RenriVel.UI.Mail.BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository, items, progress, cancellationToken);

            folder.InvokeMailClassificationChanged();

            return Task.CompletedTask;
        }

        #region IScheduleOnlinePrioritized Support

        /// <summary>
        /// Can be used to request a synchronization operation is delayed. 
        /// Calling this method causes the synchronizer to begin a request
        /// to the server that does nothing except making the command wait
        /// for idle CPU time.
        /// </summary>
        /// <param name="folder">The folder to slow down synchronization for.</param>
        /// <returns><c>true</c> if the operation was prioritized; otherwise, <c>false</c>.</returns>
        public bool PrioritizeSync(Folder folder)
        {
            lock (activeSlowSynchronizeCommands)
            {
                if (activeSlowSynchronizeCommands.TryGetValue(folder, out var command))
                    return Queue?.PrioritizeBackgroundCommand(command) == true;
            }

            return false;
        }

        /// <summary>
        /// Can be used to revert a call to <see cref="PrioritizeSync(RenriVel.Storage.Application.Folder)" />.
        /// Calling this method causes the background command that was waiting for
        /// idle time to be interrupted and continue with its execution.
        /// </summary>
        /// <param name="folder">The folder to speed up synchronization for.</param>
        /// <returns><c>true</c> if the command was deprioritized; otherwise, <c>false</c>.</returns>
        public bool DeprioritizeSync(Folder folder)
        {
            lock (activeSlowSynchronizeCommands)
            {
                if (activeSlowSynchronizeCommands.TryGetValue(folder, out var command))
                    return Queue?.DeprioritizeBackgroundCommand(command) == true;
            }

            return false;
        }
        #endregion

        #region Prefetch

        private void EnqueuePrefetch(Folder folder, IEnumerable<TStorageItem> items, int countEstimate, int initialProgress, PrefetchType prefetchType, bool required, SynchronizationPriority priority, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            account.RunIfOnline(() =>
            {

                // Low and High priority share the Classification operation priority; Background
                // and any other value run at Low.
                var operationPriority = priority == SynchronizationPriority.Background || priority == SynchronizationPriority.Foreground ? OperationPriority.AfterNormal : OperationPriority.Background;

                // Lists of up to 1000 items are filtered again here because their download state
                // may have changed since the query ran; countEstimate then becomes the exact
                // count.
                if (items is IReadOnlyList<IMailRepositoryItem> list && list.Count <= 1000)
                {
                    items = prefetchType == PrefetchType.NonDeletedOnly ?
                        (IEnumerable<TStorageItem>)list.Where(m => m.DownloadState != MailDownloadState.Deleted).ToList() :
                        (IEnumerable<TStorageItem>)list.Where(m => m.DownloadState is MailDownloadState.NotDownloaded or MailDownloadState.DownloadingHeader).ToList();
                    countEstimate = ((List<IMailRepositoryItem>)items).Count;
                }

                // An empty list completes at once without queuing a request.
                if ((items is ICollection<IMailRepositoryItem> c && c.Count == 0) || (items is IReadOnlyList<IMailRepositoryItem> l && l.Count == 0))
                {
                    completed?.Invoke(CompletionEventArgs.Completed);
                    return;
                }

                // A negative estimate means unknown; the sequence is then counted, which
                // enumerates it once more.
                countEstimate = countEstimate >= 0 ? countEstimate : items.Count();
                initialProgress = Math.Max(0, initialProgress);

                RunRequest((status, cancellationToken) =>
                {
                    if (folder.dataObject.UniqueId == null)
                        return;

                    if (folder.Flags.HasFlag(FolderFlags.SynchronizationSuspended))
                        return;

                    status.InitStatus(
                        initialProgress,
                        countEstimate + initialProgress,
                        WorkerStatus.WorkerStatusType.Download,
                        WorkerStatus.WorkerProgressType.Percent,
                        Protocols.Resources.Protocols.Common.DownloadingMessagesCaption,
                        string.Format(Protocols.Resources.Protocols.Common.DownloadingMessagesDetail, folder.DisplayPathWithoutRoot));

                    try
                    {
                        var progress = new PrefetchProgress(status);
                        PrefetchItems(progress, folder, items, prefetchType, required, cancellationToken);
                    }
                    catch
                    {
                        // When the prefetch throws, the remaining work is stored in the captured
                        // variables before rethrowing, so if the request runs again its progress
                        // bar continues from where it stopped. Example: progress 40 of max 100
                        // gives a restart at 40 with 60 left.
                        initialProgress = status.Progress;
                        countEstimate = Math.Max(0, status.ProgressMaximum - status.Progress);
                        throw;
                    }
                }, cancellationToken, operationPriority, completed, RenriVel.Protocols.Resources.Protocols.Common.SynchronizeItemsError, folder.DisplayPath);
            }, () => completed?.Invoke(new CompletionEventArgs(new OperationException(account, RenriVel.Protocols.Resources.Protocols.Common.PrefetchOffline))));
        }
        #endregion

        /// <summary>
        /// Override this to provide a custom synchronize context for the specified folder.
        /// </summary>
        /// <param name="workerStatus">The status object of the synchronization.</param>
        /// <param name="folder">The folder being synchronized.</param>
        /// <returns>A custom context, or <c>null</c> to use the default one.</returns>
        protected virtual ItemSynchronizeContext<TItem, TStorageItem> GetCustomSynchronizeContext(WorkerStatus workerStatus, Folder folder)
        {
            return null;
        }

        #region Item Operations

        /// <summary>
        /// Indicates the synchronizer want to upload the specified items.
        /// </summary>
        /// <param name="folder">The folder into which the item will be added.</param>
        /// <param name="items">The items that is to be uploaded.</param>
        public void Add(Folder folder, IEnumerable<TStorageItem> items)
        {
            Add(folder, items, null, default);
        }

        /// <summary>
        /// Indicates the synchronizer want to upload the specified items.
        /// </summary>
        /// <param name="folder">The folder into which the item will be added.</param>
        /// <param name="items">The items that is to be uploaded.</param>
        /// <param name="completed">A function that is called after the operation has completed.</param>
        /// <param name="cancellationToken">Used to abort the operation.</param>
        public void Add(Folder folder, IEnumerable<TStorageItem> items, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
        {
            // The thread context can ask for the synchronizer to be skipped; the caller is then
            // told the add completed.
            if (ThreadSynchronizerContext.CurrentContext?.SkipSynchronizer == true)
            {
                completed?.Invoke(CompletionEventArgs.Completed);
                return;
            }

            VerifyCanAddItemsToFolder(folder, items);

            // When ShouldUpload filters out every item, the caller is told it completed without
            // any request.
            var itemsForEnqueueing = items.Select(i => StorageItemToItem(folder, i)).Where(item => ShouldUpload(folder, item)).ToList();
            if (itemsForEnqueueing.Count > 0)
                EnqueueUpload(folder, itemsForEnqueueing, completed, cancellationToken);
            else
                completed?.Invoke(CompletionEventArgs.Completed);
        }

        /// <summary>
        /// Indicates the items were just copied to the specified folder.
        /// </summary>
        /// <param name="folder">The original folder of the item.</param>
        /// <param name="items">The items that were copied.</param>
        /// <param name="targetFolder">The target of the copied items.</param>
        public void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
        {
        }

        /// <summary>
        /// Indicates the items are about to be copied to the specified folder. A copy is a new
        /// item on the server, so it drops the source's identifiers and flags, and Add or GoOnline
        /// uploads it later.
        /// </summary>
        /// <param name="folder">The original folder of the item.</param>
        /// <param name="items">The items being copied.</param>
        /// <param name="targetFolder">The target of the copied items.</param>
        public void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
        {
            foreach (var pair in items)
            {
                pair.Item.SynchronizationFlags = 0;
                pair.Item.UniqueId = null;
                pair.Item.VersionId = null;
            }
        }

        /// <summary>
        /// Indicates the items were just moved to the specified folder; the move is carried out on
        /// the server by a queued request.
        /// </summary>
        /// <param name="folder">The original folder of the items.</param>
        /// <param name="items">The items that were moved.</param>
        /// <param name="targetFolder">The target of the moved items.</param>
        public void PostMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
        {
            // Moves made by this account's own queue are already done on the server.
            if (ThreadSynchronizerContext.CurrentContext?.SkipSynchronizer == true)
                return;

            if (!SupportsMove || !ReferenceEquals(targetFolder.Account, account))
                return;

            var itemsToMove = items.Select(i => StorageItemToItem(folder, i)).ToList();
            if (itemsToMove.Count > 0)
                EnqueueMove(folder, itemsToMove, targetFolder);
        }

        /// <summary>
        /// Indicates the items are being removed from the specified folder. Removals made by this
        /// account's own queue are already done on the server; removals made by the user keep the
        /// items marked deleted until the server delete ends.
        /// </summary>
        /// <param name="folder">The folder whose items are removed.</param>
        /// <param name="items">The items being removed.</param>
        /// <param name="completed">A function that is called after the operation has completed.</param>
        public RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items, Action<CompletionEventArgs> completed)
        {
            var itemList = items.ToList();

            // The pending-upload mark is cleared first, so a removed item is never uploaded again.
            foreach (var item in itemList)
                item.SynchronizationFlags = 0;
            Repository.Modify(null, itemList, MODIFIED_SYNCFLAGS);

            if (ThreadSynchronizerContext.CurrentContext?.SkipSynchronizer == true || IsReadOnly)
            {
                completed?.Invoke(CompletionEventArgs.Completed);
                return RemoveResult.Removed;
            }

            VerifyCanRemoveItemsFromFolder(folder);

            foreach (var item in itemList)
                item.Flags |= ItemFlags.Deleted;
            Repository.Modify(null, itemList, MODIFIED_FLAGS_ISDELETED);

            EnqueueDelete(folder, itemList.Select(i => StorageItemToItem(folder, i)).ToList(), completed);
            return RemoveResult.RemovePending;
        }

        /// <summary>
        /// Indicates the items were modified. Only changes to fields other than the skipped ones
        /// are uploaded; in a read-only account the other fields must be allowed.
        /// </summary>
        /// <param name="folder">The folder containing the items.</param>
        /// <param name="items">The items being saved, plus their original state.</param>
        /// <param name="fields">The fields that were modified.</param>
        public void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields)
        {
            if (ThreadSynchronizerContext.CurrentContext?.SkipSynchronizer == true)
                return;

            var uploadFields = fields.Where(f => !skipUploadFields.Contains(f)).ToList();
            if (uploadFields.Count == 0)
                return;

            var pairs = items.ToList();

            if (IsReadOnly || folder.IsReadOnly)
            {
                var disallowedFields = uploadFields.Where(f => !allowForReadOnlyFields.Contains(f)).ToList();
                if (disallowedFields.Count > 0 && !IsReadOnlyAccountModificationAllowed(folder, pairs, disallowedFields))
                    throw new ReadOnlyAccountException(account, Protocols.Resources.Protocols.Common.UnableSaveItemToReadonlyFolder);
                return;
            }

            var itemsToModify = pairs.Where(pair => IsItemModified(folder, pair, uploadFields)).Select(pair => pair.Item).ToList();
            if (itemsToModify.Count == 0)
                return;

            // Bit 1 is saved before the upload starts, so if the upload fails or the program
            // closes, GoOnline finds the item and uploads it again.
            foreach (var item in itemsToModify)
                item.SynchronizationFlags |= 1;
            Repository.Modify(null, itemsToModify, MODIFIED_SYNCFLAGS);

            var itemsToUpload = itemsToModify.Select(i => StorageItemToItem(folder, i)).Where(item => ShouldUpload(folder, item)).ToList();
            if (itemsToUpload.Count > 0)
                EnqueueUpload(folder, itemsToUpload);
        }

        /// <summary>
        /// Indicates the synchronizer should perform a move operation. The items are presumed to belong to the
        /// specified folder.
        /// </summary>
        /// <param name="folder">The original folder of the items.</param>
        /// <param name="items">The items that is to be moved.</param>
        /// <param name="targetFolder">The target of the moved items.</param>
        public MoveResult PreMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
        {
            //verify that we are allowed to modify the folder
            if (folder.IsReadOnly)
                throw new ReadOnlyAccountException(account, targetFolder.IsTrashSubfolder ? Protocols.Resources.Protocols.Common.UnableRemoveItemFromReadonlyAccount : Protocols.Resources.Protocols.Common.UnableMoveItemInReadonlyAccount);

            //can we actually move the items to the new folder?
            if (!SupportsMove || !ReferenceEquals(targetFolder.Account, account))
            {
                // Moves to another account, or without move support, are reported as unsupported
                // for the caller to handle another way.
                return MoveResult.DeleteAndCopy;
            }

            //if there's a move operation taking place, it's because of an explicit action by the user
            //so we are going to verify operations that we wouldn't normally verify, such as that we have permission
            //to delete items from a folder
            if (items.Any(item => item.UniqueId != null))
            {
                VerifyCanRemoveItemsFromFolder(folder);
            }

            VerifyCanAddItemsToFolder(targetFolder, items);

            return MoveResult.Moved;
        }

        /// <summary>
        /// Implement this if you need to perform operations before removing items from a folder.
        /// </summary>
        /// <param name="folder">The folder whose items are being removed.</param>
        protected virtual void VerifyCanRemoveItemsFromFolder(Folder folder)
        {
            if (folder.IsReadOnly)
                throw new ReadOnlyAccountException(account, Protocols.Resources.Protocols.Common.UnableRemoveItemFromReadonlyAccount);
        }

        /// <summary>
        /// Implement this if you need to perform operations before adding items to the specified folder.
        /// The default implementation verifies the folder isn't <see cref="Folder.IsReadOnly">read-only</see>.
        /// </summary>
        /// <param name="folder">The folder being added to.</param>
        /// <param name="items">The items being added.</param>
        protected virtual void VerifyCanAddItemsToFolder(Folder folder, IEnumerable<TStorageItem> items)
        {
            if (folder.IsReadOnly)
                throw new ReadOnlyAccountException(account, Protocols.Resources.Protocols.Common.UnableSaveItemToReadonlyFolder);
        }

        /// <summary>
        /// Implement this to modify the way modifications are handled in read-only accounts. By default a dialog is shown to the user asking
        /// if the modification should be saved locally, the server modified or the modification cancelled.
        /// </summary>
        /// <param name="folder">The folder containing the items.</param>
        /// <param name="modifiedFields">The list of properties that was modified.</param>
        /// <returns><c>true</c> if modifications to the item are allowed; otherwise, <c>false</c>.</returns>
        protected virtual bool IsItemModified(Folder folder, RepositoryItemPair<TStorageItem> item, IEnumerable<string> modifiedFields)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Implement this to modify the way modifications are handled in read-only accounts.
        /// </summary>
        /// <param name="folder">The folder containing the items.</param>
        /// <param name="items">The item being saved, plus its original state.</param>
        /// <param name="disallowedFields">The list of fields that was modified that is not allowed to be modified in read-only accounts.</param>
        /// <returns><c>true</c> if modifications to the item are allowed; otherwise, <c>false</c>.</returns>
        protected virtual bool IsReadOnlyAccountModificationAllowed(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IReadOnlyList<string> disallowedFields)
        {
            return false;
        }

        /// <summary>
        /// Enqueues a prefetch of a set of items.
        /// </summary>
        /// <param name="folder">The folder containing the items that should be prefetched.</param>
        /// <param name="items">The items that should be prefetched. You must ensure <see cref="IPersistent.Attach"/> has been done for all items first.</param>
        /// <param name="prefetchType">The prefetch type.</param>
        /// <param name="priority">A <see cref="SynchronizationPriority"/> that must not be <see cref="SynchronizationPriority.Foreground"/>.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> that may be used to cancel the operation.</param>
        /// <param name="completed">A callback that is executed when the operation has completed or aborted. Will always be executed on the GUI thread.</param>
        /// <remarks><paramref name="priority"/> must not be <see cref="SynchronizationPriority.Foreground"/>.</remarks>
        public void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            if (folder == null)
                throw new ArgumentNullException(nameof(folder));

            if (items == null)
                throw new ArgumentNullException(nameof(items));

            // Without prefetch support, the caller is told it completed at once.
            if (SupportsPrefetch)
            {
                EnqueuePrefetch(folder, items, -1, 0, prefetchType, true, priority, cancellationToken, completed);
            }
            else
            {
                completed?.Invoke(CompletionEventArgs.Completed);
            }
        }

        /// <summary>
        /// Enqueues a synchronization operation with the specified priority.
        /// </summary>
        /// <param name="folder">The folder to synchronize.</param>
        /// <param name="priority">The priority of the operation.</param>
        public void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            // Offline callers get Aborted; callers skipped by ShouldSynchronize get Completed.
            if (queue == null)
            {
                completed?.Invoke(CompletionEventArgs.Aborted);
                return;
            }

            if (!ShouldSynchronize(folder, priority, false))
            {
                completed?.Invoke(CompletionEventArgs.Completed);
                return;
            }

            // High and Foreground requests force a rerun after a slow sync already running.
            EnqueueSynchronize(folder, false, priority == SynchronizationPriority.Foreground || priority == SynchronizationPriority.Foreground, default, c =>
            {
                // lastUpdated is written only on success, so a failed sync does not postpone the
                // next background sync through the 15-minute rule.
                if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    folder.dataObject.Properties["lastUpdated"] = DateTime.UtcNow.Ticks;
                    account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, MODIFIED_PROPERTIES);
                }

                completed?.Invoke(c);
            });
        }

        #region Fields

        /// <summary>
        /// A set of items needed to modify the default folder configuration folder (in a call to Repository.ModifyItem()).
        /// </summary>
        protected static string[] MODIFIED_PROPERTIES = new[] { "properties" };

        /// <summary>
        /// A set of items needed to modify the default folder configuration of an item (in a call to Plugin.Common.RepositorySynchronizer.ModifyItem()).
        /// </summary>
        protected static string[] MODIFIED_FLAGS = new[] { "flags" };

        /// <summary>
        /// A set of items needed to modify the IsDeleted flag (in a call to Plugin.Common.RepositorySynchronizer.ModifyItem()).
        /// </summary>
        protected static string[] MODIFIED_FLAGS_ISDELETED = new[] { "flags", "isDeleted" };

        /// <summary>
        /// A set of items needed to modify the default folder configuration folder (in a call to Plugin.Common.RepositorySynchronizer.ModifyItem()).
        /// </summary>
        protected static string[] MODIFIED_SYNCFLAGS = new[] { "syncFlags" };

        /// <summary>
        /// These are the fields that no matter what will be allowed to be modified for read-only accounts.
        /// A derived class can always add to this list.
        /// </summary>
        protected readonly List<string> allowForReadOnlyFields = new List<string>
        {
            "componentDtStamp",
            "nextReminder",
            "scheduleReminders",
            "lastModified",
            "imipDate",
            "imipEndDate",
        };

        /// <summary>
        /// Keyed on Folder identity; an entry lives until its sync completes or the synchronizer
        /// goes offline (net48's ConditionalWeakTable cannot be cleared). The tables are guarded
        /// by locking on activeSlowSynchronizeCommands or activeFastSynchronizeCommands.
        /// </summary>
        private readonly Dictionary<Folder, Command> activeSlowSynchronizeCommands = new();
        /// <summary>
        /// Callbacks of callers that asked for a rerun while a slow sync was running.
        /// </summary>
        private readonly ConditionalWeakTable<Folder, StrongBox<Action<CompletionEventArgs>>> pendingSlowSynchronizeCallbacks = new();
        /// <summary>
        /// Holds the callback chain of the fast sync now running for each folder.
        /// </summary>
        private readonly Dictionary<Folder, StrongBox<Action<CompletionEventArgs>>> activeFastSynchronizeCommands = new();
        /// <summary>
        /// Holds the shared result box of fast syncs that are queued but not yet started for each
        /// folder.
        /// </summary>
        private readonly Dictionary<Folder, StrongBox<CompletionEventArgs>> pendingFastSynchronizeCommands = new();
        /// <summary>
        /// A HashSet keyed by folder; access always locks the set itself.
        /// </summary>
        private readonly HashSet<Folder> pendingClassifyOperations = new HashSet<Folder>();

        /// <summary>
        /// Set of field names for fields that should not be uploaded to the server.
        /// </summary>
        private static readonly string[] skipUploadFields = new[]
        {
                    "overriddenRecurrenceIds",
                    "status",
                    "componentDtStamp",
                    "avatarHash",
                    "avatarRetrieved",
                    "imipDate",
                    "imipEndDate"
                };

        #endregion
    }
}
