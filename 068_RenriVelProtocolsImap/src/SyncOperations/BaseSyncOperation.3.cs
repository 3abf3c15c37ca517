/*
 * Removes the local copies of messages the server no longer holds. UIDs waiting for a not-expunged
 * check and UIDs drained from EXPUNGE responses are taken out of every pending sync collection,
 * and each is queued as a deleted sync item. All queued items are then written to storage in one
 * pass. The method works on fields of the partial class (sync, info, infoOldFlags, syncItems,
 * loggingEnabled) that other sync steps also read and change.
 */
using System.Collections.Generic;
using System.Threading;

using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Mail;

namespace RenriVel.Protocols.Imap.SyncOperations;

/// <summary>
/// Represents a base class for IMAP sync operations.
/// </summary>
internal abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Deletes messages with information provided by EXPUNGE responses.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <param name="fromInterruption">Specifies whether synchronization was interrupted.</param>
    protected void DeleteExpungedMessages(in CancellationToken cancellationToken, bool fromInterruption = false)
    {
        // Holds the running total from both sources. A nonzero total is the only thing that
        // triggers the database write and the cancellation check at the end.
        uint uidsCountToDelete = 0;
        // This set is built only when logging is on, and then only for the trace message. Deletion
        // never reads it.
        SequenceSet? deletedSequenceSet = null;

        SequenceSet? uidsToVerifyNotExpunged = sync.UidsToVerifyNotExpunged;

        if (uidsToVerifyNotExpunged != null)
        {
            // An empty or zero set is skipped, but it is still cleared below.
            if (!uidsToVerifyNotExpunged.IsEmpty && !uidsToVerifyNotExpunged.IsZero)
            {
                uidsCountToDelete += uidsToVerifyNotExpunged.Count;

                if (loggingEnabled)
                {
                    if (deletedSequenceSet == null)
                    {
                        deletedSequenceSet = [];
                    }

                    deletedSequenceSet.AddRange(uidsToVerifyNotExpunged);

                    TraceLog($"Verify UIDs {uidsToVerifyNotExpunged} are not expunged");
                }

                // Each UID is removed from every pending collection, so later steps won't fetch,
                // download or search a message that is gone. Null collections are skipped by the
                // null-conditional calls.
                foreach (uint uid in uidsToVerifyNotExpunged)
                {
                    if (infoOldFlags?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(infoOldFlags)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    if (sync.LimitedSyncMessages?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncMessages)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    if (sync.LimitedSyncMessagesToDownload?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncMessagesToDownload)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    if (sync.LimitedSyncNewConversationIds?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncNewConversationIds)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    if (sync.MissedMessages?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(sync.MissedMessages)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    if (sync.ServerSearchMessages?.Remove(uid) == true && loggingEnabled)
                    {
                        TraceLog($"Removed UID {uid} from {nameof(sync.ServerSearchMessages)} because it was in {nameof(uidsToVerifyNotExpunged)}");
                    }

                    syncItems.Enqueue(SyncItem.CreateDeleted(uid));
                }
            }

            // The set is cleared even when it was empty or zero, so the same UIDs are never
            // handled twice by a later call.
            sync.UidsToVerifyNotExpunged = null;
        }

        // Keeps calling GetExpungeList until it returns null or an empty list, so every pending
        // batch is drained in this call.
        while (true)
        {
            List<uint>? expungedUids = info.CommandProperties.GetExpungeList();

            if (expungedUids is not { Count: > 0 })
            {
                break;
            }

            // Count is an int and is never negative, so the cast to uint keeps its value.
            uidsCountToDelete += (uint)expungedUids.Count;

            if (loggingEnabled)
            {
                if (deletedSequenceSet == null)
                {
                    deletedSequenceSet = [];
                }

                deletedSequenceSet.AddRange(expungedUids);
            }

            foreach (uint uid in expungedUids)
            {
                if (infoOldFlags?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(infoOldFlags)} because it was in {nameof(expungedUids)}");
                }

                if (sync.LimitedSyncMessages?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncMessages)} because it was in {nameof(expungedUids)}");
                }

                if (sync.LimitedSyncMessagesToDownload?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncMessagesToDownload)} because it was in {nameof(expungedUids)}");
                }

                if (sync.LimitedSyncNewConversationIds?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(sync.LimitedSyncNewConversationIds)} because it was in {nameof(expungedUids)}");
                }

                if (sync.MissedMessages?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(sync.MissedMessages)} because it was in {nameof(expungedUids)}");
                }

                if (sync.ServerSearchMessages?.Remove(uid) == true && loggingEnabled)
                {
                    TraceLog($"Removed UID {uid} from {nameof(sync.ServerSearchMessages)} because it was in {nameof(expungedUids)}");
                }

                // Same handling as the verification loop above: the UID is purged from the pending
                // collections and then queued as a delete.
                syncItems.Enqueue(SyncItem.CreateDeleted(uid));
            }
        }

        if (uidsCountToDelete > 0)
        {
            if (loggingEnabled)
            {
                // When the logged set holds more ranges than the fetch chunk size, it is collapsed
                // into one range from its Start to its End. For example, with a chunk size of 2
                // and three separate ranges, the trace shows a single range instead of all three.
                if (deletedSequenceSet?.Sequences.Count > newMessagesSyncFetchChunkSize)
                {
                    deletedSequenceSet = new SequenceSet(deletedSequenceSet.Start, deletedSequenceSet.End);
                }

                if (loggingEnabled)
                {
                    TraceLog($"Deleted {uidsCountToDelete} old messages: {deletedSequenceSet}");
                }
            }

            // Writes all queued sync items, including these deletes, in one batch. It runs only
            // when at least one UID was queued.
            WriteSyncItemsToDb(in cancellationToken);

            // Cancellation is checked only after the write. A cancel that arrives during the write
            // shows up here as an OperationCanceledException.
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
