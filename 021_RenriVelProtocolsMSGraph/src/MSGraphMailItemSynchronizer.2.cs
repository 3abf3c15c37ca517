/*
 * Maps local mail items to Microsoft Graph messages, decides whether a synchronized item differs
 * from its remote copy, and sends outgoing mail through Graph. ConvertToGraphItem builds a full
 * message for a new item or only the changeable properties for an existing one, adding legacy
 * extended properties through AddExtendedProperty. SendAsync queues SendInternalAsync, which sends
 * each item either as base64 MIME or as an uploaded draft with a delivery receipt. After each send
 * it may resynchronize the Sent folder, then delete or move the sent copy after finding it by its
 * Internet message ID.
 */
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using Microsoft.Graph.Models;
using Message = Microsoft.Graph.Models.Message;
using Microsoft.Kiota.Abstractions;
using System.Security.Cryptography;
using System.Text;
using Attachment = RenriVel.Mail.Attachment;
using ContentType = RenriVel.Mail.ContentType;
using Folder = RenriVel.Storage.Application.Folder;


namespace RenriVel.Protocols.MSGraph;



internal partial class MSGraphMailItemSynchronizer : MSGraphItemSynchronizer<MailItem, IMailRepositoryItem, Message>, IMailItemSynchronizer
{
    /// <summary>
    /// True when the message's MIME source must be downloaded whole: an "event" entry in
    /// AdditionalData, a message class ending in .SMIME or .SMIME.MultipartSigned, or a
    /// Content-Type header or attachment with a signed or encrypted media type.
    /// </summary>
    private static bool ShouldDownloadRawMimeContent(Message message)
    {
        if (message.AdditionalData.ContainsKey("event"))
        {
            return true;
        }

        // The null default means a message without the message-class property skips the S/MIME
        // suffix check.
        var messageClass = ExtendedProperty.GetExtendedPropertyValue<string>(message.SingleValueExtendedProperties, messageClassProperty, null);
        if (messageClass != null)
        {
            if (messageClass.EndsWith(".SMIME", StringComparison.OrdinalIgnoreCase) || messageClass.EndsWith(".SMIME.MultipartSigned", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        // The "== true" comparisons treat a null header or attachment collection as not requiring
        // raw content.
        return message.InternetMessageHeaders?.Any(h => string.Equals(h.Name, "Content-Type", StringComparison.OrdinalIgnoreCase) && RequiresRawMimeContent(h.Value)) == true
            || message.Attachments?.Any(a => RequiresRawMimeContent(a.ContentType)) == true;
    }

    /// <summary>
    /// Only the media type is compared, so a Content-Type value with parameters still matches when
    /// its media type is one of these; a null value returns false.
    /// </summary>
    private static bool RequiresRawMimeContent(string? contentType) => contentType is not null &&
        new ContentType(contentType).MediaType is
        "multipart/signed" or
        "multipart/encrypted" or
        "application/pkcs7-mime" or
        "application/x-pkcs7-mime" or
        "application/pkcs7-signature" or
        "application/x-pkcs7-signature" or
        "application/pgp-encrypted";

    /// <summary>
    /// Returns true as soon as any compared field differs between the local item and the stored
    /// remote copy; when every check passes, the item is treated as unchanged.
    /// </summary>
    protected override bool IsItemModified(Folder folder, RepositoryItemPair<IMailRepositoryItem> _item, IEnumerable<string> modifiedFields)
    {
        var localItem = _item.Item;
        var remoteItem = _item.OriginalItem;
        if (remoteItem is null)
        {
            // If we don't have a remote item, it's definitely modified
            return true;
        }
        // An item that has never been uploaded has no remote ID, so it always counts as modified.
        if (localItem.UniqueId is null || string.IsNullOrWhiteSpace(localItem.UniqueId.ToString()))
        {
            // If has no unique Id, it's probably a draft, and we need to upload
            return true;
        }

        // XOR leaves set only the bits where local and remote flags differ; the mask keeps just
        // the bits this check compares, so a difference in any other flag bit does not mark the
        // item modified.
        const long SafeRemoteFlags = 37314691262L;
        if (((long)(localItem.Flags ^ remoteItem.Flags) & SafeRemoteFlags) != 0)
        {
            return true;
        }

        if (localItem.NotifyWhenReplied != remoteItem.NotifyWhenReplied)
        {
            return true;
        }
        if (localItem.NotifyWhenNotReplied != remoteItem.NotifyWhenNotReplied)
        {
            return true;
        }

        if (localItem.ShowAfterDate != remoteItem.ShowAfterDate)
        {
            return true;
        }

        if (localItem.Notes != remoteItem.Notes)
        {
            return true;
        }

        // Equal counts plus the superset test together catch an added, removed or replaced
        // category name.
        if (localItem.CategoryNames.Count != remoteItem.CategoryNames.Count)
        {
            return true;
        }
        if (!localItem.CategoryNames.IsSupersetOf(remoteItem.CategoryNames))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For an item that already exists remotely and is not a draft, only categories, importance,
    /// read state, follow-up flag and extended properties are sent; new items and drafts also get
    /// recipients, subject, dates, body and attachments.
    /// </summary>
    protected override Message ConvertToGraphItem(MailItem item)
    {
        var updating = item.DataObject.UniqueId != null && !item.IsDraft;

        var baseMessage = new Message()
        {
            Categories = item.CategoryNames.ToList(),
            Importance = ToMSGraphMailConversion.ConvertImportance(item.Envelope.Importance),
            IsRead = !item.IsUnread,
            Flag = new FollowupFlag
            {
                FlagStatus = item.Flagged ? FollowupFlagStatus.Flagged : FollowupFlagStatus.NotFlagged
            },
        };

        InitExtendedProperties(baseMessage, item);

        // On this update path, extended properties with null values are kept in the list, so
        // cleared values are sent as null.
        if (updating)
        {
            return baseMessage;
        }

        // New messages drop null-valued extended properties, so a cleared value is simply left
        // out.
        baseMessage.SingleValueExtendedProperties?.RemoveAll(p => p.Value == null);

        // Delivery time, submit time and transport headers are set only for received mail, not for
        // drafts.
        if (!item.IsDraft)
        {
            InitReceivedMessageProperties(baseMessage, item);
        }

        baseMessage.BccRecipients = item.Envelope.Bcc.Select(e => ToMSGraphMailConversion.ConvertMailAddress(e)).ToList();
        baseMessage.CcRecipients = item.Envelope.CC.Select(e => ToMSGraphMailConversion.ConvertMailAddress(e)).ToList();
        baseMessage.Sender = ToMSGraphMailConversion.ConvertMailAddress(item.Envelope.Sender);
        baseMessage.Subject = item.Envelope.Subject;
        baseMessage.SentDateTime = item.Envelope.OriginationDate;
        baseMessage.ToRecipients = item.Envelope.To.Select(e => ToMSGraphMailConversion.ConvertMailAddress(e)).ToList();

        var replyTo = ToMSGraphMailConversion.ConvertMailAddress(item.Envelope.ReplyTo);
        if (replyTo != null)
        {
            baseMessage.ReplyTo = [replyTo];
        }

        var mailView = new MailView(item);
        baseMessage.From = ToMSGraphMailConversion.ConvertMailAddress(item.Envelope.From);
        baseMessage.InternetMessageId = item.Envelope.MessageId.ToEncodedString();

        var hasHtml = true;
        // HTML is preferred; if no body offers text/html, the first text/plain representation is
        // used, and if neither exists Body stays unset.
        var htmlRepresentation = mailView.Bodies.Select(b => b.GetBestRepresentation(["text/html"])).FirstOrDefault(r => r.ContentType.MediaType == "text/html");
        if (htmlRepresentation == null)
        {
            hasHtml = false;
            htmlRepresentation = mailView.Bodies.Select(b => b.GetBestRepresentation(["text/plain"])).FirstOrDefault(r => r.ContentType.MediaType == "text/plain");
        }

        if (htmlRepresentation != null)
        {
            using var reader = new StreamReader(htmlRepresentation.ContentStream);
            baseMessage.Body = new()
            {
                ContentType = hasHtml ? BodyType.Html : BodyType.Text,
                Content = reader.ReadToEnd()
            };
        }
        
        // Linked resources are uploaded as ordinary attachments after the regular ones.
        baseMessage.Attachments =
        [
            .. mailView.Attachments.Concat(mailView.LinkedResources).Select(a => ToMSGraphMailConversion.ConvertAttachment(a)),
        ];
       
        return baseMessage;
    }

    /// <summary>
    /// Each property is added with hasValue true, so a null value still creates an entry; the
    /// caller decides whether null entries survive.
    /// </summary>
    private void InitExtendedProperties(Message message, MailItem item)
    {
        AddExtendedProperty(message, messageFlagsProperty, true, (item.IsDraft ? 12 : 4).ToString());
        AddExtendedProperty(message, notesProperty, true, item.Notes);
        AddExtendedProperty(message, watchForReplyNotifyWhenRepliedProperty, true, item.NotifyWhenReplied != null ? ToMSGraphCommonConversion.DateTimeToJSONString(item.NotifyWhenReplied.Value) : null);
        AddExtendedProperty(message, watchForReplyNotifyWhenNotRepliedProperty, true, item.NotifyWhenNotReplied != null ? ToMSGraphCommonConversion.DateTimeToJSONString(item.NotifyWhenNotReplied.Value) : null);
        AddExtendedProperty(message, snoozeProperty, true, item.EverSnoozed ? ToMSGraphCommonConversion.DateTimeToJSONString(item.ShowAfterDate) : null);
        // Both pinned renew-time properties get the same sentinel date while the item is pinned.
        AddExtendedProperty(message, pinnedRenewTimeProperty, true, item.IsPinned ? ToMSGraphCommonConversion.DateTimeToJSONString(PinnedSentinelDate) : null);
        AddExtendedProperty(message, pinnedRenewTime2Property, true, item.IsPinned ? ToMSGraphCommonConversion.DateTimeToJSONString(PinnedSentinelDate) : null);
        AddExtendedProperty(message, pinnedChangeTrackingProperty, true, item.IsPinned ? "true" : "false");
        InitLastVerbExecutedProperties(message, item);
    }

    /// <summary>
    /// Records the most recent reply-all or forward as the last executed verb. Example: with
    /// AnsweredAll and Forwarded both set and ReplyDate later than ForwardDate, verb 102 with
    /// ReplyDate is written; if ForwardDate is later, the first branch fails and verb 104 with
    /// ForwardDate is written.
    /// </summary>
    private void InitLastVerbExecutedProperties(Message message, MailItem item)
    {
        int verb;
        DateTime dateTime;
        // Dates earlier than MinDateTimePTSYSTIME are treated as missing, so such a reply falls
        // through to the forward check.
        if (item.Flags.HasFlag(MailFlags.AnsweredAll) && item.ReplyDate >= MinDateTimePTSYSTIME && (!item.Flags.HasFlag(MailFlags.Forwarded) || item.ReplyDate > item.ForwardDate))
        {
            verb = 102;
            dateTime = item.ReplyDate;
        }
        else if (item.Flags.HasFlag(MailFlags.Forwarded) && item.ForwardDate >= MinDateTimePTSYSTIME)
        {
            verb = 104;
            dateTime = item.ForwardDate;
        }
        else
        {
            // Neither condition holds, so no last-verb properties are written at all.
            return;
        }

        AddExtendedProperty(message, lastVerbExecuted, true, verb.ToString());
        AddExtendedProperty(message, lastVerbExecutionTime, true, ToMSGraphCommonConversion.DateTimeToJSONString(dateTime.ToUniversalTime()));
    }

    private static void InitReceivedMessageProperties(Message message, MailItem item)
    {
        // A DateTime.MinValue date means unset, so that property is skipped.
        AddExtendedProperty(message, messageDeliveryTimeProperty, item.ReceivedDate != DateTime.MinValue, ToMSGraphCommonConversion.DateTimeToJSONString(item.ReceivedDate.ToUniversalTime()));
        AddExtendedProperty(message, clientSubmitTimeProperty, item.Envelope.OriginationDate != DateTime.MinValue, ToMSGraphCommonConversion.DateTimeToJSONString(item.Envelope.OriginationDate.ToUniversalTime()));

        // GetBuffer with the written length decodes the headers without copying the stream; two
        // bytes or fewer are treated as no headers.
        using var headersStream = new MemoryStream();
        item.MimeStructure.Headers.Write(headersStream);

        AddExtendedProperty(message, transportMessageHeadersProperty, headersStream.Length > 2, Encoding.UTF8.GetString(headersStream.GetBuffer(), 0, (int)headersStream.Length));
    }



    /// <summary>
    /// Skips the property when hasValue is false and creates the list on first use.
    /// </summary>
    private static void AddExtendedProperty(Message message, ExtendedProperty id, bool hasValue, string? value)
    {
        if (!hasValue)
        {
            return;
        }
        message.SingleValueExtendedProperties ??= [];
        message.SingleValueExtendedProperties.Add(new SingleValueLegacyExtendedProperty()
        {
            Id = id.ToString(),
            Value = value
        });
    }

    /// <summary>
    /// Copies the items into a list so the worker can remove each one as it finishes.
    /// </summary>
    internal void SendAsync(IEnumerable<MailItem> items, Action<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
    {
        RunRequest((status, ct) => SendInternalAsync([.. items], sentItem, status, ct), cancellationToken, OperationPriority.Normal, completed, RenriVel.Protocols.Resources.Protocols.Common.SendEmailError);
    }

    private async Task SendInternalAsync(List<MailItem> emails, Action<ItemEventArgs<MailItem>> sentItem, WorkerStatus status, CancellationToken cancellationToken)
    {
        status.InitStatus(0, emails.Count, WorkerStatus.WorkerStatusType.Sync, WorkerStatus.WorkerProgressType.Percent, RenriVel.Protocols.Resources.Protocols.Common.SendEmail, string.Empty);
        // Always works on the first remaining item and removes it when done; cancellation stops
        // before the next item, leaving the rest unsent, and an exception ends the whole run.
        while (emails.Any() && !cancellationToken.IsCancellationRequested)
        {
            var itemToSend = emails.First();
            status.Detail = itemToSend.Envelope.Subject;
            // A previous failed attempt may still have been delivered, so a Sent copy with the
            // same message ID counts as sent and is only removed locally; DSN requests skip this
            // lookup.
            if (itemToSend.HasSendingFailed && !itemToSend.Flags.HasFlag(MailFlags.RequestDsn))
            {
                var existing = await FindSentMessageByMessageId(itemToSend.Envelope.MessageId?.ToEncodedString(), cancellationToken);
                if (existing != null)
                {
                    itemToSend.Folder.MailItems.Remove(itemToSend);
                    status.Progress++;
                    emails.Remove(itemToSend);
                    continue;
                }
            }
            // A read receipt is requested through a draft only when neither the top-level part nor
            // any direct subpart is signed or encrypted; otherwise, or without a Drafts folder,
            // the MIME is sent as is.
            if (itemToSend.Flags.HasFlag(MailFlags.RequestReadReceipt) && !RequiresRawMimeContent(itemToSend.MimeStructure.ContentType.MediaType) && !itemToSend.MimeStructure.Subparts.Any(p => RequiresRawMimeContent(p.ContentType.MediaType)))
            {
                var draftFolder = MSGraphAccount.GetSpecialFolder(SpecialFolderType.Draft, false);
                if (draftFolder != null)
                {
                    await SendWithDeliveryReceiptAsync(draftFolder, itemToSend, cancellationToken);
                }
                else
                {
                    await SendRawMimeAsync(itemToSend, cancellationToken);
                }
            }
            else
            {
                await SendRawMimeAsync(itemToSend, cancellationToken);
            }

            // The returned value decides whether the Sent folder is resynchronized below.
            var shouldSynchronizeSentFolder = MSGraphAccount.StoreMessageIdReplyNotificationSettings(itemToSend,null);
            sentItem(new ItemEventArgs<MailItem>(itemToSend));
            itemToSend.Folder.MailItems.Remove(itemToSend);
            if (shouldSynchronizeSentFolder)
            {
                var sentFolder = MSGraphAccount.GetSpecialFolder(SpecialFolderType.Sent, false);
                sentFolder?.Synchronize(true,false);
            }
            // With a DSN request, the copy found in the mailbox after sending is deleted.
            if (itemToSend.Flags.HasFlag(MailFlags.RequestDsn))
            {
                var existingMessage = await FindSentMessageByMessageIdWithRetriesAsync(itemToSend.Envelope.MessageId?.ToEncodedString(), cancellationToken);
                if (existingMessage is not null)
                {
                    await UserItemRequestBuilder.Messages[existingMessage.Id!].DeleteAsync(cancellationToken: cancellationToken);
                }
            }
            else
            {
                // When the mail belongs in a folder other than Sent, its sent copy is moved there
                // and that folder is resynchronized.
                var targetFolder = Accounts.AccountUtils.GetFolderForSentMail(MSGraphAccount, itemToSend);
                if (targetFolder != null && targetFolder.SpecialType != SpecialFolderType.Sent)
                {
                    var targetFolderId = targetFolder.dataObject.UniqueId?.ToString();
                    if (targetFolderId != null)
                    {
                        var existingMessage = await FindSentMessageByMessageIdWithRetriesAsync(itemToSend.Envelope.MessageId?.ToEncodedString(), cancellationToken);
                        if (existingMessage is not null)
                        {
                            await UserItemRequestBuilder.Messages[existingMessage.Id!].Move.PostAsync(new() { DestinationId = targetFolderId }, cancellationToken: cancellationToken);
                            targetFolder.Synchronize(true, false);
                        }
                    }
                }
            }
            status.Progress++;
            emails.Remove(itemToSend);
        }
    }

    /// <summary>
    /// Graph's sendMail accepts a MIME message as base64 text sent as text/plain, so the MIME
    /// stream is encoded while it is read instead of being buffered first.
    /// </summary>
    private async Task SendRawMimeAsync(MailItem itemToSend, CancellationToken cancellationToken)
    {
        var mailView = new MailView(itemToSend);
        using var base64Stream = new CryptoStream(mailView.Stream, new System.Security.Cryptography.ToBase64Transform(), CryptoStreamMode.Read);
        var request = UserItemRequestBuilder.SendMail.ToPostRequestInformation(new(), null);
        request.Headers.Add("Content-Type", ["text/plain"]);

        // With logging on, the whole encoded body is copied into memory and rewound so it can be
        // read more than once.
        if (Account.Configuration.EnableLog)
        {
            var debugStream = new MemoryStream();
            base64Stream.CopyTo(debugStream);
            debugStream.Position = 0;
            request.Content = debugStream;
        }
        else
        {
            request.Content = base64Stream;
        }

        await GraphServiceClient.RequestAdapter.SendNoContentAsync(request, null, cancellationToken);
    }

    /// <summary>
    /// Uploads the MIME as a draft, sets IsDeliveryReceiptRequested, then sends it; an empty upload
    /// response throws before anything needs cleaning up.
    /// </summary>
    private async Task SendWithDeliveryReceiptAsync(Folder draftFolder, MailItem itemToSend, CancellationToken cancellationToken)
    {
        var draft = await UploadRawMimeItemAsync(draftFolder, itemToSend, cancellationToken);
        var draftRequestBuilder = UserItemRequestBuilder.Messages[draft?.Id ?? throw new InvalidDataException("The Microsoft Graph draft upload response was empty.")];

        try
        {
            await draftRequestBuilder.PatchAsync(new Message { IsDeliveryReceiptRequested = true }, cancellationToken: cancellationToken);
            await draftRequestBuilder.Send.PostAsync(cancellationToken: cancellationToken);
        }
        catch
        {
            // CancellationToken.None lets the draft be deleted even when the failure came from
            // cancellation, then the original exception is rethrown.
            await draftRequestBuilder.DeleteAsync(cancellationToken: CancellationToken.None);
            throw;
        }
    }

    /// <summary>
    /// Returns null at once for a missing ID; otherwise makes up to three lookups, each after a
    /// two-second wait, so about six seconds pass before giving up.
    /// </summary>
    private async Task<Message?> FindSentMessageByMessageIdWithRetriesAsync(string? encodedMessageId, CancellationToken cancellationToken)
    {
        if (encodedMessageId == null)
        {
            return null;
        }
        var retry = 0;

        // Retry with a delay, because sometimes the message is not found immediately after sending
        while (retry < 3)
        {
            // Cancelling during the wait throws instead of returning null.
            await Task.Delay(2000, cancellationToken);
            var message = await FindSentMessageByMessageId(encodedMessageId, cancellationToken);
            if (message != null)
            {
                return message;
            }
            retry++;
        }
        return null;
    }
}
