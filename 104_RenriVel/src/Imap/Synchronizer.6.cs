/*
 * Runs three kinds of IMAP work for a synchronized folder: copying messages into it, creating it,
 * and deleting it. For a copy, UID COPY is sent on a connection to the source folder. The COPYUID
 * response code, when present, is used to move each local item onto its new UID. Without it, a
 * single item is looked up again by its Message-Id header. If the server copy fails, the items are
 * kept locally as unsent messages once their missing parts have been prefetched. Creation tries
 * CREATE with a special-use attribute, then a plain CREATE, then STATUS. Deletion tries DELETE and
 * then STATUS. Each folder command clears its own slot in FolderInfo through
 * Interlocked.CompareExchange when it finishes without a retry, or when it is aborted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Imap
{
    /// <summary>
    /// IMAP implmentation of <see cref="IFolderSynchronizer"/>.
    /// </summary>
    internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer
    {
        private partial class CopyCommand : ImapCommand
        {
            /// <summary>
            /// Copies the given items from source into this command's folder and updates their
            /// local records to match. The items list is changed in place, since matched items are
            /// taken out of it. Each item's UniqueId must hold a source UID that Convert.ToUInt32
            /// accepts.
            /// </summary>
            private void ProcessCopy(
                WorkerStatus status,
                FolderInfo source,
                IList<IMailRepositoryItem> items,
                SequenceSet sequences)
            {
                List<IMailRepositoryItem> postProcessedCopy = new List<IMailRepositoryItem>();
                BasicResponse response = null;
                bool success;
                bool uidplus = false;

                // While this folder still has a pending CreateFolder action, no server copy is
                // attempted. The items go straight to the failure branch with response left null,
                // so no error is reported for them.
                if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0)
                    success = false;
                else
                {
                    try
                    {
                        // The connection is opened on the source folder because UID COPY names
                        // UIDs in the currently selected mailbox.
                        using (ConnectionContext context = source.CreateConnectionContext())
                        {
                            response = context.Connection.RunCommand(new Command("UID COPY",
                                sequences.ImapSequence,
                                new FolderNameParameter(
                                    GetSelectPath(Account, FolderInfo.Folder))));

                            ThrowIfConnectionBroken(response);

                            success = response.Status == "OK";
                            // COPYUID data is trusted only when the server advertises UIDPLUS.
                            // Domino servers are excluded even when they advertise it.
                            uidplus = context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.UidPlus) && context.ServerType != ImapServerType.Domino;
                        }
                    }
                    catch (FolderOpenException)
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    // The COPYUID response code holds the target UIDVALIDITY, the source UID set
                    // and the target UID set. For example, "[COPYUID 38505 304,319:320 3956:3958]
                    // Done" yields the groups 38505, "304,319:320" and "3956:3958".
                    var m = Regex.Match(response.Message, @"\[COPYUID ([0-9]+) ([0-9,:]+) ([0-9,:]+)\].*");

                    if (m.Success && uidplus)
                    {
                        uint uidValidity = uint.Parse(m.Groups[1].Captures[0].Value, CultureInfo.InvariantCulture);

                        lock (FolderInfo.messagesLock)
                        {
                            uint thisUidValidity = FolderInfo.CachedUidValidity;
                            // A UIDVALIDITY lower than the cached value skips remapping entirely.
                            // The code then falls through to the removal below, which drops every
                            // item from the local repository.
                            if (uidValidity >= thisUidValidity)
                            {
                                var sourceSequenceSet = SequenceSet.CreateFromESearch(m.Groups[2].Captures[0].Value);
                                var targetSequenceSet = SequenceSet.CreateFromESearch(m.Groups[3].Captures[0].Value);

                                IEnumerator<uint> sourceEnumerator, targetEnumerator;

                                try
                                {
                                    // If a FormatException is thrown here, both enumerators become
                                    // empty. No item is then remapped, and every item is removed
                                    // at the end.
                                    sourceEnumerator = sourceSequenceSet.GetEnumerator();
                                    targetEnumerator = targetSequenceSet.GetEnumerator();
                                }
                                catch (FormatException)
                                {
                                    sourceEnumerator = new List<uint>().GetEnumerator();
                                    targetEnumerator = new List<uint>().GetEnumerator();
                                }

                                if (uidValidity != thisUidValidity)
                                {
                                    if (Account.LoggingStream != null)
                                    {
                                        Account.LoggingStream.WriteLine("[IMAP] Cache reset, UIDVALIDITY on COPY. Account: {0} Folder: {1} Old value: {2} New value: {3}",
                                            Account.Configuration.AccountName, Folder.Path, thisUidValidity, uidValidity);
                                    }

                                    FolderInfo.CachedUidValidity = thisUidValidity;

                                    // ResetCache runs only when a nonzero UIDVALIDITY was cached;
                                    // a zero value is treated as nothing cached yet.
                                    if (thisUidValidity != 0)
                                        FolderInfo.ResetCache();
                                }

                                postProcessedCopy.Clear();

                                using (sourceEnumerator)
                                using (targetEnumerator)
                                {
                                    // Source and target UIDs are paired by position, and the loop
                                    // stops when either set runs out. For example, 304,319:320
                                    // paired with 3956:3958 maps 304 to 3956, 319 to 3957 and 320
                                    // to 3958.
                                    while (sourceEnumerator.MoveNext() && targetEnumerator.MoveNext())
                                    {
                                        // This is a linear search of the remaining items for each
                                        // UID pair. Removing the matched item from the list being
                                        // enumerated is only valid because the break follows at
                                        // once.
                                        foreach (var item in items)
                                        {
                                            if (Convert.ToUInt32(item.UniqueId) == sourceEnumerator.Current)
                                            {
                                                item.UniqueId = (long)targetEnumerator.Current;
                                                // Item is now in a synchronized state.
                                                item.VersionId = 0;
                                                item.OldFolderId = 0;

                                                lock (FolderInfo.messagesLock)
                                                {
                                                    // An existing UidToOid entry for the target UID is
                                                    // kept and never overwritten.
                                                    if (!FolderInfo.UidToOid.ContainsKey(targetEnumerator.Current))
                                                        FolderInfo.UidToOid[targetEnumerator.Current] = item.Oid;
                                                }

                                                items.Remove(item);
                                                postProcessedCopy.Add(item);

                                                break;
                                            }
                                        }
                                    }
                                }

                                // The modified records are saved together with their uniqueId,
                                // versionId and syncFolder fields. This call also runs when no
                                // item was matched.
                                FolderInfo.ItemRepository.Modify(postProcessedCopy, new[] { "uniqueId", "versionId", "syncFolder" });
                            }

                            // Any item still in the list had no UID pair, or the whole response
                            // was ignored because of its UIDVALIDITY. Such items are dropped from
                            // the local repository.
                            if (items.Count > 0)
                                FolderInfo.ItemRepository.Remove(items);
                        }
                    }
                    else
                    {
                        // When there is no usable COPYUID, a Message-Id search is tried, but only
                        // for exactly one item, with read rights on the folder and a Message-Id
                        // header present. In every other case all the items are removed locally.
                        if (items.Count == 1 && FolderInfo.HasAccessRights('r') && items[0].Structure.Headers.TryGetValue("Message-Id", out var messageId))
                        {
                            var item = items[0];
                            // Backslashes and double quotes are escaped so the value fits in an
                            // IMAP quoted string, and CR and LF are dropped. Backslashes must be
                            // escaped first so the escapes added for quotes are not doubled. For
                            // example, a"b\c becomes a\"b\\c.
                            var escapedMessageId = messageId.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", string.Empty).Replace("\n", string.Empty);

                            var set = FolderInfo.SearchToUidSet(string.Concat("HEADER \"Message-Id\" \"", escapedMessageId, "\""));

                            Sequence temp = null;

                            // Only a result that forms exactly one sequence is accepted. The
                            // foreach simply takes that sole element out of the collection.
                            if (set != null && set.Sequences.Count == 1)
                            {
                                foreach (var s in set.Sequences)
                                    temp = s;

                                lock (FolderInfo.messagesLock)
                                {
                                    // The match is accepted only when the sequence is a single UID
                                    // that no other local item already holds. A result such as
                                    // 3957:3958 is ambiguous, so the item is removed instead.
                                    if (temp.RangeStart == temp.RangeEnd && !FolderInfo.UidToOid.ContainsKey(temp.RangeStart))
                                    {
                                        item.UniqueId = (long)temp.RangeStart;
                                        item.OldFolderId = 0;

                                        FolderInfo.ItemRepository.ModifyItem(item, "uniqueId");
                                        FolderInfo.UidToOid.Add(temp.RangeStart, item.Oid);
                                        FolderInfo.ItemRepository.ModifyItem(item, new[] { "uniqueId", "syncFolder" });
                                    }
                                    else
                                        FolderInfo.ItemRepository.Remove(new[] { item });
                                }

                                return;
                            }
                            else
                            {
                                FolderInfo.ItemRepository.Remove(new[] { item });
                                return;
                            }
                        }
                        else
                        {
                            FolderInfo.ItemRepository.Remove(items);
                            return;
                        }

                    }
                }
                else
                {
                    // The copy failed or was skipped, so the items stay local with no UID in this
                    // folder, but only if their full content can be kept.
                    List<IMailRepositoryItem> itemsToRemove = new List<IMailRepositoryItem>();
                    List<IMailRepositoryItem> itemsToModify = new List<IMailRepositoryItem>();

                    // The response is null when the target folder was still pending creation or
                    // the source folder could not be opened. In those cases nothing is reported;
                    // otherwise one exception is reported per item.
                    if (response != null)
                    {
                        foreach (var item in items)
                        {
                            var folderName = GetDisplayPath(Account, FolderInfo.Folder);
                            var description = string.Format(Resources.Protocols.Imap.Synchronizer.UploadFailed, item.Envelope.Subject, folderName);
                            var exc = new MailExceptions.OperationException(Account, description, response.Message);

                            status.ReportException(exc);
                        }
                    }

                    // Missing parts are fetched from the source while the items still hold their
                    // source UIDs, because the next loop clears those UIDs.
                    PrefetchMessageParts(source, items);

                    foreach (var item in items)
                    {
                        // Items whose body and attachments are fully stored get a null UniqueId
                        // and are kept. Items whose content could not be completed are removed.
                        if (VerifyPrefetch((IStoredMimePart)item.Structure, PrefetchType.BodyAndAttachments))
                        {
                            item.UniqueId = null;
                            item.OldFolderId = 0;
                            itemsToModify.Add(item);
                        }
                        else
                        {
                            itemsToRemove.Add(item);
                        }
                    }

                    if (itemsToModify.Count > 0)
                        FolderInfo.ItemRepository.Modify(itemsToModify, new[] { "uniqueId", "syncFolder" });

                    if (itemsToRemove.Count > 0)
                        FolderInfo.ItemRepository.Remove(itemsToRemove);
                }
            }

            /// <summary>
            /// Starts the walk at the top-level message, which has no section prefix.
            /// </summary>
            private IEnumerable<string> GetFetchParts(IStoredMimePart part)
            {
                return GetFetchParts(part, null);
            }

            /// <summary>
            /// Recursively yields a FETCH item for each part not yet downloaded. The top level uses
            /// HEADER and TEXT, and nested parts use IMAP section numbers such as "2.MIME" and "2".
            /// BODY.PEEK leaves the \Seen flag unchanged on the server.
            /// </summary>
            private IEnumerable<string> GetFetchParts(IStoredMimePart part, string baseName)
            {
                if (!part.IsHeaderDownloaded)
                {
                    yield return baseName == null ? "BODY.PEEK[HEADER]" : "BODY.PEEK[" + baseName + ".MIME]";
                }

                // A multipart part's own body is never fetched, only its leaves. Subparts are
                // numbered from 1, so a second subpart that holds two leaves gives the sections
                // 2.1 and 2.2.
                if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
                {
                    int partNumber = 1;
                    string prefix;

                    foreach (var subpart in part.Subparts)
                    {
                        if (string.IsNullOrEmpty(baseName))
                            prefix = partNumber.ToString("G", CultureInfo.InvariantCulture);
                        else
                            prefix = baseName + '.' + partNumber.ToString(CultureInfo.InvariantCulture);

                        ++partNumber;

                        foreach (var fetchItem in GetFetchParts((IStoredMimePart)subpart, prefix))
                            yield return fetchItem;
                    }
                }
                else if (!part.IsContentDownloaded)
                    yield return baseName == null ? "BODY.PEEK[TEXT]" : "BODY.PEEK[" + baseName + "]";
            }

            /// <summary>
            /// Issues one UID FETCH per item that has a UID and at least one missing part, all on a
            /// single connection to the source folder. A FolderOpenException is swallowed, which
            /// leaves parts missing so the caller's VerifyPrefetch check removes those items.
            /// </summary>
            private void PrefetchMessageParts(FolderInfo sourceFolderInfo, IEnumerable<IMailRepositoryItem> itemsToPrefetch)
            {
                try
                {
                    using (ConnectionContext context = new ConnectionContext(Account, sourceFolderInfo.Folder))
                    {
                        foreach (var item in itemsToPrefetch)
                        {
                            if (item.UniqueId != null)
                            {
                                var fetchItems = new List<string>(GetFetchParts((IStoredMimePart)item.Structure));

                                if (fetchItems.Count > 0)
                                {
                                    try
                                    {
                                        // prefetchItem names the item being fetched only while its
                                        // command runs. The finally block clears it even when the
                                        // fetch throws.
                                        sourceFolderInfo.prefetchItem = item;
                                        // A typical command is UID FETCH 304 (BODY.PEEK[HEADER]
                                        // BODY.PEEK[2]).
                                        var response = context.Connection.RunCommand(new Command("UID FETCH", item.UniqueId, "(" + string.Join(" ", fetchItems.ToArray()) + ")"));

                                        ThrowIfConnectionBroken(response);
                                    }
                                    finally
                                    {
                                        sourceFolderInfo.prefetchItem = null;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (FolderOpenException)
                {
                }
            }
        }

        private class CreateFolderCommand : ImapCommand
        {
            public CreateFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
                : base(synchronizer, folderInfo)
            {
            }

            /// <summary>
            /// Creates the folder on the server. On success it clears the pending CreateFolder
            /// action and the FailedToCreate flag; on failure it sets that flag and reports an
            /// error.
            /// </summary>
            public override void ExecuteInternal(WorkerStatus status)
            {
                BasicResponse response = null;

                using (ConnectionContext context = new ConnectionContext(Account))
                {
                    try
                    {
                        string message;
                        Command command = null;

                        lock (FolderInfo.folderLock)
                        {
                            // The CREATE-SPECIAL-USE attribute is added only for sent, junk,
                            // drafts and trash folders. Every other folder type gets a plain
                            // CREATE.
                            if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CreateSpecialUse))
                            {
                                var specialFolderType = Account.GetSpecialFolderType(Folder);
                                string specialUse = null;

                                switch (specialFolderType)
                                {
                                    case SpecialFolderType.Sent:
                                        specialUse = @"\Sent";
                                        break;
                                    case SpecialFolderType.Spam:
                                        specialUse = @"\Junk";
                                        break;
                                    case SpecialFolderType.Draft:
                                        specialUse = @"\Drafts";
                                        break;
                                    case SpecialFolderType.Trash:
                                        specialUse = @"\Trash";
                                        break;
                                }

                                if (specialUse != null)
                                {
                                    command = new Command("CREATE",
                                        new FolderNameParameter(
                                            GetSelectPath(Account, FolderInfo.Folder)),
                                        "(USE (" + specialUse + "))");
                                    response = context.Connection.RunCommand(command);
                                }
                            }

                            // A plain CREATE is built when no special-use attempt was made or when
                            // the server refused that attempt with NO.
                            if (response == null || response.Status == "NO")
                            {
                                command = new Command("CREATE",
                                    new FolderNameParameter(
                                        GetSelectPath(Account, FolderInfo.Folder)));
                            }
                        }
                        response = context.Connection.RunCommand(command);
                        message = response.Message;

                        // A failed CREATE can mean the folder already exists. STATUS succeeding is
                        // then treated as success, while message keeps the CREATE text for the
                        // error report.
                        if (response.Status != "OK")
                        {
                            response = context.Connection.RunCommand(new Command("STATUS",
                                new FolderNameParameter(GetSelectPath(Account, FolderInfo.Folder)),
                                "(UIDVALIDITY)"));
                        }

                        if (response.Status == "OK")
                        {
                            bool parentIsAccountFolder;

                            lock (FolderInfo.folderLock)
                            {
                                // Clearing CreateFolder lets ProcessCopy send real UID COPY
                                // commands to this folder from now on.
                                FolderInfo.Actions &= ~SynchronizeActions.CreateFolder;
                                parentIsAccountFolder = Folder.ParentFolder.Equals(Account.AccountFolder);
                            }

                            // Refresh special use flags if needed.
                            if (parentIsAccountFolder)
                            {
                                // Sends LIST "" with the folder name, or XLIST when the server
                                // advertises it.
                                context.Connection.RunCommand(new Command(
                                    context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XList) ? "XLIST" : "LIST",
                                    new QuotedParameter(string.Empty),
                                    new FolderNameParameter(GetSelectPath(Account, Folder))));
                            }

                            // The FailedToCreate flag is written to the repository only when it
                            // actually changes, both here and in the failure branch.
                            if ((Folder.dataObject.Flags & FolderFlags.FailedToCreate) != 0)
                            {
                                Folder.dataObject.Flags &= ~FolderFlags.FailedToCreate;
                                RepositoryFactory.FolderRepository.ModifyItem(Folder.dataObject, "flags");
                            }
                        }
                        else
                        {
                            if ((Folder.dataObject.Flags & FolderFlags.FailedToCreate) == 0)
                            {
                                Folder.dataObject.Flags |= FolderFlags.FailedToCreate;
                                RepositoryFactory.FolderRepository.ModifyItem(Folder.dataObject, "flags");
                            }

                            // The error carries the folder's display path and the server's CREATE
                            // message.
                            var exc = new MailExceptions.OperationException(
                                Account, string.Format(Resources.Protocols.Imap.Synchronizer.CreateFolderFailed, Folder.DisplayPath), message);

                            status.ReportException(exc);
                        }
                    }
                    finally
                    {
                        // The slot is cleared only if it still holds this command and no retry is
                        // pending. CompareExchange leaves any newer command in the slot untouched.
                        if (!WillRetry)
                            Interlocked.CompareExchange(ref FolderInfo.createFolderCommand, null, this);
                    }
                }
            }

            public override void AbortExecution(bool inProgress)
            {
                // An abort clears the slot whether or not a retry was planned, but still only if
                // the slot holds this command.
                Interlocked.CompareExchange(ref FolderInfo.createFolderCommand, null, this);
                base.AbortExecution(inProgress);
            }
        }

        private class DeleteFolderCommand : ImapCommand
        {
            public DeleteFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
                : base(synchronizer, folderInfo)
            {
            }

            /// <summary>
            /// Deletes the folder on the server. If the folder is gone afterward, it is removed
            /// locally; otherwise its local record is kept and its ancestors are recreated.
            /// </summary>
            public override void ExecuteInternal(WorkerStatus status)
            {
                BasicResponse response;

                using (ConnectionContext context = new ConnectionContext(Account))
                {
                    try
                    {
                        string folderName = GetSelectPath(Account, Folder);
                        bool removed = false;

                        // Exchange resets the activation flag atomically, so an activated folder's
                        // idle connection is released only once before the DELETE.
                        if (Interlocked.Exchange(ref FolderInfo.isActivated, 0) != 0)
                            Account.ConnectionPool.ReleaseIdleConnection(Folder);

                        response = context.Connection.RunCommand(new DeleteCommand(folderName));

                        // A NO to DELETE followed by a NO to STATUS means the folder no longer
                        // exists, so it counts as removed. Any other status leaves removed false.
                        if (response.Status == "NO")
                        {
                            response = context.Connection.RunCommand(new Command("STATUS",
                                new FolderNameParameter(folderName),
                                "(UIDVALIDITY)"));

                            if (response.Status == "NO")
                                removed = true;
                        }
                        else if (response.Status == "OK")
                        {
                            removed = true;
                        }

                        lock (FolderInfo.folderLock)
                        {
                            if (removed)
                            {
                                // The folder is marked fully synchronized before its record is
                                // removed from the local database.
                                FolderInfo.foldersSynchronized = true;
                                FolderInfo.SynchronizedContent = true;

                                Interlocked.CompareExchange(ref FolderInfo.deleteFolderCommand, null, this);
                                Synchronizer.RemoveFolderFromDb(Folder.dataObject, AccountUtils.RemoveFolderFlags.Default);
                            }
                            else
                            {
                                // Recreate missing ancestors
                                var accountFolder = Account.AccountFolder;

                                // Walks upward from the immediate parent and stops before the
                                // account folder, which is found by reference.
                                for (var parentFolder = Folder.ParentFolder; !ReferenceEquals(parentFolder, accountFolder); parentFolder = parentFolder.ParentFolder)
                                {
                                    Synchronizer.Create(parentFolder);
                                }

                                // The server still has the folder, so the local record stays. Its
                                // Inferiors flag and VersionId are reset and saved together.
                                Folder.dataObject.Flags &= ~FolderFlags.Inferiors;
                                Folder.dataObject.VersionId = null;

                                RepositoryFactory.FolderRepository.ModifyItem(Folder.dataObject, new[] { "flags", "versionId" });
                            }
                        }
                    }
                    finally
                    {
                        // This follows the same slot-clearing rule as CreateFolderCommand. On the
                        // removed path the slot was already cleared inside the lock, so this
                        // second CompareExchange then has no effect.
                        if (!WillRetry)
                            Interlocked.CompareExchange(ref FolderInfo.deleteFolderCommand, null, this);
                    }
                }
            }

            public override void AbortExecution(bool inProgress)
            {
                Interlocked.CompareExchange(ref FolderInfo.deleteFolderCommand, null, this);
                base.AbortExecution(inProgress);
            }
        }

        private partial class RenameFolderCommand : ImapCommand
        {
            /// <summary>
            /// Only passes the synchronizer and folder info through to the base command.
            /// </summary>
            public RenameFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
                : base(synchronizer, folderInfo)
            {
            }
        }
    }
}
