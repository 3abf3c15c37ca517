/*
 * Moves a set of mail items from one IMAP folder to another. It prefers UID MOVE and falls back to
 * UID COPY followed by a delete of the originals when the server lacks MOVE or answers BAD. After
 * the transfer it maps each source UID to its new target UID, either from a COPYUID response code
 * or by searching the target folder by Message-ID, and rewrites the item's unique id and mod-seq.
 * Items that could not be mapped are checked again against the source folder and split into failed
 * (still there) and deleted. On Gmail it then checks \Inbox labels and categories, refreshes the
 * target's ID-to-UID table with a UID FETCH, and resynchronizes the target when the counts
 * disagree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Represents a mail message synchronizer communicating over the IMAP protocol.
/// </summary>
internal partial class ImapMailSynchronizer
{
    /// <summary>
    /// Every item must carry a UID, because GetUidOrThrow is called on each one. The returned
    /// MoveResult holds the items recorded as added to the target, the failed items and the deleted
    /// items; a NO reply or a failed COPY reports every item as failed. Cancellation is checked
    /// between steps and does not abort a command already sent.
    /// </summary>
    public async System.Threading.Tasks.Task<MoveResult> MoveAsync(Folder folder,
        IEnumerable<MailItem> items, Folder targetFolder, bool checkGmailInboxTags, CancellationToken cancellationToken)
    {
        // The assert fires only in debug builds; the check below also throws in release builds.
        System.Diagnostics.Debug.Assert(ImapAccount.ConnectionPool != null);
        if (ImapAccount.ConnectionPool == null)
            throw new InvalidOperationException("$ImapAccount was not properly initialized - $ConnectionPool was null");

        // The select path of the target is the mailbox name passed to both UID MOVE and UID COPY.
        string targetPath = ImapAccount.GetSelectPath(targetFolder);
        if (loggingEnabled)
        {
            TraceLog("Start", $"folder: {folder.ToLogString()}, targetFolder: {targetPath}");
        }

        // Both FolderInfo objects carry command, synchronization and notification state for their
        // folder, and this method both reads and updates that state.
        FolderInfo sourceFolderInfo = GetFolderInfo(folder);
        FolderInfo targetFolderInfo = GetFolderInfo(targetFolder);

        // The finally block at the end disposes this source-folder context only if it was created,
        // so it stays null until creation succeeds.
        ConnectionContext? context = null;

        // The later steps treat a null value here as its default: itemsToProcess falls back to all
        // items, a null failedItems means no failure has been recorded, and a null succeededItems
        // makes later checks use items instead.
        IEnumerable<MailItem>? itemsToProcess = null;
        List<MailItem>? failedItems = null;
        List<MailItem>? succeededItems = null;
        List<MailItem>? deletedItems = null;

        try
        {
            context = await sourceFolderInfo.CreateConnectionContextAsync().ConfigureAwait(false);

            // One set holds the UIDs of all items, and both MOVE and COPY send it to the server as
            // a single command.
            SequenceSet sq = new SequenceSet(items.Select(i => i.GetUidOrThrow()));
            Debug.Assert(sq.Count > 0, "Empty sequence");

            // HandleOkNotification fills this variable while the command runs; after MOVE or COPY
            // it falls back to the response code of the tagged reply.
            CopyUidResponseCode? copyUid = null;

            // Keeps the COPYUID response code of the OK reply, so source UIDs can be mapped to
            // the new target UIDs.
            bool HandleOkNotification(OkNotification okn)
            {
                // It returns true only when the notification carries a COPYUID code, which it
                // keeps as the last one seen.
                if (okn.ResponseCode is CopyUidResponseCode code)
                {
                    copyUid = code;
                    return true;
                }

                return false;
            }

            // The first failure creates failedItems and adds to succeededItems every item that
            // comes before the failed one in items, compared by reference. For example, with items
            // A, B, C and a first failure on C, failed becomes [C] and A, B are added to
            // succeeded. Any later failure is only appended to failedItems.
            void HandleFailure(MailItem item)
            {
                if (failedItems == null)
                {
                    failedItems = new List<MailItem> { item };
                    succeededItems ??= new List<MailItem>();

                    foreach (var other in items)
                    {
                        if (ReferenceEquals(other, item))
                            break;

                        succeededItems.Add(other);
                    }
                }
                else
                {
                    failedItems.Add(item);
                }
            }

            // Reclassifies the given items by asking the source folder which UIDs of sq still
            // exist. An item found there is failed, and any other item is deleted. For example, if
            // the problem UIDs are 5 and 9 and the search returns only 5, item 5 is failed and
            // item 9 is deleted.
            async Task ProcessRemainingItems(IEnumerable<MailItem> problematicItems)
            {
                // failedItems is rebuilt from scratch, so earlier entries are replaced by the
                // server's answer.
                failedItems = null;
                var onServer = new SequenceSet();
                var searchSet = sq;
                while (true)
                {
                    var (searchResponse, found) = await context!.RunUidSearchUidsCommandAsync(searchSet).ConfigureAwait(false);
                    if (found is { IsEmpty: false })
                        onServer = new SequenceSet(found, onServer).AsOrdered();

                    // A MESSAGELIMIT response code means the server processed only part of the
                    // set. The loop keeps searching the rest until a reply comes back without that
                    // code.
                    if (searchResponse.ResponseCode is not MessageLimitResponseCode limit)
                        break;

                    // The set is cut at the lowest UID the server reported as processed, and the
                    // search runs again on the result.
                    searchSet = searchSet.SliceTo(limit.LowestProcessedUid);
                }

                foreach (var item in problematicItems)
                {
                    if (onServer.Contains(item.GetUidOrThrow()))
                        (failedItems ??= new List<MailItem>()).Add(item);
                    else
                        (deletedItems ??= new List<MailItem>()).Add(item);
                }
            }
            // msgsToCopy is the number of messages expected in the target, and it is compared with
            // the outcome near the end. The counter set on the target is read later; if it is
            // still above zero, that is logged as expected EXISTS notifications that were not
            // received.
            uint msgsToCopy = sq.Count;
            targetFolderInfo.CommandProperties.NumberOfMessagesExpectedToAppear = msgsToCopy;
            bool isMove = context.Capabilities.CanMove;
            BasicResponse? response = null;
            // The body runs at most once. A BAD reply clears isMove and continues, which leaves
            // the loop and enters the COPY path below, while every other outcome returns, throws
            // or breaks.
            while (isMove)
            {
                if (loggingEnabled)
                {
                    TraceLog("Server supports MOVE");
                }

                // The set is built from sq, handed to the source's vanish expectation and locked
                // while it is checked, so other code may change it at the same time. Any UID still
                // in it after MOVE is treated as not yet removed from the source.
                SequenceSet nonExpungedUids = new SequenceSet(sq, true);

                // Without QRESYNC, servers report expunges as EXPUNGE sequence numbers rather than
                // VANISHED UIDs. So when the source's content or ID-to-UID table is not
                // synchronized, a SEARCH first records the sequence ids of the moved UIDs in that
                // table. UIDONLY connections skip this step.
                if (!sourceFolderInfo.SynchronizationProperties.SynchronizedContent
                    || !sourceFolderInfo.SynchronizationProperties.SynchronizedIdToUidTable)
                {
                    if (!context.Capabilities.HasCapability(ImapCapabilities.QResync) && nonExpungedUids.Count > 0 && !context.UidOnlyEnabled)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("folder is not synchronized, trying to update ID-to-UID table first...",
                                $"folder: {sourceFolderInfo.Folder.ToLogString()}, uids: {nonExpungedUids}");
                        }

                        await context.Connection.RunSearchUidsCommandAsync(nonExpungedUids, context.Capabilities.CanESearch,
                                ids => new ItemTransferState { sourceFolderInfo = sourceFolderInfo, nonExpungedUids = nonExpungedUids }.UpdateIdToUid(ids)).ConfigureAwait(false);

                        // Cancellation is honoured here, before MOVE is sent and after the table
                        // update.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                bool succeeded = false;
                // pre-add the expected UIDs so they are not accidentally detected as vanished in the case the MOVE fails (without deleting anything)
                sourceFolderInfo.CommandProperties.SetUidsExpectedToVanish(nonExpungedUids);
                // flag records the reply: 0 for OK, 1 for BAD (retry as COPY) and 2 for NO (the
                // whole batch failed). An exception is caught and rethrown only after the vanish
                // expectation has been cleared and checked.
                Exception? resultException = null;
                byte flag = 0;
                try
                {
                    response = await context.Connection.RunCommandAsync<OkNotification>(Command.UidMove(sq, targetPath),
                        HandleOkNotification).ConfigureAwait(false);

                    // On BAD a pending cancellation throws; without one, the loop falls back to
                    // COPY.
                    if (response.IsBAD)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        isMove = false;
                        flag = 1;
                    }
                    else if (response.IsNO)
                    {
                        flag = 2;
                    }
                    else
                    {
                        // The count is equal only if no expunge of the moved UIDs has been seen
                        // during MOVE. In that case a NOOP is sent so the server can deliver the
                        // pending untagged notifications before the result is checked.
                        bool ok = false;
                        lock (nonExpungedUids)
                        {
                            if (response.IsOK && !nonExpungedUids.IsEmpty && nonExpungedUids.Count == sq.Count && !cancellationToken.IsCancellationRequested)
                            {
                                ok = true;
                            }
                        }

                        if (ok)
                        {
                            await context.Connection.RunCommandAsync(Command.NOOP).ConfigureAwait(false); // collect all untagged notifications
                        }
                        // MOVE counts as succeeded on any reply that is neither BAD nor NO,
                        // whether or not the NOOP was sent.
                        succeeded = true;
                    }
                }
                catch (Exception ex)
                {
                    resultException = ex;
                }

                // Clearing the expectation returns the UIDs that were still expected to vanish.
                sourceFolderInfo.CommandProperties.SetUidsExpectedToVanish(null, out SequenceSet? vanishing);
                if (succeeded && vanishing?.IsEmpty == false)
                {
                    do
                    {
                        (BasicResponse searchResult, SequenceSet? searchResults) = await context.RunUidSearchUidsCommandAsync(vanishing).ConfigureAwait(false);
                        // If a search of the source still finds one of those UIDs and it also
                        // appears in nonExpungedUids, the source's synchronization state is reset
                        // and an ImapException is thrown. The message names VANISHED or EXPUNGE,
                        // depending on QRESYNC.
                        if (searchResults != null && !searchResults.IsEmpty && searchResults.Intersect(nonExpungedUids).Any()) // some successfuly expunged message(s) have not been removed!?
                        {
                            sourceFolderInfo.SynchronizationProperties.Reset();
                            throw new ImapException(context.Account, string.Format(Resources.Imap.InvalidExpungeNotification, context.Capabilities.HasCapability(ImapCapabilities.QResync) ? "VANISHED" : "EXPUNGE", "MOVE"));
                        }

                        // Paging follows the same MESSAGELIMIT rule as the search in
                        // ProcessRemainingItems.
                        if (searchResult.ResponseCode is MessageLimitResponseCode limit)
                        {
                            vanishing = vanishing.SliceTo(limit.LowestProcessedUid);
                            continue;
                        }
                        break;
                    }
                    while (true);
                }

                if (resultException != null)
                {
                    // ExceptionDispatchInfo rethrows the captured exception and keeps its original
                    // stack trace.
                    ExceptionDispatchInfo.Capture(resultException).Throw();
                }

                if (flag == 1)
                {
                    continue;
                }

                if (flag == 2)
                {
                    // On NO every item is returned as failed, and nothing is added or deleted.
                    return new MoveResult(null, items, null);
                }

                // UIDs with no reported expunge are checked on the source itself; any the search
                // does not find count as moved. For example, with sq {10,11,12}, 12 still in
                // nonExpungedUids and an empty search result, all three items become moved.
                if (!nonExpungedUids.IsEmpty)
                {
                    List<MailItem> remainingItems = new List<MailItem>((int)nonExpungedUids.Count);
                    SequenceSet remainingUids = new SequenceSet();
                    // The capacity is sq.Count minus the remaining count, clamped at zero.
                    List<MailItem> movedItems = new List<MailItem>(Math.Max(0, (int)sq.Count - remainingItems.Capacity));
                    foreach (MailItem item in items)
                    {
                        uint uid = item.GetUidOrThrow();
                        if (nonExpungedUids.Contains(uid))
                        {
                            remainingItems.Add(item);
                            remainingUids.Add(uid);
                        }
                        else
                        {
                            movedItems.Add(item);
                        }
                    }

                    if (!remainingUids.IsEmpty)
                    {
                        SequenceSet? foundUids = (await context.RunUidSearchUidsCommandAsync(remainingUids).ConfigureAwait(false)).searchResults;
                        if (foundUids == null || foundUids.IsEmpty)
                        {
                            movedItems.AddRange(remainingItems);
                            remainingItems.Clear();
                        }
                        else
                        {
                            foreach (MailItem item in remainingItems.ToList())
                            {
                                if (!foundUids.Contains(item.GetUidOrThrow()))
                                {
                                    remainingItems.Remove(item);
                                    movedItems.Add(item);
                                }
                            }
                        }
                    }

                    // Items still found in the source become failed. Only the moved items go on to
                    // UID mapping, and succeededItems starts empty so that mapping fills it.
                    failedItems = remainingItems;
                    itemsToProcess = movedItems;
                    succeededItems = new List<MailItem>(movedItems.Count);
                }
                break;
            }

            // This path runs when the server lacks MOVE or when MOVE was answered with BAD.
            if (!isMove)
            {
                if (loggingEnabled)
                {
                    TraceLog("First COPY then EXPUNGE");
                }

                response = await context.Connection.RunCommandAsync<OkNotification>(Command.UidCopy(sq, targetPath),
                    HandleOkNotification).ConfigureAwait(false);

                // A COPY that was not accepted fails the whole batch before anything is deleted
                // from the source.
                if (!response)
                {
                    if (loggingEnabled)
                    {
                        TraceLog("End: ERROR - COPY failed");
                    }

                    return new MoveResult(null, items, null);
                }

                // The originals are deleted with the default token, so a cancellation request does
                // not leave copies made without the source being deleted.
                var (succeededItems2, failedItems2) = await DeleteAsync(folder, items, default).ConfigureAwait(false);

                // When the delete reports failures, only the items it did delete go on to UID
                // mapping.
                if (failedItems2 != null)
                {
                    failedItems = failedItems2.ToList();
                    itemsToProcess = succeededItems2;
                    succeededItems = new List<MailItem>(succeededItems2?.Count() ?? 0);
                }
            }

            itemsToProcess ??= items;
            // response is not null here, because either MOVE or COPY has run by this point.
            copyUid ??= response!.ResponseCode as CopyUidResponseCode;
            SequenceSet? targetUids = null;

            // COPYUID is used for every server type except Domino.
            if (ImapServerType.Domino != context.ServerType && copyUid != null)
            {
                uint uidValidity = copyUid.UidValidity;
                SequenceSet copiedItemsSource = copyUid.From;
                SequenceSet copiedItemsTarget = copyUid.To;
                targetUids = copiedItemsTarget;
                uint cachedUidValidity = targetFolderInfo.CommandProperties.CachedUidValidity;

                // A UIDVALIDITY below the cached value skips the mapping entirely, so no item is
                // marked succeeded or failed in this branch.
                if (uidValidity >= cachedUidValidity)
                {
                    try
                    {
                        using var sourcesEnumerator = copiedItemsSource.GetEnumerator();
                        using var targetsEnumerator = targetUids.GetEnumerator();

                        // A changed UIDVALIDITY means the target's cached UIDs no longer hold. The
                        // change is logged, the new value is stored and the cache is reset; an
                        // attached debugger also breaks here.
                        if (uidValidity != cachedUidValidity && cachedUidValidity > 0)
                        {
                            if (loggingEnabled)
                            {
                                TraceLog($"{targetFolder.ToLogString()}: UIDVALIDITY changed during {(isMove ? "MOVE" : "COPY")} from: {cachedUidValidity} to: {uidValidity}. Resetting folder's cache!");
                            }

                            ImapAccount.WorkerStatus.AddCustomLogEntry($"{targetFolder.ToLogString()}: UIDVALIDITY changed during {(isMove ? "MOVE" : "COPY")} from: {cachedUidValidity} to: {uidValidity}. Resetting folder's cache!", string.Empty);
                            if (Debugger.IsAttached) Debugger.Break();
                            targetFolderInfo.CommandProperties.CachedUidValidity = uidValidity;
                            if (cachedUidValidity != 0)
                            {
                                targetFolderInfo.CommandProperties.ResetCache();
                            }
                        }

                        // The From and To sets are paired element by element in order. For
                        // example, From 5:7 and To 100:102 give 5→100, 6→101 and 7→102.
                        Dictionary<uint, uint> sourceId2TargetUid = new Dictionary<uint, uint>((int)copiedItemsSource.Count);
                        while (sourcesEnumerator.MoveNext() && targetsEnumerator.MoveNext())
                        {
                            sourceId2TargetUid[sourcesEnumerator.Current] = targetsEnumerator.Current;
                        }

                        // If either enumerator still has elements, the lengths differ. The
                        // FormatException is caught below, and every item is then reported as
                        // failed.
                        if (sourcesEnumerator.MoveNext() || targetsEnumerator.MoveNext())
                        {
                            if (loggingEnabled)
                            {
                                TraceLog("ERROR: COPYUID returned sequences of unequal lengths");
                            }

                            throw new FormatException("COPYUID returned sequences of unequal lengths");
                        }

                        // A mapped item takes its target UID and gets its mod-seq reset to 0. An
                        // unmapped item goes through HandleFailure.
                        foreach (MailItem message in itemsToProcess)
                        {
                            if (sourceId2TargetUid.TryGetValue(message.GetUidOrThrow(), out uint newTargetUid))
                            {
                                message.SetUniqueId(newTargetUid);
                                message.SetModSeq(0);
                                succeededItems?.Add(message);
                            }
                            else
                            {
                                HandleFailure(message);
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        // The unequal lengths cancel the whole mapping, so no item is kept as
                        // succeeded.
                        succeededItems = new List<MailItem>(0);
                        failedItems = items.ToList();
                    }
                }
            }
            else if (!targetFolderInfo.HasAccessRights(ImapAcl.Insert | ImapAcl.Write | ImapAcl.Lookup) || ImapAccount.AdvancedParameters.AvoidSearchByMessageId)
            {
                // unable to restore new UIDs
                if (succeededItems == null)
                {
                    succeededItems = new List<MailItem>(0);
                }
                (deletedItems ?? (deletedItems = new List<MailItem>())).AddRange(succeededItems ?? items);

                // No new UIDs can be restored in this branch. If the copy was accepted and the
                // target's content is synchronized, the target is marked as having new mail so
                // that a later sync picks up the copies.
                if (response!.IsOK && targetFolderInfo.SynchronizedContent)
                {
                    targetFolderInfo.CommandProperties.SetNewMailReceived();
                }
            }
            else
            {
                // try to restore new UIDs
                ConnectionContext? copyTargetContext = null;
                Exception? banException = null;
                try
                {
                    // A second context is opened on the target folder, because the Message-ID
                    // search must run with the target selected.
                    copyTargetContext = await targetFolderInfo.CreateConnectionContextAsync().ConfigureAwait(false);

                    await copyTargetContext.RunCommandAsync(Command.NOOP).ConfigureAwait(false); // collect all available untagged notifications in case the folder is opened in another thread

                    targetUids = new SequenceSet();
                    if (succeededItems == null)
                    {
                        succeededItems = new List<MailItem>();
                    }

                    foreach (var msg in itemsToProcess)
                    {
                        // If cancellation is requested, the remaining items are left neither
                        // succeeded nor failed.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        // Only a single match counts. No Message-ID, no hit or several hits all
                        // send the item to HandleFailure.
                        string? messId = msg.Envelope.MessageId.ToEncodedString();
                        if (messId != null)
                        {
                            SequenceSet? foundUids2 = (await copyTargetContext.RunMessageIdSearchCommandAsync(messId, msg.Envelope.OriginationDate).ConfigureAwait(false)).searchResults;
                            if (foundUids2 != null && foundUids2.HasSingleValue(out uint msgUid2))
                            {
                                targetUids.Add(msgUid2);
                                msg.SetUniqueId(msgUid2);
                                msg.SetModSeq(0);
                                succeededItems.Add(msg);

                                // Cached UIDNEXT advances only when the found UID equals it; for
                                // example, a cached 50 and a found 50 give 51. HighestSyncedUid is
                                // only ever raised.
                                if (targetFolderInfo.CommandProperties.CachedUidNext == msgUid2)
                                {
                                    targetFolderInfo.CommandProperties.CachedUidNext++;
                                }
                                if (targetFolderInfo.CommandProperties.HighestSyncedUid < msgUid2)
                                {
                                    targetFolderInfo.CommandProperties.HighestSyncedUid = msgUid2;
                                }
                                continue;
                            }
                        }

                        HandleFailure(msg);
                    }
                }
                catch (Exception ex)
                {
                    banException = ex;
                }

                // The target context is disposed before any captured exception is rethrown.
                if (copyTargetContext != null)
                {
                    await copyTargetContext.DisposeAsync().ConfigureAwait(false);
                }
                if (banException != null)
                {
                    ExceptionDispatchInfo.Capture(banException).Throw();
                }
            }

            // This step runs only when the caller asked for it, on Gmail, with a non-Inbox target
            // that is content-synchronized and a folder connection from the pool. The pooled
            // connection is released afterwards even if the check throws.
            if (checkGmailInboxTags
                && context.ServerType.IsGmail()
                && targetFolder.SpecialType != SpecialFolderType.Inbox
                && targetFolderInfo.SynchronizedContent
                && ImapAccount.ConnectionPool.TryAcquireFolderConnection(targetFolder, out var updateConnection))
            {
                Exception? updateException = null;
                try
                {
                    // The set holds the items whose local labels lack \Inbox, taken from succeeded
                    // items or from itemsToProcess.
                    SequenceSet? wronglyDetectedInboxTags = new SequenceSet((succeededItems ?? itemsToProcess).Where(i => !i.CategoryNames.Contains("\\Inbox")).Select(i => i.GetUidOrThrow()));
                    if (!wronglyDetectedInboxTags.IsEmpty)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("Verify moved message(s) have lost \\Inbox label...");
                        }

                        ConnectionContext? verifyMoveContext = null;
                        Exception? verifyException = null;
                        try
                        {
                            verifyMoveContext = await targetFolderInfo.CreateConnectionContextAsync().ConfigureAwait(false);

                            // The C# literal yields the IMAP quoted string "\\Inbox", which
                            // searches for the \Inbox label.
                            var reply = (await verifyMoveContext.RunUidSearchUidsCommandAsync(wronglyDetectedInboxTags, "X-GM-LABELS \"\\\\Inbox\"").ConfigureAwait(false));
                            if (reply.response?.IsOK == true && reply.searchResults?.IsEmpty == false)
                            {
                                if (loggingEnabled)
                                {
                                    TraceLog("WARNING some moved message(s) have NOT lost \\Inbox label");
                                }
                                // If the search finds any match, \Inbox is added back, and 2 is
                                // ORed into the synchronization flags, of every item in the
                                // searched set, not only the ones the search returned.
                                foreach (var invalidMessage in succeededItems ?? itemsToProcess)
                                {
                                    if (wronglyDetectedInboxTags.Contains(invalidMessage.GetUidOrThrow()))
                                    {
                                        invalidMessage.DataObject.CategoryNames.Add("\\Inbox");
                                        invalidMessage.DataObject.SynchronizationFlags |= 2ul;
                                    }
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            verifyException = ex2;
                        }

                        if (verifyMoveContext != null)
                        {
                            await verifyMoveContext.DisposeAsync().ConfigureAwait(false);
                        }
                        if (verifyException != null)
                        {
                            ExceptionDispatchInfo.Capture(verifyException).Throw();
                        }
                    }
                }
                catch (Exception ex)
                {
                    updateException = ex;
                }

                await ImapAccount.ConnectionPool.ReleaseConnectionAsync(updateConnection).ConfigureAwait(false);
                if (updateException != null)
                {
                    ExceptionDispatchInfo.Capture(updateException).Throw();
                }
            }

            // If failures were recorded and cancellation was not requested, the source server
            // decides which items are failed and which are deleted.
            if (!cancellationToken.IsCancellationRequested && failedItems != null)
            {
                IEnumerable<MailItem> ft = failedItems;
                if (succeededItems == null)
                {
                    succeededItems = new List<MailItem>(0);
                }
                await ProcessRemainingItems(ft).ConfigureAwait(false);
            }

            if (context.ServerType.IsGmail() && !ImapAccount.AdvancedParameters.DisableGmailCategorySearch
                && targetFolder.SpecialType == SpecialFolderType.Inbox)
            {
                // For Gmail also fetch the new category for the copied/moved message
                targetUids = targetUids?.ReadOnly == false ? targetUids : new SequenceSet((succeededItems ?? items).Select(i => i.GetUidOrThrow()));

                // The new category is fetched only when at least one target UID is known.
                if (!targetUids.IsEmpty)
                {
                    ConnectionContext? gmailTargetContext = null;
                    Exception? updateException2 = null;
                    try
                    {
                        gmailTargetContext = await targetFolderInfo.CreateConnectionContextAsync().ConfigureAwait(false);

                        // Item UIDs were already rewritten to target UIDs, so they act as the keys
                        // into the category map.
                        Dictionary<uint, GMailCategory> target2category = new Dictionary<uint, GMailCategory>();
                        await gmailTargetContext.UpdateGmailCategories(targetUids, target2category, cancellationToken).ConfigureAwait(false);

                        foreach (MailItem message in items)
                        {
                            uint targetUID = message.GetUidOrThrow();
                            if (target2category.TryGetValue(targetUID, out var category))
                            {
                                message.Classification = category.GetClassification();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        updateException2 = ex;
                    }

                    if (gmailTargetContext != null)
                    {
                        await gmailTargetContext.DisposeAsync().ConfigureAwait(false);
                    }
                    if (updateException2 != null)
                    {
                        ExceptionDispatchInfo.Capture(updateException2).Throw();
                    }
                }
            }

            // update Uid-to-Id table in the target folder
            if (!cancellationToken.IsCancellationRequested && ImapAccount.ConnectionPool.TryAcquireFolderConnection(targetFolder, out var updateConnection2)
                && updateConnection2.UidOnlyEnabled is false)
            {
                Exception? updateException = null;
                try
                {
                    await updateConnection2.Connection.RunCommandAsync(Command.NOOP).ConfigureAwait(false); // collect all untagged notifications

                    // A writable targetUids from the Message-ID search is reused; otherwise the
                    // set is rebuilt from the item UIDs, which are now target UIDs.
                    targetUids = targetUids?.ReadOnly == false ? targetUids : new SequenceSet((succeededItems ?? items).Select(i => i.GetUidOrThrow()));
                    if (!targetUids.IsEmpty)
                    {
                        targetUids = targetUids.AsOrdered();

                        if (loggingEnabled)
                        {
                            TraceLog($"Updating ID-to-UID table in target folder: {targetFolder.ToLogString()}");
                        }
                        // Each pass sends UID FETCH for the UIDs still in targetUids, and the
                        // handler removes every UID whose FETCH arrives. There is one pass per 100
                        // UIDs; for example, 250 UIDs give 3 passes.
                        foreach (var uids in new SequenceSet(targetUids, true).Chunk(100))
                        {
                            await updateConnection2.Connection.RunCommandAsync<FetchNotification>(Command.UidFetch(targetUids, Consts.UID), msg => targetFolderInfo.NotificationProperties.TryGetUidFromFetchNotification(msg, out var fetchedUid, out _, true) && targetUids.Remove(fetchedUid)).ConfigureAwait(false);
                        }

                        // any remaining UIDs that have not been removed from the set because the FETCH response has not been received:
                        if (!targetUids.IsEmpty)
                        {
                            if (loggingEnabled)
                            {
                                TraceLog($"Failed to receive FETCH notifications for {targetUids}");
                            }

                            // An item whose UID never came back in a FETCH is moved from succeeded
                            // to deleted. Walking the list backwards keeps RemoveAt from skipping
                            // entries.
                            if (succeededItems == null)
                            {
                                succeededItems = new List<MailItem>(items);
                            }

                            if (deletedItems == null)
                            {
                                deletedItems = new List<MailItem>();
                            }

                            for (int i = succeededItems.Count - 1; i >= 0; i--)
                            {
                                MailItem item = succeededItems[i];
                                if (targetUids.Remove(item.GetUidOrThrow()))
                                {
                                    deletedItems.Add(item);
                                    succeededItems.RemoveAt(i);
                                }
                            }
                        }
                    }

                    // desynced makes sure the target is resynchronized at most once per call.
                    bool desynced = false;
                    if (targetFolderInfo.CommandProperties.NumberOfMessagesExpectedToAppear > 0)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog($"Failed to receive {targetFolderInfo.CommandProperties.NumberOfMessagesExpectedToAppear} expected EXISTS notifications in {targetFolder.ToLogString()}");
                        }

                        // Outstanding expected EXISTS notifications should match the failed plus
                        // deleted count. For example, 5 copied, 1 failed, 0 deleted and 1
                        // outstanding is consistent, while any mismatch marks new mail and
                        // triggers a resync.
                        if (((failedItems?.Count ?? 0) + (deletedItems?.Count ?? 0)) != targetFolderInfo.CommandProperties.NumberOfMessagesExpectedToAppear)
                        {
                            desynced = true;
                            targetFolderInfo.CommandProperties.SetNewMailReceived();
                            ResynchronizeFolder(targetFolder, "Inconsistency during MOVE", false);
                        }
                    }

                    // Succeeded items plus outstanding EXISTS notifications must equal msgsToCopy.
                    // For example, 4 + 1 = 5 passes, while 3 + 1 against 5 triggers a resync.
                    if (((succeededItems?.Count ?? items.Count()) + targetFolderInfo.CommandProperties.NumberOfMessagesExpectedToAppear) != msgsToCopy)
                    {
                        if (loggingEnabled)
                        {
                            TraceLog("Not all intercepted EXISTS notifications were successfuly processed");
                        }

                        if (!desynced)
                        {
                            desynced = true;
                            targetFolderInfo.CommandProperties.SetNewMailReceived();
                            ResynchronizeFolder(targetFolder, "Inconsistency during MOVE", false);
                        }
                    }

                    // Even when the counts agree, any failed or deleted item resynchronizes the
                    // target.
                    if (failedItems?.Any() == true || deletedItems?.Any() == true)
                    {
                        if (!desynced)
                        {
                            ResynchronizeFolder(targetFolder, "Inconsistency during MOVE", false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    updateException = ex;
                }

                // The pooled connection goes back to the pool before any captured exception is
                // rethrown.
                await ImapAccount.ConnectionPool.ReleaseConnectionAsync(updateConnection2).ConfigureAwait(false);
                if (updateException != null)
                {
                    ExceptionDispatchInfo.Capture(updateException).Throw();
                }
            }

            // The target records the succeeded items, or all items when succeededItems is null, as
            // added, and also records the deleted items as removed. The source records the removal
            // of sq only on the MOVE path.
            IEnumerable<MailItem>? added = targetFolderInfo.SynchronizationProperties.MessagesAdded(succeededItems ?? items);
            if (isMove)
            {
                sourceFolderInfo.SynchronizationProperties.MessagesRemoved(sq);
            }
            targetFolderInfo.SynchronizationProperties.MessagesRemoved(deletedItems);

            if (loggingEnabled)
            {
                TraceLog("End");
            }

            return new MoveResult(added, failedItems, deletedItems);
        }
        finally
        {
            // The finally block disposes the source context on every exit, including the early NO
            // and COPY-failure returns and any exception.
            if (context != null)
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
