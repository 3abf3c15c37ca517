/*
 * Uploads one message with IMAP APPEND and then reconciles the local copy with what the server
 * reports about it. TryRegularAppendAsync streams the stored message plus a trailing newline while
 * reporting progress, and turns a few known exceptions into failure results. After a successful
 * APPEND, HandleSuccessfulAppendResponseAsync runs a chain of steps: apply the APPENDUID code,
 * ensure a UID, sync Gmail metadata or THREADID, finish flags and content, then verify the message
 * is still on the server. A step that returns a non-null result ends the chain. The steps share
 * the operation's item, folder info, existsReceived, messageSynchronized and messageCountPrior,
 * which the EXISTS and FETCH handlers update as responses arrive.
 */
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static RenriVel.Imap.Base.Command;
using static RenriVel.Imap.Base.ConnectionExtensions;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>,
                                          IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer,
                                          IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
    {
        #region Append-item classes and logic
        private sealed partial class AppendOperation
        {
            /// <summary>
            /// The exception paths return a null response with a failure result; otherwise the
            /// command's response is returned and the result slot is null, so the caller decides
            /// between the success and failure handling.
            /// </summary>
            private async Task<(BasicResponse?, AppendResult?)> TryRegularAppendAsync(ConnectionContext context, string selectPath,
                List<string> flags, ListParameter? annotation)
            {
                try
                {
                    // Checked before any stream is built, so a cancelled operation sends no
                    // APPEND.
                    cancellationToken.ThrowIfCancellationRequested();
                    using (var rawStream = new AggregatedStream())
                    {
                        // The literal is the stored message content from offset 0, followed by a
                        // NewlineStream, combined in one AggregatedStream.
                        rawStream.AddStream(new RenriVel.Mail.MailView(item.dataObject.Structure)
                            .GetStream(0));
                        rawStream.AddStream(new NewlineStream());

                        // Zero is reported up front so progress starts from a known value before
                        // any bytes are read.
                        uploadContext.ReportUploadProgress(item.mailItem, 0);

                        long progress = 0;
                        long reportedProgress = 0;
                        // These locals are captured by the progress callback; onePercentProgress
                        // stays 0 until streamLength is known from the out parameter.
                        long onePercentProgress = 0;
                        long streamLength = 0;
                        using (var progressStream = MakeSeekableProgressStream(rawStream, out streamLength, x =>
                               {
                                   progress += x;
                                   // A report is made only once more than one percent has been
                                   // read since the last report. Example: a 200,000-byte stream
                                   // gives a threshold of 2,000; reads of 1,500 and then 1,000
                                   // bytes report once, at 2,500. For streams under 100 bytes the
                                   // threshold is 0, so every non-empty read reports.
                                   if (progress - reportedProgress > onePercentProgress)
                                   {
                                       reportedProgress = progress;

                                       // The percentage uses integer division, so 2,500 of 200,000
                                       // bytes logs as 1 %.
                                       Log(() => $"Progress: {progress} of {streamLength} bytes ({progress * 100L / streamLength} %)",
                                           nameof(TryRegularAppendAsync));

                                       uploadContext.ReportUploadProgress(item.mailItem, progress);
                                   }
                               }))
                        {
                            // Set only here because streamLength is filled in by
                            // MakeSeekableProgressStream; the reported upload size uses that same
                            // length.
                            onePercentProgress = streamLength / 100;
                            uploadContext.SetUploadSize(item.mailItem, streamLength);

                            // Binary logging is switched on only for this APPEND; the finally
                            // block switches it off under the same setting, even when an exception
                            // escapes.
                            if (ImapAccount.AdvancedParameters.BinaryAppendLogger)
                            {
                                context.Connection.LogBinaryDataTemporarilyEnabled = true;
                            }

                            // The message's received date goes to the server in UTC. The literal
                            // size is the progress stream's length. HandleExistsNotification sees
                            // the untagged responses that arrive during the command, so an EXISTS
                            // caused by the upload is recorded.
                            var response = await context.Connection.RunCommandAsync<MessageNumberNotification>(Append(selectPath, flags, item.mailItem.ReceivedDate.ToUniversalTime(),
                                annotation, progressStream, progressStream.Length), HandleExistsNotification).ConfigureAwait(false);

                            return (response, null);
                        }
                    }
                }
                catch (NotDownloadedException ex)
                {
                    // The message content is not available locally. This is reported as a
                    // non-transient failure, since the false argument matches the paths that do
                    // not log a transient failure.
                    Log(() => "End: Error - Unknown failure", nameof(TryRegularAppendAsync));

                    // When an IMAP error caused it, the message names the account and includes the
                    // server's text; otherwise it uses the generic resource string.
                    if (ex.InnerException is ImapException ie)
                    {
                        return (null, AppendResult.UnknownFailure(string.Format(Resources.Imap.SourceMessageNotDownloadedWithDetail,
                            ie.Account?.Configuration.AccountName, ie.Message), false));
                    }
                    else
                    {
                        return (null, AppendResult.UnknownFailure(Resources.Imap.SourceMessageNotDownloaded, false));
                    }
                }
                catch (ByeException ex) when (ex.Message.Contains("Invalid character", StringComparison.OrdinalIgnoreCase)
                                              || ex.Message.Contains("literal", StringComparison.OrdinalIgnoreCase))
                {
                    // Only BYE messages that mention an invalid character or a literal become a
                    // non-transient failure carrying the server text; any other BYE propagates to
                    // the caller.
                    Log(() => "End: Error - Unknown failure", nameof(TryRegularAppendAsync));
                    return (null, AppendResult.UnknownFailure(ex.Message, false));
                }
                finally
                {
                    if (ImapAccount.AdvancedParameters.BinaryAppendLogger)
                    {
                        context.Connection.LogBinaryDataTemporarilyEnabled = false;
                    }
                }
            }

            /// <summary>
            /// Runs the post-APPEND steps in order. Each helper returns null to continue or a
            /// result that becomes the final answer. The UID from APPENDUID must be applied first,
            /// because later steps test item.uid.
            /// </summary>
            private async Task<AppendResult> HandleSuccessfulAppendResponseAsync(ConnectionContext context,
                BasicResponse response, MailFlags flagMask, bool noSpecialFlags)
            {
                Log(() => "Append itself succeeded", nameof(HandleSuccessfulAppendResponseAsync));

                // In folders that are not synchronized, or where the Insert ACL right is missing,
                // the APPEND counts as done and no UID or metadata reconciliation is attempted.
                if (folder.Flags.HasFlag(FolderFlags.NotSynchronized) ||
                    !info.HasAccessRights(ImapAcl.Insert))
                {
                    return AppendResult.OK;
                }

                // On Gmail, a tagged item gets ReceivedOnly added to its flags, but only if the
                // server lists that flag among its permanent flags.
                if (item.Tags.Count > 0 && context.ServerType.IsGmail() && (info.CommandProperties.PermanentFlags & MailFlags.ReceivedOnly) != 0)
                {
                    item.flags |= MailFlags.ReceivedOnly;
                }

                ApplyAppendUidResponse(response);

                var operationResult = await EnsureAppendedMessageUidAsync().ConfigureAwait(false);
                if (operationResult != null)
                {
                    return operationResult;
                }

                operationResult = await SynchronizeAppendedMessageMetadataAsync(context, response).ConfigureAwait(false);
                if (operationResult != null)
                {
                    return operationResult;
                }

                operationResult = await FinalizeAppendedMessageSynchronizationAsync(context, flagMask, noSpecialFlags).ConfigureAwait(false);
                if (operationResult != null)
                {
                    return operationResult;
                }

                return await VerifyAppendStillExistsAsync(context).ConfigureAwait(false);
            }

            /// <summary>
            /// Uses the UIDPLUS APPENDUID code to give the local item its server UID; without that
            /// code nothing changes here and item.uid keeps its earlier value.
            /// </summary>
            private void ApplyAppendUidResponse(BasicResponse response)
            {
                uint uidValidity;
                uint newUid;

                if (response.ResponseCode is AppendUidResponseCode auc)
                {
                    newUid = auc.Uid;
                    uidValidity = auc.UidValidity;
                }
                else
                {
                    return;
                }

                uint cachedUidValidity = info.CommandProperties.CachedUidValidity;
                // A UIDVALIDITY older than the cached one is ignored, so the UID is not applied.
                // Example: cached 500, response 400 ends here.
                if (uidValidity < cachedUidValidity)
                {
                    return;
                }
                else if (uidValidity > cachedUidValidity)
                {
                    // A newer UIDVALIDITY invalidates the cached UIDs, so content is marked
                    // unsynchronized. Example: cached 500, response 600 resets both property sets
                    // and caches 600. A cached value of 0 means none was known yet, so it is only
                    // recorded, without a reset or log entry.
                    info.SynchronizedContent = false;

                    if (cachedUidValidity != 0)
                    {
                        Log(() => $"{folder.ToLogString()}: UIDVALIDITY changed during APPEND from: {cachedUidValidity} to: {uidValidity}. Resetting folder's cache!",
                            nameof(ApplyAppendUidResponse));

                        ImapAccount.WorkerStatus.AddCustomLogEntry($"{folder.ToLogString()}: UIDVALIDITY changed during APPEND from: {cachedUidValidity} to: {uidValidity}. Resetting folder's cache!",
                            string.Empty);

                        // Breaks into an attached debugger only; without one, execution continues
                        // unchanged.
                        if (System.Diagnostics.Debugger.IsAttached)
                        {
                            System.Diagnostics.Debugger.Break();
                        }

                        info.SynchronizationProperties.Reset();
                        info.CommandProperties.ResetCache();
                    }

                    info.CommandProperties.CachedUidValidity = uidValidity;
                }

                var modified = item.dataObject;

                // The UID is set on both the in-memory item and the stored data object, and the
                // repository is told that only the unique ID changed; ResetUrls then runs with the
                // updated object and its structure.
                item.uid = newUid;
                modified.SetUniqueId(newUid);
                mailRepository.ModifyItem(modified, Consts.MODIFIED_UNIQUEID);

                Log(() => $"UID+ found = {newUid}", nameof(ApplyAppendUidResponse));
                ResetUrls(modified, modified.Structure);
            }

            /// <summary>
            /// The Gmail branch returns directly, so THREADID is never fetched for Gmail items that
            /// match it. It applies when the UID is known and any of these is true: the
            /// conversation ID is missing, its Id is null or longer than 16 characters, the item
            /// has tags, or the folder is the All folder.
            /// </summary>
            private async Task<AppendResult?> SynchronizeAppendedMessageMetadataAsync(ConnectionContext context,
                BasicResponse response)
            {
                // sync MSGID & classification

                if (context.ServerType.IsGmail() && item.uid > 0 &&
                    ((item.dataObject.ConversationId == null || item.dataObject.ConversationId.Id is not { Length: <= 16 }) ||
                    item.Tags.Count > 0 || folder.SpecialType == SpecialFolderType.All))
                {
                    // gmail doesn't provide us with these, we should sync them
                    return await SynchronizeGmailMetadataAsync(context, response).ConfigureAwait(false);
                }

                // sync THREADID

                if (context.UseThreadId)
                {
                    // Done only when the context has THREADID use enabled; a null result means the
                    // chain continues.
                    return await SynchronizeThreadIdAsync(context, response).ConfigureAwait(false);
                }

                return null;
            }

            /// <summary>
            /// Fetches UID and X-GM-MSGID for the item's UID. The handler accepts only the
            /// notification for that UID. A msgId passed in is kept; otherwise the fetched value is
            /// used, and null is returned if none arrives.
            /// </summary>
            private async Task<string?> UpdateGmailIdToUidTableAsync(ConnectionContext folderContext, string? msgId)
            {
                Log(() => ("Update ID-to-UID table...", $"folder: {folder.ToLogString()}, uid: {item.uid}"),
                    nameof(UpdateGmailIdToUidTableAsync));

                await folderContext.Connection.RunCommandAsync<FetchNotification>(UidFetch(item.uid,
                    ["UID", "X-GM-MSGID"]),
                    fn =>
                    {
                        if (info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var uid, out _, true) && uid == item.uid)
                        {
                            if (msgId == null && fn.TryGetMsgId(out var Id))
                            {
                                msgId = Id;
                            }

                            return true;
                        }

                        return false;
                    }).ConfigureAwait(false);

                return msgId;
            }

            private async Task UpdateGmailClassificationAsync(ConnectionContext context, ConnectionContext folderContext, string? msgId)
            {
                // Server-side category lookup happens only in the All folder and only when
                // category search is not disabled; every other case falls through to local
                // classification at the end.
                if (folder.SpecialType == SpecialFolderType.All && !ImapAccount.AdvancedParameters.DisableGmailCategorySearch)
                {
                    // When the account cannot classify this message, the method returns without
                    // local classification either.
                    if (!ImapAccount.CanClassifyGmailMessage(item.mailItem))
                    {
                        Log(() => "Skipping GMAIL category classification", nameof(UpdateGmailClassificationAsync));
                        return;
                    }

                    Log(() => "Getting GMAIL category classification", nameof(UpdateGmailClassificationAsync));

                    // The message ID is fetched only if the caller did not supply one; the handler
                    // takes it from the notification whose UID matches.
                    if (msgId == null)
                    {
                        await folderContext.Connection.RunCommandAsync<FetchNotification>(UidFetch(item.uid,
                            ["UID", "X-GM-MSGID"]),
                            fn =>
                            {
                                if (info.NotificationProperties.TryGetUidFromFetchNotification(fn, out uint uid, out _, true) && uid == item.uid
                                    && fn.TryGetMsgId(out string? msgId2))
                                {
                                    msgId = msgId2;
                                    return true;
                                }

                                return false;
                            }).ConfigureAwait(false);
                    }

                    // A known message ID lets the server's category set the classification;
                    // without one the item is classified locally if it has no classification.
                    if (msgId != null)
                    {
                        var category = await context.GetGmailCategory((uint)item.uid, msgId, cancellationToken).ConfigureAwait(false);
                        item.dataObject.Classification = category.GetClassification();
                    }
                    else
                    {
                        ClassifyLocallyIfMissing();
                    }

                    return;
                }

                ClassifyLocallyIfMissing();
            }

            private async Task<AppendResult?> SynchronizeThreadIdAsync(ConnectionContext context, BasicResponse response)
            {
                // A separate connection context for the folder is created for this fetch and
                // disposed in the finally block whatever the outcome.
                var folderContext = await info.CreateConnectionContextAsync().ConfigureAwait(false);
                try
                {
                    Log(() => "Getting THREADID", nameof(SynchronizeThreadIdAsync));

                    bool success = false;

                    // MODSEQ is requested with the object and thread IDs only when the server has
                    // CONDSTORE (or the IW variant) and the folder was selected with a positive
                    // MODSEQ.
                    var flags = (folderContext.Capabilities.HasCondStore ||
                                 folderContext.Capabilities.HasIWCondStore) && info.CommandProperties.SelectModSeq > 0 ?
                                 Consts.OBJECTID_THRID_MODSEQ : Consts.OBJECTID_THRID;

                    await folderContext.Connection.RunCommandAsync<FetchNotification>(UidFetch(item.uid, flags),
                                               fn =>
                                               {
                                                   // The success guard makes only the first matching
                                                   // notification count.
                                                   if (!success && info.NotificationProperties.TryGetUidFromFetchNotification(fn, out uint uid, out _, true)
                                                       && uid == item.uid && fn.TryGetThreadId(out string? threadId))
                                                   {
                                                       // A blank THREADID turns off THREADID use in the
                                                       // account configuration, so later operations stop
                                                       // asking for it; the fetch still counts as a
                                                       // success.
                                                       if (!string.IsNullOrWhiteSpace(threadId))
                                                       {
                                                           item.dataObject.ConversationId = CreateConversationId(threadId);
                                                       }
                                                       else
                                                       {
                                                           Log(() => "THREADID was NIL, assuming server does not support THREADID", nameof(SynchronizeThreadIdAsync));
                                                           ImapAccount.IMAPConfiguration.UseThreadId = false;
                                                       }

                                                       success = true;

                                                       // A MODSEQ from the same notification is stored on
                                                       // the item, so FinishItemSynchronizationAsync later
                                                       // asks only for the UID.
                                                       if (fn.TryGetModSeq(out long modseq))
                                                       {
                                                           item.modseq = modseq;
                                                       }

                                                       return true;
                                                   }

                                                   return false;
                                               }).ConfigureAwait(false);

                    // When no matching notification arrived, a transient failure carrying the
                    // APPEND response text is returned.
                    if (!success)
                    {
                        Log(() => "End: Error - Unknown transient failure", nameof(SynchronizeThreadIdAsync));
                        return AppendResult.UnknownFailure(response.ToString(), true);
                    }
                    else
                    {
                        // Marking the message as synchronized lets
                        // FinalizeAppendedMessageSynchronizationAsync skip the extra content
                        // fetch.
                        messageSynchronized = true;
                        return null;
                    }
                }
                finally
                {
                    if (folderContext != null)
                    {
                        await folderContext.DisposeAsync(false);
                    }
                }
            }

            /// <summary>
            /// Does nothing without a UID. A folder connection is opened only when content still
            /// needs syncing or snooze flags must be stored. Each need is checked again inside,
            /// because either alone can open the connection.
            /// </summary>
            private async Task<AppendResult?> FinalizeAppendedMessageSynchronizationAsync(ConnectionContext context,
                MailFlags flagMask, bool noSpecialFlags)
            {
                if (item.uid != 0)
                {
                    await SynchronizeYahooOverwriteFlagsAsync(context).ConfigureAwait(false);

                    if ((!messageSynchronized && info.SynchronizedContent) ||
                        ShouldStoreSnoozeFlagsAfterAppend(context, flagMask, noSpecialFlags))
                    {
                        var folderContext = await info.CreateConnectionContextAsync().ConfigureAwait(false);
                        try
                        {
                            if (!messageSynchronized && info.SynchronizedContent)
                            {
                                // on servers without support for MODSEQ we still might need to synchronize remaining
                                // content changes

                                var operationResult = await FinishItemSynchronizationAsync(folderContext, context).ConfigureAwait(false);
                                if (operationResult != null)
                                {
                                    return operationResult;
                                }
                            }

                            // This rechecks its own condition against the folder context, so it
                            // does nothing when the connection was opened only for content
                            // syncing.
                            await StoreSnoozeFlagsAfterAppendAsync(folderContext, flagMask, noSpecialFlags).ConfigureAwait(false);

                            Log(() => "Item fully synchronized", nameof(FinalizeAppendedMessageSynchronizationAsync));
                        }
                        finally
                        {
                            if (folderContext != null)
                            {
                                await folderContext.DisposeAsync(false);
                            }
                        }
                    }
                }

                return null;
            }

            private async Task SynchronizeYahooOverwriteFlagsAsync(ConnectionContext context)
            {
                // Applies only on Yahoo servers and only when uidToDelete is positive. The item's
                // full flag set is stored on the new UID with FLAGS, which replaces rather than
                // adds; the silent form is used when the connection allows it.
                if (uidToDelete > 0 && context.ServerType.IsYahoo())
                {
                    var folderContext = await info.CreateConnectionContextAsync().ConfigureAwait(false);
                    try
                    {
                        var silent = folderContext.SilentStoreEnabled ? Command.ItemName.SilentFlags : Command.ItemName.Flags;

                        await folderContext.Connection.RunCommandAsync<FetchNotification>(UidStore(item.uid, silent, ImapFlags.EnumerateMailFlags(item.flags)),
                        fn => info.NotificationProperties.TryGetUidFromFetchNotification(fn, out uint uid, out _, true) && uid == item.uid).ConfigureAwait(false);
                    }
                    finally
                    {
                        if (folderContext != null)
                        {
                            await folderContext.DisposeAsync(false);
                        }
                    }
                }
            }

            /// <summary>
            /// Asks for the MODSEQ item set only when CONDSTORE is available, the folder has a
            /// select MODSEQ, and the item has no MODSEQ yet; otherwise only the UID is fetched.
            /// </summary>
            private async Task<AppendResult?> FinishItemSynchronizationAsync(ConnectionContext folderContext, ConnectionContext appendContext)
            {
                var flags = (appendContext.Capabilities.HasCondStore ||
                             appendContext.Capabilities.HasIWCondStore)
                             && info.CommandProperties.SelectModSeq > 0 && item.modseq == 0 ?
                             Consts.MODSEQ : Consts.UID;

                Log(() => "Finishing item synchronization: " + string.Join(", ", flags), nameof(FinishItemSynchronizationAsync));

                await folderContext.Connection.RunCommandAsync<FetchNotification>(UidFetch(item.uid, flags),
                                               fn => HandleSynchronizationFetchNotification(fn, folderContext.Connection.Id!)).ConfigureAwait(false);

                // Cancellation is honoured after the fetch, before the outcome is judged.
                cancellationToken.ThrowIfCancellationRequested();

                // The outcome depends only on messageSynchronized after the fetch; if no
                // notification handler set it, the append is reported as failed to synchronize.
                if (!messageSynchronized)
                {
                    Log(() => "Item failed to fully synchronize", nameof(FinishItemSynchronizationAsync));
                    return AppendResult.FailedToSynchronize;
                }

                return null;
            }

            /// <summary>
            /// Snooze data goes to the server as flags only when all of these hold: the item asks
            /// for it, no special flags apply, ReceivedOnly is in the flag mask or custom flags are
            /// supported, custom flags are unlimited, and the annotation support level is below 2.
            /// </summary>
            private bool ShouldStoreSnoozeFlagsAfterAppend(ConnectionContext context, MailFlags flagMask, bool noSpecialFlags) =>
                item.AppendSnoozeReply && noSpecialFlags &&
                (((flagMask & MailFlags.ReceivedOnly) != 0) || info.CommandProperties.SupportsCustomFlags == true) &&
                context.SupportsUnlimitedCustomFlags &&
                (int)info.CommandProperties.AnnotationsSupportLevel < 2;

            private async Task StoreSnoozeFlagsAfterAppendAsync(ConnectionContext folderContext, MailFlags flagMask, bool noSpecialFlags)
            {
                if (!ShouldStoreSnoozeFlagsAfterAppend(folderContext, flagMask, noSpecialFlags))
                {
                    return;
                }

                // A snooze state that maps to no flags sends no STORE.
                var snoozeFlags = item.snoozeReply.ToFlags().ToList();
                if (snoozeFlags.Count == 0)
                {
                    return;
                }

                // The add-flags item (silent when allowed) adds the snooze flags to the existing
                // ones instead of replacing them.
                await folderContext.Connection.RunCommandAsync<FetchNotification>(UidStore(item.uid,
                    folderContext.SilentStoreEnabled ? Command.ItemName.GSMAddSilentFlags : Command.ItemName.GSMAddFlags,
                    snoozeFlags),
                    fn => HandleSynchronizationFetchNotification(fn, folderContext.Connection.Id!)).ConfigureAwait(false);
            }

            /// <summary>
            /// Decides whether the upload can be trusted to exist. Example: with messageCountPrior
            /// 10, if the non-Gmail path still sees a count of 10 and a NOOP brings no EXISTS, the
            /// append fails to synchronize. A count already at 11 skips the NOOP and returns OK.
            /// </summary>
            private async Task<AppendResult?> VerifyAppendStillExistsAsync(ConnectionContext context)
            {
                if (!existsReceived && !context.ServerType.IsGmail())
                {
                    // for Gmail we cannot rely on EXISTS to tell us that this item wasn't simply synchronized
                    // as we rewrote it to XList
                    // let's check again if the item still exists on the server

                    if (context.IsFolderSelected)
                    {
                        // A count that already differs from the prior value means an EXISTS-driven
                        // change was seen elsewhere, so no NOOP is sent.
                        if (messageCountPrior == info.GetMessageCount())
                        {
                            Log(() => "No EXISTS notification received, trying NOOP...", nameof(VerifyAppendStillExistsAsync));

                            // EXISTS notification wasn't received so far, try sending NOOP
                            await context.Connection.RunCommandAsync<MessageNumberNotification>(NOOP, HandleExistsNotification).ConfigureAwait(false);

                            if (!existsReceived)
                            {
                                Log(() => "End: Error - Failed to synchronize", nameof(VerifyAppendStillExistsAsync));
                                return AppendResult.FailedToSynchronize;
                            }

                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                }
                else if (context.IsFolderSelected)
                {
                    if (messageCountPrior >= info.GetMessageCount() && item.uid > 0)
                    {
                        Log(() => "No EXISTS notification received - check if uploaded message still exists on server",
                            nameof(VerifyAppendStillExistsAsync));

                        // send NOOP to update message count
                        await context.Connection.RunCommandAsync<MessageNumberNotification>(NOOP, HandleExistsNotification).ConfigureAwait(false);

                        var uidResult = await context.RunUidSearchUidsCommandAsync(
                            new SequenceSet(item.uid, item.uid)).ConfigureAwait(false);

                        // Success needs a single-value search result equal to the item's UID; an
                        // empty or different result counts as failed to synchronize.
                        if (uidResult.Item2?.HasSingleValue(out uint u) == true && u == item.uid)
                        {
                            Log(() => "End: OK", nameof(VerifyAppendStillExistsAsync));
                            return AppendResult.OK;
                        }
                        else
                        {
                            Log(() => "End: Error - Failed to synchronize", nameof(VerifyAppendStillExistsAsync));
                            return AppendResult.FailedToSynchronize;
                        }
                    }
                }

                Log(() => "End: OK", nameof(VerifyAppendStillExistsAsync));
                return AppendResult.OK;
            }

            /// <summary>
            /// Maps a failed APPEND response to a result, checking the response codes in order and
            /// then the exact message text. Anything unrecognized becomes a transient failure
            /// carrying the whole response text.
            /// </summary>
            private async Task<AppendResult> CreateFailedAppendResultAsync(ConnectionContext context, BasicResponse response)
            {
                if (response.ResponseCode is TryCreateResponseCode)
                {
                    // mailbox doesn't exist, we should try creating it first
                    Log(() => "End: Try create folder", nameof(CreateFailedAppendResultAsync));
                    // TRYCREATE lets the caller create the mailbox and try again.
                    return AppendResult.TryCreate;
                }
                else if (response.ResponseCode is TooBigResponseCode)
                {
                    Log(() => "End: Error - Too big", nameof(CreateFailedAppendResultAsync));
                    return AppendResult.TooBig;
                }
                else if (response.ResponseCode is UnavailableResponseCode)
                {
                    Log(() => "End: Error - Unavailable", nameof(CreateFailedAppendResultAsync));
                    return AppendResult.Unavailable(response.Message);
                }
                else if (response.ResponseCode is ServerErrorResponseCode)
                {
                    Log(() => "End: Error - Unknown failure", nameof(CreateFailedAppendResultAsync));
                    return AppendResult.UnknownFailure(response.Message, false);
                }
                else if (response.ResponseCode is ClientBugResponseCode)
                {
                    Log(() => "End: Error - Unknown failure", nameof(CreateFailedAppendResultAsync));

                    // A client-bug response also closes the connection through the Yahoo helper
                    // before the non-transient failure is returned; this branch does not check the
                    // server type.
                    await TryCloseBrokenYahooConnectionAsync(context).ConfigureAwait(false);

                    return AppendResult.UnknownFailure(response.Message, false);
                }
                else if (response.Message == "Mail has saved by smtp!")
                {
                    Log(() => "End: Error - server already appended sent message from SMTP, deleting local copy", nameof(CreateFailedAppendResultAsync));
                    return AppendResult.QQMail_MailHasSavedBySMTP;
                }
                else
                {
                    Log(() => "End: Error - Unknown transient failure", nameof(CreateFailedAppendResultAsync));
                    return AppendResult.UnknownFailure(response.ToString(), true);
                }
            }

            /// <summary>
            /// Records only the first EXISTS at or above the expected count, and always stores
            /// prior plus one rather than the reported number. Example with prior 10: EXISTS 11
            /// returns true; EXISTS 13 records 11 and returns false; EXISTS 10 only logs a warning.
            /// Later EXISTS responses are ignored.
            /// </summary>
            private bool HandleExistsNotification(MessageNumberNotification notification)
            {
                if (!existsReceived && notification.IsEXISTS)
                {
                    // we have to ignore EXISTS values bigger than expected
                    // we might have received untagged EXISTS from another command when appending to Sent/Drafts folder

                    if (notification.MessageNumber >= messageCountPrior + 1)
                    {
                        existsReceived = true;
                        info.NotificationProperties.SetMessageCount(messageCountPrior + 1);

                        if (notification.MessageNumber > messageCountPrior + 1)
                        {
                            Log(() => $"EXISTS notification received but it is higher than expected value: {messageCountPrior + 1}, new message expected",
                                nameof(HandleExistsNotification));

                            return false;
                        }

                        return true;
                    }
                    else
                    {
                        Log(() => $"WARNING: EXISTS notification received but it did not match expected value: {messageCountPrior + 1}",
                            nameof(HandleExistsNotification));
                    }
                }

                return false;
            }
        }
        #endregion Append-item classes and logic
    }
}
