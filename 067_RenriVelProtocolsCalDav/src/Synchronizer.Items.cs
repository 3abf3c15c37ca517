// The item side of the CalDAV Synchronizer: the ItemSynchronizer<> base that 109's ScheduleItemSynchronizer sits
// on (local changes queued as uploads and deletes, folder synchronization by ETag listing, GET and PUT), the
// event, task, contact and note synchronizers, and the lookup that CalDavAccount hands to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Note;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;
using SynchronizerResources = RenriVel.Resources.Protocols.CalDav.Synchronizer;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        /// <summary>
        /// Holds the per-type item synchronizers and the shared flow that keeps local items and
        /// server resources in step. Local adds and edits are reduced to their primary items and
        /// queued as an UploadCommand. Removals of server-backed primaries are only flagged, and
        /// the folder synchronization later carries them out. SynchronizeItemsCommand runs at most
        /// once per folder at a time. It sends pending deletes and uploads, lists the folder's
        /// ETags, downloads new or changed resources through the type's CreateItem and removes
        /// local items whose resource is gone. SynchronizeDefaultFoldersCommand starts this flow
        /// for the account's default folders. The event, task and contact synchronizers are created
        /// on first lookup, and the notes one only after EnsureNotesSynchronizer.
        /// </summary>
        private EventItemSynchronizer eventSynchronizer;
        private TaskItemSynchronizer taskSynchronizer;
        private ContactItemSynchronizer contactSynchronizer;
        private NoteItemSynchronizer notesSynchronizer;

        /// <summary>The synchronizer of one item type; notes only once EnsureNotesSynchronizer ran.</summary>
        public bool TryGetItemSynchronizer<T>(FolderType resourceType, out IItemSynchronizer<T> synchronizer)
        {
            // The ??= creates each of these three synchronizers on the first call and reuses it on
            // every later call.
            eventSynchronizer ??= new EventItemSynchronizer(this, account);
            taskSynchronizer ??= new TaskItemSynchronizer(this, account);
            contactSynchronizer ??= new ContactItemSynchronizer(this, account);

            // The notes entry stays null until EnsureNotesSynchronizer has run, so a note lookup
            // fails before that.
            object itemSynchronizer = resourceType switch
            {
                FolderType.Event => eventSynchronizer,
                FolderType.Task => taskSynchronizer,
                FolderType.Contact => contactSynchronizer,
                FolderType.Note => notesSynchronizer,
                _ => null,
            };
            // The as-cast also fails when T does not match the type. For example, FolderType.Event
            // with T as IContactRepositoryItem yields null and the method returns false.
            synchronizer = itemSynchronizer as IItemSynchronizer<T>;
            return synchronizer != null;
        }

        public void EnsureNotesSynchronizer()
        {
            // Calling this more than once keeps the first notes synchronizer.
            notesSynchronizer ??= new NoteItemSynchronizer(this, account);
        }

        /// <summary>
        /// Base of the item synchronizers: an item is one server resource (a calendar object, card or
        /// journal) whose URI is the item's UniqueId and whose ETag is its VersionId. Sync flag 1 marks a
        /// pending server delete, sync flag 2 a pending upload.
        /// </summary>
        private abstract class ItemSynchronizer<TStorageItem> : IItemSynchronizer<TStorageItem>
            where TStorageItem : class, IRepositoryItemWithFolder
        {
            /// <summary>
            /// These two bits share SynchronizationFlags. Modify sets the field to UploadFlag
            /// outright, which clears DeleteFlag, while Remove and a failed Upload OR their bit in.
            /// </summary>
            internal const ulong DeleteFlag = 1;
            internal const ulong UploadFlag = 2;

            protected readonly Synchronizer synchronizer;
            /// <summary>
            /// This is compared bitwise with folder.Type, so any folder whose type has this bit set
            /// is handled here.
            /// </summary>
            protected readonly FolderType resourceType;
            private readonly CalDavAccount account;
            // The running SynchronizeItemsCommand of each folder, so a second request joins it.
            private readonly Dictionary<ulong, Command> synchronizeCommands = new Dictionary<ulong, Command>();

            protected ItemSynchronizer(Synchronizer synchronizer, CalDavAccount account, FolderType resourceType)
            {
                this.synchronizer = synchronizer;
                this.account = account;
                this.resourceType = resourceType;
            }

            public CalDavAccount Account => account;

            public abstract IRepository<TStorageItem> Repository { get; }

            public abstract void DeleteItems(params ulong[] itemIds);

            public abstract string GetPayloadUid(TStorageItem item);

            public abstract string GetPayload(Folder folder, TStorageItem item, out string contentType);

            public abstract string GetSuffix(TStorageItem item);

            public abstract string GetTitle(TStorageItem item);

            /// <summary>
            /// This returns every item stored from one fetched resource, for example a master and
            /// its exceptions. It is called by Download and by the default ResolveConflict.
            /// </summary>
            internal abstract IEnumerable<TStorageItem> CreateItem(Folder folder, GetResponse getResponse, CancellationToken cancellationToken);

            /// <summary>By default every item stands alone; schedule synchronizers override this for recurrence exceptions.</summary>
            public virtual bool IsPrimary(TStorageItem item)
            {
                return true;
            }

            public virtual TStorageItem GetPrimary(TStorageItem item)
            {
                return item;
            }

            public virtual QueryDefinition GetIsPrimaryQuery()
            {
                return null;
            }

            /// <summary>
            /// An upload refused as stale (412): by default the server version replaces the local item.
            /// </summary>
            public virtual bool ResolveConflict(Folder folder, TStorageItem localItem, GetResponse remoteItemResponse, CancellationToken cancellationToken)
            {
                // The server copy is stored before the local item is deleted. If CreateItem
                // throws, the local item is left untouched.
                CreateItem(folder, remoteItemResponse, cancellationToken);
                DeleteItems(localItem.Oid);
                return true;
            }

            public virtual bool PrioritizeSync(Folder folder) => false;

            public virtual bool DeprioritizeSync(Folder folder) => false;

            /// <summary>
            /// Starts or joins the item synchronization of a folder; at most one runs per folder.
            /// Offline, the caller is told the request was aborted.
            /// </summary>
            public void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
            {
                // A folder without this synchronizer's type bit is reported as finished at once,
                // with no command queued.
                if ((folder.Type & resourceType) == 0)
                {
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                    return;
                }

                // The online lock is held while checking the state and queuing, so the check and
                // the queuing happen together.
                using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                {
                    if (!onlineLock.IsOnline)
                    {
                        completed?.Invoke(new CompletionEventArgs(CompletionStatus.Aborted));
                        return;
                    }

                    lock (synchronizeCommands)
                    {
                        // When a sync of this folder is already running, the caller's callback is
                        // attached to it and no second command is started.
                        if (synchronizeCommands.TryGetValue(folder.dataObject.Oid, out Command runningCommand))
                        {
                            if (completed != null)
                            {
                                runningCommand.Completed += (sender, e) => completed(e);
                            }
                            return;
                        }

                        Command command = new SynchronizeItemsCommand<TStorageItem>(this, folder);
                        // The command is registered before it is queued, so a call that arrives
                        // meanwhile for the same folder joins it.
                        synchronizeCommands[folder.dataObject.Oid] = command;
                        // The folder entry is removed before the caller's callback runs, so a
                        // Synchronize call made from that callback starts a new command.
                        command.Completed += (sender, e) =>
                        {
                            lock (synchronizeCommands)
                            {
                                synchronizeCommands.Remove(folder.dataObject.Oid);
                            }
                            completed?.Invoke(e);
                        };

                        // Both background priorities queue at Background, every other one at Normal.
                        synchronizer.queue.AddCommand(command,
                            priority == SynchronizationPriority.Background || priority == SynchronizationPriority.BackgroundForced
                                ? OperationPriority.Background
                                : OperationPriority.Normal);
                    }
                }
            }

            public void Add(Folder folder, IEnumerable<TStorageItem> items)
            {
                // Without a callback or token, an offline or empty add finishes silently.
                Add(folder, items, null, CancellationToken.None);
            }

            /// <summary>
            /// New items are uploaded; exceptions are replaced by their primary and a series is sent
            /// once. Offline the items stay local until the next synchronization uploads them.
            /// </summary>
            public void Add(Folder folder, IEnumerable<TStorageItem> items, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                    return;
                }

                List<TStorageItem> uploadedItems = new List<TStorageItem>();
                foreach (TStorageItem item in items)
                {
                    // An exception is replaced by its primary. A null primary means nothing is
                    // uploaded for that item.
                    TStorageItem primary = IsPrimary(item) ? item : GetPrimary(item);
                    // This removes duplicates. For example, three exceptions of one series and the
                    // series itself result in a single upload of the series.
                    if (primary != null && !uploadedItems.Contains(primary))
                    {
                        uploadedItems.Add(primary);
                    }
                }

                EnqueueUpload(folder, uploadedItems, completed, cancellationToken);
            }

            private void EnqueueUpload(Folder folder, List<TStorageItem> items, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
            {
                using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                {
                    // An empty list counts as success. When offline, the result is Aborted, and
                    // the items keep no upload flag from here.
                    if (!onlineLock.IsOnline || items.Count == 0)
                    {
                        completed?.Invoke(new CompletionEventArgs(onlineLock.IsOnline ? CompletionStatus.RanToCompletion : CompletionStatus.Aborted));
                        return;
                    }

                    Command command = new UploadCommand<TStorageItem>(this, folder, items);
                    // Cancelling the token aborts the queued command.
                    cancellationToken.Register(() => command.Abort());
                    if (completed != null)
                    {
                        command.Completed += (sender, e) => completed(e);
                    }
                    // The command is queued with the queue's default priority, unlike Synchronize,
                    // which chooses a priority.
                    synchronizer.queue.AddCommand(command);
                }
            }

            /// <summary>Copies become new server resources, so their server identity and sync state are cleared.</summary>
            public void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    return;
                }

                foreach (RepositoryItemPair<TStorageItem> pair in items)
                {
                    // The sync flags are cleared so the copy carries no pending upload or delete
                    // from its source.
                    pair.Item.SynchronizationFlags = 0;
                    // A null UniqueId makes Upload treat the copy as new and PUT it under the
                    // target folder without If-Match.
                    pair.Item.UniqueId = null;
                    // Clearing the ETag stops the copy from being matched against the source's
                    // server version.
                    pair.Item.VersionId = null;
                }
            }

            public void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
            {
            }

            /// <summary>Moves between server folders are carried out as a copy into the target plus a delete in the source.</summary>
            public MoveResult PreMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
            {
                // Folders of another type move locally. For this type, the caller copies into the
                // target and deletes from the source.
                return (folder.Type & resourceType) == 0 ? MoveResult.Moved : MoveResult.DeleteAndCopy;
            }

            public void PostMove(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
            {
            }

            /// <summary>
            /// Items never uploaded and recurrence exceptions are deleted locally at once; server-backed
            /// primaries are flagged Deleted with sync flag 1 and removed from the server by the next
            /// synchronization, which is started here.
            /// </summary>
            public RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items, Action<CompletionEventArgs> completed)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                    return RemoveResult.Removed;
                }

                List<TStorageItem> markedItems = new List<TStorageItem>();
                List<TStorageItem> removedItems = new List<TStorageItem>();
                foreach (TStorageItem item in items)
                {
                    // Three kinds of item are removed locally at once: one never uploaded, one
                    // copied in and not yet sent (OldFolderId set), and a recurrence exception,
                    // which goes with the next upload of its series.
                    if (item.UniqueId == null || item.OldFolderId != 0 || !IsPrimary(item))
                    {
                        removedItems.Add(item);
                    }
                    else
                    {
                        // The item stays in the repository, hidden by the Deleted flag, until the
                        // server DELETE succeeds.
                        item.SynchronizationFlags |= DeleteFlag;
                        item.Flags |= ItemFlags.Deleted;
                        markedItems.Add(item);
                    }
                }

                if (removedItems.Count > 0)
                {
                    Repository.Remove(removedItems);
                }

                if (markedItems.Count > 0)
                {
                    // Only the flags and syncFlags fields are written, so Modify sees only these
                    // fields and none of them triggers an upload.
                    Repository.Modify(markedItems, new string[] { "flags", "syncFlags" });
                    // The background sync sends the DELETE. The caller's callback runs when that
                    // sync finishes, or at once when offline, with Aborted.
                    Synchronize(folder, SynchronizationPriority.Background, completed);
                }
                else
                {
                    // When every item was removed locally, there is no server work and the caller
                    // is told at once.
                    completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                }

                // RemovePending is returned for every item of this type, even when all of them
                // were removed locally.
                return RemoveResult.RemovePending;
            }

            /// <summary>
            /// Changes to bookkeeping fields only are never uploaded; any other field marks the item's
            /// primary for upload.
            /// </summary>
            public void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields)
            {
                if ((folder.Type & resourceType) == 0)
                {
                    return;
                }

                // These fields are bookkeeping. For example, a change of only "status" and
                // "updated" uploads nothing, while adding "subject" to that list uploads the item.
                if (fields.All(field => field == "overriddenRecurrenceIds" || field == "componentUid" || field == "componentSequence" ||
                    field == "componentDtStamp" || field == "updated" || field == "status" || field == "avatarHash" || field == "avatarRetrieved"))
                {
                    return;
                }

                List<TStorageItem> modifiedItems = new List<TStorageItem>();
                foreach (RepositoryItemPair<TStorageItem> pair in items)
                {
                    TStorageItem primary = IsPrimary(pair.Item) ? pair.Item : GetPrimary(pair.Item);
                    if (primary != null && !modifiedItems.Contains(primary))
                    {
                        // The assignment replaces all sync flags, so an item flagged for deletion
                        // loses that flag once it is modified.
                        primary.SynchronizationFlags = UploadFlag;
                        modifiedItems.Add(primary);
                    }
                }

                // The upload flag is saved before queuing, so if the upload cannot run now, the
                // next folder sync still finds the item and sends it.
                Repository.Modify(modifiedItems, "syncFlags");
                // Offline, EnqueueUpload returns and the saved flag leaves the upload to the next
                // synchronization.
                EnqueueUpload(folder, modifiedItems, null, CancellationToken.None);
            }

            /// <summary>Nothing is prefetched: every item is downloaded whole when it is synchronized.</summary>
            public void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
            {
                // Any prefetch request completes at once as RanToCompletion.
                completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }

            /// <summary>
            /// PUTs one item: a new one (or one copied in) below the folder as uid + suffix with
            /// If-None-Match, an existing one at its URI with If-Match on its ETag. A stale ETag (412) is
            /// handed to ResolveConflict; any other failure keeps the upload flag for a later pass.
            /// </summary>
            internal void Upload(Folder folder, TStorageItem item, WorkerStatus status, CancellationToken cancellationToken)
            {
                // The payload is built before the URI, so GetPayload's content type is known for
                // the PUT.
                string payload = GetPayload(folder, item, out string contentType);
                // An item counts as new when it has no server URI yet, or when it was copied in
                // (OldFolderId not 0) and must be created under this folder.
                bool isNew = item.UniqueId == null || item.OldFolderId != 0;
                // A new item's URI is the folder URI plus the escaped UID and suffix. For example,
                // UID "a b" with ".ics" becomes "a%20b.ics" under the folder. An existing item
                // keeps its stored URI.
                Uri itemUri = isNew
                    ? new Uri(GetFullPath(account, folder), Uri.EscapeDataString(GetPayloadUid(item) ?? Guid.NewGuid().ToString()) + GetSuffix(item))
                    : new Uri((string)item.UniqueId);

                // The payload is sent as UTF-8 bytes. A new item passes no ETag, and an existing
                // one passes its stored VersionId.
                using (MemoryStream content = new MemoryStream(Encoding.UTF8.GetBytes(payload)))
                using (PutResponse response = (PutResponse)account.Connector.RunCommand(account,
                    new PutCommand(itemUri, isNew ? null : (string)item.VersionId, content, contentType, false, false), cancellationToken))
                {
                    if (response.Success)
                    {
                        // The server may store the item at another URI than the one requested. Without
                        // an ETag the version stays unknown, so the next listing downloads it again.
                        item.UniqueId = (response.Uri ?? itemUri).ToString();
                        // A weak ETag starting with "W/" is not kept. With a null VersionId, the
                        // next listing sees a mismatch and downloads the item again.
                        item.VersionId = response.ETag != null && !response.ETag.StartsWith("W/") ? response.ETag : null;
                        // Clearing OldFolderId ends the copied-in state, so later uploads PUT to
                        // the stored URI.
                        item.OldFolderId = 0;
                        item.SynchronizationFlags &= ~UploadFlag;
                        // Only the URI, version, folder and flag fields are written back, so
                        // Modify sees none of the user fields.
                        Repository.ModifyItem(item, new[] { "uniqueId", "versionId", "syncFolder", "syncFlags" });
                    }
                    else if (response.StatusCode == HttpStatusCode.PreconditionFailed && !isNew)
                    {
                        // On a 412 for an existing item, the current server version is fetched so
                        // that ResolveConflict can weigh it against the local one.
                        using (GetResponse getResponse = (GetResponse)account.Connector.RunCommand(account, new GetCommand(itemUri, false, null), cancellationToken))
                        {
                            // A resolved conflict ends the upload without an error report.
                            if (getResponse.Success && ResolveConflict(folder, item, getResponse, cancellationToken))
                            {
                                return;
                            }
                        }
                        // When the conflict is not resolved, the failure is reported and the
                        // item's upload flag is left as it was.
                        status.ReportException(new OperationException(account, string.Format(CultureInfo.InvariantCulture,
                            SynchronizerResources.FailedToUploadMesssage3, GetTitle(item)) + " (" + response.StatusMessage + ")"));
                    }
                    else
                    {
                        // For any other failure, the upload flag is set and saved, so the next
                        // folder sync tries again.
                        item.SynchronizationFlags |= UploadFlag;
                        Repository.ModifyItem(item, "syncFlags");
                        status.ReportException(new OperationException(account, string.Format(CultureInfo.InvariantCulture,
                            SynchronizerResources.FailedToUploadMesssage3, GetTitle(item)) + " (" + response.StatusMessage + ")"));
                    }
                }
            }

            /// <summary>Downloads one resource into the folder; a failure is only told in the status.</summary>
            internal IEnumerable<TStorageItem> Download(Folder folder, Uri uri, WorkerStatus status, CancellationToken cancellationToken)
            {
                // The GET sends no conditions, so the server's current version of the resource is
                // fetched.
                using (GetResponse getResponse = (GetResponse)account.Connector.RunCommand(account, new GetCommand(uri, false, null), cancellationToken))
                {
                    if (getResponse.Success)
                    {
                        try
                        {
                            // ToList makes CreateItem run here, inside the try block and while the
                            // response is still open, so parse errors are caught below.
                            return CreateItem(folder, getResponse, cancellationToken).ToList();
                        }
                        catch (FormatException ex)
                        {
                            // Only a FormatException is turned into a status detail. Other
                            // exceptions propagate to the running command.
                            status.Detail = string.Format(CultureInfo.InvariantCulture, SynchronizerResources.SyncOfItem0FailedDueTo, uri, ex.Message);
                        }
                    }
                    else if (getResponse.StatusCode != HttpStatusCode.NotFound)
                    {
                        // A 404 means the resource vanished after the listing, so no detail is
                        // set. Any other failed status is shown.
                        status.Detail = string.Format(CultureInfo.InvariantCulture, SynchronizerResources.SyncOfItem0FailedDueTo, uri, getResponse.StatusCode);
                    }
                }
                // After any failure, an empty result is returned, which keeps the caller's local
                // copy in place.
                return Enumerable.Empty<TStorageItem>();
            }
        }

        /// <summary>Uploads the given items of one folder, skipping those deleted meanwhile.</summary>
        private class UploadCommand<TStorageItem> : Command
            where TStorageItem : class, IRepositoryItemWithFolder
        {
            private readonly ItemSynchronizer<TStorageItem> itemSynchronizer;
            private readonly Folder folder;
            private readonly List<TStorageItem> items;

            public UploadCommand(ItemSynchronizer<TStorageItem> itemSynchronizer, Folder folder, List<TStorageItem> items)
            {
                this.itemSynchronizer = itemSynchronizer;
                this.folder = folder;
                this.items = items;
            }

            public override void Execute(WorkerStatus status)
            {
                status.UpdateStatus(SynchronizerResources.UploadingItemsCaption, string.Format(CultureInfo.InvariantCulture,
                    SynchronizerResources.UploadingItemsDetail, string.Empty, folder.DisplayPath));
                status.Progress = 0;
                // Progress counts one step per item, including the skipped ones.
                status.ProgressMaximum = items.Count;
                foreach (TStorageItem item in items)
                {
                    // Cancellation is checked between items, so a PUT already under way finishes
                    // before the command stops.
                    CancellationToken.ThrowIfCancellationRequested();
                    // Items removed after this command was queued carry the Deleted flag and are
                    // not uploaded.
                    if ((item.Flags & ItemFlags.Deleted) == 0)
                    {
                        itemSynchronizer.Upload(folder, item, status, CancellationToken);
                    }
                    // Min keeps progress from passing the maximum.
                    status.Progress = Math.Min(status.Progress + 1, status.ProgressMaximum);
                }
            }
        }

        /// <summary>
        /// Synchronizes the items of one folder: pending deletes and uploads go to the server first, then
        /// the folder's resources are listed with their ETags (PROPFIND depth 1); new and changed ones are
        /// downloaded, and local items whose resource is gone are removed.
        /// </summary>
        private class SynchronizeItemsCommand<TStorageItem> : Command
            where TStorageItem : class, IRepositoryItemWithFolder
        {
            private readonly ItemSynchronizer<TStorageItem> itemSynchronizer;
            private readonly Folder folder;

            public SynchronizeItemsCommand(ItemSynchronizer<TStorageItem> itemSynchronizer, Folder folder)
            {
                this.itemSynchronizer = itemSynchronizer;
                this.folder = folder;
            }

            private List<TStorageItem> LocalPrimaries()
            {
                // Only primaries are listed, because exceptions travel inside their master's
                // resource. The query runs again for each phase, so the earlier phases' changes
                // are seen.
                return itemSynchronizer.Repository.Find(new FolderIdQuery(folder.dataObject.Oid)).Where(itemSynchronizer.IsPrimary).ToList();
            }

            public override void Execute(WorkerStatus status)
            {
                CalDavAccount account = itemSynchronizer.Account;
                // The folder URI is the base for resolving the relative hrefs returned by
                // PROPFIND.
                Uri folderUri = GetFullPath(account, folder);
                status.UpdateStatus(SynchronizerResources.SynchronizingItemsCaption, string.Format(CultureInfo.InvariantCulture,
                    SynchronizerResources.SynchronizingItemsDetail, string.Empty, folder.DisplayPath));
                status.Progress = 0;
                // Progress runs on a scale of 100: 30 after deletes and uploads, 50 after the
                // listing, and full at the end.
                status.ProgressMaximum = 100;

                // Deletes go first, so a deleted item is not re-downloaded by the listing below.
                // The stored ETag is passed along with each DELETE.
                foreach (TStorageItem item in LocalPrimaries().Where(item => (item.Flags & ItemFlags.Deleted) != 0 && item.UniqueId != null))
                {
                    using (DeleteResponse response = (DeleteResponse)account.Connector.RunCommand(account,
                        new DeleteCommand(new Uri((string)item.UniqueId), (string)item.VersionId), CancellationToken))
                    {
                        if (response.Success)
                        {
                            // The local item is removed only after the server has deleted the
                            // resource. After a failure it stays flagged, and the next pass
                            // retries it.
                            itemSynchronizer.DeleteItems(item.Oid);
                        }
                        else
                        {
                            status.ReportException(new OperationException(account, string.Format(CultureInfo.InvariantCulture,
                                SynchronizerResources.FailedToDeleteItem, itemSynchronizer.GetTitle(item)) + " (" + response.StatusMessage + ")"));
                        }
                    }
                }

                // This catches items never uploaded and items still flagged for upload, including
                // those left from offline edits or earlier failures.
                foreach (TStorageItem item in LocalPrimaries().Where(item => (item.Flags & ItemFlags.Deleted) == 0 &&
                    (item.UniqueId == null || (item.SynchronizationFlags & ItemSynchronizer<TStorageItem>.UploadFlag) != 0)))
                {
                    itemSynchronizer.Upload(folder, item, status, CancellationToken);
                }
                status.Progress = 30;

                // This maps each resource's absolute URI to its ETag.
                Dictionary<Uri, string> serverItems = new Dictionary<Uri, string>();
                using (MultiStatusResponse response = (MultiStatusResponse)account.Connector.RunCommand(account,
                    new PropfindCommand(folderUri, 1, new PropertyDefinition("DAV:", "getetag"), new PropertyDefinition("DAV:", "resourcetype")), CancellationToken))
                {
                    if (!response.Success)
                    {
                        // A failed listing throws and ends the command. Deletes and uploads
                        // already made in this run are kept.
                        throw new OperationException(account, string.Format(CultureInfo.InvariantCulture,
                            SynchronizerResources.SyncOfItemsFailedDueTo, folder.DisplayPath, response.StatusMessage));
                    }

                    foreach (ResponseItem responseItem in response.Items.Values)
                    {
                        // Collections (the folder itself and any subcollection) hold no items.
                        if (responseItem.Properties.TryGetValue("resourcetype", out ProtocolCommands.Property resourceType) &&
                            resourceType.PropertyStatus.Status == HttpStatusCode.OK && CalDavXml.GetResourceTypes(resourceType.Value).Contains("collection"))
                        {
                            continue;
                        }
                        // The reply's reader keeps the etag in a field of its own, not among the properties.
                        if (responseItem.Etag != null)
                        {
                            // The href is resolved against the folder URI. For example,
                            // "/cal/x.ics" becomes an absolute URI on the folder's host,
                            // comparable with the stored UniqueIds.
                            serverItems[new Uri(folderUri, responseItem.Uri)] = responseItem.Etag;
                        }
                    }
                }
                status.Progress = 50;

                // The primaries are read again, so items removed by the delete phase and URIs set
                // by the upload phase are taken into account.
                List<TStorageItem> localItems = LocalPrimaries();
                Dictionary<Uri, TStorageItem> localByUri = new Dictionary<Uri, TStorageItem>();
                // Items without a URI were never uploaded, so they cannot match a server resource
                // and are left alone.
                foreach (TStorageItem item in localItems.Where(item => item.UniqueId != null))
                {
                    // If two items share a URI, the later one in the list is the one matched.
                    localByUri[new Uri((string)item.UniqueId)] = item;
                }

                // Local items whose resource is gone from the server are removed, unless they wait
                // for an upload.
                List<ulong> removedItems = localByUri.Where(pair => !serverItems.ContainsKey(pair.Key) &&
                    (pair.Value.SynchronizationFlags & ItemSynchronizer<TStorageItem>.UploadFlag) == 0).Select(pair => pair.Value.Oid).ToList();
                if (removedItems.Count > 0)
                {
                    // All vanished items are removed in a single call.
                    itemSynchronizer.DeleteItems(removedItems.ToArray());
                }

                foreach (KeyValuePair<Uri, string> serverItem in serverItems)
                {
                    // Cancellation is checked before each resource, so downloads already done are
                    // kept.
                    CancellationToken.ThrowIfCancellationRequested();
                    if (localByUri.TryGetValue(serverItem.Key, out TStorageItem localItem))
                    {
                        // A changed item that waits for an upload or a delete is left to them.
                        if ((string)localItem.VersionId == serverItem.Value || (localItem.SynchronizationFlags & (ItemSynchronizer<TStorageItem>.UploadFlag | ItemSynchronizer<TStorageItem>.DeleteFlag)) != 0)
                        {
                            continue;
                        }
                        // The new version is stored first. Only when it yields items is the old
                        // local item deleted, so a failed download keeps the old copy.
                        if (itemSynchronizer.Download(folder, serverItem.Key, status, CancellationToken).Any())
                        {
                            itemSynchronizer.DeleteItems(localItem.Oid);
                        }
                    }
                    else
                    {
                        // An unknown resource is just downloaded. A failure shows only in the
                        // status detail.
                        itemSynchronizer.Download(folder, serverItem.Key, status, CancellationToken);
                    }
                }

                status.Progress = status.ProgressMaximum;
            }
        }

        /// <summary>
        /// Synchronizes the items of the default calendar, task, contact and note folders (each folder
        /// once) and, with SRV bootstrap, of the scheduling inbox. A default folder not known locally
        /// yet gets its home folder listed first.
        /// </summary>
        private partial class SynchronizeDefaultFoldersCommand
        {
            /// <summary>
            /// Starts item synchronization for the account's default folders without waiting for
            /// it. Each folder's sync is queued at Background priority, once per item type the
            /// folder holds.
            /// </summary>
            public override void Execute(WorkerStatus status)
            {
                CalDavAccount account = synchronizer.Account;
                CalDavAccountConfiguration configuration = account.CalDavConfiguration;
                // The set drops null paths and removes duplicates by exact ordinal comparison. For
                // example, calendar and tasks at the same path result in one pass over that
                // folder.
                SortedSet<string> paths = new SortedSet<string>(new[] { configuration.DefaultCalendarPath, configuration.DefaultTasksPath,
                    configuration.DefaultContactsPath, configuration.DefaultNotesPath }.Where(path => path != null), StringComparer.Ordinal);
                if (configuration.UseSrvBootstrap && configuration.ScheduleInboxUri != null)
                {
                    // The inbox path is built from the account folder's path, its delimiter and
                    // "inbox".
                    paths.Add(account.AccountFolder.Path + account.AccountFolder.Delimiter + "inbox");
                }

                foreach (string path in paths)
                {
                    Folder folder = Folder.GetFolder(path);
                    if (folder == null)
                    {
                        // This finds the first home set whose path plus delimiter prefixes the
                        // missing path. A path under no home set is skipped.
                        Folder homeFolder = account.GetHomeSet(FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note)
                            .FirstOrDefault(home => path.StartsWith(home.Path + home.Delimiter, StringComparison.Ordinal));
                        if (homeFolder == null)
                        {
                            continue;
                        }
                        // The folder list of the home set is fetched here, and the lookup below is
                        // then tried again.
                        synchronizer.RunEnqueueGetFolderList(homeFolder, null, true);
                        // A folder still unknown after the listing is skipped, without any error.
                        if ((folder = Folder.GetFolder(path)) == null)
                        {
                            continue;
                        }
                    }

                    // Each type bit is checked separately, so a folder holding several types gets
                    // one sync per type. Notes are synced only once their synchronizer exists.
                    if ((folder.Type & FolderType.Contact) != 0 && synchronizer.TryGetItemSynchronizer(FolderType.Contact, out IItemSynchronizer<IContactRepositoryItem> contacts))
                    {
                        contacts.Synchronize(folder, SynchronizationPriority.Background, null);
                    }
                    if ((folder.Type & FolderType.Event) != 0 && synchronizer.TryGetItemSynchronizer(FolderType.Event, out IItemSynchronizer<IScheduleRepositoryItem> events))
                    {
                        events.Synchronize(folder, SynchronizationPriority.Background, null);
                    }
                    if ((folder.Type & FolderType.Task) != 0 && synchronizer.TryGetItemSynchronizer(FolderType.Task, out IItemSynchronizer<IScheduleRepositoryItem> tasks))
                    {
                        tasks.Synchronize(folder, SynchronizationPriority.Background, null);
                    }
                    if ((folder.Type & FolderType.Note) != 0 && synchronizer.TryGetItemSynchronizer(FolderType.Note, out IItemSynchronizer<INoteRepositoryItem> notes))
                    {
                        notes.Synchronize(folder, SynchronizationPriority.Background, null);
                    }
                }
            }
        }
    }
}
