using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Protocols.Imap.SyncOperations
{
    /// <summary>
    /// Synchronization operation that compares the whole folder with the server: messages gone from
    /// the server are deleted, the flags of the stored ones fetched again, and every message above
    /// the highest stored UID downloaded. A successful run marks the folder's content synchronized,
    /// so later runs can go through FastSyncOperation.
    /// </summary>
    internal sealed class FullSyncOperation : BaseSyncOperation
    {
        public FullSyncOperation(IItemSynchronizeContext<MailItem> synchronizeContext, FolderInfo info, ConnectionContext context, ImapMailSynchronizer.CacheContainer cache)
            : base(synchronizeContext, info, context, cache)
        {
        }

        protected override async Task ExecuteInternalAsync(CancellationToken cancellationToken)
        {
            if (loggingEnabled)
                TraceLog("Full " + ModeLogString + " synchronization start", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

            // Without read rights nothing is fetched or deleted.
            if (!info.HasAccessRights(ImapAcl.Read))
            {
                if (loggingEnabled)
                    TraceLog("Folder does not have read access rights, skipping synchronization", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

                return;
            }

            WriteSyncItemsToDb(in cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            await HandleServerSearchMessages(in cancellationToken).ConfigureAwait(false);

            // The stored messages the server no longer lists are deleted; the others get their
            // flags fetched again.
            var storedUids = new SequenceSet(folder.MailItems
                .Select(i => i.TryGetUid(out uint uid) ? uid : 0u)
                .Where(uid => uid != 0));
            if (!storedUids.IsEmpty)
            {
                var (response, serverUids) = await context.RunUidSearchCommandAsync("ALL").ConfigureAwait(false);
                cancellationToken.ThrowIfCancellationRequested();
                if (response)
                {
                    var resync = new SequenceSet();
                    foreach (var uid in storedUids)
                    {
                        if (serverUids is not null && serverUids.Contains(uid))
                            resync.Add(uid);
                        else
                            syncItems.Enqueue(SyncItem.CreateDeleted(uid));
                    }

                    WriteSyncItemsToDb(in cancellationToken);
                    if (!resync.IsEmpty)
                        (sync.FlagsToResynchronize ??= new SequenceSet()).AddRange(resync);
                }
            }

            await FetchFlagsToResynchronizeAsync(in cancellationToken).ConfigureAwait(false);

            ProcessFetchNotifications(in cancellationToken);

            if (maxUid == 0)
                maxUid = info.CommandProperties.HighestSyncedUid;
            maxUid0 = maxUid;

            // Every message above the highest stored UID is new to this folder.
            var estimate = info.GetMessageCount() > (uint)folder.MailItems.Count ? info.GetMessageCount() - (uint)folder.MailItems.Count : 0u;
            await FetchNewMessagesAsync(SequenceSet.CreateUnbounded(maxUid + 1), estimate, cancellationToken).ConfigureAwait(false);

            if (downloadPreviews)
                await FetchPreviewsAsync(cancellationToken).ConfigureAwait(false);

            await FetchRawMessagesAsync(in cancellationToken).ConfigureAwait(false);

            DeleteExpungedMessages(in cancellationToken);

            await ProcessPriorityUpdatesAsync(in cancellationToken).ConfigureAwait(false);

            WriteSyncItemsToDb(in cancellationToken);

            if (loggingEnabled)
                TraceLog("Full synchronization finished", "folder: " + folder.ToLogString(), nameof(ExecuteInternalAsync));

            // As in the quick operation, UIDNEXT is never stored below maxUid + 1.
            info.CommandProperties.CachedUidNext = Math.Max(info.CommandProperties.UidNext, maxUid + 1);
            info.CommandProperties.CachedMessageCount = info.GetMessageCount();
            // The UIDVALIDITY the stored UIDs belong to, which later syncs check (CheckUidValidity).
            if (info.CommandProperties.UidValidity is uint uidValidity && uidValidity != info.CommandProperties.CachedUidValidity)
                info.CommandProperties.CachedUidValidity = uidValidity;
            sync.SynchronizedContent = true;
        }

        protected override Task ProcessPriorityUpdatesSlowFetchNewMessagesAsync(uint maxUid, CancellationToken cancellationToken)
        {
            // Everything above the highest UID known so far.
            return FetchNewMessagesAsync(SequenceSet.CreateUnbounded(maxUid + 1), messageCountEstimate: 0, cancellationToken);
        }

        protected override void UpdatedItemWrittenToDB(in SyncItem t)
        {
            // A change for a message not stored: its download is cancelled and the UID queued as
            // missed, as in the quick operation.
            if (t.uid > 0)
            {
                var uid = (uint)t.uid;
                syncItems.Enqueue(SyncItem.CreateDeleted(uid));

                if (loggingEnabled)
                    TraceLog($"Received FETCH notification for unknown message {uid} - scheduled for sync");

                sync.MissedMessages ??= [];
                sync.MissedMessages.Add(uid);
            }
        }
    }
}
