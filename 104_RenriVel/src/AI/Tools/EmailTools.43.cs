/*
 * Builds data records for stored conversations and creates new emails for the AI tool layer.
 * GetConversationsCore resolves each conversation id through the validation helper and yields one
 * record per id. It can list the conversation's email ids, newest first, within a folder of the
 * same account. CreateEmailAsyncCore runs a fixed pipeline in order: it validates tags and
 * context, loads attachments, composes body streams and subject, and builds the MIME tree. It then
 * creates the mail item, stores or sends it, and finally marks any original mail as read.
 */
using System.ComponentModel;
using System.Text.Json;
using RenriVel.AppLinks;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Mail;
using RenriVel.Utils;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// This is an iterator, so no work happens until the result is enumerated. An exception for a
    /// later id surfaces only after the records for earlier ids were already yielded.
    /// </summary>
    internal static IEnumerable<ConversationDataDto> GetConversationsCore(
        ValidationUtils utils,
        string[] conversationIds,
        bool includeEmailIds,
        string? scopeEmailIdsToFolderId,
        bool includeRecipients,
        bool includeSenders,
        bool includeSubject,
        bool includeTags,
        bool includePreview,
        CancellationToken cancellationToken)
    {
        if(conversationIds.Length == 0)
            yield break;
        foreach (var conversationId in conversationIds)
        {
            var conversation = utils.GetConversationFromId(conversationId);
            var account = conversation.Folder.Account;
            Folder? scopeFolder = null;
            // The scope folder is resolved again on every iteration because the account check
            // depends on each conversation's own account.
            if(scopeEmailIdsToFolderId is not null)
                scopeFolder = utils.GetFolderFromId(scopeEmailIdsToFolderId);
            // Accounts are compared by reference, so the scope folder's account must be the very
            // same account object the conversation's folder points to.
            if(scopeFolder is not null && !ReferenceEquals(scopeFolder.Account, account))
                throw utils.CreateException($"Folder with id '{scopeEmailIdsToFolderId}' does not belong to account '{account.Configuration.AccountName}'. Use a folder from the same account as the conversation, or omit {nameof(scopeEmailIdsToFolderId)}.");
            // With no scope folder given, the account's all-items folder is used, so the email ids
            // span every folder of that account.
            scopeFolder ??= account.FolderCache.AllItemFolder;
            // Narrowing to the conversation id leaves only this conversation's messages within the
            // chosen scope.
            scopeFolder = scopeFolder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), false);
            List<string> emailIds = new();
            if (includeEmailIds)
            {
                // The cast exposes the ordered enumeration, which sorts by received date
                // descending so the newest email id comes first.
                foreach (var email in ((ItemCollection<MailItem, IMailRepositoryItem>)scopeFolder.MailItems)
                             .OrderBy(new OrderModifier(new SortField[]
                             {
                                 MailSort.ReceivedDate.WithDirection(SortField.SortOrder.Descending)
                             })))
                {
                    // Cancellation is checked per email, so a long conversation can be abandoned
                    // midway and its record is never yielded.
                    cancellationToken.ThrowIfCancellationRequested();
                    emailIds.Add(ItemIdUtils.GetEmailId(email));
                }
            }

            // Status flags are always filled, while optional fields stay null when not requested,
            // which keeps "not asked for" distinct from "empty". SnoozedUntil is set only for
            // snoozed conversations. Tags drop category names starting with a null character.
            yield return new ConversationDataDto
            {
                Url = ItemIdUtils.GetUrlForItemId(conversationId),
                AccountId = ItemIdUtils.GetAccountId(account),
                ConversationId = conversationId,
                IsUnread = conversation.IsUnread,
                IsFlagged = conversation.IsFlagged,
                IsPinned = conversation.IsPinned,
                SnoozedUntil = conversation.IsSnoozed ? conversation.ShowAfterDate : null,
                HasNotes = conversation.HasNotes,
                ContainsImip = conversation.ContainsImip,
                HasMessageWithTrackingPixel = conversation.HasTrackingPixel,
                HasAttachments = conversation.HasAttachments,
                HasEncryptedMessages = conversation.HasEncryptedMessages,
                HasSignedMessages = conversation.HasSignedMessages,
                Date = conversation.Date,
                Recipients = includeRecipients ? [..conversation.Recipients.Select(p => p.Address.ToEncodedString())] : null,
                Senders = includeSenders ? [..conversation.Senders.Select(p => p.Address.ToEncodedString())] : null,
                Subject = includeSubject ? conversation.Subject : null,
                Tags = includeTags ? conversation.CategoryNames.Where(t => !t.StartsWith('\0')).ToArray() : null,
                Category = conversation.Classification,
                Preview = includePreview ? conversation.Preview : null,
                MessageCount = (int)conversation.MessageCount,
                EmailIds = includeEmailIds ? emailIds : null
            };
        }
    }

    private static async Task<CreateEmailResultDto> CreateEmailAsyncCore(
        ValidationUtils utils,
        string? accountId,
        EmailReplyType type,
        string? originalEmailId,
        string? from,
        string[]? to,
        string[]? cc,
        string[]? bcc,
        string? subject,
        CreateEmailAttachmentDto[]? attachments,
        string? plainBody,
        string? htmlBody,
        string[]? tags,
        MailClassification? category,
        MailImportance? importance,
        bool sendImmediately,
        CancellationToken cancellationToken)
    {
        ValidateStringArrayItems(utils, tags, nameof(tags), false);
        var context = ValidateAndResolveContext(utils, accountId, type, originalEmailId, from, to, cc, bcc, sendImmediately, subject);
        var specialAttachments = await LoadAttachmentsAsync(utils, attachments).ConfigureAwait(false);
        // The comparison with true turns a null attachments array into false. The flag is true
        // only when some attachment is taken from the very email being replied to or forwarded.
        var hasAttachmentExclusiveContent = attachments?.OfType<AttachmentFromEmailDto>().Any(ea => ea.EmailId == context.OriginalEmailId) == true;
        var (plainStream, htmlStream, finalSubject) = await ComposeContentAsync(utils, context, subject, plainBody, htmlBody, specialAttachments, hasAttachmentExclusiveContent).ConfigureAwait(false);
        var body = BuildMimeTree(plainStream, htmlStream, plainBody, specialAttachments);
        // The subject produced during composition wins, and the caller's subject is used only when
        // composition returned none.
        var mailItem = CreateMailItem(context, body, finalSubject ?? subject, tags, category, importance);
        await StoreOrSendAsync(utils, context, mailItem, sendImmediately, cancellationToken).ConfigureAwait(false);
        // The original mail is marked read only after storing or sending finished without
        // throwing.
        if(context.OriginalMail != null)
            context.OriginalMail.IsUnread = false;
        return new CreateEmailResultDto
        {
            AccountId = accountId!,
            EmailId = ItemIdUtils.GetEmailId(mailItem),
            ConversationId = ItemIdUtils.GetConversationId(mailItem)
        };
    }
}
