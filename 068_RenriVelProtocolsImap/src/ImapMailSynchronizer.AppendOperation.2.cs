/*
 * Supports appending one message to an IMAP folder: it builds CATENATE arguments from a MIME tree,
 * handles server FETCH replies for the appended item, and settles the local copy afterwards.
 * PrepareCatenate walks the MIME parts. Bytes held locally are merged into TEXT literals, and
 * parts that already have a server URL are referenced with URL tokens. After the append,
 * CompleteAppend folds flag, version and conversation changes into the upload context and commits
 * it. If no UID came back and the keep bit is unset, it hands off to DeleteLocalMessageAndFinish,
 * which reverts the item. Both paths clear the account's last append item. Log builds its text
 * lazily and only when a logger exists.
 */
namespace RenriVel.Protocols.Imap
{
    using System;
    using RenriVel.Mail.Classification;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading.Tasks;
    using Accounts;
    using Authentication;
    using Logging;
    using Mail;
    using RenriVel.Imap.Base;
    using RenriVel.Protocols.Common;
    using Streams;
    using Storage;
    using Storage.Mail;
    using Storage.Mail.Data;
    using Storage.Application;
    using Storage.Data;
    using Storage.Synchronization;

    partial class ImapMailSynchronizer
    {
        private sealed partial class AppendOperation
        {
            /// <summary>
            /// Returns false only when the notification carries a readable UID that differs from
            /// the appended item's UID. A notification without a UID is accepted as belonging to
            /// this item. For example, item UID 42 with notification UID 43 gives false.
            /// </summary>
            private bool HandleSynchronizationFetchNotification(FetchNotification notification, int connectionId)
            {
                if (info.NotificationProperties.TryGetUidFromFetchNotification(notification, out uint uid, out _, true)
                    && uid != item.uid)
                {
                    return false;
                }

                // If no EXISTS has arrived yet, the FETCH's message number is registered as a new
                // item, so the folder's message count still accounts for the appended message.
                if (!existsReceived && notification.IsFETCH)
                {
                    info.NotificationProperties.NewItemExists(
                        notification.MessageNumber,
                        connectionId,
                        fromFetch: true);
                }

                // The modseq is overwritten only when the notification carries one. CompleteAppend
                // later turns this value into the item's VersionId.
                if (notification.TryGetModSeq(out var modseq))
                {
                    item.modseq = modseq;
                }

                messageSynchronized = true;
                return true;
            }

            /// <summary>
            /// The flag lives on the shared synchronizer, so it disables CATENATE for later appends
            /// through that synchronizer, not only for this one.
            /// </summary>
            private void DisableCatenate()
            {
                synchronizer.catenateDisabled = true;
                ImapAccount.Telemetry?.ReportCatenateFailed();
                Log(() => "CATENATE disabled for the duration of this session");
            }

            /// <summary>
            /// Only Yahoo connections are closed. Any exception from CloseAsync is swallowed, so
            /// this best-effort close never throws to its caller.
            /// </summary>
            private static async Task TryCloseBrokenYahooConnectionAsync(ConnectionContext context)
            {
                if (context.ServerType != ImapServerType.Yahoo)
                {
                    return;
                }

                try
                {
                    await context.Connection.CloseAsync().ConfigureAwait(false);
                }
                catch
                {
                }
            }

            /// <summary>
            /// The thread id always becomes the provider id. An existing conversation keeps its
            /// kind. Otherwise the folder decides: Sent gives Grouped, Trash gives Deleted, and any
            /// other folder gives Undefined.
            /// </summary>
            private ConversationId CreateConversationId(string threadId)
            {
                var providerConvIdStr = threadId;
                var existingConvId = this.item.dataObject.ConversationId;

                var convKind =
                    existingConvId is not null
                        ? existingConvId.Kind
                        : this.folder.SpecialType switch
                        {
                            SpecialFolderType.Sent => ConversationKind.Grouped,
                            SpecialFolderType.Trash => ConversationKind.Deleted,
                            _ => ConversationKind.Undefined
                        };

                return new ConversationId(providerConvIdStr, convKind);
            }

