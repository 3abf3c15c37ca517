using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.HtmlConversion;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Imap.SyncOperations
{
    /// <summary>
    /// Synchronization operation for items previously successfully synchronized.
    /// </summary>
    internal sealed class FastSyncOperation : BaseSyncOperation
    {
        /// <summary>
        /// Fast synchronization operation instance.
        /// </summary>
        /// <param name="synchronizeContext">Item-specific synchronization context</param>
        /// <param name="info">Synchronized folder information</param>
        /// <param name="context">Connection context</param>
        /// <param name="cache">Synchronization cache container</param>
        public FastSyncOperation(IItemSynchronizeContext<MailItem> synchronizeContext, FolderInfo info, ConnectionContext context, ImapMailSynchronizer.CacheContainer cache)
            : base(synchronizeContext, info, context, cache)
        {
        }

        /// <summary>
        /// Runs the steps in a fixed order: flags, fetch notifications, previews and raw downloads
        /// come before the missed-message pass, so that pass can drop UIDs those steps already
        /// queued.
        /// </summary>
        protected override async Task ExecuteInternalAsync(CancellationToken cancellationToken)
        {
            if (loggingEnabled)
                TraceLog("Quick " + ModeLogString + " synchronization start", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

            // Without read rights nothing is fetched or deleted, and the cached UIDNEXT and
            // message count are left as they were.
            if (!info.HasAccessRights(ImapAcl.Read))
            {
                if (loggingEnabled)
                    TraceLog("Folder does not have read access rights, skipping synchronization", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

                return; // Not able to read messages from the folder
            }

            WriteSyncItemsToDb(in cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            // Zero means no UID is known yet for this run, so the last persisted highest synced
            // UID is taken as the baseline.
            if (maxUid == 0)
                maxUid = info.CommandProperties.HighestSyncedUid;

            maxUid0 = maxUid;
            // Kept before any fetch moves maxUid, so the second missed-message pass only looks at
            // UIDs above the range known when this run began.
            var initialMaxUid = maxUid;

            await HandleServerSearchMessages(in cancellationToken).ConfigureAwait(false);

            await FetchFlagsToResynchronizeAsync(in cancellationToken, true).ConfigureAwait(false);

            ProcessFetchNotifications(in cancellationToken, true);

            if (downloadPreviews)
                await FetchPreviewsAsync(cancellationToken).ConfigureAwait(false);

            await FetchRawMessagesAsync(in cancellationToken, false, true).ConfigureAwait(false);

            // Passing 0 considers every recorded missed UID, whatever its value.
            var missedMessages = GetMissedMessagesToFetch(0);
            uint missedMessageCount;

            if (missedMessages is not null && (missedMessageCount = missedMessages.Count) > 0)
            {
                if (loggingEnabled)
                    TraceLog($"{missedMessageCount} missed message{(missedMessageCount > 1 ? "s" : "")} detected: {missedMessages}", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

                await FetchNewNarrowedMessagesAsync(missedMessages, missedMessageCount, cancellationToken).ConfigureAwait(false);
            }

            DeleteExpungedMessages(in cancellationToken, true);

            // New mail is flagged when UIDNEXT grew past the cached value or the server reports
            // more messages than are stored locally. For example, cached 120 and current 125 means
            // at least one message arrived.
            if ((info.CommandProperties.CachedUidNext < info.CommandProperties.UidNext) || ((uint)info.GetMessageCount() > folder.MailItems.Count))
                info.CommandProperties.SetNewMailReceived(); // server reports new messages

            await ProcessPriorityUpdatesAsync(in cancellationToken).ConfigureAwait(false);

            // Priority updates may have recorded further missed UIDs. Only those above the initial
            // baseline are fetched here, because the first pass already covered the rest.
            missedMessages = GetMissedMessagesToFetch(initialMaxUid + 1);

            if (missedMessages is not null)
            {
                if (loggingEnabled)
                    TraceLog($"{missedMessages.Count} new missed message{(missedMessages.Count > 1 ? "s" : "")} detected: {missedMessages}", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

                await FetchNewNarrowedMessagesAsync(missedMessages, missedMessages.Count, cancellationToken).ConfigureAwait(false);
            }

            if (loggingEnabled)
                TraceLog("Quick synchronization finished", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

            // Never stored below maxUid + 1, so a server UIDNEXT that lags behind already-synced
            // messages does not make them look new on the next run.
            info.CommandProperties.CachedUidNext = Math.Max(info.CommandProperties.UidNext, maxUid + 1);
            info.CommandProperties.CachedMessageCount = info.GetMessageCount();
        }

        /// <summary>
        /// Retrieves the set of missed messages to fetch from the server within a specified UID range.
        /// We have a set of message UID's which were detected to be missed in full synchronization mode,
        /// determine which of these messages should be fetched from the server in this narrowed synchronization mode.
        /// </summary>
        /// <param name="minUid">Lower bound of the UID range to query for missed messages.
        /// All UIDs less than this value will be excluded from processing.</param>
        /// <returns>A <see cref="SequenceSet"/> containing the UIDs of missed messages that meet the criteria,
        /// or <c>null</c> if no eligible missed messages were found.</returns>
        private SequenceSet? GetMissedMessagesToFetch(uint minUid)
        {
            var missedMessages = sync.MissedMessages;

            if (missedMessages is null || missedMessages.IsEmpty)
                return null;

            // A deep copy: SliceFrom shares the untouched ranges, so removing UIDs below must not
            // change sync.MissedMessages.
            var result = new SequenceSet(missedMessages.AsOrdered().SliceFrom(minUid), deepCopy: true);

            // UIDs already queued as new or raw downloads are removed so that no message is
            // fetched twice in the same run.
            foreach (var index in GetPendingNewMessageUids().Concat(sync.MessagesToDownloadRaw.Keys))
                result.Remove(index);

            return result.IsEmpty ? null : result;
        }

        protected override Task ProcessPriorityUpdatesSlowFetchNewMessagesAsync(uint maxUid, CancellationToken cancellationToken)
        {
            // Starts at whichever is higher: the UID after maxUid, or 10 below the larger of the
            // cached and current UIDNEXT. For example, with UIDNEXT 500 and maxUid 300 the start
            // is UID 490. The inner Math.Max with 10 keeps the subtraction from wrapping the
            // unsigned value below zero.
            return FetchNewMessagesAsync(SequenceSet.CreateUnbounded(Math.Max(maxUid + 1, Math.Max(Math.Max(info.CommandProperties.CachedUidNext, info.CommandProperties.UidNext), 10) - 10)), messageCountEstimate: 1, cancellationToken); // 10 messages before the latest one
        }

        protected override void UpdatedItemWrittenToDB(in SyncItem t)
        {
            // Only positive UIDs belong to a real server message. For those, any pending download
            // is cancelled and the UID is queued as missed, so the next missed-message pass
            // fetches it again.
            if (t.uid > 0)
            {
                var uid = (uint)t.uid;
                syncItems.Enqueue(SyncItem.CreateDeleted(uid)); // Invalidate the message download

                if (loggingEnabled)
                    TraceLog($"Received FETCH notification for unknown message {uid} - scheduled for sync");

                // The missed set is created on first use, so it stays null until a message is
                // actually missed.
                sync.MissedMessages ??= [];
                sync.MissedMessages.Add(uid);
            }
        }
    }
}
