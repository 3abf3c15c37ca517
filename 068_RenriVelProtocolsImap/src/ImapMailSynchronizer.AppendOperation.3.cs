/*
 * Implements two steps of appending one mail item over IMAP. SynchronizeGmailMetadataAsync opens
 * its own connection context and may run a UID FETCH for the Gmail thread id, message id and
 * mod-sequence, then a label STORE, an id-to-UID table update and a classification update. It
 * returns null on success or an AppendResult describing the failure.
 * TryCatenateAppendIfSupportedAsync sends the message as a catenate APPEND when allowed, reporting
 * upload progress through a callback. It maps NO and BAD replies to a final failure, a retry
 * request, or the response for the caller to handle. Both methods read and change the shared item
 * state (uid, modseq, flags, dataObject).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using RenriVel.Authentication;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Threading;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;


namespace RenriVel.Protocols.Imap
{
    internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer,
        IItemSynchronizer<IMailRepositoryItem>, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer,
        IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
    {
        private sealed partial class AppendOperation
        {
            /// <summary>
            /// A null result means the metadata step finished; any AppendResult ends it early with
            /// that failure.
            /// </summary>
            public async Task<AppendResult?> SynchronizeGmailMetadataAsync(ConnectionContext context, BasicResponse response)
            {
                Log(() => "Updating GMAIL specific information");

                bool idToUidUpdated = false;
                string? msgId = null;

                var info = this.info;
                // This context is separate from the one passed in, and the finally block disposes
                // it on every exit: success, early failure return, exception or cancellation.
                var connectionContext = await info.CreateConnectionContextAsync().ConfigureAwait(false);

                try
                {
                    var connection = connectionContext.Connection;

                    // A fetch is needed when there is no conversation id, when its Id is null (the
                    // lifted comparison is then false), or when the Id is longer than 16
                    // characters. For example, a 20-character id triggers a fetch and a
                    // 10-character one skips it.
                    if (item.dataObject.ConversationId is null || !(item.dataObject.ConversationId.Id?.Length <= 16))
                    {
                        Log(() => "Getting GMAIL thread id");

                        // Find out conversation id
                        bool success = false;
                        // The callback fills in the thread id, message id and mod-sequence from
                        // the FETCH data. The success flag stays false unless the callback runs at
                        // least once.
                        await connection.RunCommandAsync<FetchNotification>(Command.UidFetch(item.uid, ["X-GM-MSGID", "X-GM-THRID", "MODSEQ"]),
                                         result =>
                                         {
                                             if (result.TryGetThreadId(out var id))
                                             {
                                                 item.dataObject.ConversationId = CreateConversationId(id);
                                             }

                                             if (result.TryGetMsgId(out id))
                                             {
                                                 msgId = id;
                                             }

                                             // The mod-sequence only moves forward: a stored 500
                                             // with a fetched 480 stays 500.
                                             if (result.TryGetModSeq(out long modSeq) &&
                                                 modSeq > item.modseq)
                                             {
                                                 item.modseq = modSeq;
                                             }

                                             success = true;
                                             return false;
                                         })
                            .ConfigureAwait(false);

                        // When no FETCH data came back, the outcome is reported as transient,
                        // using the append response's text as the message.
                        if (!success)
                        {
                            Log(() => "End: Error - Unknown transient failure");
                            return AppendResult.UnknownFailure(response.ToString(), transient: true);
                        }

                        // Marks that the server copy now carries data written back into the item.
                        messageSynchronized = true;
                    }

                    // Labels are stored only when the item has tags. The Draft bit is ORed in
                    // first so that AdjustOutgoingGmailLabels sees it when it builds the label
                    // list.
                    if (item.Tags.Count > 0)
                    {
                        // Flags are updated before applying labels.
                        item.flags |= MailFlags.Draft;

                        // The Select is deferred, so the log text and the STORE command each
                        // enumerate it again.
                        var labels = AdjustOutgoingGmailLabels(item.flags, item.Tags)
                            .Select(label => new FolderNameParameter(label));

                        Log(() => "Storing GMAIL labels: " + string.Join(", ", labels));

                        // The silent item name, used when the context allows it, asks the server
                        // not to echo the updated labels back as untagged FETCH responses.
                        await connection.RunCommandAsync(Command.UidStore(item.uid,
                                connectionContext.SilentStoreEnabled
                                    ? Command.ItemName.XGMLabelsSilent
                                    : Command.ItemName.XGMLabels, labels),
                                result =>
                                {
                                    return true;
                                })
                            .ConfigureAwait(false);

                        messageSynchronized = true;
                    }

                    // The table is kept only when the server lacks the OBJECTID capability and the
                    // connection is not in UID-only mode. The returned id replaces msgId for the
                    // classification call.
                    if (!idToUidUpdated && !context.Capabilities.HasCapability(ImapCapabilities.ObjectId) && !context.UidOnlyEnabled)
                    {
                        msgId = await UpdateGmailIdToUidTableAsync(connectionContext, msgId).ConfigureAwait(false);
                    }

                    // Classification runs after the labels are stored. A cancellation requested
                    // during these steps surfaces here instead of as a success.
                    await UpdateGmailClassificationAsync(context, connectionContext, msgId!).ConfigureAwait(false);
                    cancellationToken.ThrowIfCancellationRequested();

                    return null;
                }
                finally
                {
                    if (connectionContext is not null) await connectionContext.DisposeAsync().ConfigureAwait(false);
                }
            }

            /// <summary>
            /// A non-null response means the catenate APPEND finished and the caller handles its
            /// result. tryAppend true asks the caller to attempt the append itself. A non-null
            /// failure ends the attempt.
            /// </summary>
            public async Task<(BasicResponse? response, bool tryAppend, AppendResult? failure)> TryCatenateAppendIfSupportedAsync(
                ConnectionContext context, string selectPath, List<string> flags, ListParameter? annotation)
            {
                // Catenate is used only when the synchronizer has not disabled it, the server
                // advertises binary append and is not iCloud, and the message is not
                // multipart/signed (compared case-insensitively).
                if (!synchronizer.catenateDisabled &&
                    (context.Capabilities.HasCapability(ImapCapabilities.BinaryAppend) && context.ServerType != ImapServerType.iCloud) &&
                    !item.dataObject.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
                {
                    uploadContext.ReportUploadProgress(item.mailItem, 0);

                    // These counters are captured by the local Callback and change while the
                    // command is sent.
                    long progress = 0, reportedProgress = 0, onePercentProgress = 0;

                    void Callback(int progressDelta)
                    {
                        progress += progressDelta;

                        // A report is made only once progress has grown by more than one percent
                        // since the last report. For a 250,000-octet message the step is 2,500, so
                        // deltas of 1,000 report at 3,000. Messages under 100 octets give a step
                        // of 0 and get no intermediate reports.
                        if (onePercentProgress > 0 && progress - reportedProgress > onePercentProgress)
                        {
                            reportedProgress = progress;
                            uploadContext.ReportUploadProgress(item.mailItem, progress);
                        }
                    }

                    // PrepareCatenate builds the catenate parts and outputs the total octet size.
                    // The one-percent step can be set only afterwards, and the onePercentProgress
                    // > 0 check keeps earlier callbacks silent.
                    var parameters = new ListParameter(PrepareCatenate(item.dataObject.Structure, out var addLiteral, out var totalOctetSize, Callback));
                    onePercentProgress = totalOctetSize / 100;

                    uploadContext.SetUploadSize(item.mailItem, totalOctetSize);

                    // The received date is sent in UTC as the message's internal date.
                    var command = Command.Append(selectPath, flags, item.mailItem.ReceivedDate.ToUniversalTime(), annotation, parameters);

                    Log(() => "Attempting catenate");

                    BasicResponse? response;
                    try
                    {
                        // Binary logging is turned on only for this command, and the finally block
                        // turns it off again even if the command throws.
                        if (ImapAccount.AdvancedParameters.BinaryAppendLogger)
                        {
                            context.Connection.LogBinaryDataTemporarilyEnabled = true;
                        }

                        response = await context.Connection.RunCommandAsync<MessageNumberNotification>(command, HandleExistsNotification)
                                                       .ConfigureAwait(false);
                    }
                    catch (ByeException e) when (attemptCount == 2 ||
                        e.Message.Contains("Invalid character", StringComparison.OrdinalIgnoreCase) ||
                        e.Message.Contains("literal", StringComparison.OrdinalIgnoreCase))
                    {
                        // Only ByeExceptions on attempt count 2, or whose message mentions an
                        // invalid character or a literal, are caught here; any other ByeException
                        // propagates. Catenate is disabled and a transient failure is returned.
                        DisableCatenate();
                        Log(() => "End: Error - Unknown transient failure");
                        return (null, false, AppendResult.UnknownFailure(e.Message, transient: true));
                    }
                    finally
                    {
                        if (ImapAccount.AdvancedParameters.BinaryAppendLogger)
                            context.Connection.LogBinaryDataTemporarilyEnabled = false;
                    }

                    // BadUrl and ServerBug codes disable catenate and request a retry. TooBig and
                    // Unavailable codes are final. Any other NO falls through and is returned to
                    // the caller as the response.
                    if (response.IsNO)
                    {
                        var code = response.ResponseCode;

                        if (code is BadUrlResponseCode or ServerBugResponseCode)
                        {
                            DisableCatenate();

                            // Don't handle the response data; retry:
                            return (null, true, null);
                        }

                        if (response.ResponseCode is TooBigResponseCode)
                        {
                            Log(() => "End: Error - Too big");
                            return (null, false, AppendResult.TooBig);
                        }

                        if (response.ResponseCode is UnavailableResponseCode)
                        {
                            Log(() => "End: Error - Unavailable");
                            return (null, false, AppendResult.Unavailable(response.Message));
                        }

                        // This is an exact, case-sensitive text match on the server message.
                        if (response.Message == "Mail has saved by smtp!")
                        {
                            // QQ mail has already saved the sent message.
                            // They return NO, but that only means the the synchronizer
                            // don't have to save the local version of the sent message.
                            Log(() => "End: Error - server already appended sent message from SMTP, deleting local copy");
                            return (null, false, AppendResult.QQMail_MailHasSavedBySMTP);
                        }
                    }
                    else if (response.IsBAD)
                    {
                        // Every BAD reply disables catenate. ServerError and ClientBug codes end
                        // with a non-transient failure, and any other BAD code requests a retry.
                        DisableCatenate();

                        if (response.ResponseCode is ServerErrorResponseCode)
                        {
                            Log(() => "End: Error - Unknown failure");
                            return (null, false, AppendResult.UnknownFailure(response.Message, transient: false));
                        }
                        else if (response.ResponseCode is ClientBugResponseCode)
                        {
                            Log(() => "End: Error - Unknown failure");
                            // For ClientBug, the connection is also passed to
                            // TryCloseBrokenYahooConnectionAsync before the failure is returned.
                            await TryCloseBrokenYahooConnectionAsync(context).ConfigureAwait(false);
                            return (null, false, AppendResult.UnknownFailure(response.Message, transient: false));
                        }

                        return (null, true, null);
                    }

                    // Reached on OK, and on a NO whose code and message matched none of the cases
                    // above.
                    return (response, false, null);
                }

                // Catenate does not apply to this server or message, so the caller appends
                // directly.
                return (null, tryAppend: true, null);
            }
        }
    }
}
