/*
 * Keeps the local folder tree under each home folder of an account in step with a server.
 * GoOnlinePre stores the account queue and queues a server list fetch for every home folder. On a
 * successful fetch, the completion step reconciles the list with the local repository: it drops
 * duplicate rows, removes folders the server no longer lists, creates new ones in path order,
 * updates matched ones and re-parents moved ones. For writable accounts it then queues uploads of
 * new or changed folders and pending moves, and GoOnlinePost queues server deletes of folders
 * flagged Deleted. The interface methods (Create, Remove, Move, Rename, UpdateProperties) record a
 * local change on the folder's data object and queue the matching request through RunRequest.
 * Called on the stored queue's own thread, most of them return at once without recording or
 * queuing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;
using RenriVel.Resources.Protocols;
using RenriVel.UI;
using SortKey = RenriVel.Storage.SortKey;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Subclasses must implement Upload, and override one overload each of GetFolderList and
    /// Delete. The base versions of the plain GetFolderList and of the concrete-context Delete
    /// throw NotSupportedException.
    /// </summary>
    internal abstract class FolderSynchronizer : RequestIssuer, IFolderSynchronizer
    {
        /// <summary>
        /// Visibility changes need no server work here and are ignored.
        /// </summary>
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

        /// <summary>
        /// The account whose repositories, folder cache, queue and home sets every operation uses;
        /// it is also handed to the base request issuer.
        /// </summary>
        protected SynchronizableAccount account;
        /// <summary>
        /// Selects the home set this synchronizer works on. VerifyCreate also uses it as a mask: a
        /// folder type with any bit outside it is refused.
        /// </summary>
        private readonly FolderType homeFolderType;
        /// <summary>
        /// Non-null only between GoOnlinePre and GoOffline. SynchronizeSubfolders aborts while it
        /// is null, and the interface methods compare it with the current thread to detect calls
        /// made from inside a running request. Volatile because threads other than the one that
        /// sets it read it.
        /// </summary>
        private volatile ISynchronizationQueue queue;

        protected FolderSynchronizer(SynchronizableAccount account, FolderType homeFolderType)
            : base(account)
        {
            this.account = account;
            this.homeFolderType = homeFolderType;
        }

        /// <summary>
        /// The folders under the home folder on the server. A synchronizer overrides this or the
        /// overload with a progress reporter.
        /// </summary>
        protected virtual Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>The folders under the home folder on the server, reporting the progress of the listing.</summary>
        protected virtual Folder[] GetFolderList(IListFoldersProgress progress, Folder homeFolder, CancellationToken cancellationToken)
        {
            // The default ignores the progress reporter and falls back to the plain overload, so a
            // subclass overriding neither ends in NotSupportedException.
            return GetFolderList(homeFolder, cancellationToken);
        }

        /// <summary>
        /// When false, GoOnlinePre re-sends no pending moves, and the interface Move answers
        /// DeleteAndCopy through SupportsMoveFolder.
        /// </summary>
        protected virtual bool SupportsMove { get { return false; } }

        /// <summary>Whether the folder can be moved on the server; by default as <see cref="SupportsMove"/> says.</summary>
        protected virtual bool SupportsMoveFolder(Folder folder)
        {
            return SupportsMove;
        }

        /// <summary>
        /// Whether the server keeps the colors of folders; when it does not, new calendar folders get
        /// a default color.
        /// </summary>
        protected virtual bool SupportsFolderColor { get { return false; } }

        /// <summary>Throws when the folder may not be created on the server (read-only account, type not synchronized).</summary>
        protected virtual void VerifyCreate(Folder folder)
        {
            // Masking removes the allowed bits, so any bit left over means an unsupported type.
            // With homeFolderType Event, a folder typed only Event gives 0 and passes; a read-only
            // account refuses every folder.
            if (IsReadOnly || (folder.Type & ~homeFolderType) != 0)
                ThrowNotSupportedException();
        }

        /// <summary>Throws when the folder may not be removed from the server.</summary>
        protected virtual void VerifyRemove(Folder folder)
        {
            if (IsReadOnly)
                ThrowNotSupportedException();
        }

        /// <summary>Called when a folder's items stop being synchronized (also when the account goes offline).</summary>
        protected virtual void FolderDeactivated(Folder folder, bool goingOffline = false)
        {
        }

        /// <summary>
        /// The default does nothing, so the queued move request completes without error for a
        /// subclass without server moves.
        /// </summary>
        protected virtual void Move(FolderMoveContext moveContext, Folder folder, Folder oldParentFolder, CancellationToken cancellationToken)
        {
        }

        /// <summary>
        /// Queued for new folders, renamed folders and folders with changed properties.
        /// RemoveFolderFromDb may also call it directly on the queue thread.
        /// </summary>
        protected abstract void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes the folder on the server. A synchronizer overrides this or the overload taking the
        /// context interface.
        /// </summary>
        protected virtual void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        protected virtual void Delete(IFolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            // EnqueueDelete calls this overload. It casts back to the concrete context, so a
            // subclass may override either overload.
            Delete((FolderDeleteContext)deleteContext, folder, cancellationToken);
        }

        /// <summary>
        /// The worker only fetches the server list into the captured array. All reconciliation with
        /// the local repository happens in the completion delegate, and only when the fetch ran to
        /// completion. The caller's completed callback runs at the end whatever the status, except
        /// when creating a top-level folder fails and the delegate returns early.
        /// </summary>
        private Command EnqueueGetFolderList(Folder homeFolder, Action<CompletionEventArgs> completed, bool runInPlace = false, bool prioritize = false)
        {
            // Written by the worker delegate and read by the completion delegate after the worker
            // finishes.
            Folder[] folders = null;
            return base.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    status.UpdateStatus(Resources.Protocols.Common.SynchronizeFolders, "");
                    // The bar is set to 0 of 1 before the listing and to 1 after it. Reporting in
                    // between is left to the subclass through the ListFoldersProgress wrapper.
                    status.Progress = 0;
                    status.ProgressMaximum = 1;
                    folders = GetFolderList(new ListFoldersProgress(status), homeFolder, cancellationToken);
                    status.Progress = 1;
                },
                CancellationToken.None,
                prioritize ? OperationPriority.Foreground : OperationPriority.Normal,
                runInPlace,
                delegate(CompletionEventArgs completionEventArgs)
                {
                    // After a failed or cancelled fetch nothing is reconciled, and the local
                    // folders stay as they were.
                    if (completionEventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
                    {
                        //retrieve existing sub folders
                        Dictionary<object, SortKey> localFolders = new Dictionary<object, SortKey>();
                        List<Folder> addFolders = new List<Folder>();
                        Queue<KeyValuePair<Folder, Folder>> updatedLocalFolders = new Queue<KeyValuePair<Folder, Folder>>();
                        List<ulong> duplicateFolders = new List<ulong>();

                        // Selects every local folder below this home folder that has a unique id.
                        // Folders that never got an id are neither matched nor removed here.
                        QueryCondition q = new BooleanQuery(
                                true,
                                GetBaseFolderQuery(homeFolder),
                                new NotQuery(new EmptyUniqueIdQuery()));

                        // Sorted by uniqueId so that rows sharing an id come together. Each
                        // SortKey carries that id in Keys[0] along with the row's Oid.
                        IList<SortKey> keys = account.ItemRepositories.FolderRepository.FindOids(q, CancellationToken.None, new SortField("uniqueId", SortField.SortOrder.Ascending));
                        foreach (var key in keys)
                        {
                            // The first row for a unique id is kept and later ones are collected.
                            // Three rows with id X keep one and queue two for removal.
                            if (localFolders.ContainsKey(key.Keys[0]))
                                duplicateFolders.Add(key.Oid);
                            else
                                localFolders.Add(key.Keys[0], key);
                        }

                        if (duplicateFolders.Count > 0)
                        {
                            // Duplicates are removed before matching, so each server folder
                            // matches at most one local row.
                            var dups = account.ItemRepositories.FolderRepository.Find(new QueryDefinition(new OidQuery(duplicateFolders)));
                            account.ItemRepositories.FolderRepository.Remove(dups);
                        }

                        //find inserted and updated folders
                        foreach (var folder in folders)
                        {
                            SortKey local;
                            // Server folders are matched by unique id, and an unmatched one is new
                            // locally. A matched id is removed from localFolders, so the entries
                            // left after the loop are local folders the server no longer lists.
                            if (!localFolders.TryGetValue(folder.dataObject.UniqueId.Value, out local))
                                addFolders.Add(folder);
                            else
                            {
                                localFolders.Remove(local.Keys[0]);
                                // If the folder cache cannot resolve the row, the server folder is
                                // neither added nor updated in this pass.
                                Folder dbfolder = account.FolderCache.GetFolder(local.Oid);
                                if (dbfolder != null)
                                {
                                    try
                                    {
                                        UpdateFolder(dbfolder, folder);
                                        // While a local move is pending, OldFolderId holds the
                                        // parent the server still knows, so that parent is
                                        // compared instead of the current local one.
                                        Folder oldParent = dbfolder.dataObject.OldFolderId == 0 ?
                                            dbfolder.ParentFolder : account.FolderCache.GetFolder(dbfolder.dataObject.OldFolderId);
                                        // On server folders, ParentFolderId is a 1-based index
                                        // into the folders array, and 0 means directly under the
                                        // home folder; 3 means folders[2]. The parent is unchanged
                                        // only when both sides are top level, or when the server
                                        // parent's unique id equals that of the known parent.
                                        bool parentChanged = !(folder.dataObject.ParentFolderId == 0 && Object.Equals(oldParent, homeFolder) ||
                                                        folder.dataObject.ParentFolderId != 0 && Object.Equals(folders[folder.dataObject.ParentFolderId - 1].dataObject.UniqueId, oldParent.dataObject.UniqueId));
                                        if (parentChanged)
                                            updatedLocalFolders.Enqueue(new KeyValuePair<Folder, Folder>(folder, dbfolder));
                                    }
                                    catch (System.Data.Common.DbException)
                                    {
                                        // A database error during the update turns the match into
                                        // a re-add: the server folder is queued for creation and
                                        // the local row is removed.
                                        addFolders.Add(folder);
                                        RemoveFolderFromDb(dbfolder.dataObject, AccountUtils.RemoveFolderFlags.None);
                                    }
                                }
                            }
                        }

                        if (localFolders.Count > 0)
                        {
                            // Whatever remains in localFolders exists only locally under an id the
                            // server no longer reports.
                            List<ulong> removedFolders = new List<ulong>(localFolders.Values.Select(v => v.Oid));
                            if (removedFolders.Count > 0)
                            {
                                foreach (var folder in account.ItemRepositories.FolderRepository.Find(
                                    new QueryDefinition(new OidQuery(removedFolders))))
                                {
                                    // With no flags, removal also goes through the sub-folder
                                    // handling in RemoveFolderFromDb, which can re-queue some
                                    // sub-folders for upload.
                                    RemoveFolderFromDb(folder, AccountUtils.RemoveFolderFlags.None);
                                }
                            }
                        }

                        if (addFolders.Count > 0)
                        {
                            // Each new folder is paired with its full server path and its parent's
                            // path. Ordering by path puts a parent before its children, because a
                            // parent's path is a prefix of the child's ("A" sorts before "A/B").
                            // The parent is therefore handled before the child looks it up.
                            var sortedFolders = addFolders.Select(info => new
                                {
                                    Path = GetFolderPath(folders, info),
                                    ParentPath = info.dataObject.ParentFolderId == 0
                                                     ? null
                                                     : GetFolderPath(folders,
                                                                     folders[
                                                                         info.dataObject.
                                                                             ParentFolderId - 1]),
                                    Folder = info
                                }).OrderBy(folder => folder.Path);

                            foreach (var folderInfo in sortedFolders)
                            {
                                // New folders get a fresh lastModified stamp in ticks.
                                folderInfo.Folder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;

                                // Applies only to event folders when the server keeps no colors
                                // and sent none. A color is then taken from a preset using the
                                // folder name.
                                if (!SupportsFolderColor && (folderInfo.Folder.Type & FolderType.Event) != 0 &&
                                    !folderInfo.Folder.dataObject.Properties.ContainsKey("color"))
                                    folderInfo.Folder.Color = UI.Themes.ColorPreset.GetPseudoRandomDefault(folderInfo.Folder.Name)
                                        .BaseColor.ToArgb();

                                // The server parent index is saved here because it is set to 0
                                // before creating under a nested parent. It is restored at the end
                                // of the iteration, so the move phase can still walk the server
                                // tree through GetFolderPath.
                                IFolder dataObject = folderInfo.Folder.dataObject;
                                ulong parentFolderId = dataObject.ParentFolderId;

                                //update the folders
                                Folder newFolder = null;

                                if (folderInfo.Folder.dataObject.ParentFolderId == 0)
                                {
                                    try
                                    {
                                        //update it
                                        newFolder = homeFolder.CreateFolder(folderInfo.Folder);
                                        account.CheckSpecialFolder(newFolder);
                                    }
                                    catch (OperationException exc)
                                    {
                                        // Diagnostics are attached before a silent report. The
                                        // whole completion then stops: later new folders, the move
                                        // phase and the completed callback are skipped.
                                        exc.Data["folderSynchronizerQueue"] = queue == null ? "null" : queue.GetHashCode().ToString();
                                        exc.Data["accountProtocol"] = account.ProtocolName;
                                        exc.Data["accountQueue"] = account.Queue == null ? "null" : account.Queue.GetHashCode().ToString();
                                        exc.Data["folderName"] = folderInfo.Folder.Name;
                                        Program.ErrorReporterFactory.Create().ReportException(exc, RenriVel.ErrorReporter.ReporterMode.Silent);
                                        return;
                                    }
                                }
                                else
                                {
                                    //find parent folder
                                    string path = homeFolder.Path + homeFolder.Delimiter + folderInfo.ParentPath;

                                    Folder parentFolder = Folder.GetFolder(path);
                                    if (parentFolder != null)
                                    {
                                        // Set to 0 so the server array index is not passed on to
                                        // CreateFolder as a local parent id.
                                        folderInfo.Folder.dataObject.ParentFolderId = 0;
                                        newFolder = parentFolder.CreateFolder(folderInfo.Folder);
                                    }
                                }

                                if (newFolder != null)
                                {
                                    // The created folder's unique and version ids are brought in
                                    // line with the server's and saved. The next reconcile then
                                    // matches it by unique id.
                                    if (!Object.Equals(newFolder.dataObject.UniqueId, folderInfo.Folder.dataObject.UniqueId) ||
                                        !Object.Equals(newFolder.dataObject.VersionId, folderInfo.Folder.dataObject.VersionId))
                                    {
                                        newFolder.dataObject.UniqueId = folderInfo.Folder.dataObject.UniqueId;
                                        newFolder.dataObject.VersionId = folderInfo.Folder.dataObject.VersionId;

                                        account.ItemRepositories.FolderRepository.ModifyItem(newFolder.dataObject, new[] { "uniqueId", "versionId" });
                                    }
                                }

                                // Restores the server index saved above on the server-side object.
                                dataObject.ParentFolderId = parentFolderId;
                            }
                        }

                        //move folders if needed
                        if (updatedLocalFolders.Count > 0)
                        {
                            // Re-parenting runs in passes. A pair whose new parent cannot yet be
                            // found locally with the expected unique id is deferred, and deferred
                            // pairs are retried in another pass.
                            Queue<KeyValuePair<Folder, Folder>> later = new Queue<KeyValuePair<Folder, Folder>>();

                            while (true)
                            {
                                while (updatedLocalFolders.Count > 0)
                                {
                                    var pair = updatedLocalFolders.Dequeue();

                                    var remoteFolder = pair.Key;
                                    var folder = pair.Value;

                                    string path;

                                    // A top-level server folder belongs directly under the home
                                    // folder. Otherwise the parent path is rebuilt from the server
                                    // array.
                                    if (remoteFolder.dataObject.ParentFolderId == 0)
                                        path = homeFolder.Path;
                                    else
                                        path = homeFolder.Path + homeFolder.Delimiter + GetFolderPath(folders, folders[remoteFolder.dataObject.ParentFolderId - 1]);

                                    Folder newParentFolder = Folder.GetFolder(path);
                                    if (newParentFolder != null)
                                    {
                                        // The local folder at that path must be the same server
                                        // folder (matching unique id), not only one with the same
                                        // name.
                                        if (remoteFolder.dataObject.ParentFolderId == 0 || Object.Equals(newParentFolder.dataObject.UniqueId, folders[remoteFolder.dataObject.ParentFolderId - 1].dataObject.UniqueId))
                                        {
                                            // While a local move is pending, only the recorded
                                            // server-side parent (OldFolderId, saved as
                                            // syncFolder) is updated, so the local placement the
                                            // user chose is kept. Otherwise the folder itself is
                                            // re-parented.
                                            if (folder.dataObject.OldFolderId != 0)
                                            {
                                                folder.dataObject.OldFolderId = newParentFolder.dataObject.Oid;
                                                account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "syncFolder");
                                            }
                                            else
                                            {
                                                folder.dataObject.ParentFolderId = newParentFolder.dataObject.Oid;
                                                account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "parentFolderId");
                                            }
                                            continue;
                                        }
                                    }

                                    later.Enqueue(pair);
                                }

                                if (later.Count <= 0)
                                    break;
                                updatedLocalFolders = later;
                                later = new Queue<KeyValuePair<Folder, Folder>>();
                            }
                        }
                    }

                    // Runs after reconciliation, or at once when the fetch did not run to
                    // completion.
                    if (completed != null)
                        completed(completionEventArgs);
                },
                Resources.Protocols.Common.SynchronizeFoldersError);
        }

        /// <summary>
        /// Queues a server upload of the folder. A new upload context is created for the request
        /// and disposed after Upload returns. Failures are reported with UploadFolderError and the
        /// folder's display path.
        /// </summary>
        private void EnqueueUpload(Folder folder)
        {
            base.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    status.UpdateStatus(String.Format(Resources.Protocols.Common.UploadFolder, folder.DisplayPath), "");
                    status.ProgressMaximum = 1;
                    status.Progress = 0;

                    using (var uploadContext = new FolderUploadContext(folder))
                        Upload(uploadContext, folder, cancellationToken);
                },
                null, Resources.Protocols.Common.UploadFolderError, folder.DisplayPath);
        }

        /// <summary>
        /// Like EnqueueUpload, but the delete context also receives this synchronizer, and the
        /// interface overload of Delete is called.
        /// </summary>
        private void EnqueueDelete(Folder folder)
        {
            base.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    status.UpdateStatus(String.Format(Resources.Protocols.Common.DeleteFolder, folder.DisplayPath), "");
                    status.ProgressMaximum = 1;
                    status.Progress = 0;

                    using (var deleteContext = new FolderDeleteContext(this, folder))
                        Delete((IFolderDeleteContext)deleteContext, folder, cancellationToken);
                },
                null, Resources.Protocols.Common.DeleteFolderError, folder.DisplayPath);
        }

        /// <summary>
        /// Uses the upload status and error texts. The old parent is read from OldFolderId when the
        /// request runs, not when it is queued, so it reflects any later local move.
        /// </summary>
        private void EnqueueMove(Folder folder, Folder targetFolder)
        {
            base.RunRequest(
                delegate(WorkerStatus status, CancellationToken cancellationToken)
                {
                    status.UpdateStatus(String.Format(Resources.Protocols.Common.UploadFolder, folder.DisplayPath), "");
                    status.ProgressMaximum = 1;
                    status.Progress = 0;

                    using (FolderMoveContext ctx = new FolderMoveContext(folder, targetFolder))
                        Move(ctx, folder, account.FolderCache.GetFolder(folder.dataObject.OldFolderId), cancellationToken);
                },
                null, Resources.Protocols.Common.UploadFolderError, folder.DisplayPath);
        }

        /// <summary>
        /// The delimiter is appended so that only descendants match, not the home folder itself or
        /// siblings whose names share its start. Home "Mail" with delimiter "/" matches "Mail/A"
        /// but not "Mailbox".
        /// </summary>
        private QueryCondition GetBaseFolderQuery(Folder homeFolder)
        {
            return new FieldQuery<string>(
                "path",
                homeFolder.dataObject.Path + homeFolder.Delimiter,
                QueryMatchType.StartsWith);
        }

        /// <summary>
        /// A subclass returning true makes the change methods refuse. Going online then only
        /// fetches folder lists, and uploads, moves and deletes are not queued.
        /// </summary>
        protected virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Steps run in this order: store the queue, queue a list fetch per home folder, then, for
        /// writable accounts only, drop deleted never-uploaded folders and queue uploads, then
        /// moves. The list fetches are therefore queued before any upload or move request.
        /// </summary>
        public virtual void GoOnlinePre()
        {
            // The queue is captured before any request is run; the barrier publishes it so the
            // checks of the running queue thread see the current value.
            queue = account.Queue;
            System.Threading.Thread.MemoryBarrier();

            foreach (var homeFolder in account.GetHomeSet(homeFolderType))
                EnqueueGetFolderList(homeFolder, null);

            if (!IsReadOnly)
            {
                //the folders marked for upload
                List<IFolder> folders = new List<IFolder>();

                foreach (var homeFolder in account.GetHomeSet(homeFolderType))
                {
                    //firstly delete not uploaded folders
                    DeleteNonuploadedFolders(homeFolder);

                    // Matches folders under the home folder that have no unique id, or whose
                    // syncFlags equal "1", the bit set by Rename and UpdateProperties.
                    folders.AddRange(account.ItemRepositories.FolderRepository.Find(
                        new QueryDefinition(
                            new BooleanQuery(
                                true,
                                GetBaseFolderQuery(homeFolder),
                                new BooleanQuery(
                                    false,
                                    new EmptyUniqueIdQuery(),
                                    new FieldQuery<string>("syncFlags", "1"))))));
                }

                if (folders.Count != 0)
                {
                    foreach (var dataObject in folders)
                    {
                        // Rows the folder cache cannot resolve are skipped.
                        Folder folder = account.FolderCache.GetFolder(dataObject.Oid);
                        if (folder != null)
                            EnqueueUpload(folder);
                    }
                }

                //if the synchronizer supports moving of folders, go over all the modified folders and move them if needed
                if (this.SupportsMove)
                {
                    folders = new List<IFolder>();

                    foreach (var homeFolder in account.GetHomeSet(homeFolderType))
                    {
                        // A nonzero syncFolder (the stored OldFolderId) marks a pending move. Each
                        // such folder is queued with its current local parent as the target.
                        folders.AddRange(account.ItemRepositories.FolderRepository.Find(
                            new QueryDefinition(
                                new BooleanQuery(
                                    true,
                                    GetBaseFolderQuery(homeFolder),
                                    new NotQuery(new FieldQuery<uint>("syncFolder", 0u))))));
                    }

                    if (folders.Count != 0)
                    {
                        foreach (var dataObject in folders)
                        {
                            Folder folder = account.FolderCache.GetFolder(dataObject.Oid);
                            if (folder != null)
                            {
                                this.EnqueueMove(folder, folder.ParentFolder);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues a server delete for every cached folder still flagged Deleted under the home
        /// folders. If GoOnlinePre ran first, deleted folders that never got a unique id are
        /// already gone, so these are folders with a server id.
        /// </summary>
        public virtual void GoOnlinePost()
        {
            if (!IsReadOnly)
            {
                List<IFolder> folders = new List<IFolder>();
                
                foreach (var homeFolder in account.GetHomeSet(homeFolderType))
                {
                    folders.AddRange(account.ItemRepositories.FolderRepository.Find(
                        new QueryDefinition(
                            new BooleanQuery(
                                true,
                                GetBaseFolderQuery(homeFolder),
                                new FlagsQuery((ulong)FolderFlags.Deleted)))));
                }

                if (folders.Count == 0)
                    return;
                foreach (var dataObject in folders)
                {
                    Folder folder = account.FolderCache.GetFolder(dataObject.Oid);
                    if (folder != null)
                    {
                        EnqueueDelete(folder);
                    }
                }
            }
        }

        /// <summary>
        /// A folder without a unique id and flagged Deleted has no server copy to delete, so its
        /// row is removed from the repository without any request.
        /// </summary>
        private void DeleteNonuploadedFolders(Folder homeFolder)
        {
            QueryDefinition query = new QueryDefinition(
                new BooleanQuery(
                    true,
                    GetBaseFolderQuery(homeFolder),
                    new EmptyUniqueIdQuery(),
                    new FlagsQuery((ulong)FolderFlags.Deleted)));

            var folders = account.ItemRepositories.FolderRepository.Find(query);

            account.ItemRepositories.FolderRepository.Remove(folders);
        }

        /// <summary>
        /// With the queue cleared, SynchronizeSubfolders aborts and the on-queue-thread checks are
        /// false, so local edits take the normal recording and queuing path.
        /// </summary>
        public void GoOffline()
        {
            queue = null;
        }

        /// <summary>
        /// Passes AccountUtils a predicate for sub-folders with no unique id or a pending move. For
        /// each folder it hands back, the callback clears the ids, saves them and collects the
        /// folder. The collected folders are then uploaded as new folders.
        /// </summary>
        internal void RemoveFolderFromDb(IFolder folder, AccountUtils.RemoveFolderFlags flags)
        {
            List<IFolder> foldersToUpload = new List<IFolder>();

            AccountUtils.RemoveFolderFromDb(account.ItemRepositories, folder,
                                            subfolder => subfolder.UniqueId == null || subfolder.OldFolderId != 0,
                                            f =>
                                            {
                                                f.UniqueId = null;
                                                f.VersionId = null;
                                                account.ItemRepositories.FolderRepository.ModifyItem(
                                                    f, new[] { "uniqueId", "versionId" });
                                                // Inserting at index 0 reverses the order in which
                                                // the callback reports folders.
                                                foldersToUpload.Insert(0, f);
                                            },
                                            folderId =>
                                            {
                                            },
                                            flags);

            foreach (IFolder subfolder in foldersToUpload)
            {
                Folder folderToUpload = account.FolderCache.GetFolder(subfolder.Oid);
                // On the queue's own thread the upload runs at once instead of being queued behind
                // the current request.
                if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                {
                    using (FolderUploadContext uploadContext = new FolderUploadContext(folderToUpload))
                        Upload(uploadContext, folderToUpload, CancellationToken.None);
                }
                else
                {
                    EnqueueUpload(folderToUpload);
                }
            }
        }

        /// <summary>
        /// Copies the name, properties and version id from the server folder into the local one,
        /// saving each changed part with its own ModifyItem call. A null server property value
        /// removes the local key. lastModified is stamped when the version id changed, or added
        /// when it is missing.
        /// </summary>
        internal static void UpdateFolder(Folder localFolder, Folder serverFolder)
        {
            bool update = false;

            if (localFolder.Name != serverFolder.Name)
            {
                localFolder.dataObject.Name = serverFolder.Name;
                localFolder.ItemRepositories.FolderRepository.ModifyItem(localFolder.dataObject, new[] { "name" });
            }

            foreach (var p in serverFolder.dataObject.Properties)
            {
                object existingValue;
                // A property counts as changed when the key is absent locally or the values differ
                // by Object.Equals. A null server value for a key missing locally therefore still
                // sets update, even though nothing is removed.
                if (!localFolder.dataObject.Properties.TryGetValue(p.Key, out existingValue) || !Object.Equals(p.Value, existingValue))
                {
                    if (p.Value != null)
                        localFolder.dataObject.Properties[p.Key] = p.Value;
                    else if (localFolder.dataObject.Properties.ContainsKey(p.Key))
                        localFolder.dataObject.Properties.Remove(p.Key);
                    update = true;
                }
            }

            if (update)
                localFolder.ItemRepositories.FolderRepository.ModifyItem(localFolder.dataObject, "properties");

            // Version ids are compared with Object.Equals, so two nulls count as equal and leave
            // the else branch to ensure lastModified.
            if (!Object.Equals(localFolder.dataObject.VersionId, serverFolder.dataObject.VersionId))
            {
                localFolder.dataObject.VersionId = serverFolder.dataObject.VersionId;
                //update(since the version id has changed),yet properties for folder remained the same
                localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;
                localFolder.ItemRepositories.FolderRepository.ModifyItem(localFolder.dataObject, new[] { "versionId", "properties" });
            }
            else
            {
                //ensure that last modified property is present
                if (!localFolder.dataObject.Properties.ContainsKey("lastModified"))
                {
                    localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;
                    localFolder.ItemRepositories.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
                }
            }
        }

        /// <summary>
        /// Walks from the folder up through the server array's 1-based parent indexes, prepending
        /// each name and the delimiter until a top-level folder is reached. C with parent index 2
        /// (B), whose own index is 0, gives "B/C" with delimiter "/". The home folder's name is
        /// never included.
        /// </summary>
        private string GetFolderPath(Folder[] folders, Folder folder)
        {
            Folder fold = folder;

            System.Text.StringBuilder folder_path = new System.Text.StringBuilder();

            while (fold != null)
            {
                if (folder_path.Length != 0)
                    folder_path.Insert(0, fold.Delimiter);

                folder_path.Insert(0, fold.Name);
                if (fold.dataObject.ParentFolderId == 0)
                    break;
                fold = folders[fold.dataObject.ParentFolderId - 1];
            }

            return folder_path.ToString();
        }

        #region IFolderSynchronizer Members

        /// <summary>
        /// Only forced priorities on a folder in the home set trigger a list fetch. Any other
        /// folder or priority completes at once as RanToCompletion, and when the queue is null the
        /// callback gets Aborted.
        /// </summary>
        void IFolderSynchronizer.SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            if (queue == null)
            {
                if (completed != null)
                    completed(new CompletionEventArgs(CompletionStatus.Aborted));
                return;
            }

            if (priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced)
            {
                if (!account.GetHomeSet(homeFolderType).Contains(folder))
                {
                    // we only support synchronizing subfolders when it refers to the "home"
                    // folder set type for IMAP (normal, public, ...) or the account type
                    // for all other protocols
                    if (completed != null)
                        completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));

                    return;
                }
                
                EnqueueGetFolderList(folder, completed);
            }
            else
                if (completed != null)
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
        }

        /// <summary>
        /// On the queue thread the folder is returned untouched. Otherwise a refused create removes
        /// the folder locally and rethrows. An accepted one has any Deleted flag cleared and saved,
        /// its unique id blanked in memory, and an upload queued.
        /// </summary>
        Folder IFolderSynchronizer.Create(Folder folder)
        {
            // if we're synchronizing now then use our authority to force things
            if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                return folder;

            // We don't support folder creation for read only accounts or if the folder type isn't supported.
            try
            {
                VerifyCreate(folder);
            }
            catch
            {
                // The refused folder is removed whole, top folder and items included, with actions
                // ignored.
                RemoveFolderFromDb(folder.dataObject, AccountUtils.RemoveFolderFlags.IgnoreActions |
                                                      AccountUtils.RemoveFolderFlags.RemoveTopFolder |
                                                      AccountUtils.RemoveFolderFlags.RemoveTopItems);
                throw;
            }

            if ((folder.dataObject.Flags & FolderFlags.Deleted) != 0)
            {
                folder.dataObject.Flags &= ~FolderFlags.Deleted;
                account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "flags");
            }

            folder.dataObject.UniqueId = null;
            EnqueueUpload(folder);

            return folder;
        }

        RemoveResult IFolderSynchronizer.Remove(Folder folder)
        {
            // if we're synchronizing now then use our authority to force things
            if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                return RemoveResult.Removed;

            // Removal is refused before any local change is made.
            VerifyRemove(folder);

            // mark folder for removal
            folder.dataObject.Flags |= FolderFlags.Deleted;
            account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "flags");

            // force remove the folder locally even if the synchronizer is offline
            RemoveFolderFromDb(folder.dataObject,
                AccountUtils.RemoveFolderFlags.IgnoreActions | 
                AccountUtils.RemoveFolderFlags.RemoveTopItems);

            // undo all pending modifications of this folder (since we're deleting it)
            folder.dataObject.SynchronizationFlags &= ~1UL;

            // The Deleted flag saved above is what GoOnlinePost looks for when it queues deletes
            // on going online. The local top folder row is kept, because RemoveTopFolder was not
            // passed.
            EnqueueDelete(folder);
            return RemoveResult.RemovePending;
        }

        /// <summary>
        /// Fetches the folder list of a home folder from the server; runs in place on the caller's
        /// thread when asked and the queue allows it, first among the queued requests when
        /// prioritized.
        /// </summary>
        Command IFolderSynchronizer.RunEnqueueGetFolderList(Folder homeFolder, Action<CompletionEventArgs> completed, bool runInPlace, bool prioritize)
        {
            return EnqueueGetFolderList(homeFolder, completed, runInPlace, prioritize);
        }

        /// <summary>
        /// Copies need no server work here.
        /// </summary>
        void IFolderSynchronizer.Copy(Folder folder, Folder targetFolder, CancellationToken cancellationToken)
        {
        }

        /// <summary>The folder list is fetched per home folder, not per activated folder.</summary>
        void IFolderSynchronizer.Activate(Folder folder)
        {
        }

        void IFolderSynchronizer.Deactivate(Folder folder)
        {
            // Called with goingOffline left false.
            FolderDeactivated(folder);
        }

        /// <summary>
        /// A folder the server cannot move, or a target in another account, returns DeleteAndCopy
        /// so the caller copies and deletes instead.
        /// </summary>
        MoveResult IFolderSynchronizer.Move(Folder folder, Folder targetFolder)
        {
            if (IsReadOnly)
                ThrowNotSupportedException();

            if (!SupportsMoveFolder(folder) || (object)targetFolder.AccountFolder.Account != this.account)
            {
                //no move support. Inform app to do CopyTo, Copy, DeleteTop.
                return MoveResult.DeleteAndCopy;
            }

            // OldFolderId keeps the server-side parent across several local moves. It is set on
            // the first move, kept on later ones, and reset to 0 when the folder returns there.
            // Parent 5 moved to 8 gives Old 5 and parent 8; moving back to 5 gives Old 0 and
            // parent 5.
            lock (folder)
            {
                Folder parentFolder = folder.ParentFolder;
                if (folder.dataObject.OldFolderId == 0)
                    //old folder is empty so just copy remote folder to OldParentFolder
                    folder.dataObject.OldFolderId = folder.dataObject.ParentFolderId;
                else if (folder.dataObject.OldFolderId == targetFolder.dataObject.Oid)
                    //restore the target folder to old folder(cancel move)
                    folder.dataObject.OldFolderId = 0;

                //change parent folder and move folder
                folder.dataObject.ParentFolderId = targetFolder.dataObject.Oid;
            }

            // Both columns are saved; syncFolder is where OldFolderId is stored.
            account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "syncFolder", "parentFolderId" });
            EnqueueMove(folder, targetFolder);

            //should inform app that folder is moved, so next tasks should be unnecessary
            return MoveResult.Moved;
        }

        /// <summary>
        /// Returns true on the queue thread and changes nothing. Otherwise the new name is stored
        /// only as the displayName property, the property-changed bit is set and an upload is
        /// queued, and false is returned. The name column itself is left as is; UpdateFolder later
        /// copies the server's name.
        /// </summary>
        public virtual bool Rename(Folder folder, string newName)
        {
            // if we're synchronizing now then use our authority to force things
            if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                return true;

            if (IsReadOnly)
                ThrowNotSupportedException();

            folder.dataObject.Properties["displayName"] = newName;
            // A folder whose flags are exactly this bit matches GoOnlinePre's syncFlags "1" query,
            // so its upload is sent again on a later going online.
            folder.dataObject.SynchronizationFlags |= 1UL;
            account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "syncFlags", "properties" });
            EnqueueUpload(folder);

            return false;
        }

        void IFolderSynchronizer.UpdateProperties(Folder folder)
        {
            // if we're synchronizing now then use our authority to force things
            if (queue != null && SynchronizationQueueSource.IsThisQueueThread(queue))
                return;

            if (IsReadOnly)
                ThrowNotSupportedException();

            // Same flag and upload as Rename, but the properties already set on the folder are
            // saved as they are.
            folder.dataObject.SynchronizationFlags |= 1UL;
            account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "syncFlags", "properties" });
            EnqueueUpload(folder);
        }

        #endregion

        /// <summary>Refuses a change to a folder the server keeps read-only.</summary>
        protected void ThrowReadOnlyException(Folder folder)
        {
            throw new OperationException(account, RenriVel.Resources.UI_base.WarningFolderReadOnly + " (" + folder.Name + ")");
        }

        private static void ThrowNotSupportedException()
        {
            var notSupportedException = new NotSupportedException();
            // Only the framework's default not-supported message is kept; the exception thrown is
            // an OperationException carrying it.
            throw new OperationException(notSupportedException.Message);
        }
    }
}
