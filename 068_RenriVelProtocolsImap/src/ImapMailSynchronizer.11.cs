/*
 * Decides, for Gmail accounts under limited (date-bounded) sync, whether a label folder's messages
 * have all been synchronized, and collects server UIDs of a label that the limited sync has not
 * yet covered. Both checks work on the All Mail special folder: they open a connection through its
 * FolderInfo and compare server ESEARCH results with its
 * SynchronizationProperties.LimitedSyncMessages, and the load pass adds any uncovered UIDs to
 * ServerSearchMessages on that same object. A true, false or null result means reached, not
 * reached or unknown. ItemTransferState holds the per-operation state of a copy/move of mail items
 * and sorts items into succeeded, failed and deleted lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
{
    /// <summary>
    /// Returns true when the end is reached, false when messages remain, and null when the check
    /// can't be made (no All Mail folder, content not synchronized, no target date, no
    /// LimitedSyncMessages, no ESEARCH, a bad reply, or cancellation). Connection-level exceptions
    /// are not swallowed.
    /// </summary>
    private async Task<bool?> GmailLimitedSyncJsearchFolderEndCheckAsync(
        Folder folder,
        string? label,
        CancellationToken ct)
    {
        var allMailFolder = ImapAccount.GetSpecialFolder(SpecialFolderType.All, false);
        if (allMailFolder == null)
            return null;

        // Synchronization state always comes from All Mail, not from the folder passed in; the
        // passed folder is used only for logging and for counting local items.
        var folderInfo = GetFolderInfo(allMailFolder);
        SequenceSet before;
        // A default DateTime target date is treated the same as a missing one, so a check is only
        // made once a real cutoff exists.
        if (!folderInfo.SynchronizedContent || allMailFolder.LimitedSyncTargetDateUtc is not DateTime targetDateUtc || targetDateUtc == default || (before = folderInfo.SynchronizationProperties.LimitedSyncMessages) == null)
            return null;

        if (loggingEnabled)
            TraceLog("Start", $"folder: {folder.ToLogString()}", "LimitedSyncGmailFolderEndCheckAsync");

        try
        {
            // The context is disposed asynchronously when the block ends, including on the early
            // returns below.
            var context = await folderInfo.CreateConnectionContextAsync().ConfigureAwait(false);
            await using (context.ConfigureAwait(false))
            {
                ct.ThrowIfCancellationRequested();

                // The count/min/max search needs ESEARCH; without it the result falls through to
                // null with a telemetry failure.
                if (context.Capabilities.CanESearch)
                {
                    // The target date is moved to local time and one day earlier; if that lands on
                    // DateTime.MinValue the method stops and reports the end as reached.
                    var andSince = targetDateUtc.ToLocalTime();

                    var before_ = andSince.AddDaysSafe(-1);

                    if (before_ == DateTime.MinValue)
                    {
                        // this will load all messages, so mark it as End reached
                        if (loggingEnabled)
                            TraceLog("WARNING: before is MainValue, reporting as End reached", null, "LimitedSyncGmailFolderEndCheckAsync");

                        return true;
                    }

                    var beforeString = before_.ToImapString();

                    // With a blank label the search covers all non-deleted messages; otherwise it
                    // is limited to that Gmail label.
                    var com = string.IsNullOrWhiteSpace(label)
                        ? Command.CountMinMaxUidSearchNotDeleted()
                        : Command.CountMinMaxUidSearchNotDeletedLabel(label);
                    var (statusResponse, searchResponse) = await context.Connection.RunCommandAsync<ExtendedSearchNotification>(com, true).ConfigureAwait(false);

                    // The count has to fit in an int so it can be compared with the local item
                    // count below; a failed status, missing count or oversized count is treated as
                    // an invalid result.
                    if (statusResponse && searchResponse?.Count is uint uidnext && uidnext <= int.MaxValue)
                    {
                        if (uidnext > 0)
                        {
                            // Without conversations, or with nothing loaded by limited sync yet, a
                            // non-zero server count means work remains, so no range comparison is
                            // made.
                            if (!ImapAccount.ConversationsEnabled || before.IsEmpty)
                            {
                                if (loggingEnabled)
                                    TraceLog($"End not reached - {uidnext} messages still to be synchronized", null, "LimitedSyncGmailFolderEndCheckAsync");

                                return false;
                            }

                            // note: this relies on two things:
                            // - LimitedSyncTargetDateUtc doesn't change during synchronization
                            // - all messages from LimitedSyncMessages are pushed into conversations (ImapConversationLoader)
                            if (searchResponse?.Minimum is uint min
                                && searchResponse?.Maximum is uint max
                                && min <= max
                                && min > 0)
                            {
                                // First test: no overlap at all. Example: LimitedSyncMessages
                                // 100:200 against server min 250, max 300 gives Start 100 not >
                                // 300 but End 200 < 250, so false.
                                if (before.Start > max
                                    || before.End < min)
                                {
                                    if (loggingEnabled)
                                        TraceLog($"End not reached - {uidnext} messages still to be synchronized (no overlap)", null, "LimitedSyncGmailFolderEndCheckAsync");

                                    return false;
                                }

                                // Second test: LimitedSyncMessages must cover the whole server
                                // range. Example: 100:200 against 150:300 fails because End 200 <
                                // 300; 100:400 passes.
                                if (before.Start > min
                                    || before.End < max)
                                {
                                    if (loggingEnabled)
                                        TraceLog($"End not reached - partial overlap with older conversations ({before.Start}:{before.End})", null, "LimitedSyncGmailFolderEndCheckAsync");

                                    return false;
                                }

                                // Counts local items in the folder whose unique id is not empty,
                                // that is items that already carry a server identity. Example:
                                // server count 50 with 50 such items returns true; 48 returns
                                // false with 2 missing.
                                var qc = new NotQuery(new EmptyUniqueIdQuery());
                                var filteredFolder = folder.CreateFilteredFolder(qc, false);
                                var cnt = filteredFolder.MailItems.Count;
                                if (uidnext <= cnt)
                                {
                                    if (loggingEnabled)
                                        TraceLog($"End reached - current synced count = {cnt}", null, "LimitedSyncGmailFolderEndCheckAsync");

                                    return true;
                                }

                                if (loggingEnabled)
                                    TraceLog($"End not reached - current synced count = {cnt}, {uidnext - cnt} messages are missing", null, "LimitedSyncGmailFolderEndCheckAsync");

                                return false;
                            }

                            if (loggingEnabled)
                                TraceLog("End not reached - missing/invalid MIN/MAX ESEARCH response", null, "LimitedSyncGmailFolderEndCheckAsync");

                            // A non-zero count with unusable MIN/MAX is reported as a failure and
                            // answered with false, not null.
                            ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncGmailFolderEndCheckAsync/1");
                            return false;
                        }
                        else
                        {
                            // Zero matching non-deleted messages on the server means there is
                            // nothing left to fetch.
                            if (loggingEnabled)
                                TraceLog("End reached - no messages left to synchronize", null, "LimitedSyncGmailFolderEndCheckAsync");

                            return true;
                        }
                    }

                    // Reached when the status failed or the count was missing or too large; after
                    // this the method returns null.
                    if (loggingEnabled)
                        TraceLog("ERROR invalid ESEARCH result", null, "LimitedSyncGmailFolderEndCheckAsync");

                    ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncGmailFolderEndCheckAsync/2");
                }
                else
                {
                    if (loggingEnabled)
                        TraceLog("ERROR unsupported ESEARCH", null, "LimitedSyncGmailFolderEndCheckAsync");

                    ImapAccount.Telemetry?.ReportLimitedSyncFailure("LimitedSyncGmailFolderEndCheckAsync/3");
                }

                if (loggingEnabled)
                    TraceLog("End - inconclusive", null, "LimitedSyncGmailFolderEndCheckAsync");
            }
        }
        catch (Exception ex) when (ex is ByeException || ex is ConnectionLostException or ConnectionException)
        {
            // The exception is marked so that callers looking at Data["noretry"] can skip
            // retrying, then it is rethrown unchanged.
            ex.Data["noretry"] = true;
            throw;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // ignore
            if (loggingEnabled)
                TraceLog("End - cancelled", null, "LimitedSyncGmailFolderEndCheckAsync");
        }

        // Every path that didn't return true or false ends here with an inconclusive null,
        // including cancellation.
        return null;
    }

    /// <summary>Checks the label of a Gmail label folder; null for a folder without a label.</summary>
    internal Task<bool?> LimitedSyncGmailFolderEndCheckAsync(Folder folder, CancellationToken ct)
        => folder.AssociatedCategoryName is string label ? GmailLimitedSyncJsearchFolderEndCheckAsync(folder, label, ct) : Task.FromResult<bool?>(null);

    /// <summary>Loads the label of a Gmail label folder; true only when new messages were found.</summary>
    internal async Task<bool> LimitedSyncGmailFolderLoadAllAsync(Folder folder, CancellationToken ct)
        => folder.AssociatedCategoryName is string label && await GmailLimitedSyncJsearchFolderLoadAllAsync(folder, label, ct).ConfigureAwait(false) == true;

    /// <summary>
    /// Lists the label's non-deleted UIDs on the server and records every UID not in
    /// LimitedSyncMessages. Returns true if at least one was found, false if none, null under the
    /// same preconditions and failures as the end check.
    /// </summary>
    private async Task<bool?> GmailLimitedSyncJsearchFolderLoadAllAsync(
        Folder folder,
        string label,
        CancellationToken ct)
    {
        var allMailFolder = ImapAccount.GetSpecialFolder(SpecialFolderType.All, false);
        if (allMailFolder == null)
            return null;

        var folderInfo = GetFolderInfo(allMailFolder);
        SequenceSet before;
        // Unlike the end check, a default target date is accepted here; only a null date stops the
        // load.
        if (!folderInfo.SynchronizedContent || allMailFolder.LimitedSyncTargetDateUtc == null || (before = folderInfo.SynchronizationProperties.LimitedSyncMessages) == null)
            return null;

        if (loggingEnabled)
            TraceLog("Start", $"folder: {folder.ToLogString()}", "LimitedSyncGmailFolderLoadAllAsync");

        try
        {
            var context = await folderInfo.CreateConnectionContextAsync().ConfigureAwait(false);
            await using (context.ConfigureAwait(false))
            {
                ct.ThrowIfCancellationRequested();

                if (context.Capabilities.CanESearch)
                {
                    var _ = Command.UidSearchLabelNotDeleted(label);
                    var (statusResponse, deletedResponse) = await context.Connection.RunUidSearchLabelNotDeletedCommandAsync(label).ConfigureAwait(false);

                    // Both an OK status and a non-null UID set are required; anything else is
                    // logged and yields null.
                    if (statusResponse is { IsOK: true } && deletedResponse is { } uids)
                    {
                        var newCount = 0;
                        foreach (var uid in uids)
                        {
                            // A UID already held by LimitedSyncMessages is skipped; each other UID
                            // is added and counted, so the count reflects the UIDs returned by
                            // this search.
                            if (!before.Contains(uid))
                            {
                                // The set is created lazily on the first new UID, so it stays null
                                // when the search finds nothing new.
                                folderInfo.SynchronizationProperties.ServerSearchMessages ??= new();
                                folderInfo.SynchronizationProperties.ServerSearchMessages.Add(uid);
                                ++newCount;
                            }
                        }

                        if (loggingEnabled)
                            TraceLog($"End - {newCount} new messages found", null, "LimitedSyncGmailFolderLoadAllAsync");

                        return newCount > 0;
                    }
                    else
                    {
                        if (loggingEnabled)
                            TraceLog("ERROR invalid ESEARCH result", null, "LimitedSyncGmailFolderLoadAllAsync");
                    }
                }
                else
                {
                    if (loggingEnabled)
                        TraceLog("ERROR unsupported ESEARCH", null, "LimitedSyncGmailFolderLoadAllAsync");
                }

                if (loggingEnabled)
                    TraceLog("End - inconclusive", null, "LimitedSyncGmailFolderLoadAllAsync");
            }
        }
        catch (Exception ex) when (ex is ByeException || ex is ConnectionLostException or ConnectionException)
        {
            // Same handling as in the end check: mark as not to be retried and rethrow.
            ex.Data["noretry"] = true;
            throw;
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // ignore
            if (loggingEnabled)
                TraceLog("End - cancelled", null, "LimitedSyncGmailFolderLoadAllAsync");
        }

        return null;
    }

    /// <summary>
    /// Per-operation state for moving or copying mail items between folders over one connection;
    /// the fields marked null! must be set by the caller before the methods that read them run.
    /// </summary>
    private sealed class ItemTransferState
    {
        /// <summary>
        /// Stays null until an OK response carrying a COPYUID code is passed to TryCaptureCopyUid.
        /// </summary>
        public CopyUidResponseCode? copyUid;
        public SequenceSet nonExpungedUids = null!;
        public FolderInfo sourceFolderInfo = null!;
        public FolderInfo targetFolderInfo = null!;
        public SequenceSet targetUids = null!;
        public List<MailItem>? failedItems;
        public List<MailItem>? succeededItems;
        /// <summary>
        /// UID set that ClassifyProblematicItemsAsync searches on the server to see which items
        /// still exist.
        /// </summary>
        public SequenceSet sq = null!;
        public ConnectionContext context = null!;
        public List<MailItem>? deletedItems;

        internal bool TryCaptureCopyUid(OkNotification okn)
        {
            if (okn.ResponseCode is CopyUidResponseCode code)
            {
                copyUid = code;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps message sequence numbers to UIDs in the source folder, but only when the id count
        /// equals the number of non-expunged UIDs; otherwise nothing is changed.
        /// </summary>
        internal void UpdateIdToUid(SequenceSet ids)
        {
            if (ids.Count == nonExpungedUids.Count)
            {
                ids = ids.AsOrdered();
                var idToUid = sourceFolderInfo.NotificationProperties.IdToUid;
                // The map's message count is raised first so the highest id can be stored.
                // Example: ids 3:5 with a message count of 4 raise it to 5.
                if (!ids.IsEmpty && ids.End > idToUid.MessageCount)
                    idToUid.SetMessageCount(ids.End);

                // Ids (in ascending order) are paired with nonExpungedUids in enumeration order.
                // Example: ids 3,4,5 and UIDs 10,11,12 give 3→10, 4→11, 5→12.
                foreach (var (id, uid) in ids.Zip(nonExpungedUids, (id, uid) => (id, uid)))
                    idToUid[id] = uid;
            }
        }

        /// <summary>
        /// True only if a UID could be read from the fetch notification for the target folder and
        /// it was still in targetUids, which then shrinks by that UID.
        /// </summary>
        internal bool RemoveFetchedTargetUid(FetchNotification n)
        {
            return targetFolderInfo.NotificationProperties.TryGetUidFromFetchNotification(n, out var uid, out _, true)
                && targetUids.Remove(uid);
        }

        /// <summary>
        /// On the first failure, every item that comes before the failing one in items (compared by
        /// reference) is treated as succeeded. Example: items A, B, C with C failing first gives
        /// succeeded A, B and failed C. Later failures are just appended.
        /// </summary>
        internal void AddFailedItem(MailItem item, IEnumerable<MailItem> items)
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

        /// <summary>
        /// Re-sorts items after a problem: those whose UID is still found on the server go to
        /// failedItems, the rest to deletedItems. failedItems is reset first; deletedItems is not,
        /// so repeated calls add to it.
        /// </summary>
        internal async Task ClassifyProblematicItemsAsync(IEnumerable<MailItem> problematicItems)
        {
            failedItems = null;
            var onServer = new SequenceSet();
            var searchSet = sq;
            while (true)
            {
                // UID SEARCH is repeated while the server answers with a message-limit response
                // code, and the UIDs found in each round are merged into onServer.
                var (response, found) = await context.RunUidSearchUidsCommandAsync(searchSet).ConfigureAwait(false);
                if (found is { IsEmpty: false })
                    onServer = new SequenceSet(found, onServer).AsOrdered();

                if (response.ResponseCode is not MessageLimitResponseCode limit)
                    break;

                // The next round searches only the part of the set that SliceTo keeps for the
                // limit's LowestProcessedUid.
                searchSet = searchSet.SliceTo(limit.LowestProcessedUid);
            }

            foreach (var item in problematicItems)
            {
                // GetUidOrThrow means an item without a UID stops the classification with an
                // exception.
                if (onServer.Contains(item.GetUidOrThrow()))
                    (failedItems ??= new List<MailItem>()).Add(item);
                else
                    (deletedItems ??= new List<MailItem>()).Add(item);
            }
        }
    }
}
