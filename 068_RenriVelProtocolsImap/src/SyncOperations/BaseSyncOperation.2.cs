/*
 * Downloads new messages of a folder over IMAP. FetchNewMessagesAsync builds the FETCH item list
 * and may narrow the requested UID set with UID SEARCH, keeping the narrowed result and the set it
 * came from on the shared sync object so a later call can reuse them. It splits very large sets
 * into chunks handled by recursive calls and then issues UID FETCH in batches taken from the top
 * of the set. In hybrid mode, HybridModeSearchForMessagesToDownloadRaw uses size searches to queue
 * UIDs in sync.MessagesToDownloadRaw, and FetchRawMessagesAsync drains that queue between header
 * batches. FetchFlagsToResynchronizeAsync takes the pending flag set off sync and fetches the
 * current state of those messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;
using RenriVel.Streams;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Imap.SyncOperations;

internal abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Calls itself in several ways: with narrowed set to true for an already searched set, which
    /// skips the narrowing block; with chunk set to true for each slice of a very large set, which
    /// sends that slice down the search path; and with an estimate of 0 in both cases.
    /// </summary>
    protected async Task FetchNewMessagesAsync(SequenceSet uidSet,
        uint messageCountEstimate,
        bool narrowed,
        bool chunk,
        bool allowLegacyHybridMode,
        bool allowHybridRawSearch,
        CancellationToken cancellationToken)
    {
        if (loggingEnabled)
        {
            // The full set is printed only when it has few sequences or is unbounded. Otherwise it
            // is shortened to start:end (count) to keep the trace short.
            TraceLog("Start",
                $"idSet: {(uidSet.Sequences.Count <= newMessagesSyncFetchChunkSize || uidSet.IsUnbounded ? uidSet.ToString() : $"{uidSet.Start}:{uidSet.End} ({uidSet.Count})")}, estimate: {
                    messageCountEstimate}{
                    (narrowed ? ", narrowed" : "")}{(chunk ? ", chunk" : "")}");
        }

        // The finally block writes the End trace on the empty-set early return, on every other
        // return and on exceptions.
        try
        {
            if (uidSet.IsEmpty)
            {
                return;
            }

            string[] partsSpecification;
            // There are three ways to get the item list: a fixed list for legacy hybrid mode, a
            // table keyed by the capability flags for raw sync, or an array from the cache that is
            // filled in below.
            if (legacyHybridMode && allowLegacyHybridMode && !rawSync)
            {
                partsSpecification = Consts.LEGACY_HYBRID_MODE_PARTS_SPEC_FIELDS;
            }
            else if (!rawSync)
            {
                // The optional slots filled after index 1 follow the same three conditions passed
                // here, so the array needs one slot for each condition that holds.
                partsSpecification =
                    cache.GetPartsSpecification(condstore && selectModSeq != 0, gmail || threadId, annotate);
                // SNIPPET is chosen over PREVIEW when the server offers both. Without preview
                // download, the first slot keeps only the basic items.
                if (downloadPreviews && hasSnippetExt)
                {
                    partsSpecification[0] = "UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE SNIPPET";
                }
                else if (downloadPreviews && hasPreviewExt)
                {
                    partsSpecification[0] = "UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE PREVIEW";
                }
                else
                {
                    partsSpecification[0] = "UID RFC822.SIZE FLAGS INTERNALDATE BODYSTRUCTURE";
                }

                // The full header is fetched in hybrid mode or when forced, unless
                // DisableFullMessageHeaders is set, which wins over the force. In every other case
                // the configured header parts are used.
                if (hybridMode || advancedParameters.ForceFullMessageHeaders)
                {
                    if (!advancedParameters.DisableFullMessageHeaders)
                    {
                        partsSpecification[1] = "BODY.PEEK[HEADER]";
                    }
                    else
                    {
                        partsSpecification[1] = partsSpecification1_headerParts;
                    }
                }
                else
                {
                    partsSpecification[1] = partsSpecification1_headerParts;
                }

                // Optional items go into consecutive slots from index 2. For example, with
                // CONDSTORE and a nonzero select mod-sequence on Gmail, slot 2 is MODSEQ and slot
                // 3 holds the X-GM items.
                int next = 2;
                // MODSEQ is asked for only when CONDSTORE is active and the select returned a
                // nonzero mod-sequence, matching the first flag given to GetPartsSpecification.
                if (condstore && selectModSeq != 0)
                {
                    partsSpecification[next++] = "MODSEQ";
                }

                // The Gmail thread identifier takes the place of THREADID, so at most one of the
                // two is requested.
                if (gmail)
                {
                    partsSpecification[next++] = "X-GM-LABELS X-GM-MSGID X-GM-THRID";
                }
                else if (threadId)
                {
                    partsSpecification[next++] = "THREADID";
                }

                if (annotate)
                {
                    partsSpecification[next++] = "ANNOTATION (/vendor/zaltavik/* (value.shared))";
                }
            }
            else
            {
                // The key is a tuple of the four capability flags, so each combination maps to its
                // own precomputed list.
                partsSpecification =
                    Consts.RAW_PARTS_SPEC_FIELDS[(gmail, condstore, annotate, threadId)];
            }

            // Only bounded sets that have not been narrowed yet go through narrowing and chunking.
            // Unbounded or already narrowed sets go to the else-if branch below.
            if (!uidSet.IsUnbounded && !narrowed)
            {
                // The set is put in order before its Count, Start and first sequence are read
                // below.
                uidSet = uidSet.AsOrdered();
                uint setSize = uidSet.Count;
                // Because Math.Min(30, …) never exceeds 30, in practice this test only asks
                // whether the set has more than 30 UIDs. Smaller sets skip both SEARCH and
                // chunking.
                if (setSize > 30 && setSize > Math.Min(30, 2 * messageCountEstimate))
                {
                    // SEARCH narrowing is used for chunk calls, for sets of at most 1000 UIDs, or
                    // when a nonzero estimate is at most 1000 or, with ESEARCH, lies within 1000
                    // of the set size. Example: 5000 UIDs with an estimate of 4500 under ESEARCH
                    // are searched; 50000 UIDs with an estimate of 0 are chunked instead.
                    if (chunk || setSize <= 1000 ||
                        messageCountEstimate > 0 &&
                        (messageCountEstimate <= 1000 ||
                            context.Capabilities.CanESearch &&
                            (setSize - messageCountEstimate) <= 1000))
                    {
                        SequenceSet? narrowedSetSource;
                        // A narrowed result from an earlier search is kept on sync together with
                        // the set it was searched from. It is reused only when that source matches
                        // the current request.
                        if (sync.TempNarrowedFetchUids is {} cachedUidSet)
                        {
                            narrowedSetSource = sync.TempNarrowedFetchUidsSource;
                            if (narrowedSetSource != null)
                            {
                                if (narrowedSetSource.Equals(uidSet))
                                {
                                    if (loggingEnabled)
                                    {
                                        TraceLog($"Reusing result of previous search {narrowedSetSource}:");
                                    }

                                    // An exact match means the cached UIDs are already the answer.
                                    // They are fetched with narrowed set to true, which bypasses
                                    // this block, and the raw size search is turned off.
                                    await FetchNewMessagesAsync(cachedUidSet, 0, true, false,
                                        allowLegacyHybridMode, false, cancellationToken).ConfigureAwait(false);
                                    return;
                                }

                                // Here the earlier search covered the upper part of the current
                                // set. Example: source 500:900 and request 300:800. The cached
                                // UIDs are clamped to 800 and fetched, and only 300:499 is left to
                                // be searched below.
                                if (narrowedSetSource.IsSimpleLowerBoundIntersection(uidSet))
                                {
                                    if (loggingEnabled)
                                    {
                                        TraceLog($"Reusing result of previous search {narrowedSetSource}:");
                                    }

                                    // Clamping to the end of the first sequence keeps cached UIDs
                                    // above the requested range from being fetched.
                                    cachedUidSet = cachedUidSet.ClampTop(uidSet.Sequences[0].RangeEnd);

                                    await FetchNewMessagesAsync(cachedUidSet, 0, true, false,
                                        allowLegacyHybridMode, false, cancellationToken).ConfigureAwait(false);
                                    if (uidSet.Start >= narrowedSetSource.Start)
                                    {
                                        return;
                                    }

                                    // What is left is the part of the request below the earlier
                                    // search's start, which has never been searched.
                                    uidSet = new SequenceSet(uidSet.Start, narrowedSetSource.Start - 1);
                                    if (loggingEnabled)
                                    {
                                        TraceLog($"Using range {uidSet} that did not fully overlap with previous search result");
                                    }

                                    // The size is recomputed so the more-than-30 test below
                                    // applies to the remaining range, not the original one.
                                    setSize = uidSet.Count;
                                }
                            }
                        }

                        // use SEARCH UID to cut out messages that already exist
                        if (setSize > 30)
                        {
                            // originalUidSet holds the set as it was before narrowing. A failed
                            // search falls back to it, and after a partial search the new source
                            // is cut from it.
                            SequenceSet? originalUidSet = new SequenceSet(uidSet, true);
                            // The cache is cleared and the new source recorded before the loop, so
                            // results from earlier requests cannot mix into this one.
                            sync.TempNarrowedFetchUids = null;
                            sync.TempNarrowedFetchUidsSource = uidSet;
                            var searchSet = uidSet;
                            // One SEARCH pass normally ends the loop. It repeats only while the
                            // server answers with a MessageLimit code, each time searching the
                            // part below the lowest processed UID.
                            while (true)
                            {
                                // search by size always imply UNDELETED
                                var baseSearchTask = context.RunUidSearchUidsCommandAsync(searchSet, "UNDELETED");
                                // Without ESEARCH the base search is awaited first, and the size
                                // search is limited to its hits. With ESEARCH both searches run at
                                // the same time over the same set.
                                var smallSearchSet = searchSet;
                                if (!context.Capabilities.CanESearch)
                                {
                                    var baseSearchResult = await baseSearchTask.ConfigureAwait(false);
                                    cancellationToken.ThrowIfCancellationRequested();
                                    var baseSearchResultSet2 = baseSearchResult.Item2;
                                    if (baseSearchResultSet2 != null && !baseSearchResultSet2.IsEmpty)
                                    {
                                        smallSearchSet = new SequenceSet(baseSearchResultSet2, true);
                                    }
                                }

                                // The size search runs only in hybrid mode, when the caller allows
                                // it, when the server can search by size, and when the set is not
                                // empty. Otherwise a completed null result stands in for it.
                                var smallSearchTask = hybridMode && allowHybridRawSearch && canSearchBySize &&
                                                      !smallSearchSet.IsEmpty
                                    ? HybridModeSearchForMessagesToDownloadRaw(smallSearchSet, cancellationToken, true)
                                    : Task.FromResult<SequenceSet?>(null);

                                var searchResult = await baseSearchTask.ConfigureAwait(false);
                                var searchResponse = searchResult.Item1;
                                var actualUids = searchResult.Item2;

                                var smallSearchResultSet = await smallSearchTask.ConfigureAwait(false);
                                if (smallSearchResultSet != null && !smallSearchResultSet.IsEmpty &&
                                    actualUids is { IsEmpty: false })
                                {
                                    // UIDs picked for raw download are removed from the
                                    // header-fetch set, so the same message is not fetched both
                                    // ways.
                                    actualUids.Remove(smallSearchResultSet);
                                }

                                // A result inside the searched range is trusted. A result outside
                                // it is trimmed to the range only when the
                                // InvalidSearchResultIsSuperset option is set. Otherwise it is
                                // ignored.
                                if (actualUids != null)
                                {
                                    if (actualUids.IsWithinRange(searchSet))
                                    {
                                        if (sync.TempNarrowedFetchUids == null)
                                        {
                                            // On the first pass the result becomes the narrowed
                                            // set. Passes after a MessageLimit reply add their
                                            // hits to what earlier passes found.
                                            sync.TempNarrowedFetchUids = uidSet = actualUids;
                                        }
                                        else
                                        {
                                            uidSet = sync.TempNarrowedFetchUids =
                                                new SequenceSet(actualUids, sync.TempNarrowedFetchUids).AsOrdered();
                                        }
                                    }
                                    else if (advancedParameters.InvalidSearchResultIsSuperset)
                                    {
                                        if (sync.TempNarrowedFetchUids == null)
                                        {
                                            sync.TempNarrowedFetchUids = uidSet =
                                                new SequenceSet(actualUids.Intersect(searchSet));
                                        }
                                        else
                                        {
                                            uidSet = sync.TempNarrowedFetchUids = new SequenceSet(
                                                sync.TempNarrowedFetchUids,
                                                new SequenceSet(actualUids.Intersect(searchSet))).AsOrdered();
                                        }

                                        if (loggingEnabled)
                                        {
                                            TraceLog(
                                                "WARNING: Server returned invalid SEARCH result that is not a subset of searched UIDs! Assuming result is superset.",
                                                "folder: " + folder.ToLogString());
                                        }
                                    }
                                    else
                                    {
                                        if (loggingEnabled)
                                        {
                                            TraceLog(
                                                "WARNING: Server returned invalid SEARCH result that is not a subset of searched UIDs! This result is considered useless.");
                                        }

                                        // An ignored result leaves the unnarrowed set as the
                                        // cached answer, so every requested UID is still fetched.
                                        sync.TempNarrowedFetchUids = uidSet;
                                    }
                                }
                                else if (searchResponse.IsOK)
                                {
                                    // An OK reply with no UIDs means nothing new in the range
                                    // searched. The set becomes what earlier passes found, or an
                                    // empty set.
                                    uidSet = sync.TempNarrowedFetchUids ?? new SequenceSet();
                                }
                                else
                                {
                                    // A failed search drops the cache and its source so they are
                                    // not reused, and the fetch goes ahead with the original set.
                                    sync.TempNarrowedFetchUids = null;
                                    sync.TempNarrowedFetchUidsSource = null;
                                    uidSet = originalUidSet;
                                }

                                if (!searchResponse.IsOK)
                                {
                                    break;
                                }

                                // Without a MessageLimit code the search is complete, so the whole
                                // original set becomes the source that a later call can match
                                // against.
                                if (searchResponse.ResponseCode is not MessageLimitResponseCode {LowestProcessedUid: var lastUid})
                                {
                                    if (originalUidSet != null)
                                    {
                                        sync.TempNarrowedFetchUidsSource = originalUidSet;
                                    }

                                    break;
                                }

                                // After a partial search, only the slice of the original set from
                                // lastUid counts as searched. The next pass covers searchSet
                                // sliced to lastUid.
                                sync.TempNarrowedFetchUidsSource = originalUidSet.SliceFrom(lastUid);
                                searchSet = searchSet.SliceTo(lastUid);
                                // UIDs already queued for raw download are left out of the next
                                // search, since they will be fetched whole anyway.
                                var messagesToFetchRaw = this.sync.MessagesToDownloadRaw;
                                if (messagesToFetchRaw is {Count: > 0})
                                {
                                    searchSet.Remove(messagesToFetchRaw.Keys);
                                }

                                if (searchSet.IsEmpty)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // This branch is for a leftover range of 30 UIDs or fewer after a
                            // partial reuse. There is no SEARCH here, but a raw size search still
                            // runs once the range reaches a full fetch chunk.
                            if (hybridMode && allowHybridRawSearch && canSearchBySize &&
                                setSize >= newMessagesSyncFetchChunkSize)
                            {
                                await HybridModeSearchForMessagesToDownloadRaw(uidSet, cancellationToken, true)
                                    .ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        // UID chunking for very large messages retrieval
                        int chunkSize = 1000;
                        // The gap between set size and estimate widens the chunks. Example: 60000
                        // UIDs with an estimate of 5000 gives a gap of 55000, so the chunk size is
                        // 1000 + 5501 = 6501. The int.MaxValue - 10000 cap keeps that addition
                        // from overflowing.
                        uint countDifference = setSize - Math.Min(setSize, messageCountEstimate);
                        if (countDifference > 10000)
                        {
                            chunkSize += (int) Math.Min(int.MaxValue - 10000, countDifference / 10 + 1);
                        }

                        // A positive server MessageLimit caps the chunk size.
                        if (context.Capabilities.MessageLimit > 0)
                        {
                            chunkSize = Math.Min(chunkSize, context.Capabilities.MessageLimit);
                        }

                        if (loggingEnabled && chunkSize > 1000)
                        {
                            TraceLog(
                                $"WARNING: Large void ({countDifference}) in UID space detected => new chunk size is {chunkSize}, this may cause long lags and higher memory usage!");
                        }

                        // Chunks are taken from the top of the set, so the highest UIDs are
                        // fetched first. Each recursive call passes chunk as true, which sends the
                        // chunk down the SEARCH path at the threshold check above.
                        while (uidSet.TryTakeFromEnd(chunkSize, out var uids, out uidSet))
                        {
                            await FetchNewMessagesAsync(uids, 0, false, true, allowLegacyHybridMode,
                                allowHybridRawSearch, cancellationToken).ConfigureAwait(false);
                        }

                        // The recursive calls have already fetched every chunk, so nothing is left
                        // for the code below.
                        return;
                    }
                }
                else
                {
                    // Sets of 30 or fewer UIDs skip SEARCH but can still be size-searched once
                    // they reach a full fetch chunk.
                    if (hybridMode && allowHybridRawSearch && canSearchBySize &&
                        setSize >= newMessagesSyncFetchChunkSize)
                    {
                        await HybridModeSearchForMessagesToDownloadRaw(uidSet, cancellationToken, true)
                            .ConfigureAwait(false);
                    }
                }
            }
            else if (hybridMode && allowHybridRawSearch && canSearchBySize &&
                     (uidSet.IsUnbounded && messageCountEstimate is >= newMessagesSyncFetchChunkSize and <= 1000 ||
                      !uidSet.IsUnbounded && uidSet.Count >= newMessagesSyncFetchChunkSize && (chunk || uidSet.Count <= 1000)))
            {
                // For unbounded sets the estimate decides: the raw search runs when it is between
                // the chunk size and 1000. Bounded, already narrowed sets need at least a chunk's
                // worth of UIDs, and also need to be a chunk call or hold at most 1000 UIDs.
                await HybridModeSearchForMessagesToDownloadRaw(uidSet, cancellationToken)
                    .ConfigureAwait(false);
            }

            cancellationToken.ThrowIfCancellationRequested();

            // An empty set here means narrowing removed every UID, so in hybrid mode whatever is
            // left is in the raw queue and gets flushed.
            if (uidSet.IsEmpty)
            {
                // all messages are being fetched raw
                if (hybridMode)
                {
                    await FetchRawMessagesAsync(cancellationToken).ConfigureAwait(false);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                return;
            }

            if (!uidSet.IsUnbounded)
            {
                bool firstIteration = true;
                // Batches come from the top of the set, so newer messages are fetched before older
                // ones.
                while (uidSet.TryTakeFromEnd(newMessagesSyncFetchChunkSize, out var uids, out uidSet))
                {
                    if (loggingEnabled)
                    {
                        if (!firstIteration)
                        {
                            TraceLog("Next batch", "folder: " + folder.ToLogString());
                        }

                        firstIteration = false;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // MessagesToDownloadRaw is sorted by UID, so First is its lowest entry. Raw
                    // downloads are flushed one at a time while every queued UID is above this
                    // batch. Example: with batch 801:900, a queue of {950, 990} is flushed first,
                    // but a queue of {850, 990} stops the loop.
                    if (hybridMode)
                    {
                        uint tailMaxUid = uids.End;
                        while (sync.MessagesToDownloadRaw.Count > 0)
                        {
                            var firstMessage = sync.MessagesToDownloadRaw.First();
                            if (firstMessage.Key <= tailMaxUid)
                            {
                                break;
                            }

                            await FetchRawMessagesAsync(cancellationToken, true).ConfigureAwait(false);
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }

                    // Replies to the fetch are handled through the connection. Priority updates
                    // are then processed after every batch.
                    await context.RunCommandAsync(Command.UidFetch(uids, partsSpecification, 0))
                        .ConfigureAwait(false);
                    cancellationToken.ThrowIfCancellationRequested();
                    await ProcessPriorityUpdatesAsync(cancellationToken).ConfigureAwait(false);

                    // Outside hybrid mode, anything queued for raw download is flushed after each
                    // batch. In hybrid mode that is done before the batch.
                    if (!hybridMode)
                    {
                        await FetchRawMessagesAsync(cancellationToken).ConfigureAwait(false);
                    }
                }

                // A final flush picks up raw entries left behind by the last batch.
                await FetchRawMessagesAsync(cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // For an unbounded request, uids tracks the UIDs not yet handled by the helper
                // task below. The helper removes each chunk it fetches.
                var uids = uidSet;
                if (hybridMode)
                {
                    await FetchRawMessagesAsync(cancellationToken).ConfigureAwait(false);
                }

                cancellationToken.ThrowIfCancellationRequested();

                // The open-ended UID FETCH runs as one command. At the same time the helper task
                // takes UIDs from sync.MessagesToFetch and fetches them in chunks.
                var cmdTask = context.RunCommandAsync(
                    Command.UidFetch(new SequenceSet(uidSet), partsSpecification, 0));
                var cts = new CancellationTokenSource();
                var procTask = Task.Run(async () =>
                {
                    // some servers, to the contrary of the RFCs, don't ignore UID FETCH 1:* command 
                    // when there are no messages matching the given UIDs (especially when UID+ is not supported)
                    // => retrieve messages one by one, until all are retrieved 
                    //      - for servers that don't support UID+ very slow, but required 
                    //      (there is no reliable way to detect whether SEARCH results are accurate), 
                    //      not all servers support UID+ capability 
                    while (!uids.IsEmpty && !cts.IsCancellationRequested)
                    {
                        // The dequeue waits on cts.Token, so cancelling cts after the main command
                        // ends releases a helper that is waiting. An empty chunk also ends the
                        // loop.
                        var nextBatch = await sync.MessagesToFetch.DequeueChunkAsync(
                            newMessagesSyncFetchChunkSize,
                            cancellationToken: cts.Token).ConfigureAwait(false);
                        if (nextBatch.Count == 0)
                            break;

                        uids.Remove(nextBatch);
                        await context.RunCommandAsync(
                            Command.UidFetch(new SequenceSet(nextBatch), partsSpecification, 0));
                        await ProcessPriorityUpdatesAsync(cancellationToken).ConfigureAwait(false);
                    }
                });

                try
                {
                    await cmdTask.ConfigureAwait(false);

                }
                catch (Exception ex) when (cancellationToken.IsCancellationRequested)
                {
                    // Both sets are attached to the exception data for diagnosis. When the
                    // caller's token is cancelled, the error is turned into an
                    // OperationCanceledException.
                    if (!ex.Data.IsReadOnly)
                    {
                        ex.Data["uidSet"] = uidSet.ToString();
                        ex.Data["uids"] = uids.ToString();
                    }

                    throw new OperationCanceledException(
                        "Unbounded FETCH command was cancelled by closing connection", ex,
                        cancellationToken);
                }
                catch (Exception ex)
                {
                    if (!ex.Data.IsReadOnly)
                    {
                        ex.Data["uidSet"] = uidSet.ToString();
                        ex.Data["uids"] = uids.ToString();
                    }

                    throw;
                }

                // The helper is stopped only after the main command has finished, and then
                // awaited, so its chunk fetches complete before the last raw flush.
                cts.CancelSafely();

                await procTask.ConfigureAwait(false);
                cancellationToken.ThrowIfCancellationRequested();
                await ProcessPriorityUpdatesAsync(cancellationToken).ConfigureAwait(false);

                await FetchRawMessagesAsync(cancellationToken).ConfigureAwait(false);
            }
        }
        finally
        {
            if (loggingEnabled)
            {
                TraceLog("End");
            }
        }
    }

    /// <summary>
    /// Returns null when hybrid size search does not apply. Otherwise it returns every UID the two
    /// size searches reported. Tiny matches are queued in sync.MessagesToDownloadRaw with
    /// hybridModeTinyMessageSize, and larger matches with hybridModeSizeLimitL.
    /// </summary>
    protected async Task<SequenceSet?> HybridModeSearchForMessagesToDownloadRaw(SequenceSet uids,
        CancellationToken cancellationToken, bool allowSince = true)
    {
        if (!hybridMode || !canSearchBySize || legacyHybridMode)
        {
            return null;
        }

        if (loggingEnabled)
        {
            TraceLog("START",
                $"uids: {(uids.Count <= 10 || uids.IsUnbounded ? uids.ToString() : $"{uids.Start}:{uids.End} ({uids.Count})")}, folder: {folder.ToLogString()}");
        }

        // The tiny-message search starts at once with the bound hybridModeTinyMessageSize + 1.
        // Whether it is awaited here or later depends on ESEARCH support.
        var smallSearchTask = ConnectionExtensions.RunUidSearchUidsUndeletedSmallerCommandAsync(context.Connection, uids, hybridModeTinyMessageSize + 1, context.Capabilities.CanESearch);
        var searchUids = uids;
        // Without ESEARCH the tiny search is awaited first. For bounded sets its hits are removed
        // from the set given to the larger search, so the two searches do not cover the same UIDs.
        if (!context.Capabilities.CanESearch)
        {
            if (loggingEnabled)
            {
                TraceLog("ESEARCH not supported", "folder: " + folder.ToLogString());
            }
            
            var uidsForRawSync2 = await smallSearchTask.ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            if (uidsForRawSync2 != null && !uidsForRawSync2.IsEmpty && !uids.IsUnbounded)
            {
                if (loggingEnabled)
                {
                    TraceLog(
                        $"Very small messages to download raw: {(uidsForRawSync2.Count <= 10 ? uidsForRawSync2.ToString() : $"{uidsForRawSync2.Start}:{uidsForRawSync2.End} ({uidsForRawSync2.Count})")}",
                        "folder: " + folder.ToLogString());
                }

                searchUids = new SequenceSet(uids, true);
                searchUids.Remove(uidsForRawSync2);
                if (loggingEnabled && !searchUids.IsEmpty)
                {
                    TraceLog(
                        $"Search set for larger messages narrowed to {(searchUids.Count <= 10 ? searchUids.ToString() : $"{searchUids.Start}:{searchUids.End} ({searchUids.Count})")}",
                        "folder: " + folder.ToLogString());

                }
            }
        }

        if (loggingEnabled && searchUids.IsEmpty)
        {
            TraceLog("No messages left to search for larger messages to sync raw", "folder: " + folder.ToLogString());
        }

        // No larger search runs when nothing is left. It uses the SINCE date only when allowSince
        // is true and the offline mode is below OnlySince.
        var largeSearchTask = searchUids.IsEmpty
            ? Task.FromResult<SequenceSet?>(null)
            : allowSince && offlineSynchronizationMode < OfflineSynchronizationMode.OnlySince
                ? ConnectionExtensions.RunUidSearchUidsUndeletedLargerSmallerSinceCommandAsync(context.Connection, searchUids,
                    hybridModeTinyMessageSize, hybridModeSizeLimitL, HybridModeSyncSinceDate, context.Capabilities.CanESearch)
                : ConnectionExtensions.RunUidSearchUidsUndeletedLargerSmallerCommandAsync(context.Connection, searchUids, hybridModeTinyMessageSize,
                    hybridModeSizeLimitL, context.Capabilities.CanESearch);
        // In the non-ESEARCH case this task has already completed, so awaiting it again just
        // returns the same result.
        var uidsForRawSync = await smallSearchTask.ConfigureAwait(false);
       var largerUids = await largeSearchTask.ConfigureAwait(false);
        var uidsForRawSync3 = new SequenceSet();
        // Every returned UID goes into the returned set, but only UIDs inside the searched set are
        // queued. TryAdd keeps the size already stored for a UID that is queued twice.
        if (uidsForRawSync is {IsEmpty: false} || largerUids is {IsEmpty: false})
        {
            if (uidsForRawSync is {IsEmpty: false})
            {
                uidsForRawSync3.AddRange(uidsForRawSync);
                foreach (uint uid in uidsForRawSync.AsReversedEnumerable())
                {
                    if (!uids.Contains(uid))
                    {
                        if (loggingEnabled)
                        {
                            TraceLog($"WARNING: SEARCH returned UID {uid} not in searched set!", "folder: " + folder.ToLogString());
                        }
                    }
                    else
                    {
                        sync.MessagesToDownloadRaw.TryAdd(uid, hybridModeTinyMessageSize);
                    }
                }
            }

            if (largerUids is {IsEmpty: false})
            {
                uidsForRawSync3.AddRange(largerUids);
                foreach (uint uid in largerUids.AsReversedEnumerable())
                {
                    if (!searchUids.Contains(uid))
                    {
                        if (loggingEnabled)
                        {
                            TraceLog($"WARNING: SEARCH returned UID {uid} not in searched set!", "folder: " + folder.ToLogString());
                        }
                    }
                    else
                    {
                        sync.MessagesToDownloadRaw.TryAdd(uid, hybridModeSizeLimitL);
                    }
                }
            }
        }

        if (loggingEnabled)
        {
            // When both searches report the same UID, only a warning is logged. The first size
            // recorded for that UID stays.
            if ((uidsForRawSync ?? new SequenceSet()).Intersect(largerUids ?? new SequenceSet()).Any())
            {
                TraceLog("WARNING search results intersect");
            }
        }

        // Until size search is known to work, an empty result proves nothing. The searched bounded
        // UIDs are then noted as expected to be larger than tiny. The first non-empty result sets
        // canSearchBySizeConfirmed, which skips this check from then on.
        if (!canSearchBySizeConfirmed && !context.ServerType.KnownToSupportSearchBySize())
        {
            if (uidsForRawSync3.IsEmpty)
            {
                if (!searchUids.IsUnbounded)
                {
                    sync.NewMessagesExpectedToBeLargerThanTiny.AddRange(searchUids);
                }
            }
            else
            {
                canSearchBySizeConfirmed = true;
                if (loggingEnabled)
                {
                    TraceLog("Search by SIZE confirmed to work");
                }
            }
        }

        if (loggingEnabled)
        {
            TraceLog(
                $"END, messages to download raw: {(uidsForRawSync3.Count <= 10 ? uidsForRawSync3.ToString() : $"{uidsForRawSync3.Start}:{uidsForRawSync3.End} ({uidsForRawSync3.Count})")}",
                $"uids: {(uids.Count <= 10 || uids.IsUnbounded ? uids.ToString() : $"{uids.Start}:{uids.End} ({uids.Count})")}, folder: {folder.ToLogString()}");
        }

        // Callers remove this set from their header fetch, as FetchNewMessagesAsync does with the
        // size search result.
        return uidsForRawSync3;
    }

    /// <summary>
    /// Returns a completed ValueTask when nothing is queued. An in parameter cannot be captured by
    /// a local function, so the token is passed to the async local function as an ordinary
    /// argument.
    /// </summary>
    protected ValueTask FetchRawMessagesAsync(in CancellationToken cancellationToken, bool singleFlush = false,
        bool fromInterruption = false)
    {
        var messagesToFetchRaw = sync.MessagesToDownloadRaw;
        if (messagesToFetchRaw is { Count: > 0 })
        {
            return ProcessMessagesFetchedRawAsync(messagesToFetchRaw, cancellationToken);
            async ValueTask ProcessMessagesFetchedRawAsync(SortedDictionary<uint, long> messagesToFetchRaw,
                CancellationToken cancellationToken)
            {
                // The UIDs are copied before the queue can be cleared below.
                var uidsForRawSync1 = new SequenceSet(messagesToFetchRaw
                    .Select(it => it.Key));

                // intermediate flushes may be disabled for large raw transfers, 
                // that could potentially block smaller messages from being synced
                if (!singleFlush && this.sync.DisableIntermediateFlushesDuringRawSync > 0)
                {
                    // The queue is emptied before the wait on the lock. Each former entry is then
                    // handled through FetchNewMessagesAsync in chunks taken from the lowest UIDs,
                    // with legacy mode and raw size search turned off.
                    this.sync.MessagesToDownloadRaw.Clear();

                    if (loggingEnabled)
                    {
                        TraceLog($"Intermediate flushes disabled for {this.sync.DisableIntermediateFlushesDuringRawSync}",
                            "remainder: " + uidsForRawSync1);
                    }

                    await this.sync.DisableIntermediateFlushesDuringRawSyncLock.WaitAsync(cancellationToken)
                        .ConfigureAwait(false);
                    try
                    {
                        // While chunks are processed, the limit is set to the lowest UID that was
                        // queued. It is reset to null only after the loop has finished every
                        // chunk.
                        this.sync.IntermediateFlushLimitDuringDisabledRawSync = messagesToFetchRaw.First().Key;

                        while (uidsForRawSync1.TryTakeFromStart(newMessagesSyncFetchChunkSize, out var chunk,
                            out uidsForRawSync1))
                        {
                            // call recursively and allow raw fetch to be interrupted by intermediate flush
                            await FetchRawMessagesAsync(cancellationToken, true, false).ConfigureAwait(false);
                            await FetchNewMessagesAsync(chunk, 0, false, false, false, false,
                                cancellationToken).ConfigureAwait(false);
                            cancellationToken.ThrowIfCancellationRequested();

                        }

                        this.sync.IntermediateFlushLimitDuringDisabledRawSync = null;
                    }
                    catch (Exception ex)
                    {
                        if (!ex.Data.IsReadOnly)
                        {
                            ex.Data["singleFlush"] = singleFlush;
                            ex.Data["uidsForRawSync1"] = uidsForRawSync1.ToString();
                            ex.Data["rawSynchronizationRemainder"] = this.sync.RawSynchronizationRemainder?.ToString();
                        }
                    }
                    finally
                    {
                        this.sync.DisableIntermediateFlushesDuringRawSyncLock.Release();
                    }

                    return;
                }

                try
                {
                    // The messages are fetched whole in batches by size (see the overload taking
                    // the uids and sizes), which drops each fetched uid from MessagesToDownloadRaw.
                    await FetchRawMessagesAsync(messagesToFetchRaw, singleFlush, cancellationToken).ConfigureAwait(false);
                }
                catch
                {
                    // Any failure in the raw fetch marks the synchronization as unconfirmed before
                    // the exception is rethrown.
                    this.sync.UnconfirmedSynchronization = true;
                    throw;
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Returns a completed ValueTask when no flags are pending. The in token is handed to the
    /// separate async method as an ordinary argument.
    /// </summary>
    protected ValueTask FetchFlagsToResynchronizeAsync(in CancellationToken cancellationToken, bool fromInterruption = false)
    {
        if (sync.FlagsToResynchronize == null || sync.FlagsToResynchronize.IsEmpty)
        {
           return default;
        }
        
        return FetchFlagsToResynchronizeCoreAsync(cancellationToken);
    }

    /// <summary>
    /// Fetches the current flags (and mod-sequence, labels, annotations) of the listed messages;
    /// the replies are taken in by ProcessFetchNotifications.
    /// </summary>
    private async ValueTask FetchFlagsToResynchronizeCoreAsync(CancellationToken cancellationToken)
    {
        // The pending set is taken and cleared before the fetch, so requests added during the
        // fetch go into a new set for a later call.
        var uids = sync.FlagsToResynchronize!;
        sync.FlagsToResynchronize = null;

        if (loggingEnabled)
            TraceLog("Re-fetching flags", $"uids: {uids}");

        await FetchCurrentState(info, context, uids).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();
        ProcessFetchNotifications(in cancellationToken);
    }
}