            /// <summary>
            /// Existing classifications are left alone. The classifier is told sentOrDraft when the
            /// mail item has either the Sent or the Draft flag.
            /// </summary>
            private void ClassifyLocallyIfMissing()
            {
                if (item.dataObject.Classification == RenriVel.Mail.Classification.MailClassification.None)
                {
                    item.dataObject.Classification =
                        ImapAccount.MailClassifier
                            .Classify(item.mailItem, sentOrDraft: (item.mailItem.Flags & (MailFlags.Sent | MailFlags.Draft)) != 0);
                }
            }

            /// <summary>
            /// A null value stays null rather than becoming a quoted empty string.
            /// </summary>
            private static object ToQuotedAnnotationValue(string value)
            {
                return value != null ? new QuotedParameter(value) : null;
            }

            /// <summary>
            /// Each changed property name is collected in a list created on first use, and that
            /// list is passed to Commit. Returns true only when the server supplied a UID.
            /// </summary>
            private bool CompleteAppend()
            {
                List<string> editedFlags = null;

                // Recent is cleared before the comparison with originalFlags, so a difference in
                // Recent alone counts as a flag edit.
                item.dataObject.Flags &= ~MailFlags.Recent;

                // Categorized is restored only when tags were sent, the item's flags had
                // Categorized and at least one category name exists.
                if (!removeTags &&
                    item.flags.HasFlag(MailFlags.Categorized) &&
                    item.dataObject.CategoryNames.Count > 0)
                {
                    item.dataObject.Flags |= MailFlags.Categorized;
                }

                if (originalFlags != item.dataObject.Flags)
                {
                    (editedFlags ??= []).Add("flags");
                }

                // When tags could not be appended, the local category names are dropped so the
                // local copy shows no tags the server lacks.
                if (removeTags && item.dataObject.CategoryNames.Count > 0)
                {
                    Log(() => "Could not append message tags");
                    item.dataObject.CategoryNames.Clear();
                    (editedFlags ??= []).Add("categoryNames");
                }

                if (item.dataObject.Classification != item.originalClassification)
                {
                    (editedFlags ??= []).Add("classification");
                }

                // A positive modseq becomes the VersionId. A modseq of zero or less sets VersionId
                // to 0 only when none exists. For example, modseq 0 with VersionId 17 keeps 17.
                switch (item.modseq)
                {
                    case > 0 and var modseq:
                        item.dataObject.VersionId = modseq;
                        break;
                    case <= 0 when item.dataObject.VersionId is null:
                        item.dataObject.VersionId = 0L;
                        break;
                }

                // With no UID, the lowest bit of SynchronizationFlags decides the outcome: if set,
                // the item is still committed, otherwise it is reverted and false is returned.
                if (item.uid == 0)
                {
                    if ((item.dataObject.SynchronizationFlags & 1ul) != 0ul)
                    {
                        uploadContext.Commit(item.mailItem, editedFlags?.ToArray());
                    }
                    else
                    {
                        Log(() => "Deleting failed message");

                        if (Debugger.IsAttached)
                            Debugger.Break();

                        return DeleteLocalMessageAndFinish();
                    }
                }
                else
                {
                    // Both branches commit. When the persisted and current conversation ids both
                    // exist and differ, "conversationId" is added to the edited names first.
                    var persistedConv = item.dataObject.PersistedConversationId;
                    var newConv = item.dataObject.ConversationId;
                    if (persistedConv is not null &&
                        newConv is not null
                        && !persistedConv.Equals(newConv))
                    {
                        (editedFlags ??= new(1)).Add("conversationId");
                        uploadContext.Commit(item.mailItem, editedFlags?.ToArray());
                    }
                    else
                    {
                        uploadContext.Commit(item.mailItem, editedFlags?.ToArray());
                    }

                    // The UID is reported to the command properties only after the commit.
                    info.CommandProperties.MessageInDbUpdatedOutOfBounds(item.uid);
                }

                // The last append item is cleared on the success path too, just as
                // DeleteLocalMessageAndFinish does.
                ImapAccount.SetLastAppendItem(null, out _);

                // Cancellation is checked only after the commit, so a throw here leaves the commit
                // already applied.
                cancellationToken.ThrowIfCancellationRequested();

                Log(() => "End");
                return item.uid != 0;
            }

