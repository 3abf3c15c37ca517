/*
 * Exposes the email operations of IAIService as static tool methods, each marked both as an AI
 * function and as a Model Context Protocol server tool. The Description texts on the methods and
 * parameters are the only guidance a calling model gets. Most methods only turn loose arguments
 * into a typed client request and return the awaited service result: comma-separated strings
 * become trimmed arrays, nullable enums get defaults, and sort arrays are copied into lists. Two
 * methods do work of their own. One cuts chosen header lines out of a raw message, and the other
 * finds an attachment by id among an email's calendar text and attachments. No state is shared
 * between calls.
 */
using System.ComponentModel;
using System.Text;
using RenriVel.AI.Client.Services;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Storage.Query;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

[AIFunctionsType]
[McpServerToolType]
[McpLocalizationResource<RenriVel.Resources.MCP>]
internal static partial class EmailTools
{
    /// <summary>
    /// IncludeDetailedErrors is set on every function here, and UseStructuredContent returns the
    /// result as structured data rather than only as text.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("List all available email accounts")]
    private static async Task<IEnumerable<EmailAccountDto>> ListEmailAccounts(IAIService service)
    {
        // Returns the service's collection unchanged; no filtering or ordering happens here.
        return await service.ListEmailAccounts();
    }

    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("List email folders for an account")]
    private static async Task<IEnumerable<EmailFolderDto>> ListEmailFolders(
        [Description("Account Id of the email account")] string accountId,
        IAIService service)
    {
        // The account id is passed through without checks, so a blank or unknown id is left for
        // the service to handle.
        return await service.ListEmailFolders(new ListEmailFoldersClientRequest()
        {
            AccountId = accountId
        });
    }

    /// <summary>
    /// Builds a draft or reply request from up to sixteen optional arguments. The only defaults
    /// applied here are Normal importance and the NotSet classification. The rules about Quote and
    /// Forward given in the parameter descriptions are not applied in this method: quote and
    /// forward are copied as given.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Create a new email draft or reply to an existing email")]
    private static async Task<CreateEmailResultDto> CreateEmail(
        [Description("Account Id of sender account if the DraftsFolderId is not passed, when passed this parameter must be consistent with account id of the folder passed in the DraftsFolderId parameter")] string? senderAccountId,
        [Description("If account id of sender is not known, then email address of sender must be passed in this parameter")] string? sender,
        [Description("Email id of replied message, either ReplyType parameter or this parameter is required")] string? repliedMessageID,
        [Description("Reply type, either ReplyType parameter or RepliedMessageID parameter is required and omitting reply type parameter implies the reply type is Reply")] EmailReplyType? replyType,
        [Description("Email id of quoted message, if omitted and RepliedMessageID parameter is passed (which implies reply is intended), then Quote is set to RepliedMessageID automatically")] string? quote,
        [Description("Email id of forwarded message, if omitted and ReplyType is Forward or Bounce, then Forward is set to RepliedMessageID automatically")] string? forward,
        [Description("Drafts folder Id of a draft")] string? draftsFolderId,
        [Description("Folder ID where the email should be created (e.g., Drafts folder), return value of ListEmailFolders service method, if omitted, the default folder for draft emails is used")] string? folderId,
        [Description("Comma separated list of email addresses of email receivers")] string? receivers,
        [Description("Comma separated list of email addresses of email carbon copy receivers")] string? carbonCopyReceivers,
        [Description("Comma separated list of email addresses of blind email carbon copy receivers")] string? blindCarbonCopyReceivers,
        [Description("Email subject")] string? subject,
        [Description("Email body, it is expected that body is in HTML format, if the body is in markdown format, it must be converted to HTML before passing it to this parameter, plain text from what's converted from html is sent as the plain text body of email automatically, if omitted, default empty body is used")] string? body,
        [Description("Array of attachments for the email")] CreateEmailAttachmentDto[]? attachments,
        [Description("Email importance, if omitted, the default Normal importance is used")] MailImportance? importance,
        [Description("Email classification, if omitted, the default MailClassification.NotSet classification is used")] MailClassification? classification,
        IAIService service)
    {
        // The sender starts as an address built from the sender argument, even when that argument
        // is null.
        CreateErenriVelRequest request = new CreateErenriVelRequest()
        {
            Sender = new EmailAddress(sender)
        };

        // A non-blank account id replaces the address-based sender, so when both are given the
        // account id wins and the sender argument is dropped.
        if (!string.IsNullOrWhiteSpace(senderAccountId))
        {
            request.Sender = new EmailAddress(senderAccountId, string.Empty);
        }
        request.RepliedMessageID = repliedMessageID;
        request.Quote = quote;
        request.Forward = forward;
        request.DraftsFolderId = draftsFolderId;

        // A folder is attached only for a non-blank id. The account passed with it is the literal
        // "TO" and not the sender's account.
        if (!string.IsNullOrWhiteSpace(folderId))
        {
            request.Folder = new MailFolder(folderId, new MailAccount("TO"));
        }
        if (!string.IsNullOrWhiteSpace(receivers))
        {
            request.Receivers = receivers.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        }
        if (!string.IsNullOrWhiteSpace(carbonCopyReceivers))
        {
            request.CarbonCopyReceivers = carbonCopyReceivers.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        }
        if (!string.IsNullOrWhiteSpace(blindCarbonCopyReceivers))
        {
            request.BlindCarbonCopyReceivers = blindCarbonCopyReceivers.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        }
        request.Subject = subject;
        request.Body = body;
        request.Attachments = attachments;

        // A missing importance is written as Normal, so the request never keeps its own initial
        // importance.
        if (importance != null)
        {
            request.Importance = importance.Value;
        }
        else
        {
            request.Importance = MailImportance.Normal;
        }

        // Unlike importance and classification, a missing reply type sets nothing, and the request
        // keeps whatever ReplyType it was created with.
        if (replyType != null)
        {
            request.ReplyType = replyType.Value;
        }
        
        // A missing classification becomes MailClassification.NotSet, as the parameter description
        // promises.
        if (classification != null)
        {
            request.Class = classification.Value;
        }
        else
        {
            request.Class = MailClassification.NotSet;
        }

        // The service decides where the draft is stored and returns the result object unchanged.
        return await service.CreateEmail(request);
    }

    /// <summary>
    /// The AIFunction name is given explicitly here; the request carries the source account, the
    /// email id and the target folder, all passed through as given.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true, Name = "CopyEmailToSameAccount")]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Copy an email between same email accounts")]
    private static async Task<IEnumerable<EmailCopyResultDto>> CopyEmailToSameAccount(
        [Description("Account Id of the account")] string accountId,
        [Description("Email id of the email")] string emailId,
        [Description("Target folder ID of the email")] string targetFolderId,
        IAIService service)
    {
        return await service.CopyEmailToSameAccount(new CopyEmailToSameAccountClientRequest()
        {
            AccountId = accountId,
            EmailId = emailId,
            TargetFolderId = targetFolderId
        });
    }

    /// <summary>
    /// Same as the same-account copy, but with a separate target account id.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true, Name = "CopyEmailToExternalAccount")]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Copy an email to another email account")]
    private static async Task<IEnumerable<EmailCopyResultDto>> CopyEmailToExternalAccount(
        [Description("Account Id of the source account of the email")] string accountId,
        [Description("Target account Id of the email")] string targetAccountId,
        [Description("Email id of the email")] string emailId,
        [Description("Target folder ID of the email")] string targetFolderId,
        IAIService service)
    {
        return await service.CopyEmailToExternalAccount(new CopyEmailToExternalAccountClientRequest()
        {
            AccountId = accountId,
            TargetAccountId = targetAccountId,
            EmailId = emailId,
            TargetFolderId = targetFolderId
        });
    }

    /// <summary>
    /// Takes no account id: only email ids and one target folder are forwarded, and the array is
    /// passed through without a copy.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Copy any email with given ids to any folder within an email account")]
    private static async Task<IEnumerable<EmailCopyResultDto>> CopyEmails(
        [Description("Email ids of the email to be copied")] string[] emailIds,
        [Description("Target folder ID of the email")] string targetFolderId,
        IAIService service)
    {
        return await service.CopyEmails(new CopyEmailsClientRequest()
        {
            EmailIds = emailIds,
            TargetFolderId = targetFolderId
        });
    }

    /// <summary>
    /// A simple text search. The class filter stays a free string rather than a MailClassification,
    /// so its value is not parsed or checked here.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Search emails across all or specific email accounts")]
    private static async Task<IEnumerable<EmailSearchResultDto>> SearchEmails(
        [Description("Comma-separated list of account Ids to search in, if null or empty searches all accounts")] string? accountIds,
        [Description("Comma-separated list of folder Ids to search in, if null or empty searches all folders, else if some folder id is included also including sub folders, specific method is applied for that particular account")] string? folderIds,
        [Description("Text to search for")] string? includes,
        [Description("Text to exclude from search results")] string? excludes,
        [Description("From email address to filter by")] string? fromAddressFilter,
        [Description("Classification to filter by (e.g., NotSet, Personal, Work, Social, Promotions, Shopping, Travels, Finances, Bills, Education, Alerts, Legal, FileOutAutomatically, PaymentRequest, Student, Commercial, Community, Newsletter, Medical, Music, NewsOnline, TextBook, News, OnlineCourse, PushNotificationOnlyOnce, etc.)")] string? classFilter,
        [Description("Start date in UTC format (inclusive start, yyyy-MM-dd HH:mm:ss)")] DateTime? startDateUtc,
        [Description("End date in UTC format (inclusive end, yyyy-MM-dd HH:mm:ss)")] DateTime? endDateUtc,
        [Description("Maximal count of the result")] int? maxResults,
        IAIService service)
    {
        // A null or blank list becomes an empty array rather than null. For example, " acc1 , acc2
        // ," gives ["acc1", "acc2"].
        string[] accountIdsArray = string.IsNullOrWhiteSpace(accountIds)
            ? []
            : accountIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        string[] folderIdsArray = string.IsNullOrWhiteSpace(folderIds)
            ? []
            : folderIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        // Dates, the result limit and the filters are passed as given; this method applies no
        // default result count.
        return await service.SearchEmails(new EmailSearchClientRequest()
        {
            AccountIdsToSearch = accountIdsArray,
            FolderIdsToSearch = folderIdsArray,
            Includes = includes,
            Excludes = excludes,
            FromAddressFilter = fromAddressFilter,
            ClassFilter = classFilter,
            StartDateUtc = startDateUtc,
            EndDateUtc = endDateUtc,
            MaxResults = maxResults
        });
    }

    /// <summary>
    /// The structured query arrives as a deserialized EmailSearchQueryDto, whose And, Or, Not and
    /// property query types are listed in the JSON context.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Search emails using a structured query object (advanced search). Query must be passed in JSON format, there cannot be any comments in the JSON")]
    private static async Task<IEnumerable<EmailSearchResultDto>> SearchEmailsUsingEmailSearchQuery(
        [Description("Comma-separated list of account Ids to search in, if null or empty searches all accounts")] string? accountIds,
        [Description("Comma-separated list of folder Ids to search in, if null or empty searches all folders, else if some folder id is included also including sub folders, specific method is applied for that particular account")] string? folderIds,
        [Description("Email search query object")] EmailSearchQueryDto? searchQuery,
        [Description("Start date in UTC format (inclusive start, yyyy-MM-dd HH:mm:ss)")] DateTime? startDateUtc,
        [Description("End date in UTC format (inclusive end, yyyy-MM-dd HH:mm:ss)")] DateTime? endDateUtc,
        [Description("If set to true, only returns emails that have attachments")] bool? withAttachmentsOnly,
        [Description("Maximal count of the result, if omitted returns maximally 50 results")] int? maxResults,
        [Description("Collection of sort parameters to apply to search results")] EmailSearchSortParameter[]? sortCollection,
        IAIService service)
    {
        // Account and folder lists are split the same way as in the simple search.
        string[] accountIdsArray = string.IsNullOrWhiteSpace(accountIds)
            ? []
            : accountIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        string[] folderIdsArray = string.IsNullOrWhiteSpace(folderIds)
            ? []
            : folderIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        // The sort array is copied into a new list; a null array stays null, so the service can
        // tell an absent sort apart from an empty one.
        return await service.SearchEmailsUsingEmailSearchQuery(new EmailSearchUsingEmailSearchQueryClientRequest()
        {
            AccountIdsToSearch = accountIdsArray,
            FolderIdsToSearch = folderIdsArray,
            SearchQuery = searchQuery,
            StartDateUtc = startDateUtc,
            EndDateUtc = endDateUtc,
            WithAttachmentsOnly = withAttachmentsOnly,
            MaxResults = maxResults,
            SortCollection = sortCollection != null ? new List<EmailSearchSortParameter>(sortCollection) : null
        });
    }

    /// <summary>
    /// Searches within a single conversation, so there are no account or folder lists, only the
    /// conversation id with the same query, date, attachment and limit options.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Search emails within a specific conversation")]
    private static async Task<IEnumerable<EmailSearchInConversationResultDto>> SearchEmailsInConversationUsingEmailSearchQuery(
        [Description("Conversation Id to search in")] string conversationId,
        [Description("Email search query object")] EmailSearchQueryDto? searchQuery,
        [Description("Start date in UTC format (inclusive start, yyyy-MM-dd HH:mm:ss)")] DateTime? startDateUtc,
        [Description("End date in UTC format (inclusive end, yyyy-MM-dd HH:mm:ss)")] DateTime? endDateUtc,
        [Description("If set to true, only returns emails that have attachments")] bool? withAttachmentsOnly,
        [Description("Maximal count of the result, if omitted returns maximally 50 results")] int? maxResults,
        [Description("Collection of sort parameters to apply to search results")] EmailSearchSortParameter[]? sortCollection,
        IAIService service)
    {
        // The copy of the sort array follows the same null rule as the account-wide query search.
        return await service.SearchEmailsInConversationUsingEmailSearchQuery(new EmailSearchInConversationUsingEmailSearchQueryClientRequest()
        {
            ConversationId = conversationId,
            SearchQuery = searchQuery,
            StartDateUtc = startDateUtc,
            EndDateUtc = endDateUtc,
            WithAttachmentsOnly = withAttachmentsOnly,
            MaxResults = maxResults,
            SortCollection = sortCollection != null ? new List<EmailSearchSortParameter>(sortCollection) : null
        });
    }

    /// <summary>
    /// Uses conversation sort parameters instead of email ones; everything else is prepared exactly
    /// as in the email query search.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Search for an email conversation using email search query including all emails within conversation, omitting specification of account id and folder id implies search within all accounts and all folders")]
    private static async Task<IEnumerable<ConversationSearchResultDto>> SearchConversationsUsingEmailSearchQuery(
        [Description("Comma-separated list of account Ids to search in, if null or empty searches all accounts")] string? accountIds,
        [Description("Comma-separated list of folder Ids to search in, if null or empty searches all folders, else if some folder id is included also including sub folders, specific method is applied for that particular account")] string? folderIds,
        [Description("Email search query object")] EmailSearchQueryDto? searchQuery,
        [Description("Start date in UTC format (inclusive start, yyyy-MM-dd HH:mm:ss)")] DateTime? startDateUtc,
        [Description("End date in UTC format (inclusive end, yyyy-MM-dd HH:mm:ss)")] DateTime? endDateUtc,
        [Description("If set to true, only returns emails that have attachments")] bool? withAttachmentsOnly,
        [Description("Maximal count of the result, if omitted returns maximally 50 results")] int? maxResults,
        [Description("Collection of sort parameters to apply to search results")] ConversationSearchSortParameter[]? sortCollection,
        IAIService service)
    {
        string[] accountIdsArray = string.IsNullOrWhiteSpace(accountIds)
            ? []
            : accountIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        string[] folderIdsArray = string.IsNullOrWhiteSpace(folderIds)
            ? []
            : folderIds.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        // Only the sort list's element type differs from the email query request.
        return await service.SearchConversationsUsingEmailSearchQuery(new ConversationSearchUsingEmailSearchQueryClientRequest()
        {
            AccountIdsToSearch = accountIdsArray,
            FolderIdsToSearch = folderIdsArray,
            SearchQuery = searchQuery,
            StartDateUtc = startDateUtc,
            EndDateUtc = endDateUtc,
            WithAttachmentsOnly = withAttachmentsOnly,
            MaxResults = maxResults,
            SortCollection = sortCollection != null ? new List<ConversationSearchSortParameter>(sortCollection) : null
        });
    }

    /// <summary>
    /// The tool name says Get, but the call goes to LoadEmailConversation and returns the emails of
    /// the conversation rather than a single conversation object.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get complete conversation data including all emails in the conversation")]
    private static async Task<IEnumerable<EmailDataDto>> GetEmailConversation(
        [Description("Account Id of the email conversation")] string accountId,
        [Description("Conversation Id of the email conversation")] string conversationId,
        IAIService service)
    {
        return await service.LoadEmailConversation(new LoadEmailConversationClientRequest()
        {
            AccountId = accountId,
            ConversationId = conversationId
        });
    }

    /// <summary>
    /// Paging is by start index and maximum count; neither is range-checked here.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("List conversations in a specific folder")]
    private static async Task<IEnumerable<ConversationDataDto>> ListConversations(
        [Description("Account Id to list conversations from")] string accountId,
        [Description("Folder Id to list conversations from")] string folderId,
        [Description("Start index of conversation to return")] int startIndex,
        [Description("Maximal number of conversation to return in result collection")] int maxCount,
        IAIService service)
    {
        return await service.ListConversations(new ListConversationsClientRequest()
        {
            AccountId = accountId,
            FolderId = folderId,
            StartIndex = startIndex,
            MaxCount = maxCount
        });
    }

    /// <summary>
    /// Returns one text value picked by includeMode. HTML and plain modes return that body, or an
    /// empty string when the body is missing. Raw mode returns the whole raw message, or only the
    /// requested header lines when headers are given.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get email body in various formats")]
    private static async Task<string> GetEmailBody(
        [Description("Account Id of the email account")] string accountId,
        [Description("Email Id of the email")] string emailId,
        [Description("Type of body to retrieve")] IncludeBody includeMode,
        [Description("Collection of headers to retrieve from RawMessage")] string[]? headers,
        IAIService service)
    {
        // Each case loads the single email asking only for the part it needs. Any mode not handled
        // below falls through to the empty string at the end.
        switch (includeMode)
        {
            case IncludeBody.Html:
                var emailsHtml = await service.LoadEmailsDto(new LoadEmailsClientRequest()
                {
                    AccountId = accountId,
                    EmailIds = [emailId],
                    IncludeRawMessage = false,
                    IncludeHtmlBody = true,
                    IncludeTextBody = false,
                    IncludeAttachments = false,
                    IncludeCalendarEvent = false
                });

                // First() throws InvalidOperationException when the service returns no email, so
                // an unknown id fails here instead of yielding an empty string.
                EmailDataDto emailDataHtml = emailsHtml.First();
                
                // A null HTML body is returned as an empty string.
                return emailDataHtml.HtmlBody! ?? string.Empty;
            case IncludeBody.Plain:
                var emailsPlain = await service.LoadEmailsDto(new LoadEmailsClientRequest()
                {
                    AccountId = accountId,
                    EmailIds = [emailId],
                    IncludeRawMessage = false,
                    IncludeHtmlBody = false,
                    IncludeTextBody = true,
                    IncludeAttachments = false,
                    IncludeCalendarEvent = false
                });

                EmailDataDto emailDataPlain = emailsPlain.First();
                
                return emailDataPlain.TextBody! ?? string.Empty;
            case IncludeBody.RawMessage:
                var emailsRaw = await service.LoadEmailsDto(new LoadEmailsClientRequest()
                {
                    AccountId = accountId,
                    EmailIds = [emailId],
                    IncludeRawMessage = true,
                    IncludeHtmlBody = false,
                    IncludeTextBody = false,
                    IncludeAttachments = false,
                    IncludeCalendarEvent = false
                });

                // In raw mode a null or empty raw message returns an empty string even when
                // headers were requested.
                string? rawMessage = emailsRaw.First()!.RawMessage;

                if (string.IsNullOrEmpty(rawMessage))
                {
                    return string.Empty;
                }
                
                // A null or empty header list returns the full raw message unchanged.
                if (headers is not { Length: > 0 })
                {
                    return rawMessage;
                }

                // Collects one line for each header that is found, in the order the headers were
                // requested.
                StringBuilder sb = new StringBuilder();

                foreach (string header in headers)
                {
                    // Searches for the header name followed by its colon, for example "Subject:".
                    string searchString = string.Concat(header, ":");

                    // Takes the first match anywhere in the raw text, with culture-aware but
                    // case-sensitive comparison, so "subject:" does not match "Subject:". A header
                    // that is not found is skipped silently.
                    int pos = rawMessage.IndexOf(searchString, StringComparison.InvariantCulture);

                    if (pos == -1)
                    {
                        continue;
                    }

                    // Finds the next colon after this header's own colon, or uses the end of the
                    // text when there is none. This value is used only in the skip check below,
                    // never in the extracted text.
                    int nextColon = rawMessage.IndexOf(':', pos + searchString.Length);

                    if (nextColon == -1)
                    {
                        nextColon = rawMessage.Length;
                    }

                    // Searches backward from that colon and skips the header when no carriage
                    // return occurs anywhere before it. A message whose lines end only in line
                    // feeds therefore yields no headers.
                    int lastBig = rawMessage.LastIndexOf('\r', nextColon);

                    if (lastBig == -1)
                    {
                        continue;
                    }

                    // The header line ends at the first carriage return after its start, so only
                    // the first physical line is taken and folded continuation lines are left out.
                    int headerEnd = rawMessage.IndexOf('\r', pos);

                    if (headerEnd == -1)
                    {
                        continue;
                    }

                    // For example, with raw "Subject: Hi\r\nTo: c@d\r\n" and header "Subject", pos
                    // is 0, nextColon is 15, lastBig and headerEnd are 11, and "Subject: Hi" is
                    // appended with a newline. If no header matches, the result is an empty
                    // string, not the raw message.
                    sb.AppendLine(rawMessage.Substring(pos, headerEnd - pos));
                }

                return sb.ToString();
        }

        // Reached only for modes without a case above.
        return string.Empty;
    }

    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get status information about mail folders in an account")]
    private static async Task<IEnumerable<EmailFolderStatusDto>> GetMailFoldersStatus(
        [Description("Account Id of the account")] string accountId,
        IAIService service)
    {
        // Passes the account id only and returns the service's status list unchanged.
        return await service.GetMailFoldersStatus(new GetMailFoldersStatusClientRequest()
        {
            AccountId = accountId
        });
    }

    /// <summary>
    /// The AIFunction name differs from the method name. The file path is handed to the service as
    /// is, and this method does not read the file itself.
    /// </summary>
    [AIFunction(IncludeDetailedErrors = true, Name = "GetAttachmentFromExternalFile")]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get or create reference to an attachment from an external file and local file path")]
    private static ReferencedAttachmentDto GetFromExternalFile(
        [Description("Absolute path to the file to read")] string filePath,
        IAIService service)
    {
        return service.CreateAttachmentFromFile(new AttachmentFromFileDto()
        {
            File = filePath
        });
    }

    [AIFunction(IncludeDetailedErrors = true, Name = "GetAttachmentUsingEmailAttachment")]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get or create reference to an attachment using email attachment")]
    private static async Task<ReferencedAttachmentDto> GetUsingEmailAttachment(
        [Description("Account Id of the email with the attachment")] string accountId,
        [Description("Email Id of the email with the attachment")] string emailId,
        [Description("Attachment Id of the attachment to retrieve")] string attachmentId,
        IAIService service)
    {
        // Loads only the attachment information of the single email; the bodies and the raw
        // message are not requested.
        LoadEmailsClientRequest request = new LoadEmailsClientRequest()
        {
            AccountId = accountId,
            EmailIds = [emailId],
            IncludeRawMessage = false,
            IncludeHtmlBody = false,
            IncludeTextBody = false,
            IncludeAttachments = true,
            IncludeCalendarEvent = false
        };

        IEnumerable<EmailDataDto> emails = await service.LoadEmailsDto(request);

        // As in GetEmailBody, First() throws when no email comes back.
        var data = emails.First();

        // Calendar text is offered as an attachment named "calendar.ics" with media type
        // text/calendar. Its reference is created through the service before the id is compared,
        // so it is created even when it is not the requested attachment.
        if (data.CalendarText != null)
        {
            var calendarFile = service.CreateAttachmentFromFile(new AttachmentFromFileDto()
            {
                File = "calendar.ics",
                MediaType = "text/calendar",
                Data = data.CalendarText
            });
            
            // The id comparison is ordinal and case-sensitive. The calendar reference is returned
            // only when its service-assigned id equals the requested one.
            if (string.Equals(calendarFile.AttachmentId, attachmentId))
            {
                return calendarFile;
            }
        }

        if (data.Attachments != null)
        {
            // Returns a reference for the first email attachment whose id matches exactly. The
            // service builds that reference from the account, email and attachment ids, not from
            // the loaded attachment data.
            foreach (var attachment in data.Attachments)
            {
                if (!string.Equals(attachment.Id, attachmentId))
                {
                    continue;
                }
                
                return service.CreateAttachmentFromEmailAttachment(new AttachmentFromEmailDto()
                {
                    AccountId = accountId,
                    EmailId = emailId,
                    AttachmentId = attachmentId
                });
            }
        }

        // When nothing matches, a new empty ReferencedAttachmentDto is returned instead of an
        // error, so callers must check its fields.
        return new ReferencedAttachmentDto();
    }

    [AIFunction(IncludeDetailedErrors = true)]
    [McpServerTool(UseStructuredContent = true)]
    [Description("Get an attachment from a blob")]
    private static ReferencedAttachmentDto GetAttachmentFromBlob(
        [Description("Base64 encoded attachment data")] string data,
        [Description("File name")] string file,
        [Description("Content type of the attachment")] string contentType,
        IAIService service)
    {
        // The data is passed on as the Base64 text received; this method does not decode or check
        // it, and contentType becomes the media type.
        return service.CreateAttachmentFromBlob(new AttachmentFromBlobDto()
        {
            Data = data,
            File = file,
            MediaType = contentType
        });
    }
}
