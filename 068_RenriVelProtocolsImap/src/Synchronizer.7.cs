/*
 * Pushes locally changed message flags and labels of one IMAP folder to the server, then expunges
 * the messages stored as removed and deletes them from the local repository. ExecuteInternal opens
 * a connection context and runs ExecuteInternal2, which works in phases. First it masks pending
 * bits to the folder's permanent flags. Next it rewrites whole flag or label sets for items with a
 * pending Labeled bit. Then it groups the remaining per-flag changes into UID STORE commands of up
 * to 100 UIDs. The UIDs stored as removed are expunged with UID EXPUNGE when the server offers
 * UIDPLUS, and otherwise with a plain EXPUNGE after other deleted messages are unflagged. The file
 * also declares the fields and constructor of SynchronizeFoldersCommand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Interfaces;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;
using RenriVel.Serialization;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Imap
{
    internal partial class Synchronizer
    {
        private partial class SynchronizeFlagsCommand : ImapCommand
        {
            /// <summary>
            /// Runs one flag sync pass over the items field on the given open connection, moving
            /// progress from 0 to 33 and 66 of 100 between phases. Every server reply goes through
            /// ThrowIfConnectionBroken before its status is checked. A non-OK status is handled per
            /// item or per chunk instead of ending the pass, except in the expunge path for servers
            /// without UIDPLUS.
            /// </summary>
            private void ExecuteInternal2(WorkerStatus status, ConnectionContext context)
            {
                // Prepare
                var addByFlags = new Dictionary<MailFlags, ICollection<IMailRepositoryItem>>();
                // Both maps key on an exact flag combination, so items needing the same change
                // share one UID STORE; two items that both need Seen|Flagged land in one list
                // under that key.
                var removeByFlags = new Dictionary<MailFlags, ICollection<IMailRepositoryItem>>();
                ICollection<IMailRepositoryItem> list;
                // Collects Message-Id values of sent Gmail messages stored as removed; their
                // copies in the Sent folder are deleted after the UIDPLUS expunge.
                var removeCopiesInSentFolder = new List<string>();

                // Remove disallowed flags
                var permanentFlags = FolderInfo.PermanentFlags;

                // On Gmail, labels are synchronized through the Labeled bit, so it is added here
                // to keep it from being masked out below.
                if (context.ServerType == ImapServerType.Gimap) // Add labeled bit to permanent flags
                {
                    permanentFlags |= MailFlags.Labeled;
                }

                // A zero mask is treated as no restriction, so nothing is stripped when the folder
                // reports no permanent flags.
                if (permanentFlags != 0)
                {
                    var updateFlags = new List<IMailRepositoryItem>();

                    foreach (var x in items)
                    {
                        // Both copies of the pending bits are masked, the stored ulong and the
                        // FlagsItem MailFlags copy, so later phases never try to store a flag
                        // outside the mask.
                        x.Item.SynchronizationFlags &= (ulong)permanentFlags;
                        x.SynchronizationFlags &= permanentFlags;

                        // Items left with no pending bits are persisted now, because the later
                        // loops skip them and would never write the cleared value.
                        if (x.SynchronizationFlags == 0)
                        {
                            updateFlags.Add(x.Item);
                        }
                    }

                    if (updateFlags.Count > 0)
                    {
                        FolderInfo.ItemRepository.Modify(updateFlags, "syncFlags");
                    }
                }

                // Update server
                BasicResponse response;
                // Collects UIDs stored with the Removed flag; the whole-message path and the
                // batched +FLAGS path both add to it, and the expunge at the end works from it.
                var removedSet = new SequenceSet();

                foreach (var flagsItem in items)
                {
                    // Items without a server UID have never been uploaded, and items with no
                    // pending bits need nothing.
                    if (flagsItem.Item.UniqueId == null || flagsItem.SynchronizationFlags == 0) // Not synced before
                        continue;

                    // A pending Labeled bit means the whole flag or label set is rewritten in one
                    // command; on Gmail a locally removed message also goes this way, so its
                    // labels are cleared.
                    if ((flagsItem.SynchronizationFlags & MailFlags.Labeled) != 0 ||
                        ((flagsItem.Flags & MailFlags.Removed) != 0 && context.ServerType == ImapServerType.Gimap)) // Update user labels on whole message
                    {
                        if (context.ServerType == ImapServerType.Gimap)
                        {
                            // Gmail exposes starred as the \Starred label, so the list is the
                            // category names plus that label when starred, or empty when removed.
                            var labels = flagsItem.Item.CategoryNames.ToList();

                            if ((flagsItem.Flags & MailFlags.Removed) != 0)
                            {
                                labels.Clear();
                            }
                            else if ((flagsItem.Flags & MailFlags.Starred) != 0)
                            {
                                labels.Add("\\Starred"); // Label for starred
                            }

                            // UID STORE with X-GM-LABELS replaces the message's label set, and
                            // each label is sent as a folder-name parameter.
                            response =
                                context.Connection.RunCommand(new Command("UID STORE", flagsItem.Item.UniqueId.ToString(),
                                    "X-GM-LABELS", new ListParameter(labels.Select(c => new FolderNameParameter(c)).ToArray())));

                            ThrowIfConnectionBroken(response);

                            if (response.Status != "OK")
                            {
                                // On failure only the FlagsItem copy changes and the Item is not
                                // written, so the stored pending bits stay as they were.
                                flagsItem.SynchronizationFlags ^= MailFlags.Labeled;
                            }
                            else
                            {
                                // Success clears only the Labeled bit, so any other pending bits
                                // still send this item through the per-flag batching below.
                                flagsItem.SynchronizationFlags &= ~MailFlags.Labeled;
                                flagsItem.Item.SynchronizationFlags &= ~(ulong)MailFlags.Labeled;

                                FolderInfo.ItemRepository.ModifyItem(flagsItem.Item, "syncFlags");
                            }
                        }
                        else
                        {
                            // Servers other than Gmail get the categories as keywords appended to
                            // the system flags, and FLAGS.SILENT replaces the message's whole flag
                            // list with that text.
                            var newFlags = ImapFlags.FromMailFlags(flagsItem.Flags);

                            foreach (var category in flagsItem.Item.CategoryNames)
                            {
                                // Each category is percent-escaped and then rewritten into keyword
                                // characters: "Work Items" becomes "Work%20Items" and then
                                // "Work+Items", and "a/b" becomes "a%2Fb" and then "a'2Fb".
                                newFlags += " " + Uri.EscapeDataString(category)
                                                    .Replace("%20", "+").Replace("%", "'"); // Encode category name for IMAP
                            }

                            response =
                                context.Connection.RunCommand(
                                    new Command("UID STORE", flagsItem.Item.UniqueId.ToString(), "FLAGS.SILENT", "(" + newFlags.Trim() + ")"));

                            ThrowIfConnectionBroken(response);

                            if (response.Status != "OK")
                            {
                                flagsItem.SynchronizationFlags ^= MailFlags.Labeled;
                            }
                            else
                            {
                                // FLAGS.SILENT has already set every local flag, the removed one
                                // included, so the UID is queued for expunge here and not in the
                                // +FLAGS phase.
                                if ((flagsItem.Flags & MailFlags.Removed) != 0)
                                {
                                    removedSet.Add(Convert.ToUInt32(flagsItem.Item.UniqueId));

                                    if (context.ServerType == ImapServerType.Gimap && (flagsItem.Item.Flags & MailFlags.Sent) != 0 &&
                                        !string.IsNullOrEmpty(flagsItem.Item.Envelope.MessageId))
                                    {
                                        removeCopiesInSentFolder.Add(flagsItem.Item.Envelope.MessageId);
                                    }
                                }

                                // The full flag list was written, so every pending bit is cleared
                                // in both copies and the item drops out of the batching below.
                                flagsItem.SynchronizationFlags = 0;
                                flagsItem.Item.SynchronizationFlags = 0;

                                FolderInfo.ItemRepository.ModifyItem(flagsItem.Item, "syncFlags");
                            }
                        }
                    }
                }

                // Prepare
                var removedFlags = from i in items
                                   where i.Item.UniqueId != null && i.SynchronizationFlags != 0 && (i.SynchronizationFlags & MailFlags.Labeled) == 0
                                   let add = ~i.Flags & i.SynchronizationFlags
                                   let remove = i.Flags & i.SynchronizationFlags
                                   select new
                                              {
                                                  i.Item,
                                                  AddFlags = add,
                                                  RemoveFlags = remove
                                              };

                // Items whose FlagsItem copy still has Labeled set are left out. For the rest,
                // pending bits whose flag is clear locally form AddFlags and are sent with -FLAGS.
                // Pending bits whose flag is set locally form RemoveFlags and are sent with
                // +FLAGS. With Flags = Seen and pending bits Seen|Flagged, AddFlags is Flagged and
                // RemoveFlags is Seen.
                foreach (var flagsItem in removedFlags) // Setup flags
                {
                    if (flagsItem.AddFlags != 0)
                    {
                        addByFlags.TryGetValue(flagsItem.AddFlags, out list);

                        if (list == null)
                        {
                            list = new List<IMailRepositoryItem>();
                            addByFlags.Add(flagsItem.AddFlags, list);
                        }

                        list.Add(flagsItem.Item);
                    }

                    if (flagsItem.RemoveFlags != 0)
                    {
                        var removeFlags = flagsItem.RemoveFlags;

                        // On Gmail, a group that stores the Removed flag leaves HighPriority out
                        // of its key, so that bit is neither sent nor cleared with the group.
                        if (context.ServerType == ImapServerType.Gimap && (removeFlags & MailFlags.Removed) != 0)
                        {
                            removeFlags &= ~MailFlags.HighPriority;
                        }

                        removeByFlags.TryGetValue(removeFlags, out list);

                        if (list == null)
                        {
                            list = new List<IMailRepositoryItem>();
                            removeByFlags.Add(removeFlags, list);
                        }

                        list.Add(flagsItem.Item);
                    }
                }

                // 0x21 is 33 of the maximum of 100 set by ExecuteInternal.
                status.Progress = 0x21;

                foreach (var mailFlag in addByFlags)
                {
                    // At most 100 UIDs go into one command, which keeps each command line bounded.
                    foreach (var chunk in mailFlag.Value.Chunk(100))
                    {
                        var set = new SequenceSet(chunk.Select(i => Convert.ToUInt32(i.UniqueId)));
                        response =
                            context.Connection.RunCommand(new Command("UID STORE", set.ImapSequence, "-FLAGS.SILENT", "(" + ImapFlags.FromMailFlags(mailFlag.Key) + ")"));

                        ThrowIfConnectionBroken(response);

                        // On a failed store, the key bits are flipped back. The local flag returns
                        // to what the server still holds, the matching pending bits are cleared,
                        // and both fields are persisted.
                        if (response.Status != "OK")
                        {
                            foreach (var item in chunk)
                            {
                                item.Flags ^= mailFlag.Key;
                                item.SynchronizationFlags ^= (ulong)mailFlag.Key;
                            }

                            FolderInfo.ItemRepository.Modify(chunk, new[] { "flags", "syncFlags" });
                        }
                        else
                        {
                            foreach (var item in chunk)
                            {
                                // Only the bits in this group's key are cleared; an item can sit
                                // in one add group and one remove group, and each group clears its
                                // own part.
                                item.SynchronizationFlags &= (ulong)~mailFlag.Key;
                            }

                            FolderInfo.ItemRepository.Modify(chunk, "syncFlags");
                        }
                    }
                }

                // 0x42 is 66 of the maximum of 100.
                status.Progress = 0x42;

                foreach (var mailFlag in removeByFlags)
                {
                    foreach (var chunk in mailFlag.Value.Chunk(100))
                    {
                        var set = new SequenceSet(chunk.Select(i => Convert.ToUInt32(i.UniqueId)));
                        response =
                            context.Connection.RunCommand(new Command("UID STORE", set.ImapSequence, "+FLAGS.SILENT", "(" + ImapFlags.FromMailFlags(mailFlag.Key) + ")"));

                        ThrowIfConnectionBroken(response);

                        if (response.Status != "OK")
                        {
                            foreach (var item in chunk)
                            {
                                item.Flags ^= mailFlag.Key;
                                item.SynchronizationFlags ^= (ulong)mailFlag.Key;
                            }

                            FolderInfo.ItemRepository.Modify(chunk, new[] { "flags", "syncFlags" });
                        }
                        else
                        {
                            // When a successful +FLAGS includes Removed, every UID in the chunk is
                            // queued for expunge. On Gmail, the Message-Ids of sent messages are
                            // also recorded for the Sent-folder cleanup.
                            if ((mailFlag.Key & MailFlags.Removed) != 0)
                            {
                                foreach (var uid in set)
                                {
                                    removedSet.Add(uid);
                                }

                                if (context.ServerType == ImapServerType.Gimap)
                                {
                                    foreach (var item in chunk)
                                    {
                                        if ((item.Flags & MailFlags.Sent) != 0 && !string.IsNullOrEmpty(item.Envelope.MessageId))
                                        {
                                            removeCopiesInSentFolder.Add(item.Envelope.MessageId);
                                        }
                                    }
                                }
                            }

                            foreach (var item in chunk)
                            {
                                item.SynchronizationFlags &= (ulong)~mailFlag.Key;
                            }

                            FolderInfo.ItemRepository.Modify(chunk, "syncFlags");
                        }
                    }
                }

                // Expunge
                if (removedSet.IsEmpty)
                    return;

                // UIDPLUS allows expunging exactly the queued UIDs; a plain EXPUNGE would remove
                // every \Deleted message in the folder.
                if (context.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.UidPlus))
                {
                    foreach (var chunk in removedSet.Chunk(100).Select(chunk => new SequenceSet(chunk)))
                    {
                        response = context.Connection.RunCommand(new Command("UID EXPUNGE", chunk.ImapSequence));
                        ThrowIfConnectionBroken(response);

                        if (response.Status == "OK")
                        {
                            // Local records are deleted only for chunks the server reported OK; a
                            // failed chunk leaves its items in the repository.
                            RemoveRemovedItems(chunk);
                        }
                    }

                    // Remove duplicate messages in [Gmail]/Sent because of Gmail IMAP bug when messages are both "Starred" and "Sent"
                    if (removeCopiesInSentFolder.Count > 0)
                    {
                        // The Sent folder is searched and cleaned through its own folder info and
                        // connection context, separate from this folder's connection.
                        var folder = Account.GetSpecialFolder(SpecialFolderType.Sent, false);

                        if (folder != null)
                        {
                            var folderInfo = Synchronizer.GetFolderInfo(folder);

                            using (var sentContext = folderInfo.CreateConnectionContext())
                            {
                                foreach (var messageId in removeCopiesInSentFolder)
                                {
                                    // Backslashes are doubled first and double quotes escaped
                                    // second, so the Message-Id fits inside an IMAP quoted string
                                    // without doubling the backslashes added for quotes.
                                    var quotedMessageId = messageId.Replace("\\", "\\\\").Replace("\"", "\\\"");
                                    var uids = folderInfo.SearchToUidSet("HEADER \"Message-Id\" \"" + quotedMessageId + "\"");

                                    if (uids != null && !uids.IsEmpty)
                                    {
                                        // The matching copies are flagged \Deleted and then
                                        // expunged by UID on the Sent folder's connection.
                                        sentContext.Connection.RunCommand(new Command("UID STORE", uids.ImapSequence, "+FLAGS.SILENT (\\Deleted)"));
                                        sentContext.Connection.RunCommand(new Command("UID EXPUNGE", uids.ImapSequence));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This is for servers that doesn't have UID EXPUNGE :(
                    var removedAll = FolderInfo.SearchToUidSet("DELETED");

                    // A null search result ends the pass without expunging anything.
                    if (removedAll == null)
                        return;

                    // Messages already marked \Deleted on the server but not by this pass must
                    // survive the plain EXPUNGE; with server DELETED {5,7,9} and removedSet {7},
                    // notRemovedByUs is {5,9}.
                    var notRemovedByUs = new SequenceSet(removedAll);

                    foreach (var i in removedSet)
                    {
                        notRemovedByUs.Remove(i);
                    }

                    foreach (var chunk in notRemovedByUs.Chunk(100).Select(chunk => new SequenceSet(chunk)))
                    {
                        // \Deleted is cleared from those other messages first, and if any chunk
                        // fails the pass stops before EXPUNGE.
                        response = context.Connection.RunCommand(new Command("UID STORE", chunk.ImapSequence, "-FLAGS.SILENT", "(\\Deleted)"));
                        ThrowIfConnectionBroken(response);

                        if (response.Status != "OK")
                            return;
                    }

                    // EXPUNGE now removes only the queued UIDs, 7 in the example, and local
                    // records are deleted only when it returns OK.
                    response = context.Connection.RunCommand(new Command("EXPUNGE"));
                    ThrowIfConnectionBroken(response);

                    if (response.Status == "OK")
                    {
                        RemoveRemovedItems(removedSet);
                    }

                    // \Deleted is put back on the other messages, {5,9} in the example, whether or
                    // not the expunge succeeded.
                    foreach (var chunk in notRemovedByUs.Chunk(100).Select(chunk => new SequenceSet(chunk)))
                    {
                        response = context.Connection.RunCommand(new Command("UID STORE", chunk.ImapSequence, "+FLAGS.SILENT", "(\\Deleted)"));
                        ThrowIfConnectionBroken(response);
                    }
                }
            }

            /// <summary>
            /// Entry point for the command; folders whose actions still include creating the folder
            /// are skipped.
            /// </summary>
            public override void ExecuteInternal(WorkerStatus status)
            {
                if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0)
                {
                    return;
                }

                status.UpdateStatus(Resources.Synchronizer.SynchronizingMessageFlagsCaption,
                    string.Format(CultureInfo.InvariantCulture, Resources.Synchronizer.SynchronizingMessageFlagsDetail,
                        ((AccountBase)Account).Configuration.AccountName, GetDisplayPath(Account, Folder)));

                status.Progress = 0;
                status.ProgressMaximum = 100;

                try
                {
                    // The connection context is disposed after the pass, even when the pass
                    // throws.
                    using (var context = FolderInfo.CreateConnectionContext())
                    {
                        ExecuteInternal2(status, context);
                    }
                }
                catch (FolderOpenException)
                {
                }
                finally
                {
                    // Progress always ends at its maximum with the Done detail, including when the
                    // folder could not be opened, because FolderOpenException is caught and
                    // ignored.
                    status.Progress = status.ProgressMaximum;
                    status.Detail = Protocols.Resources.Protocols.Common.Done;
                }
            }

            /// <summary>
            /// Deletes local records in this folder whose unique id is in the set. The query
            /// matches both the folder's Oid and the UIDs widened to ulong, so the same UIDs in
            /// other folders are untouched.
            /// </summary>
            private void RemoveRemovedItems(SequenceSet removedSet)
            {
                FolderInfo.ItemRepository.Remove(FolderInfo.ItemRepository.Find(new QueryDefinition(BooleanQuery.MatchAll(
                                                                                                        new FolderIdQuery(((IRepositoryItem)FolderInfo.Folder.dataObject).Oid),
                                                                                                        new UniqueIdQuery<ulong>(removedSet.Select(x => (ulong)x))))));
            }

            /// <summary>
            /// One entry of the items being synchronized. Flags holds the local flags that changes
            /// are computed from. SynchronizationFlags is a MailFlags copy of the Item's pending
            /// bits, updated alongside the stored ulong.
            /// </summary>
            private class FlagsItem
            {
                public IMailRepositoryItem Item;
                public MailFlags Flags;
                public MailFlags SynchronizationFlags;
            }
        }

        private partial class SynchronizeFoldersCommand : ImapCommand
        {
            /// <summary>
            /// Defaults to Other, which the flag code treats as the non-Gmail case.
            /// </summary>
            private ImapServerType serverType = ImapServerType.Other;
            private Dictionary<string, IFolder> oldLocalSubfolders;

            private List<string> statusPaths;

            private List<string> sharedPaths;
            private List<string> sharedOwners;

            /// <summary>
            /// volatile makes writes to this flag visible to other threads without locking.
            /// </summary>
            private volatile bool commandInProgress;
            private bool hadAllMail, gotInbox;

            public SynchronizeFoldersCommand(Synchronizer synchronizer, FolderInfo folderInfo)
                : base(synchronizer, folderInfo)
            {
            }
        }
    }
}