            /// <summary>
            /// The list alternates "TEXT" plus a literal with "URL" plus a quoted path.
            /// usedCatenate is true when any part was referenced by URL. size counts only literal
            /// bytes, not URL references. Bytes still pending after the walk are sent as a final
            /// literal that ends with a newline.
            /// </summary>
            private static IReadOnlyList<object> PrepareCatenate(IMimePart part, out bool usedCatenate, out long size, Action<int> onprogress)
            {
                var catenateParameters = new List<object>();
                AggregatedStream lastStream = null;
                size = 0;
                usedCatenate = PrepareCatenate2(catenateParameters, ref lastStream, part, ref size, onprogress);
                if (lastStream != null)
                {
                    lastStream.AddStream(new NewlineStream());

                    catenateParameters.Add("TEXT");
                    var s = MakeSeekableProgressStream(lastStream, out var l, onprogress);
                    size += l;
                    catenateParameters.Add(new LiteralParameter(s, s.Length));
                }

                return catenateParameters;
            }

            /// <summary>
            /// A seekable stream with a known length is wrapped as is. Any other stream is copied
            /// into memory in 64 KiB chunks, which gives the literal an exact length up front. The
            /// copy is rewound so reading starts at byte 0.
            /// </summary>
            private static Stream MakeSeekableProgressStream(Stream stream, out long length, Action<int> onprogress)
            {
                if (stream.CanSeek && stream.Length >= 0)
                {
                    length = stream.Length;
                    return new ProgressReportReadStream(stream, onprogress);
                }

                if (Debugger.IsAttached)
                    Debugger.Break();

                var seekable = new ScatteredMemoryStream();
                stream.CopyTo(seekable, 65536);
                seekable.Position = 0;
                length = seekable.Length;
                return new ProgressReportReadStream(seekable, onprogress);
            }

            /// <summary>
            /// Works recursively and returns true when this part or any descendant was emitted as a
            /// URL. A null lastStream means the last parameter was a URL, so the next local bytes
            /// must start a new literal.
            /// </summary>
            private static bool PrepareCatenate2(List<object> catenateParameters, ref AggregatedStream lastStream, IMimePart part, ref long size, Action<int> onprogress)
            {
                if (part.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A multipart's header and its own content (the text before the first
                    // boundary) go into the pending stream before any subpart.
                    if (lastStream == null)
                    {
                        lastStream = new AggregatedStream();
                    }

                    lastStream.AddStream(part.HeaderStream);
                    lastStream.AddStream(part.ContentStream);

                    var usedCatenate = false;
                    foreach (var subpart in part.Subparts)
                    {
                        // After a URL subpart nothing is pending, so the delimiter becomes its own
                        // literal with a leading CRLF. For boundary "b" that literal is
                        // "\r\n--b\r\n".
                        if (lastStream == null)
                        {
                            catenateParameters.Add("TEXT");
                            var s = MakeSeekableProgressStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "\r\n")), out var l, onprogress);
                            size += l;
                            catenateParameters.Add(new LiteralParameter(s, s.Length));
                        }
                        else
                        {
                            // While bytes are pending, the delimiter is appended to them without a
                            // leading CRLF.
                            lastStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("--" + part.ContentType.Boundary + "\r\n")));
                        }

