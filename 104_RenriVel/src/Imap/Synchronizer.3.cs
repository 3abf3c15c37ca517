/*
 * Runs IMAP commands for one account with a single retry after a server BYE, turns untagged FETCH,
 * SEARCH and select-time data into per-folder state and repository updates, and serves on-demand
 * downloads of message headers and parts. Fetch resolves each response's sequence number to a UID
 * through FolderInfo.idToUid under messagesLock. It then does one of three things: queues flag
 * changes for a flag resynchronization, updates stored items, or hands BODY/BINARY data to a
 * DownloadCommand registered under a "uid:part" key. GetItemStream creates and queues those
 * DownloadCommands on queueFastDownload, and Fetch later feeds them. BeforeSelect must precede
 * AfterSelect, because AfterSelect relies on the cleared UIDVALIDITY to decide whether the folder
 * cache has to be reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.MimeUtils;
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Database;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Tasks;

namespace RenriVel.Imap
{
    internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IQuotaSynchronizer, IAccessControlSynchronizer
    {
        /// <summary>
        /// Base for commands bound to one folder. Execute runs ExecuteInternal, and if a
        /// ConnectionException escapes after ThrowIfConnectionBroken saw a BYE, runs it exactly
        /// once more. A failure during that second run propagates to the caller.
        /// </summary>
        private abstract class ImapCommand : RenriVel.Commands.Command
        {
            private readonly Synchronizer synchronizer;
            private readonly FolderInfo folderInfo;
            /// <summary>
            /// Set only by ThrowIfConnectionBroken when a BYE arrives while not going offline. It
            /// is never cleared, so a command instance retries at most once.
            /// </summary>
            private bool shouldRetry;
            /// <summary>
            /// Set as soon as Execute catches the first ConnectionException, whether or not a retry
            /// follows, so WillRetry reads false for the rest of the run.
            /// </summary>
            private bool inRetry;

            protected ImapCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="status">An object to report the execution as. May be <code>null</code>.</param>
            public virtual void ExecuteInternal(WorkerStatus status)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="status">An object to report the execution as. May be <code>null</code>.</param>
            public override void Execute(WorkerStatus status)
            {
                try
                {
                    ExecuteInternal(status);
                }
                catch (MailExceptions.ConnectionException)
                {
                    // Set before the retry decision so that code inside the second ExecuteInternal
                    // call sees WillRetry as false.
                    inRetry = true;
                    if (shouldRetry)
                    {
                        // This call is not wrapped in a try, so a second connection failure leaves
                        // Execute unchanged.
                        ExecuteInternal(status);
                    }
                    else
                    {
                        // A ConnectionException that did not come from a BYE seen here is rethrown
                        // with its original stack.
                        throw;
                    }
                }
            }

            /// <summary>
            /// Called on command responses. A BYE status (the server closing the connection)
            /// becomes an AbortedException when the account is going offline, so nothing is
            /// retried. Otherwise it arms the single retry and raises a ConnectionException
            /// carrying the server message.
            /// </summary>
            protected void ThrowIfConnectionBroken(BasicResponse response)
            {
                if (response.Status == "BYE")
                {
                    if (Account.GoingOffline)
                    {
                        throw new MailExceptions.AbortedException("Going offline");
                    }

                    // Must be set before the throw, because Execute reads it in its catch block.
                    shouldRetry = true;
                    throw new MailExceptions.ConnectionException(Account, "", response.Message);
                }
            }

            /// <summary>
            /// Gets a value indicating the synchronizer of the command.
            /// </summary>
            protected Synchronizer Synchronizer
            {
                get
                {
                    return synchronizer;
                }
            }

            /// <summary>
            /// Gets a value indicating the account of the command.
            /// </summary>
            protected ImapAccount Account
            {
                get
                {
                    return synchronizer.account;
                }
            }

            /// <summary>
            /// Gets a value indicating the folder info of the command.
            /// </summary>
            protected FolderInfo FolderInfo
            {
                get
                {
                    return folderInfo;
                }
            }

            /// <summary>
            /// Gets a value indicating the folder of the command.
            /// </summary>
            protected Folder Folder
            {
                get
                {
                    return folderInfo.Folder;
                }
            }

            /// <summary>
            /// Gets a value indicating if the command will retry in case of a connection error.
            /// </summary>
            protected bool WillRetry
            {
                get
                {
                    // True only while the BYE-triggered exception unwinds out of the first run,
                    // for example in finally blocks. Once Execute catches it and sets inRetry,
                    // this turns false.
                    return shouldRetry && !inRetry;
                }
            }
        }

        /// <summary>
        /// Asks the server via GENURLAUTH to authorize a message URL. The answer arrives as a
        /// notification routed through Synchronizer.authorizeUrlCommand, so the command registers
        /// itself there while it runs. AuthorizedUri stays null if the server lacks URLAUTH or
        /// sends nothing.
        /// </summary>
        private class AuthorizeUrlCommand : ImapCommand
        {
            /// <summary>
            /// True from just before GENURLAUTH is sent until its completion callback runs.
            /// Notifications arriving outside this window are ignored.
            /// </summary>
            private bool commandInProgress;
            private Uri uri;
            private Uri authorizedUri;

            public AuthorizeUrlCommand(Synchronizer synchronizer, FolderInfo folderInfo, Uri uri)
                : base(synchronizer, folderInfo)
            {
                this.uri = uri;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="status">An object to report the execution as. May be <code>null</code>.</param>
            public override void ExecuteInternal(WorkerStatus status)
            {
                using (ConnectionContext context = new ConnectionContext(Account))
                {
                    // Without the UrlAuth capability nothing is sent, and the caller receives a
                    // null AuthorizedUri.
                    if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.UrlAuth))
                    {
                        try
                        {
                            // Publishes this command as the notification target, replacing
                            // whatever command held the slot before.
                            Interlocked.Exchange(ref Synchronizer.authorizeUrlCommand, this);
                            commandInProgress = true;
                            // The quoted argument is the URL followed by ";urlauth=submit+" and
                            // the configured user name, e.g. ".../;uid=42;urlauth=submit+user",
                            // with "INTERNAL" as the mechanism.
                            context.Connection.RunCommand(new RenriVel.Imap.Base.Command(
                                "GENURLAUTH",
                                delegate(RenriVel.Imap.Base.Command completedCommand)
                                {
                                    commandInProgress = false;
                                },
                                new QuotedParameter(uri.ToString() + ";urlauth=submit+" + Account.Configuration.Username),
                                "INTERNAL"));
                        }
                        finally
                        {
                            // Clears the slot only if it still holds this command, so a newer
                            // command that has taken the slot keeps receiving notifications.
                            Interlocked.CompareExchange(ref Synchronizer.authorizeUrlCommand, null, this);
                        }
                    }
                }
            }

            /// <summary>
            /// Aborting releases the notification slot the same way ExecuteInternal's finally block
            /// does, again only if this command still owns it.
            /// </summary>
            public override void AbortExecution(bool inProgress)
            {
                Interlocked.CompareExchange(ref Synchronizer.authorizeUrlCommand, null, this);
                base.AbortExecution(inProgress);
            }

            /// <summary>
            /// Stores the authorized URL from a URLAUTH notification. Anything received while
            /// GENURLAUTH is not pending is discarded.
            /// </summary>
            public void UrlAuthNotification(UrlAuthNotification notification)
            {
                if (!commandInProgress)
                {
                    return;
                }

                authorizedUri = new ImapUrl(notification.AuthorizedUrl);
            }

            /// <summary>
            /// Gets a value indicating the authorized URI of the command.
            /// </summary>
            public Uri AuthorizedUri
            {
                get
                {
                    return authorizedUri;
                }
            }
        }

        /// <summary>
        /// Compiled out of non-DEBUG builds. In debug builds it asserts that the caller is not
        /// running on a SynchronizationQueue thread.
        /// </summary>
        [Conditional("DEBUG")]
        private void AssertNotCalledFromQueue()
        {
            SynchronizationQueue current = SynchronizationQueue.Current;
            Debug.Assert(current == null, "Expected to be called from other threads.");
        }

        /// <summary>
        /// The field is swapped to null atomically, so when several callers race only one gets the
        /// command and aborts it, and a null field is a no-op. With wait set, the caller blocks
        /// until the aborted command finishes.
        /// </summary>
        private void AbortCommand<T>(ref T command, bool wait) where T : RenriVel.Commands.Command
        {
            RenriVel.Commands.Command c = Interlocked.Exchange(ref command, null);
            if (c != null)
            {
                c.Abort();
                if (wait)
                {
                    c.Wait();
                }
            }
        }

        /// <summary>
        /// Applies one untagged FETCH response for a folder. The sequence number is resolved to a
        /// UID first; responses whose UID cannot be resolved are dropped. Flag-only responses
        /// received while oldFlags is set are diverted into the flag resynchronization lists.
        /// Remaining parts update MODSEQ, flags and categories of stored items, or deliver body
        /// data to a pending download or to the prefetch item.
        /// </summary>
        private void Fetch(Folder folder, FetchNotification response)
        {
            FolderInfo fi = GetFolderInfo(folder);

            uint uid;
            // messagesLock guards idToUid, which AfterClose clears and Exists extends.
            lock (fi.messagesLock)
            {
                if (response.Parts.ContainsKey("UID"))
                {
                    uid = Convert.ToUInt32(response.Parts["UID"], CultureInfo.InvariantCulture);
                    // Sequence numbers are 1-based, so message 3 maps to idToUid[2]. A slot is
                    // filled only while it still holds 0, meaning unknown, so an existing UID is
                    // never overwritten.
                    if (response.MessageNumber <= fi.idToUid.Count && fi.idToUid[(int)response.MessageNumber - 1] == 0)
                    {
                        fi.idToUid[(int)response.MessageNumber - 1] = uid;
                    }
                    else if (response.MessageNumber > fi.idToUid.Count)
                    {
                        // A number beyond the known count is handed to Exists with that number.
                        // The UID parsed above is still used below.
                        Exists(folder, response.MessageNumber);
                    }
                }
                else
                {
                    // Without a UID part the UID must come from the mapping. An out-of-range
                    // number goes to Exists and the response is dropped; a slot still at 0 also
                    // drops it.
                    if (response.MessageNumber > fi.idToUid.Count)
                    {
                        Exists(folder, response.MessageNumber);
                        return;
                    }
                    else
                    {
                        uid = fi.idToUid[(int)response.MessageNumber - 1];
                        if (uid == 0)
                        {
                            return;
                        }
                    }
                }
            }

            // Flag resynchronization: while oldFlags is set, a response with exactly two parts,
            // one of them FLAGS, is compared against the recorded flags rather than applied to the
            // stored item.
            if (fi.oldFlags != null && response.Parts.Count == 2 && response.Parts.ContainsKey("FLAGS"))
            {
                var flagsData = (ListParameter)response.Parts["FLAGS"];
                ulong oid;
                MailFlags oldFlags;
                // Applies only when the UID maps to an object id that has recorded flags;
                // otherwise the response falls through to normal handling.
                if (fi.UidToOid.TryGetValue(uid, out oid) && fi.oldFlags.TryGetValue(oid, out oldFlags))
                {
                    var originalFlags = oldFlags;
                    List<string> added;
                    oldFlags = ParseFlags(flagsData, oldFlags, out added);
                    // Server keywords become categories only if the server can store SyncHack
                    // permanently and the recorded flags lack SyncHack. A null added list queues
                    // the object id in clearCategories instead.
                    if ((originalFlags & MailFlags.SyncHack) == 0 && (fi.PermanentFlags & MailFlags.SyncHack) != 0)
                    {
                        if (added != null)
                        {
                            IMailRepositoryItem item = fi.FindItemByUid(uid);
                            if (item != null)
                            {
                                RepositoryFactory.MailRepository.SetItemsCategories(
                                    new[] { item }, CategoriesManager.Instance.CreateCategoryList(added, CategoryParentTypes.Email).Select(c => CategoriesManager.Instance.GetCategoryItem(c).DataObject)
                                );
                            }
                        }
                        else
                        {
                            fi.clearCategories.Add(oid);
                        }
                    }

                    // Only a real change is queued, as an (object id, new flags) pair in newFlags.
                    if (oldFlags != originalFlags)
                    {
                        fi.newFlags.Add(new KeyValuePair<ulong, MailFlags>(oid, oldFlags));
                    }

                    // Resynchronization responses stop here and never reach the per-part handling
                    // below.
                    return;
                }
            }

            var item2 = fi.FindItemByUid(uid);
            if (item2 == null)
            {
                // An unknown UID is first offered to the active synchronize command. Processing
                // continues only when the UID matches the item being prefetched.
                if (fi.activeSynchronizeCommand != null)
                {
                    fi.activeSynchronizeCommand.Fetch(response);
                }

                // UniqueId is converted to uint so that Equals compares two boxed uint values.
                if (fi.prefetchItem != null && Equals(Convert.ToUInt32(fi.prefetchItem.UniqueId), uid))
                {
                    item2 = fi.prefetchItem;
                }
                else
                {
                    return;
                }
            }
            else if (fi.activeSynchronizeCommand != null)
            {
                // A known item is still reported to the active synchronize command through
                // FetchDummy.
                fi.activeSynchronizeCommand.FetchDummy(response, item2);
            }

            foreach (KeyValuePair<string, object> pair in response.Parts)
            {
                if (pair.Key.Equals("MODSEQ"))
                {
                    // MODSEQ is stored only for stored items in a folder whose content is
                    // synchronized. A value like "(12345)" is trimmed of parentheses and saved as
                    // VersionId 12345.
                    if (item2 != fi.prefetchItem && fi.SynchronizedContent)
                    {
                        // Parsed with the invariant culture; a non-numeric value throws out of
                        // Fetch.
                        var modSeq = ulong.Parse(pair.Value.ToString().Trim(new[] { '(', ')' }), CultureInfo.InvariantCulture);
                        item2.VersionId = modSeq;
                        fi.ItemRepository.ModifyItem(item2, "versionId");
                    }
                }
                else if (pair.Key.Equals("FLAGS"))
                {
                    if (item2 != fi.prefetchItem)
                    {
                        var flagsData = (ListParameter)pair.Value;
                        List<string> added;
                        MailFlags oldClientFlags = item2.Flags;
                        MailFlags clientFlags = ParseFlags(flagsData, oldClientFlags, out added);

                        // UpdateItemFlags reports whether anything changed, so unchanged flags
                        // cause no repository write.
                        if (UpdateItemFlags(item2, clientFlags, fi.PermanentFlags))
                        {
                            fi.ItemRepository.ModifyItem(item2, new[] { "flags", "syncFlags" });
                        }

                        // Server keywords overwrite local categories only when no local category
                        // change is queued for upload and the server supports SyncHack. A null
                        // added list clears the item's categories.
                        if ((item2.SynchronizationFlags & (ulong)ImapSynchronizationFlags.EnqueuedCategoriesSynchronization) == 0 && (fi.PermanentFlags & MailFlags.SyncHack) != 0)
                        {
                            if (added != null)
                            {
                                RepositoryFactory.MailRepository.SetItemsCategories(
                                    new[] { item2 }, CategoriesManager.Instance.CreateCategoryList(added, CategoryParentTypes.Email).Select(c => CategoriesManager.Instance.GetCategoryItem(c).DataObject)
                                );
                            }
                            else
                            {
                                RepositoryFactory.MailRepository.ClearItemsCategories(new[] { item2 });
                            }
                        }

                        // Any FLAGS update for a stored item clears the folder's HasUnseen flag
                        // and persists it, if the flag was set.
                        if ((fi.Folder.dataObject.Flags & FolderFlags.HasUnseen) != 0)
                        {
                            fi.Folder.dataObject.Flags &= ~FolderFlags.HasUnseen;
                            RepositoryFactory.FolderRepository.ModifyItem(fi.Folder.dataObject, "flags");
                        }
                    }
                }
                else if (pair.Key.StartsWith("BINARY[", StringComparison.OrdinalIgnoreCase) || pair.Key.StartsWith("BODY[", StringComparison.OrdinalIgnoreCase))
                {
                    DownloadCommand downloadCommand = null;
                    int left = pair.Key.IndexOf('[');
                    int close = pair.Key.IndexOf(']');

                    // The text between the brackets is the part name: "BODY[1.2]<0>" gives "1.2",
                    // and "BODY[]" gives "".
                    string partName = pair.Key.Substring(left + 1, close - left - 1);
                    // Literal data arrives as bytes; any other value is converted through its
                    // string form as ASCII.
                    var stringData = pair.Value as byte[];
                    if (stringData == null)
                    {
                        stringData = Encoding.ASCII.GetBytes(pair.Value.ToString());
                    }

                    lock (fi.downloadCommandsLock)
                    {
                        WeakReference downloadCommandReference;
                        // Uses the same "uid:part" key that GetItemStream registers, e.g.
                        // "42:1.2". A collected weak reference yields null here.
                        if (fi.downloadCommands.TryGetValue(String.Format("{0}:{1}", uid, partName), out downloadCommandReference))
                        {
                            downloadCommand = downloadCommandReference.Target as DownloadCommand;
                        }
                    }

                    // A key ending in ">" carries an origin, e.g. "BODY[1]<8192>" passes offset
                    // 8192. Searching for '>' or '.' also accepts the "<8192.4096>" form.
                    if (pair.Key.EndsWith(">"))
                    {
                        int start = pair.Key.IndexOf('<');
                        // Partial data with no live download command is dropped.
                        if (downloadCommand != null && start >= 0)
                        {
                            int close2 = pair.Key.IndexOfAny(new[] { '>', '.' }, start);
                            string startStr = pair.Key.Substring(start + 1, close2 - start - 1);

                            downloadCommand.ReceivedBodyChunk(stringData, Convert.ToInt32(startStr));
                        }
                    }
                    else if (downloadCommand != null && !downloadCommand.useChunkedDownload)
                    {
                        // A non-chunked download receives the whole data at offset 0.
                        downloadCommand.ReceivedBodyChunk(stringData, 0);
                    }
                    else if (!partName.StartsWith("HEADER.FIELDS", StringComparison.OrdinalIgnoreCase))
                    {
                        if (fi.prefetchItem != null && Equals(Convert.ToUInt32(fi.prefetchItem.UniqueId), uid))
                        {
                            item2 = fi.prefetchItem;
                        }

                        try
                        {
                            // "" is the whole message, parsed and stored recursively as TEXT.
                            // "HEADER" is the top-level header. "x.MIME" is the header of part x,
                            // e.g. "1.2.MIME" becomes the header of "1.2". Anything else is part
                            // content, with "0" stored as TEXT.
                            if (partName == "")
                            {
                                StoreMimePart(fi.ItemRepository, item2, new MimePart(stringData), "TEXT");
                            }
                            else if (partName == "HEADER")
                            {
                                fi.ItemRepository.SetPartHeader(item2, "TEXT", ScatteredMemoryStreamFromHeader(stringData));
                            }
                            else if (partName.EndsWith(".MIME"))
                            {
                                fi.ItemRepository.SetPartHeader(item2, partName.Substring(0, partName.Length - 5), ScatteredMemoryStreamFromHeader(stringData));
                            }
                            else
                            {
                                // The final argument is true for BODY data, which is still
                                // transfer-encoded, and false for BINARY data, which the server
                                // already decoded.
                                fi.ItemRepository.SetPartContent(item2, (partName == "0" ? "TEXT" : partName), new ScatteredMemoryStream(stringData), !pair.Key.StartsWith("BINARY[", StringComparison.InvariantCultureIgnoreCase));
                            }
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // The message has changed on the server. It will be synchronized at a later time.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a parsed MIME part and, for multiparts, recurses into its children. Children of
        /// TEXT are named "1", "2", and so on; children of "2" are "2.1", "2.2", and so on. An
        /// ArgumentException stops storing the rest of this part's subtree.
        /// </summary>
        private static void StoreMimePart(IMailRepository repository, IMailRepositoryItem item, IMimePart mimePart, string partName)
        {
            try
            {
                repository.SetPartHeader(item, partName, mimePart.HeaderStream);
                if (mimePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
                {
                    repository.SetPartContent(item, partName, mimePart.ContentStream, true);
                    
                    string prefix = partName.Equals("TEXT") ? "" : partName + ".";
                    int index = 0;
                    foreach (var subPart in mimePart.Subparts)
                    {
                        StoreMimePart(repository, item, subPart, prefix + (++index));
                    }

                    // An empty multipart gets an empty first child, e.g. "1" under TEXT, so that
                    // its content counts as present.
                    if (mimePart.Subparts.Count == 0)
                    {
                        // Nothing to prefetch.
                        repository.SetPartContent(item, prefix + "1", new ScatteredMemoryStream(), true);
                    }
                }
                else
                {
                    repository.SetPartContent(item, partName, mimePart.EncodedStream, true);
                }
            }
            catch (ArgumentException)
            {
                // The message has changed on the server. It will be synchronized at a later time.
            }
        }

        /// <summary>
        /// Several SEARCH responses can arrive for one command, so each set is merged into
        /// searchResult. A null searchResult means no result has arrived yet.
        /// </summary>
        private void Search(Folder folder, SequenceSet sequenceSet)
        {
            var fi = GetFolderInfo(folder);

            // Merge and store the search result
            if (fi.searchResult != null)
            {
                fi.searchResult = new SequenceSet(fi.searchResult, sequenceSet);
            }
            else
            {
                fi.searchResult = sequenceSet;
            }
        }

        /// <summary>
        /// Occurs before the folder is selected.
        /// </summary>
        /// <param name="folder"></param>
        public void BeforeSelect(Folder folder)
        {
            FolderInfo folderInfo = GetFolderInfo(folder);

            // Clearing UIDVALIDITY lets AfterSelect tell whether the server reported one during
            // this select. inSelect marks the select as in progress.
            lock (folderInfo.messagesLock)
            {
                // Reset the UIDVALIDITY.
                folderInfo.UidValidity = null;
                folderInfo.UidNext = 0;
                folderInfo.inSelect = true;
            }
        }

        /// <summary>
        /// Occurs after the folder has been selected.
        /// </summary>
        /// <param name="folder"></param>
        public void AfterSelect(Folder folder)
        {
            FolderInfo folderInfo = GetFolderInfo(folder);

            lock (folderInfo.messagesLock)
            {
                bool resetCache = false;
                // A select that reported no UIDVALIDITY forces a cache reset.
                if (folderInfo.UidValidity == null)
                {
                    resetCache = true;
                }
                else if (folderInfo.UidValidity != folderInfo.CachedUidValidity)
                {
                    if (account.LoggingStream != null)
                    {
                        account.LoggingStream.WriteLine(String.Format("[IMAP] Cache reset, UIDVALIDITY. Account: {0} Folder: {1} Old value: {2} New value: {3}", account.Configuration.AccountName, folderInfo.Folder.Path, folderInfo.CachedUidValidity, folderInfo.UidValidity.Value));
                    }
                    resetCache = true;
                    folderInfo.CachedUidValidity = folderInfo.UidValidity.Value;
                }

                // An empty folder always resets the cache and is marked content-synchronized, so
                // no content fetch is attempted.
                if (folderInfo.messageCount == 0)
                {
                    if (account.LoggingStream != null)
                    {
                        account.LoggingStream.WriteLine(String.Format("[IMAP] Cache reset, zero messages. Account: {0} Folder: {1}", account.Configuration.AccountName, folderInfo.Folder.Path));
                    }
                    resetCache = true;
                    // No use in trying to fetch content when the folder is empty.
                    folderInfo.SynchronizedContent = true;
                }

                // A MODSEQ below the cached highest one forces a reset, e.g. cached 500 and
                // received 480. A zero receivedModSeq counts as not reported and skips this check.
                if (!resetCache && folderInfo.receivedModSeq != 0 && folderInfo.receivedModSeq < folderInfo.CachedHighestModSeq)
                {
                    resetCache = true;
                }

                if (resetCache)
                {
                    // The message set has changed since last session.
                    folderInfo.ResetCache();
                }

                // Cleared under the same lock as the cache decision, so other readers of inSelect
                // see both change together.
                folderInfo.inSelect = false;
            }
        }

        /// <summary>
        /// Occurs after the folder has been closed.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="expunged"></param>
        public void AfterClose(Folder folder, bool expunged)
        {
            // Sequence numbers and counts are per session, so closing discards the mapping and
            // marks content as no longer synchronized.
            var fi = GetFolderInfo(folder);
            lock (fi.messagesLock)
            {
                fi.SynchronizedContent = false;
                fi.hasNewMessages = false;
                fi.idToUid.Clear();
                fi.messageCount = 0;
            }
        }

        internal void RemoveFolderFromDb(IFolder folder, AccountUtils.RemoveFolderFlags flags)
        {
            // Three callbacks go to AccountUtils.RemoveFolderFromDb. The first converts pending
            // upload or copy actions on a subfolder into CreateFolder and reports whether
            // CreateFolder is pending. The second marks a folder with DeleteFolder. The third
            // detaches a removed folder from the synchronizer.
            AccountUtils.RemoveFolderFromDb(folder,
                (IFolder subfolder) =>
                {
                    SynchronizeActions folderActions = (SynchronizeActions)subfolder.SynchronizationFlags;

                    if ((folderActions & (SynchronizeActions.UploadItems | SynchronizeActions.CopyItems)) != 0)
                    {
                        folderActions |= SynchronizeActions.CreateFolder;
                        subfolder.SynchronizationFlags = (ulong)folderActions;
                        RepositoryFactory.FolderRepository.ModifyItem(subfolder, "syncFlags");
                    }

                    return (folderActions & SynchronizeActions.CreateFolder) != 0;
                },

                (f) =>
                {
                    f.SynchronizationFlags |= (ulong)SynchronizeActions.DeleteFolder;
                    RepositoryFactory.FolderRepository.ModifyItem(f, "syncFlags");
                },

                (folderId) =>
                {
                    var subfolder = Folder.GetFolderObjectByOid(folderId);
                    if (subfolder != null)
                    {
                        FolderInfo fi = GetFolderInfo(subfolder);
                        // Removes the folder from the resynchronization and watch sets, each under
                        // its own lock.
                        lock (foldersToResynchronize)
                        {
                            foldersToResynchronize.Remove(subfolder);
                        }

                        lock (watchedFolders)
                        {
                            watchedFolders.Remove(subfolder);
                        }

                        // Each abort waits for its command to finish, so this callback blocks
                        // until all four folder commands have stopped.
                        AbortCommand(ref fi.synchronizeFoldersCommand, true);
                        AbortCommand(ref fi.activateFolderCommand, true);
                        AbortCommand(ref fi.deleteFolderCommand, true);
                        AbortCommand(ref fi.synchronizeCommand, true);
                    }
                }, flags);
        }

        /// <summary>
        /// Checks recursively whether a stored part satisfies a prefetch level. BodyAndAttachments
        /// needs every header and every leaf's content. Other levels need only the content of text
        /// leaves with no disposition or an inline one. Multiparts pass when all their children
        /// pass.
        /// </summary>
        private static bool VerifyPrefetch(IStoredMimePart part, PrefetchType prefetchType)
        {
            // If the header has not been downloaded the MIME structure of the message can not be verified.
            if (prefetchType == PrefetchType.BodyAndAttachments && !part.IsHeaderDownloaded)
            {
                return false;
            }

            if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var subPart in part.Subparts)
                {
                    if (!VerifyPrefetch((IStoredMimePart)subPart, prefetchType))
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (prefetchType == PrefetchType.BodyAndAttachments)
                {
                    if (!part.IsContentDownloaded)
                    {
                        return false;
                    }
                }
                else if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                {
                    if (part.ContentDisposition == null || part.ContentDisposition.Inline)
                    {
                        if (!part.IsContentDownloaded)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private Stream GetItemStream(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool header)
        {
            FolderInfo folderInfo = GetFolderInfo(folder);

            string itemName;
            IMimePart structurePart;
            bool wantDecoded;
            // For multipart/signed messages, everything except the top-level header is served from
            // the whole message "", wrapped in a decoding ImapWaitStream.
            if (item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase) &&
                (partName != "TEXT" || !header))
            {
                itemName = "";
                structurePart = item.Structure;
                wantDecoded = true;
            }
            else
            {
                // Maps the requested piece to a FETCH section: the TEXT header becomes "HEADER",
                // the header of "1.2" becomes "1.2.MIME", and content keeps the part name.
                itemName = partName;
                if (header)
                {
                    if (itemName == "TEXT")
                    {
                        itemName = "HEADER";
                    }
                    else
                    {
                        itemName += ".MIME";
                    }
                }
                structurePart = basePart;
                wantDecoded = false;
            }

            DownloadCommand command;
            // Offline accounts and items flagged Deleted get a NotDownloadedException and are
            // never queued.
            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    throw new MailExceptions.NotDownloadedException();
                }

                if ((item.Flags & MailFlags.Deleted) != 0)
                {
                    throw new MailExceptions.NotDownloadedException();
                }

                // The downloaded check and the lookup or creation of the command both happen under
                // downloadCommandsLock, so concurrent requests for one key share a single command.
                lock (folderInfo.downloadCommandsLock)
                {
                    if (header)
                    {
                        if (basePart.IsHeaderDownloaded)
                        {
                            return basePart.HeaderStream;
                        }
                    }
                    else if (basePart.IsContentDownloaded)
                    {
                        return basePart.EncodedStream;
                    }

                    string key1 = item.UniqueId + ":" + itemName;
                    WeakReference reference;
                    // A live command is reused; a missing or collected one is replaced by a new
                    // command registered under the same key.
                    if (!folderInfo.downloadCommands.TryGetValue(key1, out reference) || (command = reference.Target as DownloadCommand) == null)
                    {
                        command = new DownloadCommand(this, folderInfo, item, (IStoredMimePart) structurePart, itemName);
                        folderInfo.downloadCommands[key1] = new WeakReference(command);
                        try
                        {
                            // A disposed queue surfaces as NotDownloadedException; the new command
                            // stays in downloadCommands only through its weak reference.
                            queueFastDownload.AddCommand(command);
                        }
                        catch (ObjectDisposedException)
                        {
                            throw new MailExceptions.NotDownloadedException();
                        }
                    }
                }
            }

            // Plain requests stream straight from the command. Signed messages get a wait stream
            // that derives this part from the whole-message download.
            if (!wantDecoded)
                return command.CreateStream();
            else
                return new DownloadCommand.ImapWaitStream(
                    command, item, basePart, header, folderInfo, true);
        }

        /// <summary>
        /// Returns the stored header if present, otherwise a stream backed by a queued download.
        /// </summary>
        public Stream GetItemHeader(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName)
        {
            if (basePart.IsHeaderDownloaded)
                return basePart.HeaderStream;
            else
                return GetItemStream(folder, item, basePart, partName, true);
        }

        public Stream GetItemContent(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded)
        {
            // Multipart content is only its children, so an empty stream is returned, except
            // inside multipart/signed messages.
            if (basePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase) &&
                    !item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
            {
                return new ScatteredMemoryStream();
            }

            if (!basePart.IsContentDownloaded)
            {
                Stream tmp = GetItemStream(folder, item, basePart, partName, false);
                // Downloads come back transfer-encoded, so callers asking for decoded content get
                // Base64 or quoted-printable decoding wrapped around the stream.
                if (!encoded)
                {
                    // Do decode ourselves here:
                    if (basePart.ContentTransferEncoding == ContentTransferEncoding.Base64)
                    {
                        tmp = new Base64DecodeStream(tmp);
                    }
                    if (basePart.ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
                    {
                        tmp = new QuotedPrintableStream(tmp);
                    }
                }
                return tmp;
            }

            if (encoded)
            {
                return basePart.EncodedStream;
            }
            else
            {
                return basePart.ContentStream;
            }
        }

        public Uri GetItemUri(Folder folder, IMailRepositoryItem item)
        {
            if (item.UniqueId == null || item.OldFolderId != 0 || account.personalNamespace == null)
            {
                return null;
            }

            UriBuilder uriBuilder = new UriBuilder("imap", account.IMAPConfiguration.Host, account.IMAPConfiguration.Port,
                                                   GetSelectPath(account, folder));
            uriBuilder.Path += String.Format("/;uid={0}", item.UniqueId);
            uriBuilder.UserName = Uri.EscapeDataString(account.IMAPConfiguration.Username);

            AuthorizeUrlCommand command;

            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    return null;
                }

                // The slot is set here before queueing, so notifications find the command even
                // before ExecuteInternal registers it again.
                authorizeUrlCommand = command = new AuthorizeUrlCommand(this, GetFolderInfo(folder), uriBuilder.Uri);
                queueFastDownload.AddCommand(command);
            }

            // Blocks the caller until the queued command completes. AuthorizedUri is null if the
            // server lacked URLAUTH or sent no notification.
            command.Wait();

            return command.AuthorizedUri;
        }

        /// <summary>
        /// Builds an unauthorized part URL such as ".../;uid=42/;section=1.2". It returns null only
        /// when the item has no UID, and it uses no connection.
        /// </summary>
        public Uri GetItemUri(Folder folder, IMailRepositoryItem item, IMimePart basePart, string partName)
        {
            if (item.UniqueId == null)
            {
                return null;
            }

            UriBuilder uriBuilder = new UriBuilder("imap", account.IMAPConfiguration.Host, account.IMAPConfiguration.Port,
                                                   GetSelectPath(account, folder));
            uriBuilder.Path += String.Format("/;uid={0}/;section={1}", item.UniqueId, partName);
            uriBuilder.UserName = Uri.EscapeDataString(account.IMAPConfiguration.Username);

            return uriBuilder.Uri;
        }

        /// <summary>
        /// Copies an item for storage. Each category relation is copied through CategoryRelation(0,
        /// …), a structure that is not yet stored is wrapped in ImapStoredMimePart, and the
        /// download state is reset to Unspecified.
        /// </summary>
        public IMailRepositoryItem CreateStorageObjectHook(Folder folder, IMailRepositoryItem item)
        {
            CategoryRelationList categoryRelations = new CategoryRelationList(item.CategoryRelations.Count);
            foreach (var categoryRelation in item.CategoryRelations)
            {
                categoryRelations.Add(new CategoryRelation(0, categoryRelation));
            }
            
            return new MailRepositoryItem(
                item.Envelope,
                item.Structure is IStoredMimePart ? item.Structure : new ImapStoredMimePart(item.Structure),
                item.Flags,
                item.Type,
                item.Size,
                item.OperationsPerformed,
                item.EditTime,
                item.AccountId,
                item.FolderId,
                item.UniqueId,
                item.VersionId,
                item.SynchronizationFlags,
                item.OldFolderId,
                item.ReceivedDate,
                item.ReplyDate,
                item.ForwardDate,
                MailDownloadState.Unspecified,
                categoryRelations
            );
        }

        /// <summary>
        /// Attempts to download the requested part with a fast priority (when opening a message).
        /// </summary>
        private sealed partial class DownloadCommand : ImapCommand
        {
            private readonly IMailRepositoryItem mailItem;
            private readonly IStoredMimePart basePart;
            private readonly string partName;
            /// <summary>
            /// Read by Fetch: when false, body data without an origin is delivered whole at offset
            /// 0 instead of being stored as prefetched content.
            /// </summary>
            internal bool useChunkedDownload;
            private int references;
            private readonly object contentLock;
            private readonly ManualResetEvent newChunkEvent;
            private volatile BitArray contentMap;
            private volatile byte[][] chunks;
            private volatile int chunkSize;
            private WorkerStatus status;
        }
    }
}
