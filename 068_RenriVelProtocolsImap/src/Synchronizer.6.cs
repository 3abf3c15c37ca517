/*
 * Holds three commands that the synchronizer runs against the IMAP server. PrefetchCommand walks
 * the items chosen for prefetch and sends one UID FETCH per item for the body parts still missing,
 * all over a single connection. It uses a notification handler to confirm that data for that UID
 * really arrived, then writes cleared Recent flags and new download states back to the item
 * repository in batches. RenameFolderCommand turns a pending local rename, held in the folder's
 * "oldName" property, into a RENAME on the server, or queues a folder creation when the folder
 * does not exist remotely. SynchronizeFlagsCommand keeps a snapshot of each item's flags for a
 * later push to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Mail;
using RenriVel.Mail;
using System.Globalization;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Protocols.Common;
using RenriVel.Authentication;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Collections;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Acl;
using RenriVel.Storage.Quota;
using RenriVel.Storage.Quota.Data;
using RenriVel.Mail.Mime;
using RenriVel.Imap.Base.Acl;
using RenriVel.Imap.Base.Metadata;
using RenriVel.Imap.Base.Common;
using RenriVel.Imap.Permissions;
using RenriVel.Imap.Quota;
using RenriVel.Imap.Base.MultiAppend;
using RenriVel.Imap.Base.Id;
using RenriVel.Imap.Base.Imaplet;

namespace RenriVel.Protocols.Imap
{
    #region [Synchronizer class]

    /// <summary>
    /// Synchronizes remote IMAP folder with local message repository. 
    /// </summary>
    partial class Synchronizer:
        IFolderSynchronizer, IMailItemSynchronizer, IQuotaSynchronizer,
        IAccessControlSynchronizer, ISharingSynchronizer
    {
        #region [PrefetchCommand class]

        sealed partial class PrefetchCommand : ImapCommand, IInterruptibleCommand
        {
            /// <summary>
            /// Each item bumps Progress exactly once, whether it is skipped or processed, so the
            /// bar fills against ProgressMaximum. The finally block forces it to the maximum
            /// whatever way the method ends.
            /// </summary>
            public override void
                ExecuteInternal(WorkerStatus status)
            {
                // The detail text names the account and the display path of the folder, formatted
                // with the invariant culture.
                status.UpdateStatus(
                    Resources.Synchronizer.DownloadingMessagesCaption,
                    String.Format(
                        CultureInfo.InvariantCulture,
                        Resources.Synchronizer.DownloadingMessagesDetail,
                        Account.Configuration.AccountName,
                        GetDisplayPath(Account, Folder)
                        )
                    );

                status.Progress = 0;

                // With a query, the maximum is the repository's count for that query; otherwise it
                // is the list's size, read under the same lock that GetContinuation takes on
                // itemsToPrefetch.
                if (queryToPrefetch != null)
                    status.ProgressMaximum = (int)FolderInfo.ItemRepository.GetCount(queryToPrefetch);
                else lock (itemsToPrefetch) status.ProgressMaximum = itemsToPrefetch.Count;

                try
                {
                    // Two pending batches: items whose Recent flag was cleared go to the "flags"
                    // write, and items that got a download state go to the "downloadState" write.
                    List<IMailRepositoryItem>
                        itemsToUpdate = new List<IMailRepositoryItem>(),
                        flagsToUpdate = new List<IMailRepositoryItem>();

                    // One context, tied to the account and this folder, serves every fetch in the
                    // loop and is disposed on abort or on an exception as well.
                    using (ConnectionContext context = new ConnectionContext(Account, Folder))
                    {
                        foreach (IMailRepositoryItem
                            item in LoadItemsToPrefetch())
                        {
                            // An abort leaves the loop at once; the outer finally still marks the
                            // status as done.
                            if (IsAborted())
                                return;

                            // An item without a UID cannot be named in UID FETCH, so it is counted
                            // and passed over.
                            if (item.UniqueId == null)
                            {
                                status.Progress++;
                                continue;
                            }

                            // Items flagged Deleted are skipped only when ignoreDeleted is set;
                            // otherwise they are prefetched like any other.
                            if ((item.Flags & MailFlags.Deleted) != 0 && ignoreDeleted)
                            {
                                status.Progress++;
                                continue;
                            }

                            // GetFetchParts is a lazy iterator, so it is materialized once here to
                            // test the count and to join the names.
                            List<string> fetchParts =
                                new List<string>(
                                    GetFetchParts(item.Structure)
                                    );

                            // An empty list means nothing is missing; the item then skips the
                            // fetch but still gets the Recent and download-state bookkeeping
                            // below.
                            if (fetchParts.Count > 0)
                            {
                                bool gotFetch = false;
                                BasicResponse result;

                                // The server can answer OK without returning data for the message.
                                // This handler sets gotFetch only for a FETCH notification whose
                                // "UID" part, as a string, equals this item's UID.
                                EventHandler<NotificationEventArgs>
                                    notificationHandler =
                                    delegate(object sender, NotificationEventArgs e)
                                    {
                                        FetchNotification notification =
                                            e.Notification as FetchNotification;

                                        object uid;

                                        if (notification != null &&
                                            notification.Parts.TryGetValue("UID", out uid) &&
                                            uid.ToString().Equals(
                                                item.UniqueId.ToString()
                                                )
                                            )
                                            gotFetch = true;
                                    };

                                try
                                {
                                    // The handler must be attached before the command runs so that
                                    // untagged responses sent during it are seen. The finally
                                    // removes it so handlers do not pile up from item to item or
                                    // survive a failure.
                                    context.Connection.Notification += notificationHandler;

                                    // For parts BODY.PEEK[HEADER] and BODY.PEEK[TEXT] this sends
                                    // UID FETCH <uid> (BODY.PEEK[HEADER] BODY.PEEK[TEXT]). The
                                    // PEEK form leaves the \Seen flag unchanged.
                                    result = context.Connection.RunCommand(
                                       new Command(
                                           "UID FETCH",
                                           item.UniqueId,
                                           "(" + String.Join(" ", fetchParts.ToArray()) + ")"
                                           )
                                       );

                                    // The response goes through ThrowIfConnectionBroken before its
                                    // status is inspected.
                                    ThrowIfConnectionBroken(result);
                                }
                                finally
                                {
                                    context.Connection.Notification -= notificationHandler;
                                }

                                // A prefetch fails when the server does not answer OK, when no
                                // FETCH data for this UID was seen, or when VerifyPrefetch rejects
                                // the stored structure for this prefetch type.
                                if (result.Status != "OK" || !gotFetch ||
                                    !VerifyPrefetch(item.Structure, prefetchType))
                                {
                                    // A failure is tolerated only when ignoreDeleted is set and
                                    // either the item is flagged Deleted or no data came back for
                                    // it. In that case it is counted and skipped; every other
                                    // failure throws.
                                    if ((item.Flags & MailFlags.Deleted) != 0 || !gotFetch)
                                    {
                                        if (ignoreDeleted)
                                        {
                                            status.Progress++;
                                            continue;
                                        }
                                    }

                                    // Unlike the status detail, this message is formatted with the
                                    // current culture and names the item's subject and the folder
                                    // path.
                                    string errorMessage =
                                        String.Format(
                                            Resources.Synchronizer.UnableToPrefetch,
                                            item.Envelope.Subject,
                                            GetDisplayPath(Account, Folder)
                                            );

                                    // The server's message is attached only when the status was
                                    // not OK. Missing data or a failed verification throws without
                                    // it, and the exception leaves the loop.
                                    if (result.Status != "OK")
                                        throw new OperationException(
                                            Account, errorMessage, result.Message
                                            );

                                    throw new OperationException(
                                        Account, errorMessage
                                        );
                                }
                            }

                            // Recent is cleared only in the local copy; the item is queued so the
                            // repository's "flags" field is rewritten.
                            if ((item.Flags & MailFlags.Recent) != 0)
                            {
                                item.Flags &= ~MailFlags.Recent;
                                flagsToUpdate.Add(item);
                            }

                            // Only items still at None get a state derived from their structure;
                            // an item that already has a state is not re-queued.
                            if (item.DownloadState == MailDownloadState.None)
                            {
                                item.DownloadState =
                                    StoredMimePartUtils.GetDownloadState(item.Structure);

                                itemsToUpdate.Add(item);
                            }

                            status.Progress++;

                            // A batch is written as soon as it holds more than 500 items, that is
                            // at 501, which keeps memory bounded during long runs.
                            if (flagsToUpdate.Count > 500)
                            {
                                FolderInfo.ItemRepository.Modify(flagsToUpdate, "flags");
                                flagsToUpdate.Clear();
                            }

                            if (itemsToUpdate.Count > 500)
                            {
                                FolderInfo.ItemRepository.Modify(itemsToUpdate, "downloadState");
                                itemsToUpdate.Clear();
                            }
                        }
                    }

                    // What remains in each batch after the loop is written here; this is reached
                    // only when the loop runs to the end.
                    if (flagsToUpdate.Count > 0)
                        FolderInfo.ItemRepository.Modify(flagsToUpdate, "flags");

                    if (itemsToUpdate.Count > 0)
                        FolderInfo.ItemRepository.Modify(itemsToUpdate, "downloadState");
                }
                finally
                    {
                        // This runs on abort and on exceptions too, so the status always ends at
                        // full progress with the "Done" detail.
                        status.Progress = status.ProgressMaximum;
                        status.Detail = RenriVel.Protocols.Resources.Protocols.Common.Done;
                    }
            }

            /// <summary>
            /// A multipart/signed message is fetched whole as BODY.PEEK[] instead of part by part.
            /// Any other structure is walked from the root with no section name.
            /// </summary>
            IEnumerable<string> GetFetchParts(IStoredMimePart part)
            {
                if (part.ContentType.MediaType.Equals(
                    "multipart/signed",
                    StringComparison.OrdinalIgnoreCase)
                    )
                    return new string[] {
                        "BODY.PEEK[]"
                        };

                return GetFetchParts(part, null);
            }

            /// <summary>
            /// Section names follow the walk: the root has a null base, its children are "1", "2",
            /// … and grandchildren "1.1", "1.2". For a multipart/alternative root with two
            /// undownloaded text parts, full-text mode yields HEADER (if the root header is
            /// missing), 1.MIME, 1, 2.MIME, 2. Other modes yield just BODY.PEEK[1] and
            /// BODY.PEEK[2].
            /// </summary>
            IEnumerable<string> GetFetchParts(IStoredMimePart part, string baseName)
            {
                string bodyName;

                // Headers are requested only in EnvelopeAndStructureAndText mode: the root's
                // header as HEADER, and a subpart's MIME header as "<section>.MIME".
                if (this.prefetchType == PrefetchType.EnvelopeAndStructureAndText)
                {
                    if (!part.IsHeaderDownloaded)
                    {
                        if (baseName != null)
                            bodyName =
                                "BODY.PEEK[" + baseName + ".MIME]";

                        else
                            bodyName =
                                "BODY.PEEK[HEADER]";

                        yield return bodyName;
                    }
                }

                if (part.ContentType.Type.Equals(
                    "multipart", StringComparison.OrdinalIgnoreCase)
                    )
                {
                    // Numbering starts at 1 to match IMAP body section numbers, and it counts
                    // every subpart, including those that yield nothing.
                    int i = 1;

                    foreach (IStoredMimePart subpart in part.Subparts)
                    {
                        // A null or empty base gives a bare number, so the root's children become
                        // "1", "2" rather than ".1".
                        string partName = ((!string.IsNullOrEmpty(baseName)) ? baseName + "." : "") +
                            i.ToString(CultureInfo.InvariantCulture);

                        i++;

                        foreach (string prefetchPart in GetFetchParts(subpart, partName))
                            yield return prefetchPart;
                    }
                }
                else if (!part.IsContentDownloaded)
                {
                    // A leaf with no section name is the root of a single-part message, so its
                    // content is requested as TEXT.
                    if (baseName != null)
                        bodyName =
                            "BODY.PEEK[" + baseName + "]";

                    else
                        bodyName =
                            "BODY.PEEK[TEXT]";

                    if (this.prefetchType == PrefetchType.EnvelopeAndStructureAndText)
                        yield return bodyName;

                    else if (part.ContentType.Type.Equals(
                             "text",
                             StringComparison.OrdinalIgnoreCase)
                             && (part.ContentDisposition == null ||
                                 part.ContentDisposition.Inline)
                             )
                        yield return bodyName;
                }
            }

            /// <summary>
            /// A fresh PrefetchCommand is built with the same folder, prefetch type and
            /// ignoreDeleted setting, carrying either the query or the itemsToPrefetch reference.
            /// The reference is handed over while the list's lock is held.
            /// </summary>
            public Command
                GetContinuation()
            {
                if (queryToPrefetch != null)
                    return new PrefetchCommand(
                        this.Synchronizer, FolderInfo, queryToPrefetch,
                        prefetchType, ignoreDeleted
                        );

                lock (itemsToPrefetch)
                    return new PrefetchCommand(
                        this.Synchronizer, FolderInfo, itemsToPrefetch,
                        prefetchType, ignoreDeleted
                        );
            }
        }

        #endregion

        #region [RenameFolderCommand class]

        /// <summary>
        /// Command to rename folder.
        /// </summary>
        private class RenameFolderCommand: ImapCommand
        {
            #region [Methods]

            /// <summary>
            /// Initializes a new instance of the <see cref="RenameFolderCommand"/> class.
            /// </summary>
            /// <param name="synchronizer">The synchronizer.</param>
            /// <param name="folderInfo">The folder to synchronize.</param>
            public
                RenameFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
                :
                base(synchronizer, folderInfo)
            {
            }

            /// <summary>
            /// Executes this command to the specified store.
            /// </summary>
            public override void
                ExecuteInternal(WorkerStatus status)
            {
                // The old name and the new name are read together under folderLock so that they
                // form a consistent pair. Without an "oldName" property there is no pending
                // rename, and the command does nothing.
                string
                    untransformedName,
                    newName;

                lock (FolderInfo.folderLock)
                {
                    object _untransformedName;

                    if (!Folder.dataObject.Properties.TryGetValue("oldName", out _untransformedName))
                        return;

                    untransformedName = _untransformedName.ToString();
                    newName = Folder.Name;
                }

                // A folder flagged NonExisting has nothing on the server to rename. The pending
                // rename is dropped and persisted, and the folder is created under its current
                // name instead.
                if ((Folder.dataObject.Flags & FolderFlags.NonExisting) != 0)
                {
                    Folder.dataObject.Properties.Remove("oldName");
                    Account.ItemRepositories.FolderRepository.ModifyItem(
                        this.FolderInfo.Folder.dataObject, "properties"
                        );

                    CreateFolderCommand
                        command = new CreateFolderCommand(
                            Synchronizer, FolderInfo
                        );

                    // When the create command finishes it clears the folder's slot, but only if
                    // the slot still holds this same command.
                    command.Completed +=
                        (s, e) => Interlocked.CompareExchange(
                            ref FolderInfo.createFolderCommand, null, command
                            );

                    // The compare-exchange allows only one pending create command per folder. If
                    // another is already stored, this one is never queued, and the handler above
                    // then changes nothing.
                    if (Interlocked.CompareExchange(
                        ref FolderInfo.createFolderCommand,
                        command, null) == null)
                        SynchronizationQueue.Current.AddCommand(command);

                    return;
                }

                // The swap sets isActivated to 0 atomically. A nonzero previous value means the
                // folder held an idle connection, which is released now and taken back once the
                // rename is done.
                int
                    connectionIsIdle = Interlocked.Exchange(
                        ref FolderInfo.isActivated, 0
                        );

                if (connectionIsIdle != 0)
                    Account.ConnectionPool.ReleaseIdleConnection(Folder);

                // Open selections of the folder are closed before the RENAME is sent.
                Account.ConnectionPool.CloseFolders(Folder);

                // This context is built from the account alone, without selecting the folder being
                // renamed.
                using (ConnectionContext context = new ConnectionContext(Account))
                    {
                        // Both names are prefixed with the parent's list path: with path P, old
                        // name A and new name B, the command is RENAME P+A P+B.
                        string listPath = GetListPath(Account, Folder.ParentFolder);

                        BasicResponse
                            result =
                                context
                                .Connection.RunCommand(
                                    new Command("RENAME",
                                                new FolderNameParameter(listPath + untransformedName),
                                                new FolderNameParameter(listPath + newName)
                                                )
                                    );

                        ThrowIfConnectionBroken(result);

                        // The folder may have been renamed again while RENAME was running, so the
                        // current name is re-read under the lock and compared with the name that
                        // was sent.
                        lock (FolderInfo.folderLock)
                        {
                            string currentName = Folder.Name;

                            if (result.Status == "OK")
                            {
                                // On success with no further change, the pending rename is
                                // finished and "oldName" is removed. If the name changed again
                                // meanwhile, "oldName" is set to the name the server now has, so a
                                // later rename starts from there.
                                if (currentName == newName)
                                {
                                    Folder.dataObject.Properties.Remove("oldName");
                                    Account.ItemRepositories.FolderRepository.ModifyItem(
                                        this.FolderInfo.Folder.dataObject, "properties"
                                        );
                                }
                                else
                                {
                                    Folder.dataObject.Properties["oldName"] = newName;
                                    Account.ItemRepositories.FolderRepository.ModifyItem(
                                        Folder.dataObject,
                                        new string[] { "properties" }
                                        );
                                }
                            }
                            else
                            {
                                // On failure, when the local name is still the one sent, the local
                                // rename is rolled back. The name is restored, "oldName" is
                                // removed, both fields are persisted and the category is renamed
                                // back. If the name changed again, nothing here is touched.
                                if (currentName == newName)
                                {
                                    Folder.dataObject.Name = untransformedName;
                                    Folder.dataObject.Properties.Remove("oldName");

                                    Account.
                                        ItemRepositories.
                                        FolderRepository.
                                        ModifyItem(Folder.dataObject,
                                                   new string[] { "properties", "name" }
                                                   );

                                    Synchronizer.RenameCategory(
                                        listPath + newName,
                                        listPath + untransformedName
                                        );
                                }
                            }
                        }

                        // The idle connection is reacquired only when it was released above.
                        if (connectionIsIdle != 0)
                            Account.ConnectionPool.AcquireIdleConnection(Folder);
                    } //using...
            }

            #endregion
        }

        #endregion

        #region [SynchronizeFlagsCommand class]

        /// <summary>
        /// Command that updates flags on remote store.
        /// </summary>
        partial class SynchronizeFlagsCommand: ImapCommand
        {
            /// <summary>
            /// Each entry pairs an item with the flag values it had when the command was created.
            /// </summary>
            readonly List<FlagsItem>
                items;

            #region [Methods]

            /// <summary>
            /// Initializes a new instance of the <see cref="SynchronizeFlagsCommand"/> class.
            /// </summary>
            /// <param name="synchronizer">The synchronizer.</param>
            /// <param name="folderInfo">The folder info.</param>
            /// <param name="items">The items to update.</param>
            public SynchronizeFlagsCommand(
                Synchronizer synchronizer,
                FolderInfo folderInfo,
                IEnumerable<IMailRepositoryItem> items
                )
                :
                base(synchronizer, folderInfo)
            {
                // Flags and SynchronizationFlags are copied at construction, so later changes to
                // an item do not alter this snapshot. SynchronizationFlags is cast to MailFlags,
                // and the source sequence is enumerated once, here.
                this.items =
                    new List<FlagsItem>(
                        items.Select(
                            item =>
                                new FlagsItem()
                                {
                                    Item = item,
                                    Flags = item.Flags,
                                    SynchronizationFlags =
                                    (MailFlags)item.SynchronizationFlags
                                }));
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