                        usedCatenate |= PrepareCatenate2(catenateParameters, ref lastStream, subpart, ref size, onprogress);
                    }

                    // The closing delimiter follows the same rule. For boundary "b" it is
                    // "\r\n--b--\r\n" as a separate literal, or "--b--\r\n" appended to pending
                    // bytes.
                    if (lastStream == null)
                    {
                        catenateParameters.Add("TEXT");
                        var s = MakeSeekableProgressStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("\r\n--" + part.ContentType.Boundary + "--\r\n")), out var l, onprogress);
                        size += l;
                        catenateParameters.Add(new LiteralParameter(s, s.Length));
                    }
                    else
                    {
                        lastStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("--" + part.ContentType.Boundary + "--\r\n")));
                    }

                    return usedCatenate;
                }

                // A stored part whose synchronization key is a string that parses as an absolute
                // URI is referenced on the server instead of being uploaded.
                if (part is IStoredMimePart sp
                    && sp.SynchronizationKey is not DBNull
                    && sp.SynchronizationKey is string url
                    && Uri.TryCreate(url, UriKind.Absolute, out var uri))
                {
                    // If the last path segment is "TEXT", those four characters are replaced with
                    // "HEADER"; otherwise ".MIME" is appended. For example, "/a/b/TEXT" becomes
                    // "/a/b/HEADER", and "/a/b/2" becomes "/a/b/2.MIME".
                    var headerUri = uri.Segments[uri.Segments.Length - 1] == "TEXT"
                        ? uri.AbsolutePath.Substring(0, uri.AbsolutePath.Length - 4) + "HEADER"
                        : uri.AbsolutePath + ".MIME";

                    var textUri = uri.AbsolutePath;

                    // Pending bytes are flushed before the URLs to keep the message in order.
                    // Resetting lastStream to null makes later bytes start a fresh literal.
                    if (lastStream != null)
                    {
                        catenateParameters.Add("TEXT");
                        var s = MakeSeekableProgressStream(lastStream, out var l, onprogress);
                        size += l;
                        catenateParameters.Add(new LiteralParameter(s, s.Length));
                        lastStream = null;
                    }

                    // Only the URI's absolute path is sent; the scheme and host are dropped.
                    catenateParameters.Add("URL");
                    catenateParameters.Add(new QuotedParameter(headerUri));
                    catenateParameters.Add("URL");
                    catenateParameters.Add(new QuotedParameter(textUri));

                    return true;
                }

                // A leaf with no usable URL contributes its header, its encoded body and a
                // trailing newline to the pending stream.
                if (lastStream == null)
                {
                    lastStream = new AggregatedStream();
                }

                lastStream.AddStream(part.HeaderStream);
                part.GetSeekableEncodedStream(lastStream);
                lastStream.AddStream(new NewlineStream());
                return false;
            }

            /// <summary>
            /// Offers two choices, with folder creation as the default. A null prompt result maps
            /// to Cancel.
            /// </summary>
            private AskUserResult AskUserToCreateFolder(
                string displayPath)
            {
                var write = new PromptChoice<AskUserResult>(Resources.Imap.CreateFolder, new(AskUserResult.CreateFolder));
                var skip = new PromptChoice<AskUserResult>(Resources.Imap.SkipUpload, new(AskUserResult.SkipItem));
                var choices = new[] { write, skip };
                var result = this.synchronizer.Account.Controller.Prompt(
                    string.Format(Resources.Imap.SynchronizationOfAccount, synchronizer.Account),
                    string.Format(Resources.Imap.FailedToUploadMesssage3, item.mailItem.Envelope.Subject),
                    string.Format(Resources.Imap.MessageWasnTUploadedTo3, displayPath),
                    choices,
                    write,
                    cancellationToken
                );

                return result?.Value ?? AskUserResult.Cancel;
            }

            /// <summary>
            /// Recursively clears the synchronization key of each stored part, keyed by
            /// part.ToString(). The test here is only "not null", so DBNull keys are cleared as
            /// well, even though PrepareCatenate2 skips them.
            /// </summary>
            private void ResetUrls(Storage.Mail.Data.IMailRepositoryItem repositoryItem, IMimePart part)
            {
                if (part is IStoredMimePart sp
                    && sp.SynchronizationKey is not null)
                {
                    synchronizer.MailRepository.SetPartSynchronizationKey(repositoryItem, part.ToString(), null);
                }

                foreach (var subpart in part.Subparts)
                {
                    ResetUrls(repositoryItem, subpart);
                }
            }

            /// <summary>
            /// Every condition must hold: the folder is not Draft, the account settings and server
            /// type allow it, the item is Recent and Sent but not Draft, the folder grants Read,
            /// and the account flag is set. messageId is an empty string whenever false is
            /// returned.
            /// </summary>
            private bool IsOutgoingMessageExpectedOnServer(out string messageId)
            {
                if (folder.SpecialType != SpecialFolderType.Draft
                    && !ImapAccount.AdvancedParameters.OutgoingMessageNotExpectedOnServer
                    && item.dataObject.Flags.HasFlag(MailFlags.Recent)
                    && item.dataObject.Flags.HasFlag(MailFlags.Sent)
                    && !item.dataObject.Flags.HasFlag(MailFlags.Draft)
                    && !ImapAccount.cachedServerType.OutgoingMessageNotExpectedOnServer()
                    && info.HasAccessRights(ImapAcl.Read)
                    && ImapAccount.IsOutgoingMessageExpectedTobeOnServer)
                {
                    // A null encoded id is turned into an empty string so the blank check rejects
                    // it.
                    var msgIdStr = item.mailItem.Envelope.MessageId.ToEncodedString() ?? string.Empty;
                    if (!string.IsNullOrWhiteSpace(msgIdStr))
                    {
                        messageId = msgIdStr;
                        return true;
                    }
                }

                messageId = string.Empty;
                return false;
            }

            /// <summary>
            /// The persisted conversation id is restored before the revert. The caller's member
            /// name is passed to Log, so "End" is logged under the method that gave up.
            /// </summary>
            private bool DeleteLocalMessageAndFinish([CallerMemberName] string method = null)
            {
                item.dataObject.ConversationId = item.dataObject.PersistedConversationId;

                uploadContext.Revert(item.mailItem, _ => null);

                ImapAccount.SetLastAppendItem(null, out _);

                Log(() => "End", method);
                return false;
            }

            /// <summary>
            /// Used when a log callback supplies no parameters of its own.
            /// </summary>
            private string GetLogParameters() => $"folder: {info.Folder.ToLogString()}, item: {item.dataObject.Envelope.MessageId}";

            /// <summary>
            /// The implicit conversions let a log callback return either a plain string or a
            /// (message, parameters) tuple. Deconstruct lets Log unpack either form.
            /// </summary>
            private record struct LogData
            {
                public LogData(string Message, string Parameters = null)
                {
                    this.Message = Message;
                    this.Parameters = Parameters;
                }

                public string Message { get; set; }
                public string Parameters { get; set; }

                public static implicit operator LogData(string message) => new(message);
                public static implicit operator LogData((string Message, string Parameters) tuple)
                {
                    return new(tuple.Message, tuple.Parameters);
                }

                public void Deconstruct(out string Message, out string Parameters)
                {
                    Message = this.Message;
                    Parameters = this.Parameters;
                }
            }

            /// <summary>
            /// The callback runs only when a logger exists, so no message text is built otherwise.
            /// Output looks like "&gt;&gt;&gt; AppendOperation.CompleteAppend(folder: …, item: …):
            /// End".
            /// </summary>
            private void Log(Func<LogData> logCallback, [CallerMemberName] string method = null)
            {
                if (ImapAccount.Logger is not { } logger)
                {
                    return;
                }

                var (message, parameters) = logCallback.Invoke();

                logger.EnqueueMessage($">>> {nameof(AppendOperation)}.{method}({parameters ?? GetLogParameters()}): {message}");
            }
        }
    }
}
