/*
 * Exposes email lookup and search as tools registered both as AI functions and as MCP server
 * tools. GetEmailsById resolves each id through the ValidationUtils instance, decodes the message
 * only when bodies or attachments are requested, and copies envelope, flag and header data into
 * one EmailDataDto per id. SearchEmails and SearchConversations turn an optional query and
 * location into a view provider, open a sorted view over it, and lazily yield one page of
 * id-and-link DTOs. The private enums name sort keys, special folder kinds and reply kinds, and
 * IncludeBody selects which body forms are returned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenriVel.AI.Runtime;
using RenriVel.AppLinks;
using RenriVel.ErrorReporter;
using RenriVel.Logging;
using RenriVel.MCP;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Queries;
using RenriVel.Storage.Views;
using RenriVel.Listings;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

static partial class EmailTools
{
    /// <summary>
    /// Sort key names for email searches; members have no explicit values, so each takes its
    /// position from ReceivedDate = 0 upward, and reordering them changes any numeric value derived
    /// from them.
    /// </summary>
    private enum EmailSearchSortBy
    {
        ReceivedDate,
        DeliveryDate,
        SentDate,
        OriginationDate,
        Subject,
        From,
        To,
        Importance,
        IsFlagged,
        HasAttachments,
        IsSigned,
        IsEncrypted,
        IsUnread,
        IsPinned,
        Size,
        IsSnoozed,
        HasTrackingPixel,
        HasNotes,
        Preview,
        Category
    }

    /// <summary>
    /// Body selection for GetEmailsById: None skips decoding and body loading entirely, and every
    /// other value is handed unchanged to GetBodiesAsync, which fills the plain, HTML and
    /// HTML-as-plaintext slots.
    /// </summary>
    internal enum IncludeBody
    {
        None,
        Plain,
        Html,
        PlainAndHtml,
        HtmlOrPlain,
        PlainOrHtml,
        HtmlAsPlaintext,
        HtmlAsPlaintextOrPlain,
        PlainOrHtmlAsPlaintext
    }

    /// <summary>
    /// Results keep the order of emailIds, repeated ids give repeated entries, and an empty array
    /// gives an empty list. A wrapped failure on any id ends the whole call, so no partial list is
    /// returned. Only NoPassphraseException, OperationException and IOException raised inside the
    /// per-item try are converted through utils.CreateException; other exceptions propagate as they
    /// are.
    /// </summary>
    [AIFunction(Name = EmailToolsNames.GetEmailsById, Description = EmailToolsDescriptions.GetEmailsById)]
    [McpServerTool(Name = EmailToolsNames.GetEmailsById, Title = nameof(MCPResource.Tool_GetEmailsById_Title))]
    [Description(EmailToolsDescriptions.GetEmailsByIdReturnValue)]
    [OutputSchema(Description = nameof(EmailToolsDescriptions.GetEmailsByIdReturnValue))]
    public static async Task<IEnumerable<EmailDataDto>> GetEmailsById(
        ValidationUtils utils,
        [Description(EmailToolsDescriptions.GetEmailsById_MailIdParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_MailIdParam_Title))]
        string[] emailIds,
        [Description(EmailToolsDescriptions.GetEmailsById_IncludeFolderIdParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeFolderIdParam_Title))]
        bool includeFolderId = false,
        [Description(EmailToolsDescriptions.EmailDataDto_To)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeToParam_Title))]
        bool includeTo = true,
        [Description(EmailToolsDescriptions.EmailDataDto_Cc)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeCcParam_Title))]
        bool includeCc = true,
        [Description(EmailToolsDescriptions.EmailDataDto_Bcc)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeBccParam_Title))]
        bool includeBcc = true,
        [Description(EmailToolsDescriptions.GetEmailsById_IncludeTagsParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeTagsParam_Title))]
        bool includeTags = false,
        [Description(EmailToolsDescriptions.GetEmailsById_IncludePreviewParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludePreviewParam_Title))]
        bool includePreview = false,
        [Description(EmailToolsDescriptions.GetEmailsById_IncludeNotesParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeNotesParam_Title))]
        bool includeNotes = false,
        IncludeBody includeBody = IncludeBody.None,
        [Description(EmailToolsDescriptions.GetEmailsById_IncludeAttachmentsParam)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeAttachmentsParam_Title))]
        bool includeAttachments = false,
        [Description(EmailToolsDescriptions.EmailDataDto_Headers)]
        [McpParam(nameof(MCPResource.Tool_GetEmailsById_IncludeHeadersParam_Title))]
        string[]? includeHeaders = null,
        CancellationToken cancellationToken = default)
    {
        var results = new List<EmailDataDto>();

        foreach (var emailId in emailIds)
        {
            // Resolution sits outside the try, so any exception it throws is not converted by the
            // catch below.
            var mailItem = utils.GetEmailFromId(emailId);
            var account = mailItem.Folder.Account;

            // mail and view are shared by the body and attachment steps, so a message decoded for
            // its body is reused for its attachments instead of being decoded again.
            IMail? mail = null;
            MailView? view = null;
            string? plainBody = null,
                htmlBody = null,
                htmlBodyAsPlaintext = null;
            EmailAttachmentInfoDto[]? attachments = null;

            try
            {
                if (includeBody != IncludeBody.None)
                {
                    // The ??= only skips the call when a previous step got a non-null result, so
                    // if decoding returned null here it is attempted again in the attachment step.
                    mail ??= await DecodeMailIfNeededAsync(mailItem)
                        .ConfigureAwait(false);

                    // When no decoded message is available, the view is built over the stored item
                    // itself.
                    var mailOrMailItem = mail ?? mailItem;

                    view = new MailView(mailOrMailItem);

                    (plainBody, htmlBody, htmlBodyAsPlaintext) = await GetBodiesAsync(
                            view, includeBody, cancellationToken)
                        .ConfigureAwait(false);
                }

                if (includeAttachments)
                {
                    mail ??= await DecodeMailIfNeededAsync(mailItem)
                        .ConfigureAwait(false);

                    var mailOrMailItem = mail ?? mailItem;

                    // Reuses the view from the body step when one exists; otherwise it is created
                    // here from the same decoded-or-stored source.
                    view ??= new MailView(mailOrMailItem);

                    // The MIME structure comes from the decoded message when there is one, else
                    // from the stored item, while mailItem is always passed as the owning item.
                    attachments = GetAttachmentInfo(mailItem, (mail ?? mailItem).MimeStructure).ToArray();
                }

                // Headers stays null when includeHeaders is null, so the DTO omits them. An empty
                // array means every header, and a non-empty array means just the named ones. Keys
                // compare case-insensitively, so "subject" and "Subject" land in one entry and the
                // later write wins. For example, ["Subject", " ", "X-Absent"] yields at most a
                // Subject entry: the blank name is skipped and a name with no values is left out.
                Dictionary<string, string[]>? headers = null;

                if (includeHeaders is not null)
                {
                    headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

                    if (includeHeaders.Length > 0)
                    {
                        foreach (var h in includeHeaders)
                        {
                            if (string.IsNullOrWhiteSpace(h))
                                continue;

                            var values = mailItem.Headers.GetValues(h);

                            if (values.Length > 0)
                                headers[h] = values;
                        }
                    }
                    else
                    {
                        // Copies every header present on the stored item; names that differ only
                        // in case collapse into one key.
                        foreach (var h in mailItem.Headers.Keys)
                        {
                            headers[h] = mailItem.Headers.GetValues(h);
                        }
                    }
                }

                // ForwardDate and ReplyDate equal to DateTime.MinValue mean "never" and become
                // null. SnoozedUntil is set only while the item is snoozed, and a null subject
                // becomes an empty string. Excluded To, Cc and Bcc lists are null, while an
                // included list with no recipients is an empty array. Tags drop any category name
                // that begins with a NUL character.
                results.Add(new EmailDataDto
                {
                    EmailId = emailId,
                    Url = ItemIdUtils.GetUrlForItemId(emailId),
                    AccountId = ItemIdUtils.GetAccountId(account),
                    FolderId = includeFolderId ? ItemIdUtils.GetFolderId(mailItem.Folder) : null,
                    ConversationId = ItemIdUtils.GetConversationId(mailItem),
                    ReceivedDate = mailItem.ReceivedDate,
                    OriginationDate = mailItem.Envelope.OriginationDate,
                    From = mailItem.Envelope.From.ToEncodedString(),
                    Sender = mailItem.Envelope.Sender.ToEncodedString(),
                    ReplyTo = mailItem.Envelope.ReplyTo.ToEncodedString(),
                    To = includeTo ? mailItem.Envelope.To.Select(a => a.ToEncodedString()).ToArray() : null,
                    Cc = includeCc ? mailItem.Envelope.CC.Select(a => a.ToEncodedString()).ToArray() : null,
                    Bcc = includeBcc ? mailItem.Envelope.Bcc.Select(a => a.ToEncodedString()).ToArray() : null,
                    Subject = mailItem.Subject ?? string.Empty,
                    IsUnread = mailItem.IsUnread,
                    IsFlagged = mailItem.Flagged,
                    WasForwarded = mailItem.Flags.HasFlag(MailFlags.Forwarded),
                    ForwardedDate = mailItem.ForwardDate == DateTime.MinValue
                            ? null
                            : mailItem.ForwardDate,
                    WasRepliedTo = mailItem.Flags.HasFlag(MailFlags.Replied),
                    RepliedToDate = mailItem.ReplyDate == DateTime.MinValue
                            ? null
                            : mailItem.ReplyDate,
                    HasAttachments = mailItem.HasAttachments,
                    IsDraft = mailItem.IsDraft,
                    IsSigned = mailItem.IsSigned,
                    IsEncrypted = mailItem.IsEncrypted,
                    ContainsImip = mailItem.ContainsImip,
                    HasTrackingPixel = mailItem.HasTrackingPixel,
                    IsPinned = mailItem.IsPinned,
                    Tags = includeTags ? mailItem.CategoryNames.Where(t => !t.StartsWith("\0", StringComparison.Ordinal)).ToArray() : null,
                    Category = mailItem.Classification,
                    Importance = mailItem.Envelope.Importance,
                    Preview = includePreview ? mailItem.Preview : null,
                    Notes = includeNotes ? mailItem.Notes : null,
                    SnoozedUntil = mailItem.IsSnoozed ? mailItem.ShowAfterDate : null,
                    Size = mailItem.Size,
                    PlainBody = plainBody,
                    HtmlBody = htmlBody,
                    HtmlBodyAsPlaintext = htmlBodyAsPlaintext,
                    Attachments = attachments,
                    Headers = headers
                });
            }
            catch (Exception ex) when (ex is Security.NoPassphraseException
                or OperationException
                or IOException)
            {
                // Rethrows the failure as the exception type produced by utils, with the original
                // kept as the inner exception.
                throw utils.CreateException(ex.Message, ex);
            }
        }

        return results;
    }

    /// <summary>
    /// This is an iterator, so location validation, view creation and any validation error happen
    /// only when the caller starts enumerating. The using-scoped view is disposed when enumeration
    /// finishes or the enumerator is disposed.
    /// </summary>
    [AIFunction(Name = EmailToolsNames.SearchEmails, Description = EmailToolsDescriptions.SearchEmails)]
    [McpServerTool(Name = EmailToolsNames.SearchEmails, Title = nameof(MCPResource.Tool_SearchEmails_Title))]
    [Description(EmailToolsDescriptions.SearchEmailsReturnValue)]
    [OutputSchema(Description = nameof(EmailToolsDescriptions.SearchEmailsReturnValue))]
    public static IEnumerable<EmailSearchResultDto> SearchEmails(
        ValidationUtils utils,
        [Description(EmailToolsDescriptions.SearchEmails_QueryParam)]
        [McpParam(nameof(MCPResource.Tool_SearchEmails_QueryParam_Title))]
        EmailSearchQueryDto? query = null,
        [Description(EmailToolsDescriptions.SearchEmails_LocationParam)]
        [McpParam(nameof(MCPResource.Tool_SearchEmails_LocationParam_Title))]
        EmailSearchLocationDto? location = null,
        [Description(EmailToolsDescriptions.SearchEmails_SortByParam)]
        [McpParam(nameof(MCPResource.Tool_SearchEmails_SortByParam_Title))]
        EmailSearchSortParameter[]? sortBy = null,
        [Description(EmailToolsDescriptions.SearchEmails_LimitParam)]
        [McpParam(nameof(MCPResource.Tool_SearchEmails_LimitParam_Title))]
        int limit = 100,
        [Description(EmailToolsDescriptions.SearchEmails_OffsetParam)]
        [McpParam(nameof(MCPResource.Tool_SearchEmails_OffsetParam_Title))]
        int offset = 0,
        CancellationToken cancellationToken = default)
    {
        // Validation of the location also reports whether results should carry account and folder
        // ids; a null query is passed on as null.
        var viewProvider = GetViewProvider(
            query?.ToQuery(utils),
            location.ValidateSearchLocationAndGetFolders(utils, nameof(location),
                out var includeAccountId, out var includeFolderId));

        using var view = viewProvider.CreateMailView(
            DiscardingUIDispatcher.Instance,
            cancellationToken,
            modifiers: ViewModifiers.NoServerSearch,
            initialSortFields: GetSortFields(
                utils,
                sortBy));

        // Paging is applied before the conversation filter below. With offset 0 and limit 100, a
        // page containing three items without a conversation id returns 97 results, so a short
        // page does not mean the end of the results.
        foreach (var item in view.Skip(offset).Take(limit))
        {
            // Cancellation here ends the sequence quietly, unlike SearchConversations, which
            // throws.
            if (cancellationToken.IsCancellationRequested)
                yield break;

            // Items without a conversation id produce no result but still count against the page
            // taken above.
            if (item.DataObject.ConversationId is null)
                continue;

            var id = ItemIdUtils.GetEmailId(item);

            yield return new EmailSearchResultDto
            {
                AccountId = includeAccountId ? ItemIdUtils.GetAccountId(item.Folder.Account) : null,
                FolderId = includeFolderId ? ItemIdUtils.GetFolderId(item.Folder) : null,
                EmailId = id,
                ConversationId = ItemIdUtils.GetConversationId(item),
                Url = ItemIdUtils.GetUrlForItemId(id),
            };
        }
    }

    /// <summary>
    /// Mirrors SearchEmails over a conversation view: it is lazy in the same way, pages with offset
    /// then limit, and reports account ids only when location validation asks for them. Folder ids
    /// are never returned, and every paged item yields a result.
    /// </summary>
    [AIFunction(Name = EmailToolsNames.SearchConversations, Description = EmailToolsDescriptions.SearchConversations)]
    [McpServerTool(Name = EmailToolsNames.SearchConversations, Title = nameof(MCPResource.Tool_SearchConversations_Title))]
    [Description(EmailToolsDescriptions.SearchConversationsReturnValue)]
    [OutputSchema(Description = nameof(EmailToolsDescriptions.SearchConversationsReturnValue))]
    public static IEnumerable<ConversationSearchResultDto> SearchConversations(
        ValidationUtils utils,
        [Description(EmailToolsDescriptions.SearchEmails_QueryParam)]
        [McpParam(nameof(MCPResource.Tool_SearchConversations_QueryParam_Title))]
        EmailSearchQueryDto? query = null,
        [Description(EmailToolsDescriptions.SearchEmails_LocationParam)]
        [McpParam(nameof(MCPResource.Tool_SearchConversations_LocationParam_Title))]
        EmailSearchLocationDto? location = null,
        [Description(EmailToolsDescriptions.SearchEmails_SortByParam)]
        [McpParam(nameof(MCPResource.Tool_SearchConversations_SortByParam_Title))]
        ConversationSearchSortParameter[]? sortBy = null,
        [Description(EmailToolsDescriptions.SearchEmails_LimitParam)]
        [McpParam(nameof(MCPResource.Tool_SearchConversations_LimitParam_Title))]
        int limit = 100,
        [Description(EmailToolsDescriptions.SearchEmails_OffsetParam)]
        [McpParam(nameof(MCPResource.Tool_SearchConversations_OffsetParam_Title))]
        int offset = 0,
        CancellationToken cancellationToken = default)
    {
        var viewProvider = GetViewProvider(
            query?.ToQuery(utils),
            location.ValidateSearchLocationAndGetFolders(utils, nameof(location),
                out var includeAccountId, out _));

        using var view = viewProvider.CreateConversationView(
            DiscardingUIDispatcher.Instance,
            cancellationToken,
            modifiers: ViewModifiers.NoServerSearch,
            initialSortFields: GetSortFields(
                utils,
                sortBy));

        foreach (var item in view.Skip(offset).Take(limit))
        {
            // Throws OperationCanceledException mid-enumeration, so the caller sees an exception
            // rather than a truncated sequence.
            cancellationToken.ThrowIfCancellationRequested();

            var id = ItemIdUtils.GetConversationId(item);

            yield return new ConversationSearchResultDto
            {
                AccountId = includeAccountId ? ItemIdUtils.GetAccountId(item.Folder.Account) : null,
                MessageCount = item.MessageCount,
                ConversationId = id,
                Url = ItemIdUtils.GetUrlForItemId(id),
            };
        }
    }

    /// <summary>
    /// Sort key names for conversation searches; like the email keys they take implicit values by
    /// position, starting from ReceivedDate = 0.
    /// </summary>
    private enum ConversationSearchSortBy
    {
        ReceivedDate,
        DeliveredDate,
        SentDate,
        Subject,
        Senders,
        Recipients,
        MessageCount,
        IsFlagged,
        HasAttachments,
        HasSignedMessages,
        HasEncryptedMessages,
        IsPinned,
        IsUnread,
        IsSnoozed,
        HasMessagesWithTrackingPixel,
        HasNotes,
        Preview,
        Category
    }

    /// <summary>
    /// Every member has an explicit value, so declaration order does not matter. Values 8 to 11 and
    /// 0 belong to no member, and default(SpecialMailFolderType) is therefore 0 rather than None.
    /// </summary>
    private enum SpecialMailFolderType
    {
        None = 13,
        Inbox = 1,
        Outbox = 2,
        Sent = 3,
        Trash = 4,
        Drafts = 5,
        Spam = 6,
        Archive = 12,
        All = 7,
    }

    /// <summary>
    /// Distinguishes a new message from a reply or a forward; the implicit values are New = 0,
    /// Reply = 1 and Forward = 2.
    /// </summary>
    private enum EmailReplyType
    {
        New,
        Reply,
        Forward
    }
}
