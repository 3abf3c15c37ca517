/*
 * Handles untagged IMAP server responses for one folder (EXISTS, EXPUNGE, VANISHED, STATUS, select
 * response codes, FETCH and SEARCH) and applies them to the folder's FolderInfo and local item
 * repository. Sequence-number state (idToUid, messageCount, UidToOid) is changed only under
 * info.messagesLock, because notifications and synchronization commands share it. When the local
 * sequence mapping no longer matches the server, a SynchronizeMessagesCommand is queued on the
 * account queue at Level1 priority. Fetch either records flag, label and mod-sequence changes in
 * the batch collections on FolderInfo, or writes them straight to the repository, and routes body
 * data to download commands or repository parts. BeforeSelect sets inSelect, which Exists reads.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Threading;

#endregion

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    ///   Synchronizes folder and message state with an IMAP server.
    /// </summary>
    internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer,
                                          IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer,
                                          IAccessControlSynchronizer, ISharingSynchronizer
    {
        /// <summary>
        /// Applies an EXISTS count. idToUid is padded with zero placeholders (UID not yet known) so
        /// that any sequence number up to the count can index it. Example: known count 5, EXISTS 7
        /// outside a select gives hasNewMessages, a queued synchronization, and two trailing zeros
        /// in idToUid.
        /// </summary>
        private void Exists(Folder folder, uint messageNo)
        {
            FolderInfo info = GetFolderInfo(folder);
            bool query = false;

            lock (info.messagesLock)
            {
                // During a select the count is expected to grow to the folder's initial size, so
                // no synchronization is queued for it.
                if (!info.inSelect && messageNo > info.messageCount)
                {
                    info.hasNewMessages = true;
                    query = true;
                }
                // A count below the known one means the local sequence-to-UID mapping no longer
                // matches the server, so the mapping is dropped and content is marked
                // unsynchronized.
                if (messageNo < info.messageCount)
                {
                    info.SynchronizedContent = false;
                    info.hasNewMessages = false;
                    info.idToUid.Clear();
                    query = true;
                }

                info.messageCount = messageNo;
                // Capacity is raised once before padding so that adding many zero slots does not
                // reallocate repeatedly; Fetch later replaces the zeros with real UIDs.
                if (info.idToUid.Capacity < info.messageCount)
                    info.idToUid.Capacity = (int)info.messageCount;
                while (info.idToUid.Count < info.messageCount) info.idToUid.Add(0);
            }

            // The command is created and queued outside the lock.
            if (query)
            {
                SynchronizeMessagesCommand command =
                    new SynchronizeMessagesCommand(this, info.Folder.OfflineSynchronizationRoot.OfflineSynchronizationMode, info);
                info.synchronizeCommand = command;
                // The Completed handler clears synchronizeCommand only while it still refers to
                // this command, so a newer command stored in the meantime is kept.
                command.Completed += (s, e) => Interlocked.CompareExchange(ref info.synchronizeCommand, null, command);
                SynchronizationQueue queue = account.Queue;
                // Without an account queue the command is stored on info but never run.
                if (queue != null)
                    queue.AddCommand(command, OperationPriority.Level1);
            }
        }

        /// <summary>
        /// Applies an EXPUNGE. Sequence numbers are 1-based, and removing slot messageNo-1 shifts
        /// every later entry down, matching how the server renumbers. Example: idToUid [10,11,12]
        /// and EXPUNGE 2 remove UID 11, leaving [10,12] and a count of 2.
        /// </summary>
        private void Expunge(ConnectionPoolEntry connectionPoolEntry, Folder folder,
                             uint messageNo)
        {
            FolderInfo info = GetFolderInfo(folder);
            bool query = false;

            lock (info.messagesLock)
            {
                if (messageNo > 0 && info.idToUid.Count >= messageNo)
                {
                    uint uid;
                    // A zero slot has no known UID, so nothing is removed from the repository or
                    // UidToOid, and only the slot is dropped.
                    if ((uid = info.idToUid[(int)messageNo - 1]) != 0)
                    {
                        IMailRepositoryItem item = info.FindItemByUid(uid);
                        if (item != null) info.ItemRepository.Remove(new[] { item });
                        info.UidToOid.Remove(uid);
                    }
                    info.idToUid.RemoveAt((int)messageNo - 1);
                    info.messageCount--;
                    info.Folder.Flags &= ~FolderFlags.HasNewItems;
                }
                else
                {
                    // An out-of-range number means the local mapping can't be used, so the folder
                    // is selected again (second argument true) and a full message synchronization
                    // is queued.
                    connectionPoolEntry.SelectFolder(folder, true);
                    query = true;
                }
            }

            if (query)
            {
                SynchronizeMessagesCommand command =
                    new SynchronizeMessagesCommand(this, info.Folder.OfflineSynchronizationRoot.OfflineSynchronizationMode, info);
                info.synchronizeCommand = command;
                command.Completed += (s, e) => Interlocked.CompareExchange(ref info.synchronizeCommand, null, command);
                SynchronizationQueue queue = account.Queue;
                if (queue != null)
                    queue.AddCommand(command, OperationPriority.Level1);
            }
        }

        /// <summary>
        /// Applies a VANISHED response, which lists UIDs rather than sequence numbers. Repository
        /// items are matched by this folder's OID, the listed unique IDs and a sync folder ID of 0,
        /// then removed together.
        /// </summary>
        private void Vanished(ConnectionPoolEntry connectionPoolEntry, Folder folder, VanishedNotification notification)
        {
            FolderInfo info = GetFolderInfo(folder);

            lock (info.messagesLock)
            {
                info.ItemRepository.Remove(info.ItemRepository.Find(new QueryDefinition(BooleanQuery.
                    MatchAll(new FolderIdQuery(((IRepositoryItem)folder.dataObject).Oid),
                             new UniqueIdQuery<ulong>(from uid in notification.MessageNumbers select (ulong)uid),
                             new SyncFolderIdQuery(0)))));

                foreach (uint uid in notification.MessageNumbers)
                {
                    info.UidToOid.Remove(uid);
                    // BinarySearch finds the UID only if idToUid is in ascending order; UIDs not
                    // found are skipped.
                    int index = info.idToUid.BinarySearch(uid);
                    if (index >= 0)
                        info.idToUid.RemoveAt(index);
                }

                // Only a VANISHED without EARLIER is treated as a live removal, so only that case
                // lowers messageCount and clears HasNewItems.
                if (!notification.Earlier)
                {
                    info.messageCount--;
                    info.Folder.Flags &= ~FolderFlags.HasNewItems;
                }
            }
        }

        /// <summary>
        /// Sets or clears the folder's HasNewItems flag from a STATUS UNSEEN count. Unknown folders
        /// and missing or unparsable values leave the flags unchanged.
        /// </summary>
        private void Status(StatusNotification notification)
        {
            Folder folder = GetFolderFromResponseName(notification.Name);
            if (folder == null)
                return;

            string value;
            uint count;
            if (notification.Statuses.TryGetValue("UNSEEN", out value) &&
                (uint.TryParse(value, out count)))
            {
                if (count > 0)
                    folder.Flags |= FolderFlags.HasNewItems;
                else
                    folder.Flags &= ~FolderFlags.HasNewItems;
            }
        }

        /// <summary>
        /// Applies one key/value response code from a select or status exchange to the folder's
        /// FolderInfo; a null folder is ignored.
        /// </summary>
        private void StatusResponse(Folder folder, ImapCapabilities capabilities, string key, string value)
        {
            if (folder == null)
                return;

            FolderInfo info = GetFolderInfo(folder);

            if (key == "UIDVALIDITY")
            {
                long uidValidity;
                // NumberStyles.None rejects signs, whitespace and separators. The value is parsed
                // as Int64 and then narrowed to uint.
                if (Int64.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out uidValidity))
                    info.UidValidity = (uint) uidValidity;
            }

            else if (key == "UIDNEXT")
            {
                uint uidNext;
                if (UInt32.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out uidNext))
                    info.UidNext = uidNext;
            }

            else if (key == "HIGHESTMODSEQ" && capabilities.HasCondStore)
            {
                // UInt64.Parse throws on a malformed value. Both mod-sequence fields start from
                // the same server value.
                info.receivedModSeq = info.noopModSeq = UInt64.Parse(value, CultureInfo.InvariantCulture);
            }

            else if (key == "NOMODSEQ" && capabilities.HasCondStore)
            {
                // NOMODSEQ means the mailbox has no mod-sequences, recorded as zero in both
                // fields.
                info.receivedModSeq = info.noopModSeq = 0;
            }

            else if (key == "PERMANENTFLAGS")
            {
                // PERMANENTFLAGS arrives as a parenthesized, space-separated list such as "(\Seen
                // \Deleted \*)". A value without both parentheses leaves PermanentFlags empty.
                MailFlags permanentFlags = default(MailFlags);
                if (value.StartsWith("(") && value.EndsWith(")"))
                {
                    foreach (string flag in value.Substring(1, value.Length - 2).Split(' '))
                    {
                        // "\*" means new keywords can be stored, so every supported flag counts as
                        // permanent; with the XIceWarpServer capability
                        // NewOrAddedThroughMailFilter is added as well.
                        if (flag == "\\*")
                        {
                            if (capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XIceWarpServer))
                                permanentFlags |= MailFlags.NewOrAddedThroughMailFilter | ImapFlags.SupportedFlags;
                            else
                                permanentFlags |= ImapFlags.SupportedFlags;
                        }
                        else
                            permanentFlags |= ImapFlags.ToMailFlags(flag);
                    }
                }
                info.PermanentFlags = permanentFlags;
            }

            else if (key == "CLOSED")
            {
                // A CLOSED code ends the previous folder's selection, so its close handling runs
                // with false.
                AfterClose(folder, false);
            }
        }
        /// <summary>
        /// Makes sure a header block ends with an empty line. If the fourth- and third-to-last
        /// bytes are not CR LF, a CRLF is appended. Example: "X: y\r\n" ends in ' ', 'y', CR, LF,
        /// so it becomes "X: y\r\n\r\n"; a block already ending in CRLF CRLF is wrapped unchanged.
        /// Blocks shorter than four bytes are wrapped unchanged.
        /// </summary>
        private ScatteredMemoryStream ScatteredMemoryStreamFromHeader(byte[] header)
        {
            if (header.Length >= 4 && (header[header.Length - 4] != '\r' ||
                header[header.Length - 3] != '\n'))
            {
                ScatteredMemoryStream stream = new ScatteredMemoryStream();
                stream.Write(header, 0, header.Length);
                stream.WriteByte((byte)'\r');
                stream.WriteByte((byte)'\n');
                return stream;
            }

            return new ScatteredMemoryStream(header);
        }

        /// <summary>
        /// Merges server flags into an item. A bit keeps its local value if its synchronization bit
        /// is set (pending local change) or if it is not a permanent flag. Every other bit takes
        /// the server value. Example: local bits A and B, B pending, server sends only A, both
        /// permanent: A &amp; ~B = A, then A | B keeps B. Returns true when flags or
        /// synchronization flags changed, so callers know to persist.
        /// </summary>
        private static bool UpdateItemFlags(IMailRepositoryItem item, MailFlags newFlags, MailFlags permanentFlags)
        {
            ulong oldSynchronizationFlags = item.SynchronizationFlags;
            MailFlags oldFlags = item.Flags;
            newFlags &= (MailFlags)~oldSynchronizationFlags;
            newFlags |= oldFlags & (MailFlags)(~(int)permanentFlags | (int)oldSynchronizationFlags);
            // Clears the synchronization bits of flags whose final value differs from the old one,
            // while always keeping the Check bit.
            item.SynchronizationFlags &= ~(ulong)(item.Flags ^ newFlags) | (ulong)SynchronizationFlags.Check;
            item.Flags = newFlags;
            return
                item.SynchronizationFlags != oldSynchronizationFlags ||
                item.Flags != oldFlags;
        }

        /// <summary>
        /// Turns a FLAGS list into MailFlags plus category names. Only the bits in the mask 0x21300
        /// survive from the old flags; everything else comes from the list. categoryNames stays
        /// null if the list has no plain keywords.
        /// </summary>
        private static MailFlags ParseFlags(ListParameter flagsList, MailFlags oldFlags, out List<string> categoryNames)
        {
            MailFlags newFlags = oldFlags;
            newFlags &= (MailFlags)0x21300;
            categoryNames = null;

            foreach (var flag in flagsList)
            {
                string flagStr = flag.ToString();
                // System flags (backslash) and "$" keywords map to MailFlags; any other keyword is
                // a category name.
                if (flagStr.StartsWith("\\") || flagStr.StartsWith("$"))
                {
                    newFlags |= ImapFlags.ToMailFlags(flagStr);
                }
                else
                {
                    categoryNames = categoryNames ?? new List<string>();
                    // Decodes a keyword by turning ' into % and + into %20 and then
                    // URI-unescaping. Example: "My'20Tag" becomes "My%20Tag", then "My Tag".
                    categoryNames.Add(Uri.UnescapeDataString(flagStr.Replace("'", "%").Replace("+", "%20")));
                }
            }

            return newFlags;
        }

        /// <summary>
        /// Applies a FETCH response. It first resolves the message's UID from the response or from
        /// idToUid. It then records flag, label and mod-sequence changes in the batch collections
        /// when a batch holds this message. Any parts left are written to the repository or passed
        /// to download and synchronize commands.
        /// </summary>
        private void Fetch(Folder folder, FetchNotification response)
        {
            FolderInfo info = GetFolderInfo(folder);
            uint uid;
            MailFlags oldFlags;
            List<string> categoryNames;
            IMailRepositoryItem item = null;

            ulong oid;
            bool hasOid;
            lock (info.messagesLock)
            {
                if (response.Parts.ContainsKey("UID"))
                {
                    // A UID part that fails to parse throws FormatException. Otherwise it fills
                    // the slot only if that slot is still a zero placeholder.
                    if (!UInt32.TryParse(response.Parts["UID"].ToString(), out uid))
                        throw new FormatException(String.Format("Invalid UID value: {0}", response.Parts["UID"]));

                    if (response.MessageNumber > 0 &&
                        response.MessageNumber <= info.idToUid.Count &&
                        info.idToUid[(int)response.MessageNumber - 1] == 0)
                        info.idToUid[(int)response.MessageNumber - 1] = uid;
                    else if (response.MessageNumber > info.idToUid.Count)
                        Exists(folder, response.MessageNumber);
                }
                else
                {
                    // Without a UID part, the UID must come from idToUid. A number beyond the list
                    // grows it through Exists; a zero number or an unknown slot ends processing.
                    if (response.MessageNumber > info.idToUid.Count)
                    {
                        Exists(folder, response.MessageNumber);
                        return;
                    }

                    if (response.MessageNumber == 0 ||
                        (uid = info.idToUid[(int)response.MessageNumber - 1]) == 0)
                        return;
                }

                hasOid = info.UidToOid.TryGetValue(uid, out oid);
            }

            // The batch collections are read once into locals. Batch mode applies only when all
            // three exist and the message's OID has an entry in oldFlags.
            Dictionary<ulong, MailFlags> oldFlags1 = info.oldFlags;
            List<KeyValuePair<ulong, MailFlags>> newFlags1 = info.newFlags;
            List<IMailRepositoryItem> modifyCategories = info.modifyCategories;
            if (oldFlags1 != null && newFlags1 != null && modifyCategories != null &&
                hasOid && oldFlags1.TryGetValue(oid, out oldFlags)) {
                // Parts handled in batch mode are removed, so the direct-write loop below does not
                // apply them again and an empty Parts ends the call.
                response.Parts.Remove ("UID");

                object value;
                if (response.Parts.TryGetValue ("FLAGS", out value)) {
                    var newFlags = (ListParameter)value;
                    response.Parts.Remove ("FLAGS");

                    var oldMailFlags = oldFlags;
                    oldFlags = ParseFlags (newFlags, oldFlags,
                        out categoryNames);

                    // Category names from keywords are applied only when the old flags lacked
                    // NewOrAddedThroughMailFilter and the server keeps that flag permanently.
                    if ((oldMailFlags & MailFlags.NewOrAddedThroughMailFilter) == 0 &&
                        (info.PermanentFlags & MailFlags.NewOrAddedThroughMailFilter) != 0) {
                        item = item ?? info.FindItemByUid (uid);
                        if (item != null) {
                            if (categoryNames != null) {
                                if (item.CategoryNames.Count != categoryNames.Count ||
                                    !item.CategoryNames.OrderBy (i => i).
                                        SequenceEqual (categoryNames.OrderBy (i => i))) {
                                    item.CategoryNames.Clear ();
                                    foreach (string name in categoryNames)
                                        item.CategoryNames.Add (name);
                                
                                    modifyCategories.Add(item);
                                }
                            } else if (item.CategoryNames.Count > 0) {
                                item.CategoryNames.Clear();
                                modifyCategories.Add(item);
                            }
                        }
                    }

                    // Only a changed flag value is queued, as an (OID, flags) pair.
                    if (oldFlags != oldMailFlags)
                        newFlags1.Add (new KeyValuePair<ulong, MailFlags> (
                            oid, oldFlags));
                }

                if (response.Parts.TryGetValue ("X-GM-LABELS", out value)) {
                    response.Parts.Remove ("X-GM-LABELS");
                    var gmLabels = (ListParameter)value;
                    // Each label's text is converted to ASCII bytes and decoded with wtf7encoding.
                    // Items carrying the Check synchronization flag are left alone.
                    categoryNames = gmLabels.Select (
                        c => wtf7encoding.GetString (
                            Encoding.ASCII.GetBytes (c.ToString ()))).ToList ();

                    item = item ?? info.FindItemByUid (uid);
                    if (item != null &&
                        (item.SynchronizationFlags &
                        (ulong)SynchronizationFlags.Check) == 0) {
                        if (item.CategoryNames.Count != item.CategoryNames.Count ||
                            !item.CategoryNames.OrderBy (i => i).
                                SequenceEqual (categoryNames.OrderBy (i => i)))
                        {
                            item.CategoryNames.Clear();
                            foreach (string name in categoryNames)
                                item.CategoryNames.Add(name);

                            modifyCategories.Add(item);
                        }
                    }
                }

                if (response.Parts.TryGetValue ("MODSEQ", out value)) {
                    response.Parts.Remove ("MODSEQ");
                    item = item ?? info.FindItemByUid (uid);
                    if (item != null)
                    {
                        // MODSEQ can arrive parenthesized, such as "(12345)", so parentheses are
                        // trimmed. The item is queued in modifyModSeq only when VersionId changes.
                        ulong modSeq = UInt64.Parse(value.ToString().Trim('(', ')'),
                                                  CultureInfo.InvariantCulture);
                        if (item.VersionId == null || Convert.ToInt64(item.VersionId) != (long)modSeq) {
                            item.VersionId = (long)modSeq;
                            info.modifyModSeq.Add (item);
                        }
                    }
                }
            }

            // No remaining parts means the batch path consumed everything.
            if (response.Parts.Count == 0)
                return;

            item = item ?? info.FindItemByUid(uid);
            // For an item not stored locally, the active synchronize command receives the
            // response. Processing continues only if the UID matches the prefetch item.
            if (item == null)
            {
                if (info.activeSynchronizeCommand != null)
                    info.activeSynchronizeCommand.Fetch(response);
                if (info.prefetchItem != null &&
                    Convert.ToUInt32(info.prefetchItem.UniqueId) == uid)
                    item = info.prefetchItem;
                else
                    return;
            }
            else if (info.activeSynchronizeCommand != null)
                info.activeSynchronizeCommand.FetchDummy(response, item);

            foreach (KeyValuePair<string, object> kvp in response.Parts)
            {
                // Outside batch mode, a mod-sequence is persisted as versionId, but only once the
                // folder content is synchronized.
                if (kvp.Key.Equals("MODSEQ") && item != info.prefetchItem)
                {
                    if (info.SynchronizedContent)
                    {
                        ulong modSeq = UInt64.Parse(kvp.Value.ToString().Trim('(', ')'), CultureInfo.InvariantCulture);
                        if (item.VersionId == null || Convert.ToInt64(item.VersionId) != (long)modSeq)
                        {
                            item.VersionId = (long)modSeq;
                            info.ItemRepository.ModifyItem(item, "versionId");
                        }
                    }
                }
                else if (kvp.Key.Equals("FLAGS") && item != info.prefetchItem)
                {
                    // Flags are merged through UpdateItemFlags and persisted only on change.
                    // Category names are rewritten whenever Check is clear and the server keeps
                    // NewOrAddedThroughMailFilter permanently. Any FLAGS update clears the
                    // folder's HasNewItems.
                    oldFlags = ParseFlags((ListParameter)kvp.Value, item.Flags, out categoryNames);

                    if (UpdateItemFlags(item, oldFlags, info.PermanentFlags))
                        info.ItemRepository.ModifyItem(item, new[] { "flags", "syncFlags" });

                    if ((item.SynchronizationFlags & (ulong)SynchronizationFlags.Check) == 0 &&
                        (info.PermanentFlags & MailFlags.NewOrAddedThroughMailFilter) != 0)
                    {
                        item.CategoryNames.Clear();
                        if (categoryNames != null)
                            foreach (string name in categoryNames)
                                item.CategoryNames.Add(name);
                        info.ItemRepository.ModifyItem(item, "categoryNames");
                    }

                    info.Folder.Flags &= ~FolderFlags.HasNewItems;
                }
                else if (kvp.Key.Equals("X-GM-LABELS") && item != info.prefetchItem)
                {
                    categoryNames = ((ListParameter)kvp.Value).Select(
                        c => wtf7encoding.GetString(Encoding.ASCII.GetBytes(c.ToString()))).ToList();
                    
                    if ((item.SynchronizationFlags &
                        (ulong)SynchronizationFlags.Check) == 0)
                    {
                        if (item.CategoryNames.Count != item.CategoryNames.Count ||
                            !item.CategoryNames.OrderBy(i => i).
                                 SequenceEqual(categoryNames.OrderBy(i => i)))
                        {
                            item.CategoryNames.Clear();
                            foreach (string name in categoryNames)
                                item.CategoryNames.Add(name);

                            info.ItemRepository.ModifyItem(item, "categoryNames");
                        }
                    }
                }

                else if (kvp.Key.StartsWith("BINARY[", StringComparison.OrdinalIgnoreCase) ||
                         kvp.Key.StartsWith("BODY[", StringComparison.OrdinalIgnoreCase))
                {
                    DownloadCommand command = null;
                    // The part name is the text between the brackets. Example: "BODY[1.2]" gives
                    // "1.2", and "BODY[]" gives "".
                    int bodyStart = kvp.Key.IndexOf('[');
                    int bodyEnd = kvp.Key.IndexOf(']');
                    string partName = kvp.Key.Substring(bodyStart + 1, bodyEnd - bodyStart - 1);

                    var fwd = kvp.Value as byte[] ??
                              Encoding.ASCII.GetBytes(kvp.Value.ToString());
                    // Download commands are keyed "uid:part" and held through WeakReference, so a
                    // collected command gives null and the data goes down the later branches.
                    lock (info.downloadCommandsLock)
                    {
                        WeakReference weakRef;
                        if (info.downloadCommands.TryGetValue(
                            String.Format("{0}:{1}", uid, partName), out weakRef))
                            command = weakRef.Target as DownloadCommand;
                    }

                    if (kvp.Key.EndsWith(">")) // Chunked download response
                    {
                        // For a chunk key such as "BODY[1]<4096>", the text between '<' and the
                        // next '>' or '.' ("4096") is the chunk's offset.
                        int start = kvp.Key.IndexOf('<');
                        if (command != null && start >= 0)
                        {
                            int end = kvp.Key.IndexOfAny(new char[] { '>', '.' }, start);
                            string startStr = kvp.Key.Substring(start + 1, end - start - 1);

                            command.ReceivedBodyChunk(fwd, Convert.ToInt32(startStr));
                        }
                    }
                    else if (command != null && !command.useChunkedDownload)
                    {
                        command.ReceivedBodyChunk(fwd, 0);
                    }
                    else if (!partName.StartsWith("HEADER.FIELDS",
                                                  StringComparison.OrdinalIgnoreCase))
                    {
                        if (info.prefetchItem != null &&
                            Convert.ToUInt32(info.prefetchItem.UniqueId) == uid)
                            item = info.prefetchItem;

                        try
                        {
                            if (partName == "")
                                StoreMimePart(info.ItemRepository, item, new MimePart(fwd), "TEXT");
                            else if (partName == "HEADER")
                                info.ItemRepository.SetPartHeader(item, "TEXT",
                                                                  ScatteredMemoryStreamFromHeader(fwd));
                            else if (partName.EndsWith(".MIME"))
                                info.ItemRepository.SetPartHeader(item, partName.Substring(0, partName.Length - 5),
                                                                  ScatteredMemoryStreamFromHeader(fwd));
                            else
                                info.ItemRepository.SetPartContent(item, partName == "0" ? "TEXT" : partName,
                                    new ScatteredMemoryStream(fwd),
                                    !kvp.Key.StartsWith("BINARY[", StringComparison.InvariantCultureIgnoreCase));
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // Part index out of range.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively stores a parsed MIME tree using IMAP part numbering. The top level is "TEXT"
        /// and its children are "1", "2", with deeper levels such as "2.1". Example: a multipart
        /// with a text part and a two-part multipart gives TEXT, 1, 2, 2.1, 2.2. A multipart with
        /// no subparts gets an empty "prefix1" part. ArgumentException from storage ends the walk
        /// silently.
        /// </summary>
        private static void StoreMimePart(IMailRepository repository, IMailRepositoryItem item, IMimePart mimePart,
                                          string partName)
        {
            try
            {
                repository.SetPartHeader(item, partName, mimePart.HeaderStream);
                if (mimePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
                {
                    repository.SetPartContent(item, partName, mimePart.ContentStream, true);
                    var prefix = partName.Equals("TEXT") ? "" : partName + ".";
                    int i = 0;
                    foreach (IMimePart subpart in mimePart.Subparts)
                        StoreMimePart(repository, item, subpart, prefix + ++i);
                    if (mimePart.Subparts.Count == 0)
                        repository.SetPartContent(item, prefix + "1", new ScatteredMemoryStream(), true);
                }
                else
                    repository.SetPartContent(item, partName, mimePart.EncodedStream, true);
            }
            catch (ArgumentException)
            {
                // Storage writing error.
            }
        }

        /// <summary>
        /// Accumulates untagged SEARCH results. When several responses arrive, the new set is
        /// combined with the earlier one through the SequenceSet constructor.
        /// </summary>
        private void Search(Folder folder, SequenceSet sequenceSet)
        {
            FolderInfo info = GetFolderInfo(folder);

            if (info.searchResult != null)
                info.searchResult = new SequenceSet(info.searchResult, sequenceSet);
            else
                info.searchResult = sequenceSet;
        }

        /// <summary>
        /// Prepares a folder for selection. Under the lock it clears UidValidity and UidNext and
        /// sets inSelect, so EXISTS counts during the select do not queue a synchronization. It
        /// returns the FolderInfo as the select's state object.
        /// </summary>
        public object BeforeSelect(Folder folder)
        {
            FolderInfo info = GetFolderInfo(folder);
            lock (info.messagesLock)
            {
                info.UidValidity = null;
                info.UidNext = 0;
                info.inSelect = true;
            }
            return info;
        }
    }
}
