/*
 * Uploads a local mail item to an IMAP folder and copies queued items between server folders. The
 * upload prefers APPEND with CATENATE, so parts already stored on the server are sent as URL
 * references and the rest as inline text. If CATENATE is unavailable or the server rejects it, the
 * whole message is streamed with a plain APPEND. Afterwards the new UID is taken from an APPENDUID
 * response or found by a Message-Id search, then recorded in the folder's UID-to-OID map under
 * messagesLock. Upload progress goes through currentProgress and totalProgress, which
 * ProgressStream shares with the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

using RenriVel.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Message;
using RenriVel.Storage.Synchronization;
using RenriVel.Mail.Streams;
using RenriVel.Mail;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Ssl;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Imap.Net;
using RenriVel.Imap.Exceptions;
using RenriVel.Threading;
using RenriVel.Storage.Filtering;
using RenriVel.Storage.Attachments;
using RenriVel.Storage.View.Modification;

#pragma warning disable 675

namespace RenriVel.Imap
{
    internal partial class Synchronizer: IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer
    {
        #region Commands
        private partial class AppendCommand: ImapCommand
        {
            /// <summary>
            /// Uploads an item.
            /// </summary>
            /// <param name="selectPath">Path of the folder.</param>
            /// <param name="item">The item to upload.</param>
            /// <param name="flagMask">Mask of upload flags.</param>
            private BasicResponse DoAppend(ConnectionContext context, string selectPath, IMailRepositoryItem item, MailFlags flagMask, WorkerStatus status)
            {
                BasicResponse response = null;
                // Only the flags allowed by flagMask are sent; the item's own flags outside the
                // mask are dropped from the APPEND.
                string flags = ImapFlags.FromMailFlags(item.Flags & flagMask, item.Type);
                if ((flagMask & MailFlags.SyncHack) != 0)
                {
                    foreach (var category in item.CategoryRelations)
                    {
                        // Each category becomes an extra keyword: the name is URI-escaped and
                        // encoded spaces turn into '+', so a category "Work Items" is sent as
                        // "Work+Items".
                        flags += " " + Uri.EscapeDataString(category.Category.Name).Replace("%20", "+");
                    }
                    // When the masked flags are empty the keyword loop leaves a leading space,
                    // which is trimmed here.
                    flags = flags.TrimStart();
                }

                bool ignoreExisting;
                {
                    bool performAppend = true;
                    bool usedCatenate = false;
                    // Snapshot of the folder's message count before uploading; the NOOP at the end
                    // compares against it.
                    uint preCatenateCount = FolderInfo.messageCount;
                    if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Catenate))
                    {
                        performAppend = false;
                        // The internal date is sent as UTC in the form day-month-year
                        // hour:minute:second with a literal "+0000" offset, formatted with the
                        // invariant culture so month names are always English.
                        response = context.Connection.RunCommand(new Command("APPEND", new FolderNameParameter(selectPath), "(" + flags + ")", new QuotedParameter(
                            item.ReceivedDate.ToUniversalTime().ToString("dd-MMM-yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture)),
                                "CATENATE", new ListParameter(PrepareCatenate(item.Structure, out usedCatenate))));

                        // Any other NO response is not retried: performAppend stays false and the
                        // failed response is returned to the caller.
                        if (response.Status == "NO" && response.Message.StartsWith("[BADURL "))
                        {
                            //retry as catenate almost succeeded, but failed on missing part
                            performAppend = true;
                        }
                        else if (response.Status == "BAD")
                        {
                            //fallback to simple upload (libraries will log protocol error so the admin will know)
                            performAppend = true;
                        }
                    }

                    if (performAppend)
                    {
                        // The plain upload sends the header stream, the encoded body and a closing
                        // CRLF as one literal, wrapped in ProgressStream so each read advances the
                        // progress bar.
                        AggregatedStream sourceStream = new AggregatedStream();
                        sourceStream.AddStream(item.Structure.HeaderStream);
                        sourceStream.AddStream(item.Structure.EncodedStream);
                        sourceStream.AddStream(new ScatteredMemoryStream(new byte[] { (byte)'\r', (byte)'\n' }));

                        response = context.Connection.RunCommand(new RenriVel.Imap.Base.AppendCommand(selectPath, flags,
                            item.ReceivedDate.ToUniversalTime().ToString("dd-MMM-yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture),
                            new ProgressStream(sourceStream, this, status)));
                    }

                    if (response.Status == "OK")
                    {
                        uint newUid = 0;

                        // A CATENATE upload with URL parts does not read through ProgressStream,
                        // so progress advances by the item size in one step (at least 1, so empty
                        // items still move it).
                        if (usedCatenate)
                        {
                            currentProgress += Math.Max((ulong)item.Size, 1);
                            status.Progress = (int)(currentProgress * 100 / totalProgress);
                        }

                        // Parses a response such as "[APPENDUID 38505 3955] Append completed":
                        // group 1 is the UID validity (38505) and group 2 the new UID (3955).
                        Match match = Regex.Match(response.Message, @"\[APPENDUID ([0-9]+) ([0-9]+)\].*");
                        bool uidFromResponse = false;
                        if (match.Success)
                        {
                            // The APPENDUID values are used only if the server announces UIDPLUS
                            // or is of one specific server type that sends them without announcing
                            // it.
                            if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.UidPlus) || context.ServerType == ImapServerType.GoDaddy)//http://blog.godaddy.com/godaddy-email-services-2015-q1-celebration-new-features-excellent-delivery-intros-euro-expansion/
                            {
                                uidFromResponse = true;
                                newUid = uint.Parse(match.Groups[2].Captures[0].Value, CultureInfo.InvariantCulture);
                                uint validity = uint.Parse(match.Groups[1].Captures[0].Value, CultureInfo.InvariantCulture);

                                lock (FolderInfo.messagesLock)
                                {
                                    // A higher validity than the cached one means the server
                                    // renumbered the folder: the new value is stored and, unless
                                    // nothing was cached yet (0), the local UID cache is cleared.
                                    uint cachedValidity = FolderInfo.CachedUidValidity;
                                    if (validity > cachedValidity)
                                    {
                                        if (Account.LoggingStream != null)
                                        {
                                            Account.LoggingStream.WriteLine("[IMAP] Cache reset, UIDVALIDITY on APPEND. Account: {0} Folder: {1} Old value: {2} New value: {3}", Account.Configuration.AccountName, Folder.Path, cachedValidity, validity);
                                        }
                                        FolderInfo.CachedUidValidity = validity;

                                        if (cachedValidity != 0)
                                        {
                                            FolderInfo.ResetCache();
                                        }
                                    }
                                    else if (validity < cachedValidity)
                                    {
                                        // A lower validity than the cached one makes the UID
                                        // unusable; newUid becomes 0, so the item is later removed
                                        // from the repository instead of being mapped.
                                        newUid = 0;
                                    }
                                }
                            }
                        }

                        // Fallback when no UID came from the response: the folder must have the
                        // 'r' access right and the message must carry a Message-Id header for a
                        // search to be possible.
                        if (!uidFromResponse && FolderInfo.HasAccessRights('r') && item.Structure.Headers.TryGetValue("Message-Id", out var messageId))
                        {
                            // The Message-Id is escaped for an IMAP quoted string so backslashes
                            // or quotes in the header cannot break the search command.
                            var searchResult = FolderInfo.SearchToUidSet("HEADER \"Message-Id\" \"" + EscapeQuoted(messageId) + "\"");
                            Sequence sequence = null;
                            // Only a single search hit is trusted; no hits or several hits leave
                            // newUid at 0.
                            if (searchResult != null && searchResult.Sequences.Count == 1)
                            {
                                foreach (var seq in searchResult.Sequences)
                                {
                                    sequence = seq;
                                }

                                lock (FolderInfo.messagesLock)
                                {
                                    // The hit must be a single UID rather than a range such as
                                    // 5:7, and must not already belong to another local item.
                                    if (sequence.RangeStart == sequence.RangeEnd && !FolderInfo.UidToOid.ContainsKey(sequence.RangeStart))
                                    {
                                        newUid = sequence.RangeStart;
                                    }
                                }
                            }
                        }

                        // An upload with no usable UID is not kept locally.
                        ignoreExisting = (newUid == 0);

                        if (newUid != 0)
                        {
                            lock (FolderInfo.messagesLock)
                            {
                                // If another item already owns this UID, the uploaded item is
                                // treated as a duplicate and removed instead of adding a second
                                // mapping.
                                if (!FolderInfo.UidToOid.ContainsKey(newUid))
                                {
                                    item.UniqueId = (long)newUid;
                                    FolderInfo.ItemRepository.ModifyItem(item, "uniqueId");
                                    // The stored parts' synchronization keys held the URLs used
                                    // for CATENATE; they are cleared now that the item has its own
                                    // UID.
                                    ResetUrls(item, item.Structure);
                                    FolderInfo.UidToOid.Add(newUid, item.Oid);
                                }
                                else
                                {
                                    ignoreExisting = true;
                                }
                            }
                        }

                        if (ignoreExisting)
                        {
                            // Removing the local item leaves the folder's entries to be built from
                            // what the server reports.
                            FolderInfo.ItemRepository.Remove(item);
                        }

                        // Runs only when the folder is selected and no new message was counted
                        // during the upload, so the server is prompted to report the appended
                        // message.
                        if (context.IsFolderSelected && preCatenateCount == FolderInfo.messageCount)
                        {
                            //no messages were appended while we uploaded, ask the server for pending updates
                            context.Connection.RunCommand(new Command("NOOP"));
                        }
                    }
                }
                return response;
            }

            private static string EscapeQuoted(string value)
            {
                // Backslashes are escaped before quotes; the reverse order would double the
                // backslashes added for the quotes. For example a"b\c becomes a\"b\\c. Null is
                // returned unchanged.
                return value == null ? value : value.Replace("\\", "\\\\").Replace("\"", "\\\"");
            }

            /// <summary>
            /// Builds the CATENATE argument list as alternating "TEXT" literal and "URL"
            /// quoted-string pairs in message order. Any text still pending after the recursion
            /// becomes the final TEXT literal.
            /// </summary>
            private object[] PrepareCatenate(IMimePart part, out bool usedCatenate)
            {
                List<object> result = new List<object>();
                AggregatedStream textStream = null;
                PrepareCatenate(result, ref textStream, part, out usedCatenate);

                if (textStream != null)
                {
                    result.Add("TEXT");
                    result.Add(new LiteralParameter(textStream));
                }

                return result.ToArray();
            }

            /// <summary>
            /// Walks the MIME tree depth first. Text is collected into lastStream until a part that
            /// can be referenced by URL is reached; at that point the pending text is emitted and
            /// lastStream is reset to null. usedCatenate is true only if at least one URL was
            /// emitted in this subtree.
            /// </summary>
            private void PrepareCatenate(List<object> catenateParameters, ref AggregatedStream lastStream, IMimePart part, out bool usedCatenate)
            {
                usedCatenate = false;

                // A multipart contributes its headers, its own content stream, an opening boundary
                // before each subpart and a closing boundary after the last one.
                if (part.ContentType.MediaType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                {
                    lastStream = lastStream ?? new AggregatedStream();
                    lastStream.AddStream(part.HeaderStream);
                    lastStream.AddStream(part.ContentStream);

                    foreach (var subpart in part.Subparts)
                    {
                        // A subpart sent by URL nulls lastStream, so the next boundary may have to
                        // start a new TEXT literal instead of being appended.
                        if (lastStream == null)
                        {
                            catenateParameters.Add("TEXT");
                            catenateParameters.Add(new LiteralParameter(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "\r\n"))));
                        }
                        else
                        {
                            lastStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "\r\n")));
                        }

                        PrepareCatenate(catenateParameters, ref lastStream, subpart, out bool usedSubCatenate);
                        if (usedSubCatenate)
                        {
                            usedCatenate = true;
                        }
                    }

                    // The closing boundary ends with "--", for example "\r\n--b1--\r\n" for
                    // boundary b1.
                    if (lastStream == null)
                    {
                        catenateParameters.Add("TEXT");
                        catenateParameters.Add(new LiteralParameter(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "--\r\n"))));
                    }
                    else
                    {
                        lastStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "--\r\n")));
                    }
                }
                else
                {
                    IStoredMimePart storedPart = part as IStoredMimePart;
                    // A leaf part with a synchronization key is referenced on the server by its
                    // URL; DBNull is treated the same as a missing key.
                    if (storedPart != null && storedPart.SynchronizationKey != null && !(storedPart.SynchronizationKey is DBNull))
                    {
                        string mimeUrl = storedPart.SynchronizationKey as string;

                        Uri mimeUri = new Uri(mimeUrl);
                        // Only the URL path is used. A path whose last segment is "TEXT" has those
                        // four characters replaced by "HEADER", so ".../TEXT" becomes
                        // ".../HEADER"; any other path gets ".MIME" appended for its header
                        // section.
                        string headerUri = (mimeUri.Segments[mimeUri.Segments.Length - 1] == "TEXT" ? mimeUri.AbsolutePath.Substring(0, mimeUri.AbsolutePath.Length - 4) + "HEADER" : mimeUri.AbsolutePath + ".MIME");
                        string textUri = mimeUri.AbsolutePath;

                        // Pending text must be emitted before the URLs to keep the parts in
                        // message order.
                        if (lastStream != null)
                        {
                            catenateParameters.Add("TEXT");
                            catenateParameters.Add(new LiteralParameter(lastStream));
                            lastStream = null;
                        }
                        catenateParameters.Add("URL");
                        catenateParameters.Add(new QuotedParameter(headerUri));
                        catenateParameters.Add("URL");
                        catenateParameters.Add(new QuotedParameter(textUri));
                        usedCatenate = true;
                    }
                    else
                    {
                        // A leaf with no server copy is sent inline as headers, encoded body and a
                        // CRLF.
                        lastStream = lastStream ?? new AggregatedStream();
                        lastStream.AddStream(part.HeaderStream);
                        lastStream.AddStream(part.EncodedStream);
                        lastStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n")));
                    }
                }
            }

            /// <summary>
            /// Recursively clears the synchronization key on every stored part of the item that has
            /// one, descending through all subparts.
            /// </summary>
            private void ResetUrls(IMailRepositoryItem item, IMimePart part)
            {
                IStoredMimePart storedPart = part as IStoredMimePart;
                if (storedPart != null)
                {
                    if (storedPart.SynchronizationKey != null)
                    {
                        FolderInfo.ItemRepository.SetPartSynchronizationKey(item, part.ToString(), null);
                    }
                }

                foreach (var subpart in part.Subparts)
                {
                    ResetUrls(item, subpart);
                }
            }

            /// <summary>
            /// Read-only wrapper that turns the bytes APPEND reads into progress on the owning
            /// command. Writing, seeking, setting the length or position, and flushing all throw.
            /// </summary>
            private class ProgressStream : Stream
            {
                readonly Stream baseStream;
                readonly WorkerStatus status;
                readonly AppendCommand command;

                public ProgressStream(Stream baseStream, AppendCommand command, WorkerStatus status)
                {
                    this.baseStream = baseStream;
                    this.command = command;
                    this.status = status;
                }

                public override int Read(byte[] buffer, int offset, int count)
                {
                    int result = baseStream.Read(buffer, offset, count);
                    // Clamped to totalProgress: with a total of 1000, a current value of 900 and a
                    // read of 200 bytes, progress becomes 1000 (100%), not 1100.
                    command.currentProgress = Math.Min(command.currentProgress + (ulong)result, command.totalProgress);
                    status.Progress = (int)(command.currentProgress * 100 / command.totalProgress);
                    return result;
                }

                public override void Write(byte[] buffer, int offset, int count)
                {
                    throw new NotSupportedException();
                }

                public override long Seek(long offset, SeekOrigin origin)
                {
                    throw new NotSupportedException();
                }

                public override void SetLength(long value)
                {
                    throw new NotSupportedException();
                }

                public override void Flush()
                {
                    throw new NotSupportedException();
                }

                public override bool CanRead
                {
                    get { return baseStream.CanRead; }
                }

                public override bool CanSeek
                {
                    get { return baseStream.CanSeek; }
                }

                public override bool CanWrite
                {
                    get { return false; }
                }

                public override long Length
                {
                    get { return baseStream.Length; }
                }

                public override long Position
                {
                    get { return baseStream.Position; }
                    set { throw new NotSupportedException(); }
                }
            }

            enum AppendItemState
            {
                AppendItem,
                Done,
                AskUser,
                CreateFolder,
                AppendItemNoFlags
            }

            /// <summary>
            /// The values double as task dialog button ids, so the value returned by status.Ask is
            /// cast straight back to this enum.
            /// </summary>
            enum AskUserResult
            {
                Cancel = 2,
                CreateFolder = 100,
                SkipItem = 102
            }

            /// <summary>
            /// With includeCreate the user chooses between creating the folder and skipping the
            /// item, with create as the default. Otherwise no dialog is shown and the item is
            /// skipped.
            /// </summary>
            AskUserResult AskUser(WorkerStatus status, bool includeCreate, string displayPath, IMailRepositoryItem item, BasicResponse response)
            {
                TaskDialog dialog = new TaskDialog();
                dialog.WindowTitle = String.Format(RenriVel.Resources.Protocols.Imap.Synchronizer.SynchronizationOfAccount, Account);
                dialog.MainInstruction = String.Format(RenriVel.Resources.Protocols.Imap.Synchronizer.FailedToUploadMesssage3, item.Envelope.Subject);

                if (includeCreate)
                {
                    dialog.Content = String.Format(RenriVel.Resources.Protocols.Imap.Synchronizer.MessageWasnTUploadedTo3, displayPath);
                    dialog.Buttons = new TaskDialogButton[] {
                                new TaskDialogButton((int)AskUserResult.CreateFolder, RenriVel.Resources.Protocols.Imap.Synchronizer.CreateFolder),
                                new TaskDialogButton((int)AskUserResult.SkipItem, RenriVel.Resources.Protocols.Imap.Synchronizer.SkipUpload)
                        };
                    dialog.DefaultButton = (int)AskUserResult.CreateFolder;
                }
                else
                {
                    // The failure is reported with the server's message, and the caller continues
                    // as if the user had chosen to skip.
                    status.ReportException(new MailExceptions.OperationException(status.Account, String.Format(RenriVel.Resources.Protocols.Imap.Synchronizer.UploadFailed, item.Envelope.Subject, displayPath), response.Message));
                    return AskUserResult.SkipItem;
                }

                return (AskUserResult)status.Ask(dialog);
            }
        }

        private partial class CopyCommand : ImapCommand
        {
            /// <summary>
            /// Queued items to copy, grouped later by their OldFolderId; null when the command
            /// copies online.
            /// </summary>
            readonly ICollection<IMailRepositoryItem> itemsToCopy;
            /// <summary>
            /// Source folder for an online copy; set only by the second constructor.
            /// </summary>
            readonly Folder sourceFolder;
            /// <summary>
            /// Pairs of new item and original item for an online copy; null in queued mode.
            /// </summary>
            readonly ICollection<RepositoryItemPair<IMailRepositoryItem>> itemsToCopyOnline;

            public CopyCommand(Synchronizer synchronizer, FolderInfo folderInfo, ICollection<IMailRepositoryItem> items): base(synchronizer, folderInfo)
            {
                this.itemsToCopy = items;
            }

            public CopyCommand(Synchronizer synchronizer, FolderInfo folderInfo, Folder sourceFolder, ICollection<RepositoryItemPair<IMailRepositoryItem>> items) : base(synchronizer, folderInfo)
            {
                this.sourceFolder = sourceFolder;
                this.itemsToCopyOnline = items;
            }

            /// <summary>
            /// Chooses the mode by whether itemsToCopy was given. Queued items are grouped by the
            /// OID of the folder they came from and copied one folder at a time. Online pairs all
            /// come from sourceFolder. Both modes send UIDs to ProcessCopy in batches.
            /// </summary>
            public override void ExecuteInternal(RenriVel.Commands.WorkerStatus status)
            {
                Dictionary<ulong, List<IMailRepositoryItem>> perFolder = new Dictionary<ulong, List<IMailRepositoryItem>>();
                status.UpdateStatus(RenriVel.Resources.Protocols.Imap.Synchronizer.CopyingMessagesCaption, "");
                status.Progress = 0;
                // One progress step per item, whichever collection this command holds.
                status.ProgressMaximum = (itemsToCopy == null ? itemsToCopyOnline.Count : itemsToCopy.Count);

                try
                {
                    if (itemsToCopy != null)
                    {
                        //first sort all items to be "uploaded" into folders
                        foreach (var item in itemsToCopy)
                        {
                            // Items are grouped by the OID of their source folder, because one
                            // COPY can only take UIDs from a single selected folder.
                            if (!perFolder.TryGetValue(item.OldFolderId, out List<IMailRepositoryItem> list))
                            {
                                perFolder.Add(item.OldFolderId, list = new List<IMailRepositoryItem>());
                            }
                            list.Add(item);
                        }

                        //now copy all uids from given folder
                        foreach (var folderPair in perFolder)
                        {
                            // Items whose source folder no longer exists locally cannot be copied
                            // and are dropped from the repository.
                            var dataFolder = RenriVel.Storage.Data.RepositoryFactory.FolderRepository.FindByOid(folderPair.Key);
                            if (dataFolder == null)
                            {
                                //folder doesn't exist anymore, this can happen when the user deletes the folder and decides to reset the change queue
                                FolderInfo.ItemRepository.Remove(folderPair.Value);
                                continue;
                            }

                            FolderInfo sourceFolderInfo = Synchronizer.GetFolderInfo(Folder.GetFolder(dataFolder.Path));
                            status.Detail = String.Format(RenriVel.Resources.Protocols.Imap.Synchronizer.CopyingMessagesDetail, GetDisplayPath(Account, sourceFolderInfo.Folder), GetDisplayPath(Account, this.FolderInfo.Folder));

                            SequenceSet uids = new SequenceSet();
                            List<IMailRepositoryItem> handled = new List<IMailRepositoryItem>();
                            foreach (var item in folderPair.Value)
                            {
                                handled.Add(item);
                                // Convert.ToUInt32 throws OverflowException for a UniqueId that is
                                // negative or larger than a 32-bit UID.
                                uids.Add(Convert.ToUInt32(item.UniqueId));

                                //can't put more than 340 (with some safety margin) IDs to the copy command, since the command (without parameters) has to be below 1000 characters
                                //aimed for max. 300, but I noticed some servers will use "13 * number of commas", which results in 4520 and hence error
                                //that's why so much safety margin
                                if (uids.Sequences.Count > 330)
                                {
                                    // The limit counts entries in the set's sequence list, not
                                    // items. When it is passed, this batch is copied and a fresh
                                    // set and list are started.
                                    int before = handled.Count;
                                    ProcessCopy(status, sourceFolderInfo, handled, uids);
                                    handled.Clear();
                                    uids = new SequenceSet();
                                    status.ProgressMaximum = itemsToCopy.Count;
                                    status.Progress += before;
                                }
                            }
                            //copy the rest
                            int beforeRest = handled.Count;
                            // ProcessCopy is skipped for an empty remainder, but progress is still
                            // advanced by zero.
                            if (beforeRest > 0)
                            {
                                ProcessCopy(status, sourceFolderInfo, handled, uids);
                            }
                            status.ProgressMaximum = itemsToCopy.Count;
                            status.Progress += beforeRest;
                        }
                    }
                    else
                    {
                        //online copy, connection needs to be up
                        SequenceSet uids = new SequenceSet();
                        List<IMailRepositoryItem> handled = new List<IMailRepositoryItem>();
                        FolderInfo sourceFolderInfo = Synchronizer.GetFolderInfo(sourceFolder);
                        foreach (var pair in itemsToCopyOnline)
                        {
                            // The new item takes the source folder and the original's UID, so the
                            // UID copied on the server matches what the item records.
                            pair.Item.OldFolderId = sourceFolder.dataObject.Oid;
                            pair.Item.UniqueId = pair.OriginalItem.UniqueId;
                            handled.Add(pair.Item);
                            uids.Add(Convert.ToUInt32(pair.OriginalItem.UniqueId));

                            //can't put more than 340 (with some safety margin) IDs to the copy command, since the command (without parameters) has to be below 1000 characters
                            //aimed for max. 300, but I noticed some servers will use "13 * number of commas", which results in 4520 and hence error
                            //that's why so much safety margin
                            if (uids.Sequences.Count > 330)
                            {
                                int before = handled.Count;
                                ProcessCopy(status, sourceFolderInfo, handled, uids);
                                handled.Clear();
                                uids = new SequenceSet();
                                status.ProgressMaximum = itemsToCopyOnline.Count;
                                status.Progress += before;
                            }
                        }
                        //copy the rest
                        int beforeRest = handled.Count;
                        if (beforeRest > 0)
                        {
                            ProcessCopy(status, sourceFolderInfo, handled, uids);
                        }
                        status.ProgressMaximum = itemsToCopyOnline.Count;
                        status.Progress += beforeRest;
                    }
                }
                finally
                {
                    // Runs even when copying throws, so the progress display always ends full and
                    // marked done.
                    status.Progress = status.ProgressMaximum;
                    status.Detail = RenriVel.Resources.Commands.Done;
                }
            }

            /// <summary>
            /// Only when the command is aborted before it starts running, for online copies: each
            /// item whose original still has OldFolderId 0 and whose folder or UID was changed gets
            /// the original's folder and UID back.
            /// </summary>
            public override void AbortExecution(bool inProgress)
            {
                base.AbortExecution(inProgress);

                if (!inProgress && itemsToCopyOnline != null)
                {
                    List<IMailRepositoryItem> toRestore = new List<IMailRepositoryItem>();
                    foreach (var item in itemsToCopyOnline)
                    {
                        if (item.OriginalItem.OldFolderId == 0)
                        {
                            //move wasn't done, restore original folder and uids
                            if (item.Item.OldFolderId != item.OriginalItem.FolderId || item.Item.UniqueId != item.OriginalItem.UniqueId)
                            {
                                item.Item.OldFolderId = item.OriginalItem.FolderId;
                                item.Item.UniqueId = item.OriginalItem.UniqueId;
                                toRestore.Add(item.Item);
                            }
                        }
                    }
                    if (toRestore.Count > 0)
                    {
                        // All restored items are saved in one call, and only the uniqueId and
                        // syncFolder fields are written.
                        FolderInfo.ItemRepository.Modify(toRestore, new[] { "uniqueId", "syncFolder" });
                    }
                }
            }
        }
        #endregion
    }
}
