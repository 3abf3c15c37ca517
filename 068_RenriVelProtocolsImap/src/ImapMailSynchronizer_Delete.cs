/*
 * Removes mail items from an IMAP folder on the server and reports which items were processed and
 * which failed. Delete blocks on DeleteAsync and passes its two lists to the delete context as
 * commits and reverts. DeleteAsync opens a connection for the folder and takes one of three paths.
 * On Gmail, when the folder's special type is Trash and the server can move, it moves the items to
 * the account's Trash folder and expunges them there by UID. On servers with UIDPLUS it expunges
 * the collected UIDs directly. Otherwise it clears other messages' \Deleted flags, expunges, then
 * restores those flags.
 */
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapMailSynchronizer
    {
        /// <summary>
        /// Deletes the items on the server (see DeleteAsync) for the deletion queue: processed items
        /// are committed, failed ones reverted.
        /// </summary>
        protected override void Delete(IItemDeleteContext<MailItem> deleteContext, Folder folder, IEnumerable<MailItem> items, CancellationToken cancellationToken)
        {
            // Blocks synchronously on the async delete. Either returned list may be null, so both
            // loops fall back to an empty collection; a null processed list commits nothing.
            var (processedItems, failedItems) = DeleteAsync(folder, items, cancellationToken).GetAwaiter().GetResult();
            foreach (var item in processedItems ?? [])
                deleteContext.Commit(item);
            foreach (var item in failedItems ?? [])
                deleteContext.Revert(item);
        }

        /// <summary>
        /// The items that could not be deleted (or moved), as the finished result of the delete:
        /// taken into a list and logged.
        /// </summary>
        private Task<IEnumerable<MailItem>?> MoveFailedAndTaskCompleted(IEnumerable<MailItem>? failedItems, ConnectionContext context)
        {
            // ToList enumerates a lazily built sequence once, so the logged count and the returned
            // list agree; a null input stays null. The context argument is not used.
            var failed = failedItems?.ToList();
            if (loggingEnabled && failed is { Count: > 0 })
                TraceLog($"{failed.Count} item(s) failed", null, nameof(DeleteAsync));
            // Returns an already completed task, so awaiting it never yields.
            return Task.FromResult<IEnumerable<MailItem>?>(failed);
        }

        /// <summary>
        /// Returns a tuple in which either list may be null, which Delete treats as empty. Items
        /// are matched on the server by the UID read through TryGetUid; items without one drop out
        /// of every UID set built here.
        /// </summary>
        public async Task<(IEnumerable<MailItem>? processedItems, IEnumerable<MailItem>? failedItems)> DeleteAsync(
        Folder folder, IEnumerable<MailItem> items, CancellationToken cancellationToken)
        {
            if (loggingEnabled)
            {
                // These UIDs are collected only for the start trace; items without a UID are
                // simply left out of the log line.
                SequenceSet loggedUids = new SequenceSet();

                uint u;
                foreach (MailItem item in items)
                {
                    if (item.TryGetUid(out u))
                        loggedUids.Add(u);
                }

                TraceLog("Start", $"folder: {folder.ToLogString()}, items: {loggedUids}", nameof(DeleteAsync));
            }

            // The source folder's info supplies the main connection context. The Gmail path also
            // creates separate contexts from the Trash folder's info.
            FolderInfo fsync = GetFolderInfo(folder);

            await using (ConnectionContext context = await fsync.CreateConnectionContextAsync()
                .ConfigureAwait(false))
            {
                /*
                 * With Gmail, moving to Trash is the only operation that also marks as deleted and
                 * expungue the messages at the same time. As a result, our application needs both
                 * paths (deleting from folder or from Trash).
                 */
                if (context.ServerType.IsGmail() && folder.SpecialType == SpecialFolderType.Trash && context.Capabilities.CanMove)
                {
                    if (loggingEnabled)
                    {
                        TraceLog("On Gmail move to Trash first", null, nameof(DeleteAsync));
                    }

                    // Looks up the account's Trash folder, passing false as the second argument.
                    Folder? trashFolder = ImapAccount.GetSpecialFolder(SpecialFolderType.Trash, false);

                    if (trashFolder is null)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("End: ERROR - No Gmail Trash fount", null, nameof(DeleteAsync));
                        }

                        // Without a Trash folder, nothing is processed and every input item is
                        // returned as failed, bypassing MoveFailedAndTaskCompleted.
                        return (null, items);
                    }

                    FolderInfo trashFsync = GetFolderInfo(trashFolder);

                    // The move result is read in three parts: deletedItems, succeededItems and
                    // failedItems.
                    MoveResult moveResult = await MoveAsync(folder, items, trashFolder, false, cancellationToken)
                        .ConfigureAwait(false);

                    // tempUids pairs each item with the UID used to expunge it from Trash.
                    // tempItems collects items that could not be given such a UID.
                    List<(MailItem, uint)>? tempUids = null;
                    List<MailItem>? tempItems = null;

                    /*
                     * It was moved to trash, but it failed to find it there so it wasn't really possible to
                     * expunge them. We have to search them in trash so we can expunge them properly.
                     */
                    if (moveResult.deletedItems is not null)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("MOVE result: Some items were missing in the source folder, " +
                                "let's search for them in the Trash folder...", null, nameof(DeleteAsync));
                        }

                        await using (ConnectionContext trashContext = await trashFsync.CreateConnectionContextAsync()
                            .ConfigureAwait(false))
                        {
                            foreach (MailItem item in moveResult.deletedItems)
                            {
                                // The null-forgiving operator does not stop a null here; the null
                                // check on the next line does. The Message-ID search is used only
                                // when the account's AvoidSearchByMessageId setting is off.
                                string messageId = item.Envelope.MessageId.ToEncodedString()!;
                                bool fallbackToMessageId = messageId is not null &&
                                    !context.Account.AdvancedParameters.AvoidSearchByMessageId;

                                SequenceSet? subTrashSet = null;

                                if (fallbackToMessageId)
                                {
                                    /*
                                     * There is a REALLY low chance that when not finding it by UID we find it using
                                     * the Message-Id and by garbage, obviously the same Message-Id, that is in both
                                     * Inbox and Trash... but let's take a risk of it!
                                     */
                                    (BasicResponse response, SequenceSet set) = await trashContext.RunMessageIdSearchCommandAsync(messageId!, item.Envelope.OriginationDate)
                                        .ConfigureAwait(false);

                                    // A null or non-OK response, or a null set, turns the fallback
                                    // off, so the item goes to tempItems below.
                                    if (response is not null && response.IsOK && set is not null)
                                        subTrashSet = set;
                                    else
                                        fallbackToMessageId = false;
                                }

                                // Only the first UID of a match is used. For example, if the
                                // search returns {57, 90}, the item is paired with 57. An empty
                                // match also sends the item to tempItems.
                                if (fallbackToMessageId && !subTrashSet!.IsEmpty)
                                {
                                    (tempUids ??= new()).Add((item, subTrashSet.First()));
                                }
                                else
                                {
                                    (tempItems ??= new()).Add(item);
                                }
                            }
                        }
                    }

                    if (moveResult.succeededItems?.Any() == true)
                    {
                        // Moved items whose UID can be read are paired with that UID; the rest
                        // join tempItems.
                        tempUids ??= new();

                        foreach (MailItem item in moveResult.succeededItems)
                        {
                            uint uid;
                            if (item.TryGetUid(out uid))
                                tempUids.Add((item, uid));
                            else
                                (tempItems ??= new()).Add(item);
                        }
                    }

                    if (tempUids is not null && tempUids.Count > 0)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("Expunge items from trash", null, nameof(DeleteAsync));
                        }

                        // One UID set covers every pair, whether it came from a Message-ID match
                        // or from a successful move.
                        SequenceSet uids = new SequenceSet(tempUids.Select(t => t.Item2));

                        await using (ConnectionContext trashContext = await trashFsync.CreateConnectionContextAsync()
                            .ConfigureAwait(false))
                        {
                            // The check below reads uids.IsEmpty after this call. A UID search is
                            // therefore run when the expunge returns false or the set is still
                            // non-empty.
                            bool uidPlusExpunge = await trashContext.RunUidExpungeCommand(uids)
                                .ConfigureAwait(false);

                            if (!uidPlusExpunge || !uids.IsEmpty)
                            {
                                (BasicResponse response, SequenceSet? set) = await context.RunUidSearchUidsCommandAsync(uids)
                                    .ConfigureAwait(false);

                                if (response is not null && response.IsOK && set is not null)
                                    uids = set;
                            }

                            if (loggingEnabled)
                            {
                                TraceLog("End", null, nameof(DeleteAsync));
                            }

                            // Paired items are reported through the Trash folder's MessagesRemoved
                            // and tempItems through the source folder's. Both results are
                            // concatenated into the processed list, so items not found in Trash
                            // are also counted as processed.
                            IEnumerable<MailItem> processedItemsTemp = trashFsync.SynchronizationProperties.MessagesRemoved(
                                tempUids.Select(t => t.Item1));

                            IEnumerable<MailItem>? failedItemsTemp = fsync.SynchronizationProperties.MessagesRemoved(tempItems);

                            // The failed list here holds only the move's failedItems.
                            return (processedItemsTemp.Concat(failedItemsTemp ?? Enumerable.Empty<MailItem>()), await MoveFailedAndTaskCompleted(moveResult.failedItems, context).ConfigureAwait(false));
                        }
                    }

                    if (loggingEnabled)
                    {
                        TraceLog("End: No items moved or found in Trash", null, nameof(DeleteAsync));
                    }

                    // Reached when no UIDs were collected. tempItems may be null and is passed on
                    // as is.
                    return (fsync.SynchronizationProperties.MessagesRemoved(tempItems),
                        await MoveFailedAndTaskCompleted(moveResult.failedItems, context).ConfigureAwait(false));
                }

                // Runs for every non-Gmail server, and on Gmail when the folder is not Trash or
                // MOVE is unavailable.
                SequenceSet expungeSet = new SequenceSet();

                uint uidTemp;
                foreach (MailItem item in items)
                {
                    if (item.TryGetUid(out uidTemp))
                        expungeSet.Add(uidTemp);
                }

                // If no item has a UID, nothing is processed and all input items are returned as
                // failed.
                if (expungeSet.IsEmpty)
                {
                    if (loggingEnabled)
                    {
                        TraceLog("End: ERROR - No UIDs to expunge found", null, nameof(DeleteAsync));
                    }

                    return (null, await MoveFailedAndTaskCompleted(items, context).ConfigureAwait(false));
                }

                // With UIDPLUS, UID EXPUNGE removes only the listed messages, so other \Deleted
                // messages in the folder are left alone and no flag juggling is needed.
                if (context.Capabilities.HasCapability(ImapCapabilities.UidPlus))
                {
                    if (loggingEnabled)
                    {
                        TraceLog("Server has UIDPLUS capability", null, nameof(DeleteAsync));
                    }

                    bool expunged = await context.RunUidExpungeCommand(expungeSet)
                        .ConfigureAwait(false);

                    if (loggingEnabled && !expungeSet.IsEmpty)
                    {
                        TraceLog("ERROR - expunge failed, searching for remaining uids to validate server state...", null, nameof(DeleteAsync));
                    }
                    else if (!expunged && loggingEnabled)
                    {
                        TraceLog("ERROR - expunge failed", null, nameof(DeleteAsync));
                    }

                    // When expungeSet is non-empty after the expunge call, fsync.awg is awaited
                    // before the results are built.
                    if (!expungeSet.IsEmpty)
                    {
                        await fsync.awg().ConfigureAwait(false);
                    }

                    if (loggingEnabled)
                    {
                        TraceLog("End", null, nameof(DeleteAsync));
                    }

                    // The processed and failed lists come from fsync.awh and fsync.awj, each given
                    // items by reference.
                    return (fsync.awh(ref items), await MoveFailedAndTaskCompleted(fsync.awj(ref items), context).ConfigureAwait(false));
                }

                if (loggingEnabled)
                {
                    TraceLog("Server does not have UIDPLUS capability, search for messages currently marked as \\Deleted first...", null, nameof(DeleteAsync));
                }

                // A plain EXPUNGE removes every message flagged \Deleted in the folder. Messages
                // already flagged are therefore found, unflagged, and reflagged after the expunge
                // so that they survive. tempSet starts as the unbounded range from UID 1.
                SequenceSet? previousDeletedSet = null;
                SequenceSet? tempSet = SequenceSet.CreateUnbounded(1u);

                // The loop repeats only when a message-limit response code shows the search
                // covered part of the range. Every other pass ends in a return.
                do
                {
                    (BasicResponse response, SequenceSet? set) = await context.RunUidSearchUidsCommandAsync(tempSet, "DELETED")
                        .ConfigureAwait(false);

                    if (set is not null && !set.IsEmpty)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("Some messages are currently marked as \\Deleted, remember them and remove the flag", null, nameof(DeleteAsync));
                        }

                        // If the flag cannot be removed, the method stops before expunging:
                        // nothing is processed, and the failed list comes from fsync.awj.
                        if (await context.RunUidStoreMinusDeletedCommand(set)
                            .ConfigureAwait(false) == false)
                        {
                            if (loggingEnabled)
                            {
                                TraceLog("End", null, nameof(DeleteAsync));
                            }

                            return (null, await MoveFailedAndTaskCompleted(fsync.awj(ref items), context).ConfigureAwait(false));
                        }

                        // Flagged UIDs are accumulated across passes into one merged, ordered set,
                        // so all of them are reflagged after the expunge.
                        if (previousDeletedSet is null)
                            previousDeletedSet = set;
                        else
                            previousDeletedSet = new SequenceSet(set, previousDeletedSet)
                                .AsOrdered();
                    }

                    if (response.ResponseCode is MessageLimitResponseCode mLimitCode)
                    {
                        // The next pass searches tempSet sliced to the lowest processed UID
                        // reported by the server, then continues the loop.
                        tempSet = tempSet.SliceTo(mLimitCode.LowestProcessedUid);

                        continue;
                    }

                    if (loggingEnabled)
                    {
                        TraceLog("Expunge messages", null, nameof(DeleteAsync));
                    }

                    // By this point no other message in the folder carries \Deleted, so the
                    // expunge affects only the messages meant to be removed.
                    bool expunged = await context.RunExpungeCommand(expungeSet).ConfigureAwait(false);

                    if (previousDeletedSet is not null && !previousDeletedSet.IsEmpty)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("Some messages were previously marked as \\Deleted, restore the flag", null, nameof(DeleteAsync));
                        }

                        // The result of reflagging replaces the expunge result in expunged.
                        expunged = await context.RunUidStorePlusDeletedCommand(previousDeletedSet)
                            .ConfigureAwait(false);
                    }

                    if (loggingEnabled && !expungeSet.IsEmpty)
                    {
                        TraceLog("ERROR - expunge failed, searching for remaining uids to validate server state...", null, nameof(DeleteAsync));
                    }
                    else if (!expunged && loggingEnabled)
                    {
                        TraceLog("ERROR - expunge failed", null, nameof(DeleteAsync));
                    }

                    // As on the UIDPLUS path, a non-empty expungeSet leads to awaiting fsync.awg.
                    if (!expungeSet.IsEmpty)
                    {
                        await fsync.awg().ConfigureAwait(false);
                    }

                    if (loggingEnabled)
                    {
                        TraceLog("End", null, nameof(DeleteAsync));
                    }

                    // Builds the result the same way as the UIDPLUS path, from fsync.awh and
                    // fsync.awj.
                    return (fsync.awh(ref items), await MoveFailedAndTaskCompleted(fsync.awj(ref items), context).ConfigureAwait(false));
                }
                while (true);
            }
        }
    }
}
