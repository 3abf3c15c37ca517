/*
 * Downloads message data from an IMAP server and writes sync results into the local folder.
 * FetchRawMessagesAsync sends UID FETCH commands in batches limited by message count and total
 * size, recording fetched uids in currentUidsForRawFetch and periodically running priority updates
 * between batches. FetchPartialMessagesAsync fetches selected body parts and headers per message,
 * newest first. WriteSyncItemsToDb drains the sync queue into synchronizeContext; new messages
 * come from the iterator overload, and changes are collected per property group and written by
 * FlushUpdates afterwards. Static helpers read header presence and preview text from parsed FETCH
 * data.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using RenriVel.Collections;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap.SyncOperations;

abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Each pass of the while loop enumerates rawUidsAndSizes from its start and fills one batch;
    /// the loop ends once that collection is empty.
    /// </summary>
    protected async ValueTask FetchRawMessagesAsync
    (ICollection<KeyValuePair<uint, long>> rawUidsAndSizes, bool singleFlush, CancellationToken cancellationToken)
    {
        var loggingEnabled = this.loggingEnabled;

        if (loggingEnabled)
        {
            var idSet = new SequenceSet(
                from t in rawUidsAndSizes
                select t.Key
            );
            // A set no larger than one fetch chunk, or an unbounded one, is logged in full;
            // otherwise only its range and count, e.g. 500 uids with a chunk size of 100 log as
            // "Start:End (500)".
            TraceLog("", $"idSet: {(idSet.Count <= newMessagesSyncFetchChunkSize || idSet.IsUnbounded ? idSet.ToString() : $"{idSet.Start}:{idSet.End} ({rawUidsAndSizes.Count})")}");
        }

        // The parts requested depend on the tuple of the gmail, condstore, annotate and threadId
        // flags.
        var partsSpecification = Consts.RAW_PARTS_SPEC_FIELDS[
                (gmail, condstore, annotate, threadId)
            ];

        var fetchCmdCount = 0;

        // Collects every uid sent in this run; it is reset after each round of priority updates
        // and set to null at the end.
        currentUidsForRawFetch = [];

        var uids = new SequenceSet();
        long batchSize = 0;

        const int maxBatchSize = 10 * 1024 * 1024;

        while (rawUidsAndSizes.Count > 0)
        {
            foreach (var (uid, msgSize) in rawUidsAndSizes)
            {
                // A size of zero or less, or above 10 MiB, gets a command of its own: it is taken
                // only into an empty batch, and either way the batch closes here.
                if (msgSize <= 0 || msgSize > maxBatchSize) // spam or some other type of "trash"
                {
                    if (uids.IsEmpty)
                        uids.Add(uid);

                    break;
                }

                // Since && binds tighter than ||, the size limit applies only to a non-empty
                // batch, while the count limit always applies. With sizes of 4, 4 and 4 MiB, the
                // first two are taken (8 MiB) and the third would make 12 MiB, so the batch
                // closes.
                if (batchSize + msgSize > maxBatchSize && !uids.IsEmpty ||
                    uids.Count >= newMessagesSyncFetchChunkSize)
                    break;

                uids.Add(uid);
                batchSize += msgSize;
            }

            // With singleFlush only one batch is built, and it is sent by the call after the loop.
            if (singleFlush)
                break;

            await BatchFetchAsync().ConfigureAwait(false);
        }

        // Sends whatever the loop left in uids; an empty set sends nothing.
        await BatchFetchAsync().ConfigureAwait(false);

        if (fetchCmdCount > 0)
            await ProcessPriorityUpdatesAsync(in cancellationToken).ConfigureAwait(false);

        currentUidsForRawFetch = null;



        async Task BatchFetchAsync()
        {
            if (!uids.IsEmpty)
            {
                currentUidsForRawFetch.AddRange(uids);

                var receivedBytes = context.Connection.TotalBytesReceived;
                // Converts Stopwatch ticks to milliseconds by dividing by ticks per millisecond.
                var elapsedMs = (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000));

                await context.RunCommandAsync
                    (
                        Command.UidFetch(uids, partsSpecification)
                    )
                    .ConfigureAwait(false);

                receivedBytes = context.Connection.TotalBytesReceived - receivedBytes;
                elapsedMs = (System.Diagnostics.Stopwatch.GetTimestamp() / (System.Diagnostics.Stopwatch.Frequency / 1000)) - elapsedMs;

                if (loggingEnabled)
                {
                    TraceLog
                        (
                            $"fetch finished, received {receivedBytes}B from {uids.Count} messages in {elapsedMs}ms, avg. dowload speed = {(elapsedMs > 0 ? receivedBytes * 1000L / 1024L / elapsedMs : 0)}KB/s"
                        );
                }

                // Uids of a completed command are removed from sync.MessagesToDownloadRaw.
                foreach (var uid in uids) sync.MessagesToDownloadRaw.Remove(uid);

                uids.Clear();
                batchSize = 0;

                // Cancellation is checked only after a command completes, so a command in progress
                // is never cut short here.
                cancellationToken.ThrowIfCancellationRequested();

                // After every newMessagesSyncFetchChunkSize commands, pending priority updates run
                // and tracking starts over with an empty list.
                if (++fetchCmdCount == newMessagesSyncFetchChunkSize)
                {
                    fetchCmdCount = 0;
                    await ProcessPriorityUpdatesAsync(in cancellationToken).ConfigureAwait(false);

                    currentUidsForRawFetch = [];
                }
            }
        }
    }



    /// <summary>
    /// Messages are handled newest first by ReceiveDate, ties broken by higher Uid. Each message's
    /// parts go out in UID FETCH commands limited by part count and by hybridModeSizeLimitL of
    /// content length.
    /// </summary>
    async ValueTask FetchPartialMessagesAsync
    (List<MessageWithoutBody> messages, CancellationToken cancellationToken)
    {
        var messageList =
            (from m in messages
            orderby m.ReceiveDate descending, m.Uid descending
            select m)
            .ToList();
        var partNamesToFetch = new List<string>();

        foreach (var m in messageList)
        {
            partNamesToFetch.Clear();
            // Removing each message before fetching it leaves the caller's list holding only
            // messages not yet reached.
            messages.RemoveAll(x => x.Uid == m.Uid);

            long batchSize = 0;
            foreach ((var partName, var headerName, var bodyStructure) in m.EnumeratePartsToFetch())
            {
                // When a part's content is already stored, only its missing header is requested.
                if (bodyStructure.IsContentDownloaded)
                {
                    if (!bodyStructure.IsHeaderDownloaded)
                        partNamesToFetch.Add(headerName);
                }
                else
                {
                    // Parts with no positive ContentLength add nothing to batchSize, so they are
                    // limited only by the name count.
                    if (bodyStructure.ContentLength > 0)
                    {
                        if (partNamesToFetch.Count > 0 &&
                            batchSize + bodyStructure.ContentLength > hybridModeSizeLimitL)
                            await BatchFetchAsync();

                        batchSize += bodyStructure.ContentLength;
                    }

                    if (!bodyStructure.IsHeaderDownloaded)
                    {
                        if (partNamesToFetch.Count >= newMessagesSyncFetchChunkSize - 1)
                            await BatchFetchAsync();

                        partNamesToFetch.Add(headerName);
                    }

                    partNamesToFetch.Add(partName);
                }

                if (partNamesToFetch.Count >= newMessagesSyncFetchChunkSize ||
                    batchSize >= hybridModeSizeLimitL)
                    await BatchFetchAsync();
            }

            await BatchFetchAsync();
            // Handles the notifications produced by this message's fetches before the next message
            // starts.
            ProcessFetchNotifications(in cancellationToken, false);



            async Task BatchFetchAsync()
            {
                if (partNamesToFetch.Count > 0)
                {
                    await context.RunCommandAsync
                        (
                            Command.UidFetch(m.Uid, partNamesToFetch)
                        )
                        .ConfigureAwait(false);
                }
            }
        }
    }



    /// <summary>
    /// The flags of the folder's stored messages by uid, with the lowest and highest stored uid
    /// (both 0 for a folder without stored messages), to compare the server's state against.
    /// </summary>
    Dictionary<uint, MailFlags> BuildInfoOldFlags(out uint minUid, out uint maxUid, CancellationToken cancellationToken)
    {
        var oldFlags = new Dictionary<uint, MailFlags>();
        minUid = maxUid = 0;
        foreach (var item in folder.MailItems)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!item.TryGetUid(out var uid))
                continue;

            oldFlags[uid] = item.DataObject.Flags;
            // A uid is never 0, so minUid == 0 means nothing has been seen yet; uids 7, 3 and 9
            // give minUid 3 and maxUid 9. Items without a uid are skipped.
            if (minUid == 0 || uid < minUid)
                minUid = uid;
            if (uid > maxUid)
                maxUid = uid;
        }

        return oldFlags;
    }

    /// <summary>
    /// Writes the queued sync items into the folder as one incremental synchronization: deleted
    /// messages are removed, new ones inserted (see below) and changed ones written in groups by
    /// the properties they changed. Items queued meanwhile wait for the next write.
    /// </summary>
    protected void WriteSyncItemsToDb(in CancellationToken cancellationToken)
    {
        if (syncItems.Count == 0)
            return;

        cancellationToken.ThrowIfCancellationRequested();

        var items = syncItems.ToArray();
        syncItems.Clear();

        // The dictionary uses the default reference equality for its string[] keys, so two groups
        // share a list only when they use the same array instance.
        Dictionary<string[], List<IMailRepositoryItem>>? updates = null;
        var updatesReady = false;
        var stringLists = new Stack<List<string>>();
        var tempSet = new HashSet<string>();

        // Items are matched by uid and versioned by modSeq; HasChanged and IsDeleted choose
        // between update and removal.
        synchronizeContext.Synchronize(RenriVel.Protocols.Common.SynchronizationType.Incremental, items,
            i => (RenriVel.Storage.Data.UniqueId)(long)i.Uid,
            i => (RenriVel.Storage.Data.VersionId)i.modSeq,
            (i, _) => i.HasChanged,
            i => i.IsDeleted,
            WriteSyncItemsToDb,
            (mi, i) => UpdateSyncItem(mi, i, ref updates, stringLists, tempSet, ref updatesReady));

        // Runs after Synchronize has returned, since UpdateSyncItem only adds to the groups and
        // sets updatesReady.
        FlushUpdates(updatesReady, updates);
    }

    /// <summary>
    /// The new messages among the items, for insertion; an item without one is a change of a
    /// message not in the folder (see UpdatedItemWrittenToDB).
    /// </summary>
    IEnumerable<MailItem> WriteSyncItemsToDb
    (IEnumerable<SyncItem> items)
    {
        // As an iterator, this body runs only while the caller enumerates it, and the log at the
        // end is written only after enumeration finishes. The uid set is built only when logging
        // is enabled.
        SequenceSet? uidsToFetchPartially = loggingEnabled ? [] : null;

        foreach (var i in items)
            if (i.item is {} mi)
            {
                uidsToFetchPartially?.Add(mi.GetUidOrThrow());
                yield return mi;
            }
            else
                UpdatedItemWrittenToDB(in i);

        if (uidsToFetchPartially?.Count > 0 && loggingEnabled)
            if (uidsToFetchPartially.Count == 1)
                TraceLog($"New message {uidsToFetchPartially.First()} was written into DB.");
            else
                TraceLog($"New messages {uidsToFetchPartially} were written into DB.");
    }



    void UpdateSyncItem
    (
        MailItem mi,
        SyncItem i,
        ref Dictionary<string[], List<IMailRepositoryItem>>? updates,
        Stack<List<string>> stringLists,
        HashSet<string> tempSet,
        ref bool updatesReady
    )
    {
        // Passes permanentFlagsComp so the item can compare flags against what the server keeps
        // permanently.
        i.Update(mi, ref updates, stringLists, tempSet, ref updatesReady, in permanentFlagsComp);
    }



    bool FlushUpdates
    (bool updatesReady, Dictionary<string[], List<IMailRepositoryItem>>? updates)
    {
        // Nothing is written unless some update set updatesReady; lists are cleared after Modify
        // and empty ones are skipped. The result is true in every case.
        if (updatesReady && updates is not null)
        {
            foreach (var (keyArray, list) in updates)
                if (list.Count != 0)
                {
                    ((ItemCollection<MailItem, IMailRepositoryItem>)folder.MailItems).ItemRepository
                        .Modify<IMailRepositoryItem, IMailRepositoryItem>(list, keyArray);
                    list.Clear();
                }
        }

        return true;
    }



    /// <summary>Whether the FETCH carries the message header (BODY[HEADER] or BODY[HEADER.FIELDS (...)], or the whole message: BODY[], RFC822), as a new message's fetch does.</summary>
    static bool HasHeaderItem
    (Dictionary<string, object?> parts)
        => parts.Keys.Any(k => k.Equals("BODY[HEADER]", StringComparison.OrdinalIgnoreCase) ||
                               k.StartsWith("BODY[HEADER.FIELDS (", StringComparison.OrdinalIgnoreCase) ||
                               k.Equals("BODY[]", StringComparison.OrdinalIgnoreCase) || k.Equals("RFC822", StringComparison.OrdinalIgnoreCase));

    static bool TryGetSnippet
    (Dictionary<string, object> parts, out string? preview)
        => TryGetPreviewFromExtension(parts, "SNIPPET", out preview);

    static bool TryGetPreview
    (Dictionary<string, object> parts, out string? preview)
        => TryGetPreviewFromExtension(parts, "PREVIEW", out preview);

    static bool TryGetPreviewFromExtension
    (Dictionary<string, object> parts, string ext, out string? preview)
    {
        // The value must be a list of exactly two items whose second item reads as text; the text
        // "none" counts as no preview, so it returns false with a null preview.
        if (parts.TryGetValue(ext, out var value) &&
            value is IReadOnlyList<object> { Count: 2 } list &&
            list[1].AsImapString(true) is { } text &&
            text != "none")
        {
            preview = text;
            return true;
        }

        preview = null;
        return false;
    }
}
