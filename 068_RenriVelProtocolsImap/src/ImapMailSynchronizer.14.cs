/*
 * Fetches Gmail thread ids for stored messages of a Gmail All, Spam or Trash folder and writes
 * them into the local mail repository as conversation ids, also replacing six backslash-prefixed
 * category names with the same names without the backslash. The internal entry point queues the
 * work as a background request. The static worker first splits the matching repository items into
 * chunks of up to 300 UID-to-oid pairs and keeps them, with a progress count, on the folder's
 * GmailThrIdUpdateProperties. It then processes and removes those chunks one at a time over a
 * single connection. Chunks that are still stored after an interruption are picked up by the next
 * run instead of being rebuilt.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Globalization;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Streams;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Buffers;
using Command = RenriVel.Imap.Base.Command;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer : ItemSynchronizer<RenriVel.Storage.Application.Mail.MailItem, IMailRepositoryItem>,
    IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<RenriVel.Storage.Application.Mail.MailItem>, IItemRepairSynchronizer
{
    /// <summary>Called when the caller cancels a running update; notes it in the trace log.</summary>
    private void OnCancellationRequested()
    {
        // Registered on the caller's token for as long as the connection is open; it only writes a
        // trace entry and does not stop any work itself.
        if (loggingEnabled)
            TraceLog("Cancellation requested", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
    }

    /// <summary>Runs the update below for the folder as a request of the account's queue.</summary>
    internal Task UpdateGmailConversationIdsAndSpecialTagsAsync(Folder folder) =>
        RunRequest((ws, ct) => UpdateGmailConversationIdsAndSpecialTagsAsync(this, folder, ct, ws), CancellationToken.None, OperationPriority.Background, "{0}");

    /// <summary>
    /// Static worker that receives the synchronizer as me; it returns without doing anything unless
    /// the folder is physical, has a mail repository, and is the All, Spam or Trash special folder.
    /// </summary>
    private static async Task UpdateGmailConversationIdsAndSpecialTagsAsync(ImapMailSynchronizer me, Folder folder, CancellationToken cancellationToken, WorkerStatus workerStatus)
    {
        List<Dictionary<uint, ulong>> chunks;
        FolderInfo info;
        Dictionary<ulong, string> oidToThr;
        List<List<ulong>> oidsLists;
        IMailRepository repo;
        if (folder.IsPhysical && (repo = folder.ItemRepositories.MailRepository) is not null)
        {
            var specialType = folder.SpecialType;
            if (specialType == SpecialFolderType.All || specialType == SpecialFolderType.Spam || specialType == SpecialFolderType.Trash)
            {
                try
                {
                    if (me.loggingEnabled)
                        me.TraceLog("Start", $"folder: {specialType}", nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));

                    cancellationToken.ThrowIfCancellationRequested();
                    info = me.ImapAccount.GetFolderInfo(folder);
                    // A cached UIDVALIDITY of 0 means none was stored, so the check is skipped; a
                    // server value above the cached one means stored UIDs may no longer name the
                    // same messages, so no thread ids are fetched.
                    if (info.CommandProperties.CachedUidValidity > 0u && info.CommandProperties.UidValidity > info.CommandProperties.CachedUidValidity)
                    {
                        if (me.loggingEnabled)
                            me.TraceLog("End: UIDVALIDITY changed since the last synchronization", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                        return;
                    }
                    var gmailThrIdUpdateProperties = info.GmailThrIdUpdateProperties;
                    // The token registration is disposed after the connection context, so the
                    // cancellation log callback stays active for the whole connection block.
                    using (cancellationToken.Register(me.OnCancellationRequested))
                    await using (var connectionContext = await info.CreateConnectionContextAsync().ConfigureAwait(false))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (!connectionContext.ServerType.IsGmail())
                            {
                                if (me.loggingEnabled)
                                    me.TraceLog("End: ERROR this is not GMail", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                                return;
                            }
                            // Stops only when the message count is known to be zero from a
                            // received EXISTS; if no EXISTS arrived, a zero count is not trusted
                            // and the run continues.
                            if (info.SynchronizationProperties.ReceivedExistsFromSelect && info.GetMessageCount() == 0u)
                            {
                                if (me.loggingEnabled)
                                    me.TraceLog("End: no messages on server - nothing to synchronize", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                                return;
                            }
                            // A non-null stored list means an earlier run stopped partway; its
                            // remaining chunks and saved Progress are reused without scanning the
                            // repository again.
                            var chunks_first = chunks = gmailThrIdUpdateProperties.UidToOidChunks;
                            if (chunks_first == null)
                            {
                                workerStatus.InitStatus(0, 1, WorkerStatus.WorkerStatusType.Sync, WorkerStatus.WorkerProgressType.Percent, string.Format(Resources.Imap.UpdatingGMailconversationsCaption, folder.DisplayPathWithoutRoot), string.Empty);
                                // The capacity is an estimate of the chunk count, e.g. 650 folder
                                // items gives 650 / 300 + 1 = 3.
                                chunks = new List<Dictionary<uint, ulong>>(folder.MailItems.Count / 300 + 1);
                                var currentChunk = new Dictionary<uint, ulong>(300);
                                gmailThrIdUpdateProperties.Progress = 0;
                                // Visits items in this folder whose SyncFolderId is 0, whose
                                // unique id is not empty and that match
                                // RegularLengthConversationIdQuery; only uniqueId is loaded, and
                                // it becomes the key's first entry.
                                repo.IterateOids(key =>
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                    var oid = key.Oid;
                                    // The unique id is parsed as the IMAP UID with the invariant
                                    // culture; a repeated UID overwrites the earlier oid in the
                                    // same chunk instead of adding an entry.
                                    var uid = Convert.ToUInt32(key.Keys[0], CultureInfo.InvariantCulture);
                                    currentChunk[uid] = oid;
                                    // A chunk is stored once it holds 300 distinct UIDs, so the
                                    // later counting assumes that every chunk except the last
                                    // holds 300.
                                    if (currentChunk.Count >= 300)
                                    {
                                        chunks.Add(currentChunk);
                                        currentChunk = new(300);
                                    }
                                }, BooleanQuery.MatchAll(
                                    new FolderIdQuery(folder.dataObject.Oid),
                                    new SyncFolderIdQuery(0u),
                                    new NotQuery(new EmptyUniqueIdQuery()),
                                    new RegularLengthConversationIdQuery()
                                ), [new("uniqueId")]);
                                // The partly filled last chunk is kept only if it holds entries.
                                if (currentChunk.Count > 0)
                                    chunks.Add(currentChunk);
                                // Counts the selected items, e.g. chunks of 300, 300 and 50 give
                                // 300 * 2 + 50 = 650.
                                var currentCount = 0;
                                if (chunks.Count > 1)
                                    currentCount = 300 * (chunks.Count - 1);
                                if (chunks.Count > 0)
                                    currentCount += currentChunk.Count;
                                // Progress starts at the folder items that were not selected, e.g.
                                // 1000 items with 650 selected start at 350; the result is never
                                // negative.
                                gmailThrIdUpdateProperties.Progress = Math.Max(0, folder.MailItems.Count - currentCount);
                                gmailThrIdUpdateProperties.UidToOidChunks = chunks;
                                // Called only for the All folder, after its chunks are built and
                                // stored.
                                if (specialType == SpecialFolderType.All)
                                    me.ImapAccount.ItemRepositories.MailRepository?.EnableGmailOptimization(folder.Oid);
                            }
                            else if (me.loggingEnabled)
                                me.TraceLog("Resuming interrupted synchronization", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                            if (chunks.Count > 0)
                            {
                                if (me.loggingEnabled)
                                {
                                    // Uses the same count as above, taking the real size of the
                                    // last stored chunk.
                                    var unsynchronizedMessagesCount = 0;
                                    if (chunks.Count > 1)
                                        unsynchronizedMessagesCount = 300 * (chunks.Count - 1);
                                    if (chunks.Count > 0)
                                        unsynchronizedMessagesCount += chunks[^1].Count;
                                    me.TraceLog($"{unsynchronizedMessagesCount} unsynchronized messages found", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                                }
                                // The maximum is at least 1, so an empty folder collection still
                                // gives a nonzero range.
                                workerStatus.InitStatus(gmailThrIdUpdateProperties.Progress, Math.Max(1, folder.MailItems.Count), WorkerStatus.WorkerStatusType.Sync, WorkerStatus.WorkerProgressType.Percent, string.Format(Resources.Imap.UpdatingGMailconversationsCaption, folder.DisplayPathWithoutRoot), string.Empty);
                                // The kind attached to every conversation id written by this run:
                                // Spam for the Spam folder, Deleted for Trash, Undefined for All.
                                var conversationIdKind = specialType switch
                                {
                                    SpecialFolderType.Spam => ConversationKind.Spam,
                                    SpecialFolderType.Trash => ConversationKind.Deleted,
                                    _ => ConversationKind.Undefined
                                };
                                // One map of oid to thread id per chunk, sized for a full chunk of
                                // 300.
                                var oidToThrCapacity = 300;
                                oidToThr = new(oidToThrCapacity);
                                // 15 lists of 20 oids cover a full chunk of 300 without growing; a
                                // further list is added only if more are needed.
                                var oidsListsCapacity = 15;
                                oidsLists = new(oidsListsCapacity);
                                var modifiedItems = new List<IMailRepositoryItem>();
                                for(var i = 0; i < oidsLists.Capacity; i++)
                                    oidsLists.Add(new(20));
                                // Walking backwards lets RemoveAt(c) drop a finished chunk without
                                // shifting the chunks still waiting, and leaves those stored for
                                // resumption.
                                for (var c = chunks.Count - 1; c >= 0; c--)
                                {
                                    var oidsIndex = 0;
                                    // Only the first batch list is cleared here; each later list
                                    // is cleared when the callback moves on to it.
                                    oidsLists[0].Clear();
                                    var chunk = chunks[c];
                                    if (chunk.Count > 0)
                                    {
                                        oidToThr.Clear();
                                        // One UID FETCH of the Gmail thread id item covers all
                                        // UIDs of the chunk.
                                        var set = new SequenceSet(chunk.Keys);
                                        await connectionContext.Connection.RunCommandAsync<FetchNotification>(Command.UidFetch(set, Consts.GMAIL_THRID),
                                            fn =>
                                            {
                                                // A notification is recorded only if its UID belongs
                                                // to this chunk and it carries a non-blank thread
                                                // id; any other notification returns false and is
                                                // not recorded.
                                                if (info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var uid, out _, false)
                                                    && chunk.TryGetValue(uid, out var oid) && fn.TryGetThreadId(out var thrid) && !String.IsNullOrWhiteSpace(thrid))
                                                {
                                                    oidToThr[oid] = thrid;
                                                    var oidsList = oidsLists[oidsIndex];
                                                    // Oids are packed into batches of 20, e.g. 45 hits
                                                    // fill lists 0 and 1 and put 5 into list 2, leaving
                                                    // oidsIndex at 2.
                                                    if (oidsList.Count >= 20)
                                                    {
                                                        if ((++oidsIndex) == oidsLists.Count)
                                                            oidsLists.Add(new(20));
                                                        oidsList = oidsLists[oidsIndex];
                                                        oidsList.Clear();
                                                    }
                                                    oidsList.Add(oid);
                                                    return true;
                                                }
                                                return false;
                                            }
                                        ).ConfigureAwait(false);
                                        // The batches filled during the fetch, from oidsIndex down
                                        // to 0, are each loaded from the repository and saved on
                                        // their own.
                                        for (var i = oidsIndex; i >= 0; i--)
                                        {
                                            var oids = oidsLists[i];
                                            var foundAll = false;
                                            var arr = repo.FindByOids(oids);
                                            for(var j = 0; j < arr.Length; j++)
                                            {
                                                var itm = arr[j];
                                                // Entries that come back null or have no fetched
                                                // thread id are set to null and set foundAll, so
                                                // only items that got a new conversation id are
                                                // saved.
                                                if (itm is not null && oidToThr.TryGetValue(itm.Oid, out var thrid))
                                                    itm.ConversationId = new(thrid, conversationIdKind);
                                                else
                                                {
                                                    arr[j] = null!;
                                                    foundAll = true;
                                                }
                                            }
                                            var modifiedArr = foundAll ? [.. arr.Where(itm => itm is not null)] : arr;
                                            // The first save writes only the conversation id
                                            // properties.
                                            repo.Modify(modifiedArr, Consts.CONVERSATION_ID_PROPS);
                                            modifiedItems.Clear();
                                            foreach (var itm in modifiedArr)
                                            {
                                                // Each of the six backslash names found is swapped
                                                // for the same name without the backslash; only
                                                // items where at least one swap happened are saved
                                                // again.
                                                var flagModified = false;
                                                if (itm.CategoryNames.Remove("\\Important"))
                                                {
                                                    itm.CategoryNames.Add("Important");
                                                    flagModified = true;
                                                }
                                                if (itm.CategoryNames.Remove("\\Snoozed"))
                                                {
                                                    itm.CategoryNames.Add("Snoozed");
                                                    flagModified = true;
                                                }
                                                if (itm.CategoryNames.Remove("\\Chats"))
                                                {
                                                    itm.CategoryNames.Add("Chats");
                                                    flagModified = true;
                                                }
                                                if (itm.CategoryNames.Remove("\\Scheduled"))
                                                {
                                                    itm.CategoryNames.Add("Scheduled");
                                                    flagModified = true;
                                                }
                                                if (itm.CategoryNames.Remove("\\Drafts"))
                                                {
                                                    itm.CategoryNames.Add("Drafts");
                                                    flagModified = true;
                                                }
                                                if (itm.CategoryNames.Remove("\\ToDo"))
                                                {
                                                    itm.CategoryNames.Add("ToDo");
                                                    flagModified = true;
                                                }
                                                if (flagModified)
                                                    modifiedItems.Add(itm);
                                            }
                                            // The second save writes only the category names, and
                                            // only when some item changed.
                                            if (modifiedItems.Count > 0)
                                                repo.Modify(modifiedItems, Consts.CATEGORY_NAMES_PROPS);
                                            // Checked between batches; a chunk cut off here stays
                                            // in the stored list, so its batches are redone on the
                                            // next run.
                                            cancellationToken.ThrowIfCancellationRequested();
                                        }

                                        // A chunk is removed and counted only after all its
                                        // batches are saved; Progress is clamped to the worker
                                        // maximum and copied to the worker status.
                                        chunks.RemoveAt(c);
                                        gmailThrIdUpdateProperties.Progress += chunk.Count;
                                        workerStatus.Progress = gmailThrIdUpdateProperties.Progress = Math.Min(gmailThrIdUpdateProperties.Progress, workerStatus.ProgressMaximum);
                                        // No check after the last chunk, so a finished run always
                                        // reaches the line that clears the stored chunks.
                                        if (c > 0)
                                            cancellationToken.ThrowIfCancellationRequested();
                                    }
                                    else
                                        chunks.RemoveAt(c);
                                }
                                // Clearing the stored chunks marks the folder as done, so the next
                                // run scans the repository again.
                                gmailThrIdUpdateProperties.UidToOidChunks = null;
                            }
                            else
                            {
                                if (me.loggingEnabled)
                                    me.TraceLog("End: No unsynchronized messages found", null, nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                                // No matching items were found, so any stored state is cleared
                                // before returning.
                                gmailThrIdUpdateProperties.UidToOidChunks = null;
                                return;
                            }
                            if (me.loggingEnabled)
                                me.TraceLog("End: All done", $"folder: {specialType}", nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                        }
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    // Runs only when the caller's own token was cancelled; the remaining chunks
                    // and Progress stay stored, and the exception is rethrown after logging.
                    if (me.loggingEnabled)
                        me.TraceLog("End: Interrupted", $"folder: {specialType}", nameof(UpdateGmailConversationIdsAndSpecialTagsAsync));
                    throw;
                }
            }
        }
    }
}
