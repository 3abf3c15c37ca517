/*
 * Synchronizes a folder's messages with an IMAP server. FetchFlags reads each stored item's
 * current flags as a baseline, runs UID FETCH for flags (plus Gmail labels on Gimap servers), then
 * writes back items whose flags, categories or version changed, in batches. RemoveDeletedMessages
 * deletes local items whose UIDs are missing from the server's UID list. Fetch turns each FETCH
 * response into a new MailItem, built either by parsing the full body or by ImapMail from
 * ENVELOPE, header fields and BODYSTRUCTURE; it batches inserts and records UIDs for filtering,
 * raw re-download or later sync. ImapStoredMimePart wraps a MIME tree so that each part keeps its
 * server URL as a synchronization key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Sasl;
using RenriVel.Imap.Base;
using RenriVel.Utilities;
using RenriVel.Commands;
using System.Collections.Concurrent;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Imap;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Accounts.AccessControl;
using RenriVel.Imap.Extensions;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Imap
{
    partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer
    {
        private sealed partial class SynchronizeMessagesCommand : ImapCommand
        {
            /// <summary>
            /// The FolderInfo collections set up here exist only while the flag fetch runs and are
            /// set back to null at the end whatever the outcome, so anything reading them must run
            /// inside this call.
            /// </summary>
            void FetchFlags(ConnectionContext context, string idList, string optionalParameter)
            {
                // Each oid comes with its sort key, which is flags combined with one bit of
                // syncFlags; that combined value, not the raw flags column, becomes the baseline
                // in oldFlags.
                var oids = FolderInfo.ItemRepository.FindOids(new FolderIdQuery(FolderInfo.Folder.dataObject.Oid),
                                                              CancellationToken.None,
                                                              new SortField("flags", "(flags | (syncFlags & 512))", SortField.SortOrder.Ascending));

                // These lists must exist before the command is sent, because the code below reads
                // them after RunCommand returns.
                FolderInfo.newFlags = new List<KeyValuePair<ulong, MailFlags>>();
                FolderInfo.modifyCategories = new List<IMailRepositoryItem>();
                FolderInfo.modifyModSeq = new List<IMailRepositoryItem>();
                // Pre-sized to the oid count; a duplicate oid would make Add throw.
                FolderInfo.oldFlags = new Dictionary<ulong, MailFlags>(oids.Count);

                foreach (var key in oids)
                    FolderInfo.oldFlags.Add(key.Oid, (MailFlags)(long)key.Keys[0]);

                // Gmail-type servers also return X-GM-LABELS, which Fetch turns into category
                // names.
                var flagData = context.ServerType == ImapServerType.Gimap ? "(X-GM-LABELS FLAGS)" : "(FLAGS)";

                // The callback passed as the second argument drops the oldFlags baseline. The
                // optional parameter is appended after the item list, so "(FLAGS)" with "X"
                // becomes "(FLAGS) X".
                var command = new Command("UID FETCH",
                                          _ => { FolderInfo.oldFlags = null; },
                                          idList, optionalParameter == null ? flagData : flagData + " " + optionalParameter);

                // Collected changes are applied only on an OK status; on any other status they are
                // discarded when the lists are nulled below.
                if (context.Connection.RunCommand(command).Status == "OK")
                {
                    if (FolderInfo.newFlags.Count > 0)
                    {
                        var newItems = new List<IMailRepositoryItem>(FolderInfo.newFlags.Count);

                        var folderFlags = FolderInfo.PermanentFlags;

                        foreach (var pair in FolderInfo.newFlags)
                        {
                            // Oids whose items no longer exist are skipped without error.
                            var item = FolderInfo.ItemRepository.FindByOid(pair.Key);

                            if (item != null)
                            {
                                // UpdateItemFlags gets the folder's PermanentFlags and its result
                                // decides whether the item is written back.
                                if (UpdateItemFlags(item, pair.Value, folderFlags))
                                    newItems.Add(item);
                            }

                            // Don't use too many memory - commit changes every 100 items
                            if (newItems.Count > 100)
                            {
                                // The check is "greater than 100", so a batch is flushed when it
                                // reaches 101 items; only the flags and syncFlags columns are
                                // written.
                                FolderInfo.ItemRepository.Modify(newItems,
                                                                 "flags", "syncFlags");
                                newItems.Clear();
                            }
                        }

                        // Writes the last partial batch, for example 50 items left after two
                        // flushes of 101.
                        if (newItems.Count > 0)
                            FolderInfo.ItemRepository.Modify(newItems, 
                                                             "flags", "syncFlags");
                    }

                    if (FolderInfo.modifyCategories.Count > 0)
                    {
                        // Chunk(500) splits the list into groups of at most 500, so 1200 items
                        // become writes of 500, 500 and 200, touching only categoryNames.
                        foreach (var items in FolderInfo.modifyCategories.Chunk(500))
                            FolderInfo.ItemRepository.Modify(items, "categoryNames");
                    }

                    if (FolderInfo.modifyModSeq.Count > 0)
                    {
                        // Same chunking, but only versionId is written.
                        foreach (var items in FolderInfo.modifyModSeq.Chunk(500))
                            FolderInfo.ItemRepository.Modify(items, "versionId");
                    }
                }

                // Runs whether or not the command succeeded.
                FolderInfo.newFlags = null;
                FolderInfo.modifyCategories = null;
                FolderInfo.modifyModSeq = null;
            }

            /// <summary>
            /// Removes stored items in this folder whose UID is not in FolderInfo.idToUid; the
            /// caller must have filled that list from the server first.
            /// </summary>
            void RemoveDeletedMessages(ConnectionContext context)
            {
                List<ulong> oids;
                lock (FolderInfo.messagesLock)
                {
                    // Stale UIDs from a dropped connection could delete every item, so the method
                    // refuses to continue unless the connection is authenticated.
                    if (context.Connection.ConnectionState != ConnectionState.Authenticated)
                    {
                        // Going offline is reported as an abort rather than a connection failure.
                        if (Account.GoingOffline)
                            throw new AbortedException("Going offline");

                        throw new ConnectionException(Account, "", "");
                    }

                    // The UID list is copied under messagesLock so the slower repository query
                    // below runs on a stable snapshot outside the lock.
                    oids = new List<ulong>(FolderInfo.idToUid.Select(uid => (ulong)uid));
                }

                var count = 0;

                // The item count is captured before removal only when logging is enabled, so the
                // log can report how many items disappeared.
                if (Account.Configuration.EnableLog == true)
                    count = Folder.MailItems.Count;

                // Matches items in this folder that have a UID, whose UID is not on the server,
                // and that satisfy SyncFolderIdQuery(0); items without a UID are never removed
                // here.
                FolderInfo.ItemRepository.Remove(FolderInfo.ItemRepository.Find(new QueryDefinition(BooleanQuery.MatchAll(
                        new FolderIdQuery(Folder.dataObject.Oid),
                        new NotQuery(new UniqueIdQuery<ulong>(oids)),
                        new NotQuery(new EmptyUniqueIdQuery()),
                        new SyncFolderIdQuery(0)))));

                // The number logged is the earlier count minus the current count, for example 120
                // before and 115 after gives 5.
                if (Account.LoggingStream != null)
                    Account.LoggingStream.WriteLine(String.Format(
                        "[IMAP] Removing {2} items after synchronization. Account: {0} Folder: {1}",
                        Account.Configuration.AccountName,
                        Folder.Path,
                        count - Folder.MailItems.Count));
            }

            /// <summary>
            /// IMail built from a FETCH response that carries no full body: envelope, MIME
            /// structure and size come from the ENVELOPE, header-field, BODYSTRUCTURE and
            /// RFC822.SIZE items.
            /// </summary>
            private class ImapMail : IMail
            {
                private IMailEnvelope envelope;
                private IMimePart structure;
                private uint size;

                /// <summary>
                /// Throws FormatException("courier") when the structure disagrees with the fetched
                /// Content-Type; Fetch catches that to schedule a raw download.
                /// </summary>
                public ImapMail(FetchNotification response, bool zeroSizeHack)
                {
                    var envelopeImportance = MailImportance.Normal;
                    MessageIdCollection references = null;

                    // The header-fields item is found by key prefix because its exact key depends
                    // on how the field list was requested.
                    var bodyHeader = response.Parts.Where(k => k.Key.StartsWith("BODY[HEADER.FIELDS (")).Select(k => k.Value).FirstOrDefault();

                    MailHeaderDictionary headers = null;
                    if (bodyHeader != null)
                    {
                        // The literal may arrive as bytes or as a string; a string is re-encoded
                        // as ASCII before header parsing.
                        byte[] data = bodyHeader as byte[];

                        if (data == null)
                            data = Encoding.ASCII.GetBytes(bodyHeader.ToString());

                        headers = new MailHeaderDictionary(new ScatteredMemoryStream(data));
                    }

                    object envelopeData;
                    bool hasEnvelopeData = response.Parts.TryGetValue("ENVELOPE", out envelopeData);

                    // Without ENVELOPE, the envelope is built from the fetched header fields, or
                    // left empty if there are none.
                    if(!hasEnvelopeData)
                    {
                        if (headers != null)
                            envelope = new MailEnvelope(headers);
                        else
                            envelope = new MailEnvelope();
                    }
                    else
                    {
                        if (headers != null)
                        {
                            // Importance takes precedence: "low" or "high" in any case sets it,
                            // and any other value leaves it Normal without consulting X-Priority.
                            string importance = headers["importance"];

                            if (importance != null)
                            {
                                if (String.Compare(importance, "low", StringComparison.OrdinalIgnoreCase) == 0)
                                    envelopeImportance = MailImportance.Low;
                                else if (String.Compare(importance, "high", StringComparison.OrdinalIgnoreCase) == 0)
                                    envelopeImportance = MailImportance.High;
                            }
                            else
                            {
                                // X-Priority is used only when Importance is absent; its first
                                // character decides, so "1 (Highest)" gives High, "5" gives Low
                                // and "3" stays Normal.
                                importance = headers["x-priority"];

                                if (!String.IsNullOrEmpty(importance))
                                {
                                    if (importance[0] == '1' || importance[0] == '2')
                                        envelopeImportance = MailImportance.High;
                                    else if (importance[0] == '4' || importance[0] == '5')
                                        envelopeImportance = MailImportance.Low;
                                }
                            }

                            // A failed parse leaves references null, which is replaced by an empty
                            // collection when the envelope is built.
                            string valueString = headers["references"];

                            if (valueString != null)
                                MessageIdCollection.TryParse(valueString, out references);
                        }


                        ListParameter addr;
                        // An ENVELOPE that is not a list or is an empty list yields an empty
                        // envelope.
                        if (envelopeData != null && (addr = (envelopeData as ListParameter)) != null && addr.Count > 0)
                            envelope = new MailEnvelope(addr, references ?? new MessageIdCollection(), envelopeImportance);
                        else
                            envelope = new MailEnvelope();
                    }

                    // zeroSizeHack is passed through unchanged to BodyStructure.
                    if (response.Parts["BODYSTRUCTURE"] is ListParameter)
                        structure = new BodyStructure((ListParameter)response.Parts["BODYSTRUCTURE"], zeroSizeHack);
                    else
                        structure = new BodyStructure();

                    // verify that the content types match, otherwise the server (e.g. Courier) probably returned a corrupt
                    // structure which might contain a completely different MIME structure
                    var type = headers != null ? headers["Content-Type"] : null;
                    // Only the media types are compared, ignoring case, so "text/plain" with
                    // different parameters still matches.
                    if(type != null && !string.Equals(structure.ContentType.MediaType, new ContentType(type).MediaType, StringComparison.OrdinalIgnoreCase))
                        throw new FormatException("courier");

                    object s;
                    // Size stays 0 when RFC822.SIZE is absent or unparseable.
                    if (response.Parts.TryGetValue("RFC822.SIZE", out s))
                        uint.TryParse(s.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out size);
                }

                public IMailEnvelope Envelope
                {
                    get { return envelope; }
                }

                public IMimePart MimeStructure
                {
                    get { return structure; }
                }

                public MailHeaderDictionary Headers
                {
                    // This type never supplies headers.
                    get { return null; }
                }

                public long Size
                {
                    get { return size; }
                }
            }

            /// <summary>
            /// Lowers lowestUid to the stored item's UID when the response carries BODYSTRUCTURE
            /// and either ENVELOPE or one of the three exact header-field keys listed.
            /// </summary>
            internal void FetchDummy(FetchNotification response, IMailRepositoryItem item)
            {
                if (!response.Parts.ContainsKey("BODYSTRUCTURE"))
                    return;

                if (response.Parts.ContainsKey("ENVELOPE") ||
                    // fetched in FetchMessageDataItemsStructured
                    response.Parts.ContainsKey("BODY[HEADER.FIELDS (date subject from sender reply-to to cc bcc in-reply-to message-id importance x-priority references)]") ||
                    // fetched in FetchMessageDataItemsSimple
                    response.Parts.ContainsKey("BODY[HEADER.FIELDS (\"date\" \"subject\" \"from\" \"sender\" \"reply-to\" \"to\" \"cc\" \"bcc\" \"in-reply-to\" \"message-id\" \"importance\" \"x-priority\" \"references\")]") ||
                    // fetched in FetchMessageDataItemsRawAlt
                    response.Parts.ContainsKey("BODY[HEADER.FIELDS (references importance bcc cc to message-id in-reply-to reply-to sender subject from x-priority date)]"))
                {
                    // The UID comes from the repository item, not from the response.
                    if ((uint)(long)item.UniqueId < lowestUid)
                        lowestUid = (uint)(long)item.UniqueId;
                }
            }

            /// <summary>
            /// A response counts as a new message when it has BODYSTRUCTURE plus ENVELOPE or any
            /// header-fields item, or when it has the full BODY[] literal; anything else, including
            /// RFC822 alone, is not new.
            /// </summary>
            private bool IsNewMessage(FetchNotification response)
            {
                if (response.Parts.ContainsKey("BODYSTRUCTURE"))
                {
                    if(!response.Parts.ContainsKey("ENVELOPE"))
                    {
                        return response.Parts.Keys.Any(k => k.StartsWith("BODY[HEADER.FIELDS ("));
                    }
                    else
                    {
                        return true;
                    }
                }
                else if (response.Parts.ContainsKey("BODY[]"))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// New-message responses become MailItems queued in newItems; other responses with data
            /// only record their UID in uidsToSync. Any failure while building an item silently
            /// drops that response.
            /// </summary>
            internal void Fetch(FetchNotification response)
            {
                uint messageUniqueNo = 0;

                if (IsNewMessage(response))
                {
                    object keywords, modSeqData, internalDate;
                    ulong modSeq = 0;
                    MailFlags flags = MailFlags.None;
                    DateTime arrivalUtc = DateTime.MinValue;
                    MailItem messageItem;

                    List<string> gmailLabels = null;

                    try
                    {
                        messageUniqueNo = Convert.ToUInt32(response.Parts["UID"], CultureInfo.InvariantCulture);

                        // Skips UIDs already stored or already waiting in the unflushed batch, so
                        // a repeated response does not create a duplicate.
                        if (FolderInfo.UidToOid.ContainsKey(messageUniqueNo) || newItems.Any(i => (long)i.UniqueId == messageUniqueNo))
                            return;

                        // lowestUid tracks the smallest new UID seen during this synchronization.
                        if (messageUniqueNo < lowestUid)
                            lowestUid = messageUniqueNo;

                        if (response.Parts.TryGetValue("FLAGS", out keywords))
                        {
                            foreach (var keyword in (ListParameter)keywords)
                            {
                                var s = keyword.ToString();

                                // System flags and $-keywords map to MailFlags; other keywords
                                // become labels only when the folder allows user-defined flags.
                                if (s.StartsWith("\\") || s.StartsWith("$"))
                                    flags |= ImapFlags.ToMailFlags(s);
                                else if ((FolderInfo.PermanentFlags & MailFlags.UserDefined) != MailFlags.None)
                                {
                                    gmailLabels ??= new List<string>();
                                    // Label decoding turns ' into % and + into %20 before
                                    // unescaping, so "a+b'21" becomes "a%20b%21" and then "a b!".
                                    gmailLabels.Add(Uri.UnescapeDataString(s.Replace("'", "%").Replace("+", "%20")));
                                }
                            }
                        }

                        if (response.Parts.TryGetValue("X-GM-LABELS", out keywords))
                        {
                            foreach (var keyword in (ListParameter)keywords)
                            {
                                // Gmail labels are decoded with wtf7encoding from their ASCII
                                // bytes; the \Sent label also sets DeliveryRequested.
                                var s = wtf7encoding.GetString(Encoding.ASCII.GetBytes(keyword.ToString()));
                                gmailLabels ??= new List<string>();
                                gmailLabels.Add(s);

                                if (s == @"\Sent")
                                    flags |= MailFlags.DeliveryRequested;
                            }
                        }

                        if (response.Parts.TryGetValue("MODSEQ", out modSeqData))
                        {
                            // MODSEQ arrives in parentheses, so "(12345)" is trimmed to 12345; a
                            // failed parse leaves 0, which is stored as no version.
                            ulong.TryParse(modSeqData.ToString().Trim('(', ')'), NumberStyles.Integer, CultureInfo.InvariantCulture, out modSeq);
                        }

                        if (response.Parts.TryGetValue("INTERNALDATE", out internalDate))
                        {
                            // Without INTERNALDATE the arrival time stays DateTime.MinValue.
                            arrivalUtc = new RenriVel.Mail.MailDateTime(internalDate.ToString()).UniversalTime;
                        }

                        IMail messageData;
                        object literal;

                        byte[] rawData = null;

                        // A full body literal is parsed directly; otherwise the item is built from
                        // the structured parts through ImapMail.
                        if (response.Parts.TryGetValue("RFC822", out literal) || response.Parts.TryGetValue("BODY[]", out literal))
                        {
                            rawData = literal as byte[];

                            // courier IMAP responds with strings for "BODY[]"
                            if (rawData == null)
                                rawData = Encoding.ASCII.GetBytes(literal.ToString());

                            messageData = new MailParser(rawData);
                        }
                        else
                        {
                            messageData = new ImapMail(response, zeroSizeHack);
                        }

                        messageItem = new MailItem(messageData, Account.Configuration.ConfigurationUID,
                            arrivalUtc, (long)messageUniqueNo, modSeq == 0 ? null : (object)(long)modSeq, gmailLabels);

                        messageItem.DataObject.ConversationId = conversationId;
                        messageItem.DataObject.FolderId = Folder.dataObject.Oid;
                        // Server flags are combined with the command's defaultMessageFlags,
                        // keeping any flags MailItem already set.
                        messageItem.DataObject.Flags |= flags | defaultMessageFlags;

                        // Marked incomplete even when the full body was parsed.
                        messageItem.DataObject.DownloadState = MailDownloadState.Incomplete;
                    }
                    catch (FormatException ex) when (ex.Message == "courier")
                    {
                        // A structure mismatch queues the UID for a raw download; the check skips
                        // the case where the failure happened before the UID was read.
                        if (messageUniqueNo != 0)
                            uidsToDownloadRaw.Add(messageUniqueNo);

                        return;
                    }
                    catch
                    {
                        // Any other error discards this response without recording its UID.
                        return;
                    }

                    newItems.Add(messageItem.DataObject);

                    // Items are inserted ten at a time; the foreach forces Add to run and records
                    // each new UID-to-oid mapping, which the duplicate check above depends on.
                    if (newItems.Count >= 10)
                    {
                        // Need enumeration to avoid lazy evaluation
                        foreach (var item in FolderInfo.ItemRepository.Add(newItems))
                            FolderInfo.UidToOid[Convert.ToUInt32(item.UniqueId)] = item.Oid;
                        
                        newItems.Clear();
                    }

                    // Only unseen messages are queued for filtering; on Gmail servers they must
                    // also carry the \Inbox label.
                    if ((messageItem.Flags & MailFlags.Seen) == MailFlags.None)
                    {
                        // Avoid retrieving duplicates only available in the All Mail folder
                        if (serverType != ImapServerType.Gimap || messageItem.CategoryNames.Contains(@"\Inbox")) 
                            itemsToFilter.Add(messageUniqueNo);
                    }

                    newMessageCount++;

                    // Progress moves from progressMin up to 90; with progressMin 10, 25 of 100
                    // messages gives 10 + 25*80/100 = 30.
                    if (newMessageTotal > 0)
                        status.Progress = Math.Min(progressMin + ((int)((long)newMessageCount * (90 - progressMin) / newMessageTotal)), 90);
                }
                else if (response.Parts.Count > 0)
                {
                    // If its not a new message and we have data, the message exist in less information on the server

                    object uid;
                    // A response that is not a new message but has a parseable, unknown UID is
                    // queued in uidsToSync.
                    if (response.Parts.TryGetValue("UID", out uid) && uint.TryParse(uid.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out messageUniqueNo))
                    {
                        if (FolderInfo.UidToOid.ContainsKey(messageUniqueNo) || newItems.Any(i => (long)i.UniqueId == messageUniqueNo))
                            return;

                        uidsToSync.Add(messageUniqueNo);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a MIME part tree, recursively wrapping every subpart, and stores each part's
        /// server URL as its synchronization key; header and content always report as downloaded,
        /// and the remaining members delegate to the wrapped part.
        /// </summary>
        private class ImapStoredMimePart : IStoredMimePart, IMimePart
        {
            IMimePart basePart;
            List<IMimePart> subParts;

            string serverUrl;

            public ImapStoredMimePart(IMimePart mimePart, IAccount matchingAccount)
            {
                basePart = mimePart;
                subParts = new List<IMimePart>(mimePart.Subparts.Count);

                foreach (IMimePart part in mimePart.Subparts)
                    subParts.Add(new ImapStoredMimePart(part, matchingAccount));

                // A URL is recorded only for parts implementing IMimePartWithUrl that return a
                // non-null URL for the given account; otherwise the key stays null.
                var withUrl = mimePart as IMimePartWithUrl;

                if (withUrl != null)
                {
                    Uri url;

                    url = withUrl.GetUrl(matchingAccount);

                    if (url != null)
                        serverUrl = url.ToString();
                }
            }

            object IStoredMimePart.SynchronizationKey
            {
                get { return serverUrl; }
                // Assigning a non-string key clears it to null.
                set { serverUrl = value as string; }
            }

            bool IStoredMimePart.IsHeaderDownloaded
            {
                get { return true; }
            }

            bool IStoredMimePart.IsContentDownloaded
            {
                get { return true; }
            }

            public MailHeaderDictionary Headers
            {
                get { return basePart.Headers; }
            }

            public Stream HeaderStream
            {
                get { return basePart.HeaderStream; }
            }

            public Stream ContentStream
            {
                get { return basePart.ContentStream; }
            }

            public Stream EncodedStream
            {
                get { return basePart.EncodedStream; }
            }

            public IList<RenriVel.Mail.IMimePart> Subparts
            {
                get { return subParts; }
            }

            public ContentType ContentType
            {
                get { return basePart.ContentType; }
            }

            public string ContentId
            {
                get { return basePart.ContentId; }
            }

            public string ContentDescription
            {
                get { return basePart.ContentDescription; }
            }

            public ContentTransferEncoding ContentTransferEncoding
            {
                get { return basePart.ContentTransferEncoding; }
            }

            public string ContentMD5
            {
                get { return basePart.ContentMD5; }
            }

            public ContentDisposition ContentDisposition
            {
                get { return basePart.ContentDisposition; }
            }

            public IList<string> ContentLanguage
            {
                get { return basePart.ContentLanguage; }
            }

            public string ContentLocation
            {
                get { return basePart.ContentLocation; }
            }

            public long ContentLength
            {
                get { return basePart.ContentLength; }
            }
        }

        partial class UpdateAclCommand : ImapCommand
        {
            /// <summary>
            /// Holds the entries to apply for this folder.
            /// </summary>
            List<AccessControlEntry> accessControlList;

            public UpdateAclCommand(Synchronizer synchronizer, FolderInfo folderInfo, AccessControlList accessControlList)
                : base (synchronizer, folderInfo)
            {
                // Copies the entries into a new list, so later changes to the passed collection do
                // not alter this command's list.
                this.accessControlList = new List<AccessControlEntry>(accessControlList);
            }
        }
    }
}
