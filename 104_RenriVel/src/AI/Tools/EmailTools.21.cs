using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Indexer;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using System.Threading.Channels;
using System.Web;
using static RenriVel.Resources.MCP;

namespace RenriVel.AI.Tools;
using MCP = RenriVel.Resources.MCP;

static partial class EmailTools
{
    [AIFunctionParameterType]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesQueryDTO), typeDiscriminator: "byContactLocalNames")]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesRegexQueryDTO), typeDiscriminator: "byContactLocalNamesRegex")]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesSubjectAndFolderQueryDTO), typeDiscriminator: "byContactLocalNamesSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesRegexSubjectAndFolderQueryDTO), typeDiscriminator: "byContactLocalNamesRegexSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesSubjectFolderQueryDTO), typeDiscriminator: "byContactLocalNamesSubjectFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByContactLocalNamesRegexSubjectFolderQueryDTO), typeDiscriminator: "byContactLocalNamesRegexSubjectFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByContactNamesQueryDTO), typeDiscriminator: "byContactNames")]
    [JsonDerivedType(typeof(EmailSearchByContactNamesRegexQueryDTO), typeDiscriminator: "byContactNamesRegex")]
    [JsonDerivedType(typeof(EmailSearchByContactNamesSubjectAndFolderQueryDTO), typeDiscriminator: "byContactNamesSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByContactNamesRegexSubjectAndFolderQueryDTO), typeDiscriminator: "byContactNamesRegexSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByExactSubjectQueryDTO), typeDiscriminator: "byExactSubject")]
    [JsonDerivedType(typeof(EmailSearchByExactSubjectAndSenderContactLocalNameQueryDTO), typeDiscriminator: "byExactSubjectAndSenderContactLocalName")]
    [JsonDerivedType(typeof(EmailSearchByExactSubjectAndSenderContactLocalNameSubjectAndFolderQueryDTO), typeDiscriminator: "byExactSubjectAndSenderContactLocalNameSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchByExactSubjectAndSenderContactLocalNameSubjectFolderQueryDTO), typeDiscriminator: "byExactSubjectAndSenderContactLocalNameSubjectFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchCoversationQueryDTO), typeDiscriminator: "byConversationQuery")]
    [JsonDerivedType(typeof(EmailSearchHasAllFlagsOfQueryDTO), typeDiscriminator: "byHasAllFlagsOf")]
    [JsonDerivedType(typeof(EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfQueryDTO), typeDiscriminator: "byHasInBodyOrContactsOrSubjectAnyKeywordsOf")]
    [JsonDerivedType(typeof(EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectAndFolderQueryDTO), typeDiscriminator: "byHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectFolderQueryDTO), typeDiscriminator: "byHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchHasInSubjectAnyKeywordsOfQueryDTO), typeDiscriminator: "byHasInSubjectAnyKeywordsOf")]
    [JsonDerivedType(typeof(EmailSearchHasInSubjectAnyKeywordsOfSubjectAndFolderQueryDTO), typeDiscriminator: "byHasInSubjectAnyKeywordsOfSubjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchHasInSubjectAnyKeywordsOfSubjectFolderQueryDTO), typeDiscriminator: "byHasInSubjectAnyKeywordsOfSubjectFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchNoneQueryDTO), typeDiscriminator: "none")]
    [JsonDerivedType(typeof(EmailSearchSubjectAndFolderQueryDTO), typeDiscriminator: "subjectAndFolderQuery")]
    [JsonDerivedType(typeof(EmailSearchSubjectFolderQueryDTO), typeDiscriminator: "subjectFolderQuery")]
    internal abstract partial class EmailSearchQueryDto;

    sealed partial class EmailSearchByContactLocalNamesQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactLocalNames { get; init; }
    }

    sealed partial class EmailSearchByContactLocalNamesRegexQueryDTO : EmailSearchQueryDto
    {
        public required string LocalNamePattern { get; init; }
    }

    sealed partial class EmailSearchByContactLocalNamesSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactLocalNames { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchByContactLocalNamesRegexSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required string LocalNamePattern { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchByContactLocalNamesSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactLocalNames { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchByContactLocalNamesRegexSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required string LocalNamePattern { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchByContactNamesQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactNames { get; init; }
    }

    sealed partial class EmailSearchByContactNamesRegexQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactRegexPatterns { get; init; }
    }

    sealed partial class EmailSearchByContactNamesSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactRegexPatterns { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchByContactNamesRegexSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> ContactRegexPatterns { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchByExactSubjectQueryDTO : EmailSearchQueryDto
    {
        public required string Subject { get; init; }
    }

    sealed partial class EmailSearchByExactSubjectAndSenderContactLocalNameQueryDTO : EmailSearchQueryDto
    {
        public required string Subject { get; init; }
        public required IEnumerable<string> SenderContactLocalNames { get; init; }
    }

    sealed partial class EmailSearchByExactSubjectAndSenderContactLocalNameSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required string Subject { get; init; }
        public required IEnumerable<string> SenderContactLocalNames { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchByExactSubjectAndSenderContactLocalNameSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required string Subject { get; init; }
        public required IEnumerable<string> SenderContactLocalNames { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchCoversationQueryDTO : EmailSearchQueryDto
    {
        public required EmailSearchQueryDto[] Queries { get; init; }
    }

    sealed partial class EmailSearchHasAllFlagsOfQueryDTO : EmailSearchQueryDto
    {
        public required MailFlags MailFlags { get; init; }
    }

    sealed partial class EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
    }

    sealed partial class EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchHasInBodyOrContactsOrSubjectAnyKeywordsOfSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchHasInSubjectAnyKeywordsOfQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
    }

    sealed partial class EmailSearchHasInSubjectAnyKeywordsOfSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchHasInSubjectAnyKeywordsOfSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required IEnumerable<string> Keywords { get; init; }
        public required string FolderID { get; init; }
    }

    sealed partial class EmailSearchNoneQueryDTO : EmailSearchQueryDto;

    sealed partial class EmailSearchSubjectAndFolderQueryDTO : EmailSearchQueryDto
    {
        public required string SubjectKeyword { get; init; }
    }

    sealed partial class EmailSearchSubjectFolderQueryDTO : EmailSearchQueryDto
    {
        public required string FolderID { get; init; }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(CopyConversationsTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<string> CopyConversations(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter] string[] conversationIDs,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        foreach (var email in validationUtils.CopyAndWaitForEmails(
            cancellationToken: cancellationToken,
            conversationIDs: conversationIDs,
            from: validationUtils.FindFolderByID(destinationFolderID),
            to: validationUtils.FindFolderByID(destinationFolderID)
        ))
            yield return email.ID;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(CopyEmailsTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailCopyResultDto> CopyEmails(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter] string[] emailIDs,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        return validationUtils.CopyAndWaitForEmails(
            cancellationToken: cancellationToken,
            emailIDs: emailIDs,
            from: validationUtils.FindFolderByID(destinationFolderID),
            to: validationUtils.FindFolderByID(destinationFolderID)
        ).ToDTO(
            validationUtils: validationUtils
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(CopyFolderTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static string CopyFolder(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string sourceFolderID,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(sourceFolderID);
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        IEmailFolder sourceFolder = validationUtils.FindFolderByID(sourceFolderID),
                    destinationFolder = validationUtils.FindFolderByID(destinationFolderID);

        IMailboxManager sourceAccountManager = validationUtils.TryGetAccountManagerByAccountId(sourceFolder.GetAccount()),
                        destinationAccountManager = validationUtils.TryGetAccountManagerByAccountId(destinationFolder.GetAccount());

        IEmailFolder folderToCopy = sourceAccountManager.CreateFolderDownloadTree(
                progress: Progress<MailDownloadProgress>.Null,
                folder: sourceFolder,
                downloadFilters: true,
                downloadBody: false,
                downloadHeaders: true,
                downloadAttachments: false
            );

        IEmailFolder copiedFolder = destinationAccountManager.CopyFolder(
            sourceFolder: folderToCopy,
            destinationFolder: destinationFolder
        );

        IMailDataFolder copiedFolderWithEmailHeaders = destinationAccountManager.DownloadFolderHeaders(
             cancellationToken: cancellationToken,
             progress: Progress<MailDownloadProgress>.Null,
             folder: copiedFolder,
             folderRequiresFullSynchronizationOnEveryAppStart: false
        );

        return copiedFolderWithEmailHeaders.ID;
    }

    internal sealed class CreateEmailAttachmentDto
    {
        [LocalizedDescription<MCP>]
        public required string Base64Data { get; init; }

        [LocalizedDescription<MCP>]
        public required string DataMimeType { get; init; }

        [LocalizedDescription<MCP>]
        public required string OriginalName { get; init; }

        [JsonIgnore]
        public string CalculatedDataMimeType => string.IsNullOrWhiteSpace(
            value: DataMimeType
        ) ? (
            MimeTypes.FromExtension(
                extension: Path.GetExtension(
                    path: OriginalName
                )
            ) ?? MimeTypes.FromExtension(
                extension: EmailAttachmentUtilities.UnknownAttachmentExtension
            )
        ) : DataMimeType;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(CreateAndOrSendEmailTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static async Task<CreateEmailResultDto> CreateEmail(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] EmailReplyType replyType,
        [ValidationParameter, LocalizedDescription<MCP>] string emailID,
        [ValidationParameter, LocalizedDescription<MCP>] string[] toEmailAddresses,
        [ValidationParameter, LocalizedDescription<MCP>] string[] ccEmailAddresses,
        [ValidationParameter, LocalizedDescription<MCP>] string[] bccEmailAddresses,
        [ValidationParameter, LocalizedDescription<MCP>] string? subject,
        [ValidationParameter, LocalizedDescription<MCP>] string? textPlainBody,
        [ValidationParameter, LocalizedDescription<MCP>] string? textPlainBodySignature,
        [ValidationParameter, LocalizedDescription<MCP>] string? htmlBody,
        [ValidationParameter, LocalizedDescription<MCP>] string? htmlBodySignature,
        [ValidationParameter, LocalizedDescription<MCP>] CreateEmailAttachmentDto[] attachments,
        [ValidationParameter, LocalizedDescription<MCP>] string[] additionalMIMEHeaderKeys,
        [ValidationParameter, LocalizedDescription<MCP>] MailClassification? mailClassification,
        [ValidationParameter, LocalizedDescription<MCP>] MailImportance? mailImportance,
        [ValidationParameter, LocalizedDescription<MCP>] bool sendEmailImmediately
    )
    {
        validationUtils.ThrowIfInvalidEmailAddresses(
            emailAddresses: toEmailAddresses
        );

        validationUtils.ThrowIfInvalidEmailAddresses(
            emailAddresses: ccEmailAddresses
        );

        validationUtils.ThrowIfInvalidEmailAddresses(
            emailAddresses: bccEmailAddresses
        );

        validationUtils.ThrowIfAttachmentIsNotSpecified(
            attachments: attachments.Select(
                selector: dto => (
                    OriginalName: dto.OriginalName,
                    DataMimeType: dto.CalculatedDataMimeType
                )
            )
        );

        IMailRenderingParser renderingParser = validationUtils.SettingsClient.Get().General.MailFormatting.ComputeSettings();

        if (!string.IsNullOrWhiteSpace(textPlainBodySignature))
        {
            IMailRenderingParser plainTextBaseRenderingParser = renderingParser;

            renderingParser = plainTextBaseRenderingParser with
            {
                GetPlainTextBodyRenderingParserAsync = (cancellationToken) => ValueTask.FromResult(
                    plainTextBaseRenderingParser.GetPlainTextBodyRenderingParserAsync(
                        cancellationToken: cancellationToken
                    ).Result with
                    {
                        Signature = textPlainBodySignature
                    }
                )
            };
        }

        if (!string.IsNullOrWhiteSpace(htmlBodySignature))
        {
            IMailRenderingParser htmlBaseRenderingParser = renderingParser;

            renderingParser = htmlBaseRenderingParser with
            {
                GetHTMLBodyRenderingParserAsync = (cancellationToken) => ValueTask.FromResult(
                    htmlBaseRenderingParser.GetHTMLBodyRenderingParserAsync(
                        cancellationToken: cancellationToken
                    ).Result with
                    {
                        Signature = htmlBodySignature
                    }
                )
            };
        }

        IEmailInformation emailInformation = validationUtils.FindEmailInformationByID(
            emailID: emailID
        );

        IEmailFolder folder = emailInformation.GetFolder();

        IMailDataFolder mailDataFolder = validationUtils.FindMailDataFolder(
            folderID: folder.ID,
            messageID: emailInformation.MessageId
        );

        IMailboxManager mailboxManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID: mailDataFolder.GetAccount()
        );

        MailMessage mailMessage = await validationUtils.GetMIMEMessage(
            cancellationToken: cancellationToken,
            mailboxManager: mailboxManager,
            mailDataFolder: mailDataFolder,
            emailInformation: emailInformation
        );

        NewMailMessage newMailMessage = await replyType switch
        {
            EmailReplyType.Reply => mailMessage.Reply(
                settings: IMailSettingsClient.CurrentSettings,
                renderingParser: renderingParser,
                from: [.. mailDataFolder.Account.AvailableSenders.Select(
                    selector: sender => sender.Address
                )],
                to: [.. toEmailAddresses],
                cc: [.. ccEmailAddresses],
                bcc: [.. bccEmailAddresses],
                addCCFromOriginalMessage: false,
                addToFromOriginalMessage: false,
                subject: subject,
                textPlainBody: textPlainBody == null ? null : (textPlainBody + textPlainBodySignature),
                htmlBody: (htmlBody == null) ? null : (htmlBody + htmlBodySignature),
                ignoreHTMLBody: false,
                csHtmlReplyFormatting: false,
                prependHTMLReplyFormattingStylesBeforeOriginalStyles: false,
                enableEmbeddingMessageQuotingIntoBodyParts: true,
                messageType: NewMailMessageType.NewOutboxMail,
                doNotHaveReplyAndForwardPrefix: false
            ),
            EmailReplyType.ReplyAll => mailMessage.Reply(
                settings: IMailSettingsClient.CurrentSettings,
                renderingParser: renderingParser,
                from: [.. mailDataFolder.Account.AvailableSenders.Select(
                    selector: sender => sender.Address
                )],
                to: [.. toEmailAddresses],
                cc: [.. ccEmailAddresses],
                bcc: [.. bccEmailAddresses],
                addCCFromOriginalMessage: true,
                addToFromOriginalMessage: true,
                subject: subject,
                textPlainBody: textPlainBody == null ? null : (textPlainBody + textPlainBodySignature),
                htmlBody: (htmlBody == null) ? null : (htmlBody + htmlBodySignature),
                ignoreHTMLBody: false,
                csHtmlReplyFormatting: false,
                prependHTMLReplyFormattingStylesBeforeOriginalStyles: false,
                enableEmbeddingMessageQuotingIntoBodyParts: true,
                messageType: NewMailMessageType.NewOutboxMail,
                doNotHaveReplyAndForwardPrefix: false
            ),
            EmailReplyType.Forward => mailMessage.Forward(
                settings: IMailSettingsClient.CurrentSettings,
                renderingParser: renderingParser,
                from: [.. mailDataFolder.Account.AvailableSenders.Select(
                    selector: sender => sender.Address
                )],
                to: [.. toEmailAddresses],
                cc: [.. ccEmailAddresses],
                bcc: [.. bccEmailAddresses],
                subject: subject,
                textPlainBody: textPlainBody == null ? null : (textPlainBody + textPlainBodySignature),
                htmlBody: (htmlBody == null) ? null : (htmlBody + htmlBodySignature),
                ignoreHTMLBody: false,
                csHtmlReplyFormatting: false,
                prependHTMLReplyFormattingStylesBeforeOriginalStyles: false,
                enableEmbeddingOriginalMessageIntoBodyParts: true,
                messageType: NewMailMessageType.NewOutboxMail,
                doNotHaveReplyAndForwardPrefix: false
            ),
            EmailReplyType.NewMail => Task.FromResult(
                NewMailMessage.CreateWithCompleteBootstrap(
                    settings: IMailSettingsClient.CurrentSettings,
                    renderingParser: renderingParser,
                    messageType: NewMailMessageType.NewOutboxMail,
                    from: mailDataFolder.GetAccount().AvailableSenders.First(
                        predicate: sender => sender.Address == emailInformation.GetSender().Address
                    ),
                    addresses: toEmailAddresses.Select(
                        selector: email => MailAddress.TryParse(
                            MailAddressType.To,
                            email
                        )
                    ).Union(
                        second: ccEmailAddresses.Select(
                            selector: email => MailAddress.TryParse(
                                MailAddressType.Cc,
                                email
                            )
                        )
                    ).Union(
                        second: bccEmailAddresses.Select(
                            selector: email => MailAddress.TryParse(
                                MailAddressType.Bcc,
                                email
                            )
                        )
                    ).ToArray(),
                    mailMessage.MessageId,
                    string.Join(
                        separator: ',',
                        values: mailMessage.References.Select(
                            selector: r => r.Id
                        )
                    ),
                    subject ?? string.Empty,
                    textPlainBody == null ? null : (textPlainBody + textPlainBodySignature),
                    htmlBody == null ? null : (htmlBody + htmlBodySignature),
                    null,
                    null,
                    null,
                    null,
                    null,
                    attachments.Select(
                        selector: attachment => new NewMailMessageAttachmentData(
                            attachmentData: new MemoryStreamAndName(
                                stream: new MemoryStream(
                                    buffer: Convert.FromBase64String(
                                        s: attachment.Base64Data
                                    )
                                ),
                                name: attachment.OriginalName
                            ),
                            dataMimeType: attachment.CalculatedDataMimeType
                        )
                    )
                )
            ),
            _ => throw new ArgumentOutOfRangeException(nameof(replyType))
        };

        if (mailClassification != null)
        {
            MailUtilities.AddMailImportance(
                mailMessageHeaders: newMailMessage.Headers,
                mailClassification: mailClassification.Value
            );

            IMailClassificationUtilities.ApplyMailClassification(
                mailMessage: newMailMessage,
                classification: mailClassification.Value,
                enableRemoteIslands: false,
                clearRemoteIslandsWhenDefaultIsUsed: false
            );
        }

        if (mailImportance != null)
        {
            MailUtilities.AddMailImportance(
                mailMessageHeaders: newMailMessage.Headers,
                mailImportance: mailImportance.Value
            );
        }

        if (additionalMIMEHeaderKeys.Length != 0)
        {
            if (newMailMessage.Headers is not HeaderList additionalMessageHeaders)
            {
                additionalMessageHeaders = [.. newMailMessage.Headers];

                newMailMessage.Headers = additionalMessageHeaders;
            }

            foreach (var key in additionalMIMEHeaderKeys)
            {
                MIMEHeader? header = mailMessage.Headers[key];

                if (header != null)
                {
                    Header h = new HeaderId(
                        id: header.Id,
                        value: header.Value
                    ) is var id && id.IsValid
                        ? id
                        : new HeaderText(
                        field: header.Field,
                        value: header.Value
                    );

                    additionalMessageHeaders.Add(
                        item: h
                    );
                }
            }
        }

        if (sendEmailImmediately)
        {
            NewMailMessage m = newMailMessage;

            try
            {
                await mailboxManager.SendEmailAsync(
                    cancellationToken: cancellationToken,
                    progress: Progress<MailSendProgress>.Null,
                    message: m,
                    keepOriginalMessageID: false
                );


                validationUtils.Logger.LogInformation("Email sent automatically");
            }
            catch (Exception ex)
            {
                validationUtils.Logger.LogError(ex, "Could not save automatically sent email");
            }
        }

        (string marker, byte[] buffer) = await mailDataFolder.SaveDraftMessageToFolderRerenderedCache(
            cancellationToken: cancellationToken,
            message: newMailMessage
        );

        return new()
        {
            Marker = marker,
            RenderedCacheData = buffer
        };
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(CreateEmailFolderTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static string CreateEmailFolder(
        ValidationUtils validationUtils,
        [ValidationParameter, LocalizedDescription<MCP>] string parentFolderID,
        [ValidationParameter, LocalizedDescription<MCP>] string newFolderName
    )
    {
        validationUtils.ThrowIfInvalidFolderID(parentFolderID);

        IEmailFolder parentEmailFolder = validationUtils.FindFolderByID(parentFolderID);

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID: parentEmailFolder.GetAccount()
        );

        IEmailFolder createdEmailFolder = accountManager.CreateChildFolder(
            folderName: newFolderName,
            parentFolder: parentEmailFolder
        );

        return createdEmailFolder.ID;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(DeleteConversationsTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static bool DeleteConversations(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string[] conversationIDs
    )
    {
        var success = false;

        foreach (var email in validationUtils.GetEmailsFromConversationIDs(
            cancellationToken: cancellationToken,
            conversationIDs: conversationIDs
        ).Distinct(
             comparer: EqualityComparer<IEmailInformation>.Create(
                 equals: (a, b) => a != null && b != null && EmailInformationExtensions.IsTheSameEmail(
                     first: a,
                     second: b
                 ),
                 getHashCode: (a) => a == null ? 0 : EmailInformationExtensions.GetMessageIDHashCode(
                     emailInformation: a
                 )
             )
        ))
        {
            validationUtils.DeleteDataFolderEmail(
                cancellationToken: cancellationToken,
                emailInformation: email,
                shredProgress: Progress<MailShredProgress>.Null
            );

            success = true;
        }

        return success;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(DeleteEmailsTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static bool DeleteEmails(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string[] emailIDs
    )
    {
        var success = false;

        foreach (var email in validationUtils.GetEmailsFromIDs(
            emailIDs: emailIDs
        ).Distinct(
            comparer: EqualityComparer<IEmailInformation>.Create(
                equals: (a, b) => a != null && b != null && EmailInformationExtensions.IsTheSameEmail(
                    first: a,
                    second: b
                ),
                getHashCode: (a) => a == null ? 0 : EmailInformationExtensions.GetMessageIDHashCode(
                    emailInformation: a
                )
            )
        ))
        {
            validationUtils.DeleteDataFolderEmail(
                cancellationToken: cancellationToken,
                emailInformation: email,
                shredProgress: Progress<MailShredProgress>.Null
            );

            success = true;
        }

        return success;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(DeleteFolderTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void DeleteFolder(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string folderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(folderID);

        IEmailFolder folderToDelete = validationUtils.FindFolderByID(folderID);

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID: folderToDelete.GetAccount()
        );

        accountManager.DeleteFolder(
            cancellationToken: cancellationToken,
            folderToDelete: folderToDelete,
            deleteStrategy: FolderDeleteStrategy.NonRecursive
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(EmptyEmailSpamFolderTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void EmptyEmailSpamFolder(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string accountID
    )
    {
        validationUtils.ThrowIfInvalidAccountID(
            accountID: accountID
        );

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID
        );

        accountManager.EmptySpam(
            cancellationToken: cancellationToken,
            progress: Progress<MailEmptySpamProgress>.Null
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(EmptyEmailTrashFolderTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void EmptyEmailTrashFolder(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string accountID
    )
    {
        validationUtils.ThrowIfInvalidAccountID(
            accountID: accountID
        );

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID
        );

        accountManager.EmptyTrash(
            cancellationToken: cancellationToken,
            progress: Progress<MailEmptyTrashProgress>.Null
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(GetConversationTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<ConversationDataDto> GetConversationData(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string[] ids,
        [ValidationParameter, LocalizedDescription<MCP>] bool tryPreserveMessageFormatting,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeDate,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeSubject,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeFrom,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeTo,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeCc,
        [ValidationParameter, LocalizedDescription<MCP>] string addBodyOfEachEmailWithPrefix
    )
    {
        var i = 0;

        foreach (var conversation in validationUtils.GetConversationsDataFromConversationIDs(
            cancellationToken: cancellationToken,
            conversationIDs: ids
        ))
        {
            var builder = new StringBuilder();

            bool
                addHeaders = true,
                attachHtml = !string.IsNullOrWhiteSpace(addBodyOfEachEmailWithPrefix);

            foreach (var email in conversation.FilterByFlagIfAny(
                mailFlags: Enum.GetValues<MailFlags>() ?? throw new InvalidOperationException(),
                nullIfEmpty: false
            ).Where(conversation.LatestEmailID))
            {
                validationUtils.Logger.LogInformation(email.Subject);

                var mailDataFolder = validationUtils.FindServerSideCopyMailDataFolder(
                     emailFolder: email.GetFolder(),
                     messageId: email.MessageId
                );

                IMailRenderingParser renderingParser = validationUtils.CreateRenderingParser(
                    tryPreserveMessageFormatting: tryPreserveMessageFormatting
                );

                var mailboxManager = validationUtils.TryGetAccountManagerByAccountId(
                    accountID: email.GetAccount()
                );

                renderingParser = validationUtils.SettingsClient.Get().General.MailFormatting.ComputeSettings()
                    .ApplyFrom(renderingParser);

                var emailHtmlBody = validationUtils.GetEmailHtmlBody(
                    cancellationToken: cancellationToken,
                    emailInformation: email,
                    tryPreserveMessageFormatting: tryPreserveMessageFormatting,
                    renderingParser: renderingParser
                );

                if (addHeaders)
                {
                    var headersHtml = $"""
                        {(includeDate ? $"<strong>Date:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatHeaderDateTimeOffsetValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            date: email.GetDateOffsetHeader(),
                            renderingParser: renderingParser
                        ))}<br/>" : "")}
                        {(includeSubject ? $"<strong>Subject:</strong> {HttpUtility.HtmlEncode(
                            value: MIMEParsingUtilities.DecodeMIMEHeaderValue(
                                input: email.Subject,
                                parsingHint: email.SubjectCharsetParsingHint,
                                inputAlreadyRendered: true
                            )
                        )}<br/>" : "")}
                        {(includeFrom ? $"<strong>From:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetSender(),
                            renderingParser: renderingParser
                        ))}<br/>" : "")}
                        {(includeTo ? $"<strong>To:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetTo(),
                            renderingParser: renderingParser
                        ))}<br/>" : "")}
                        {(includeCc ? $"<strong>Cc:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetCc(),
                            renderingParser: renderingParser
                        ))}<br/>" : "")}
                        <div hidden style="display:none;">{mailDataFolder.EntityID}</div>
                        <div hidden style="display:none;">{email.GetMessageIDHashCode()}</div>
                        <br/>
                    """.Trim();

                    validationUtils.Logger.LogInformation(headersHtml);

                    _ = builder.Append(
                        value: headersHtml
                    );

                    addHeaders = false;
                }

                if (attachHtml)
                {
                    _ = builder.Append(
                        value: $"""<html><head>{emailHtmlBody.Split(separator: "<head>").LastOrDefault()}<body>"""
                    );

                    attachHtml = false;
                }

                if (tryPreserveMessageFormatting)
                {
                    _ = builder.Append(
                        value: $"""
                            <table class="mc_conversation_separator" border="0" cellpadding="0" cellspacing="0" width="100%" style="width:100%;table-layout:fixed;white-space:pre-wrap;" >
                                <tbody>
                                    <tr>
                                        <td class="mc_email_information_character_count" style="direction:ltr;font-size:0pt;padding-left:0pt;padding-right:0pt;padding-top:0pt;padding-bottom:0pt;margin:0pt;mso-line-height-exactly:0;line-height:0">
                                            <div style="mso-hide:all;" hidden>{email.GetCountOfCharactersInBody(renderingParser)}</div>
                                        </td>
                                    </tr>
                                    {emailHtmlBody}
                                </tbody>
                            </table>
                            <br/>
                            <br/>
                        """.Trim()
                    );
                }
                else
                {
                    _ = builder.Append(
                        value: $"""<table class="mc_conversation_separator" border="0" cellpadding="0" cellspacing="0" width="100%" style="width:100%;table-layout:fixed;white-space:pre-wrap;"><tbody><tr><td class="mc_email_information_character_count" style="direction:ltr;font-size:0pt;padding-left:0pt;padding-right:0pt;padding-top:0pt;padding-bottom:0pt;margin:0pt;mso-line-height-exactly:0;line-height:0"><div style="mso-hide:all;display:none;">{email.GetCountOfCharactersInBody(renderingParser)}</div></td></tr><tr><td>{emailHtmlBody}<br/><br/></td></tr></tbody></table>""".Trim()
                    );
                }
            }

            if (!string.IsNullOrWhiteSpace(addBodyOfEachEmailWithPrefix))
            {
                _ = builder.Append(
                    value: """</body>"""
                );
            }

            if (addBodyOfEachEmailWithPrefix.Length != 0)
                _ = builder.Append($"<div>{addBodyOfEachEmailWithPrefix}</div>");

            _ = builder.Append(
                value: "</html>"
            );

            var body = $@"{builder}";

            validationUtils.Logger.LogInformation("{0}", body);

            yield return new(ID: conversation.FindID(), IndexOfSeedEmailInformationInParameter: i, CountOfMessagesInConversation: conversation.Count(), CountOfUnreadMessagesInConversation: conversation.LongCount(m => !m.GetFlags().HasFlag(MailFlags.Seen)));

            ++i;
        }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(GetEmailTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static async Task<IEnumerable<EmailDataDto>> GetEmailData(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string[] ids,
        [ValidationParameter, LocalizedDescription<MCP>] bool tryPreserveMessageFormatting,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeHeaders,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeDate,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeSubject,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeFrom,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeTo,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeCc,
        [ValidationParameter, LocalizedDescription<MCP>] IncludeBody includeBody,
        [ValidationParameter, LocalizedDescription<MCP>] bool includeAttachments,
        [ValidationParameter, LocalizedDescription<MCP>] string[] extractTextFromAttachmentsWithExtensions
    )
    {
        var builder = new StringBuilder();

        bool
            addHeaders = includeHeaders,
            attachHtml = includeBody != IncludeBody.None;

        foreach (var email in ids.Select(
            selector: validationUtils.FindEmailInformationByID
        ))
        {
            if (addHeaders)
            {
                var mailboxManager = validationUtils.TryGetAccountManagerByAccountId(
                    accountID: email.GetAccount()
                );

                var headers = $"""
                        {(includeDate ? $"<strong>Date:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatHeaderDateTimeOffsetValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            date: email.GetDateOffsetHeader(),
                            renderingParser: null
                        ))}<br/>" : "")}
                        {(includeSubject ? $"<strong>Subject:</strong> {HttpUtility.HtmlEncode(MIMEParsingUtilities.DecodeMIMEHeaderValue(
                            input: email.Subject,
                            parsingHint: email.SubjectCharsetParsingHint,
                            inputAlreadyRendered: true
                        ))}<br/>" : "")}
                        {(includeFrom ? $"<strong>From:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetSender(),
                            renderingParser: null
                        ))}<br/>" : "")}
                        {(includeTo ? $"<strong>To:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetTo(),
                            renderingParser: null
                        ))}<br/>" : "")}
                        {(includeCc ? $"<strong>Cc:</strong> {HttpUtility.HtmlEncode(validationUtils.TryFormatMailAddressValue(
                            cancellationToken: cancellationToken,
                            accountManager: mailboxManager,
                            mailAddress: email.GetCc(),
                            renderingParser: null
                        ))}<br/>" : "")}
                        <div hidden style="display:none;">{email.GetMessageIDHashCode()}</div>
                        <br/>
                    """.Trim();

                validationUtils.Logger.LogInformation(headers);

                _ = builder.Append(
                    value: headers
                );

                addHeaders = false;
            }

            if (attachHtml)
            {
                var mailDataFolder = validationUtils.FindServerSideCopyMailDataFolder(
                     emailFolder: email.GetFolder(),
                     messageId: email.MessageId
                );

                var mailboxManager = validationUtils.TryGetAccountManagerByAccountId(
                    accountID: email.GetAccount()
                );

                IMailRenderingParser renderingParser = validationUtils.CreateRenderingParser(
                    tryPreserveMessageFormatting: tryPreserveMessageFormatting
                );


                renderingParser = validationUtils.SettingsClient.Get().General.MailFormatting.ComputeSettings()
                    .ApplyFrom(renderingParser);

                var emailHtmlBody = validationUtils.GetEmailHtmlBody(
                    cancellationToken: cancellationToken,
                    emailInformation: email,
                    tryPreserveMessageFormatting: tryPreserveMessageFormatting,
                    renderingParser: renderingParser
                );

                _ = builder.Append(
                    value: $"""
                    {(tryPreserveMessageFormatting ? "<head><style>" : "")}
                    a
                    {(includeAttachments ? "img" : "")}
                    {(tryPreserveMessageFormatting ? $$"""
                            , h1, h2, h3, h4, h5, h6, li, p, pre, td, th {
                                white-space: normal;
                                overflow-wrap: anywhere;
                                word-break: break-word;
                            }</style></head>
                            <table border="0" cellpadding="0" cellspacing="0" width="100%" class="mc_email_separator" style="width:100%;table-layout:fixed;white-space:pre-wrap;"><tbody><tr><td class="mc_email_information_character_count" style="direction:ltr;padding:0;mso-line-height-exactly:0;line-height:0;margin:0;">
                                    <div hidden style="mso-hide:all;display:none;">{{email.GetCountOfCharactersInBody(renderingParser)}}</div>
                                </td>
                            </tr>
                                <{{email.GetMessageIDHashCode()}}>{{emailHtmlBody}}</{{email.GetMessageIDHashCode()}}>
                            </tbody></table><br/><br/>
                            """ : $"<{email.GetMessageIDHashCode()}>{emailHtmlBody}</{email.GetMessageIDHashCode()}><br/><br/>")}
                    """.Trim()
                );
            }

            if (addHeaders || attachHtml)
                _ = builder.Append(
                    value: """<hr style="color: rgb(128, 128, 128);" />"""
                );
        }

        {
            var body = $@"{builder}";

            validationUtils.Logger.LogInformation("{0}", body);
        }

        return await ids.ToAsyncEnumerable(
        ).SelectAwait(async id =>
        {
            var email = validationUtils.FindEmailInformationByID(
                emailID: id
            );

            var messageID = email.MessageId!;

            var console = AIToolsPrintConsoleEventListener.CreateIfEnabled(
                    controller: validationUtils.Controller,
                    cancellationToken: cancellationToken
                );

            if (console != null)
                console.MessageID = messageID;

            EmailAttachmentsExtractedResult? extractedAttachments = null;

            var mailDataFolder = validationUtils.FindServerSideCopyMailDataFolder(
                 emailFolder: email.GetFolder(),
                 messageId: email.MessageId
            );

            var mailboxManager = validationUtils.TryGetAccountManagerByAccountId(
                accountID: email.GetAccount()
            );

            EmailAttachmentsExtractedResultRecord? completeMessageWithAttachmentIds = default;

            var fileId = HasAttachmentsExtension.Of(
                emailInformation: email
            );

            if (includeAttachments)
            {
                extractedAttachments = await email.ExtractAllAttachments(
                    settings: validationUtils.SettingsClient.Get(),
                    withCompleteMessageContent: true,
                    storeEmailAttachmentsInTemporaryDirectory: extractTextFromAttachmentsWithExtensions.Length != 0,
                    ignoreAttachmentExtractionFailure: true,
                    cancellationToken: default
                );

                fileId = extractedAttachments.Id;
            }
            else if(fileId == null)
            {
                completeMessageWithAttachmentIds = await mailDataFolder.GetMIMEMessageComplete(
                    cancellationToken: cancellationToken
                );

                fileId = completeMessageWithAttachmentIds.Id;
            }

            if (completeMessageWithAttachmentIds == null)
            {
                if (includeAttachments)
                {
                    if (extractedAttachments == null)
                        return CreateDefaultResult();

                    completeMessageWithAttachmentIds = extractedAttachments.MessageWithFullContent;
                }
                else
                {
                    completeMessageWithAttachmentIds = await mailDataFolder.GetMIMEMessageComplete(
                        cancellationToken: cancellationToken
                    );
                }
            }

            if (completeMessageWithAttachmentIds == null)
                return CreateDefaultResult();

            var otherMessagesWithAttachmentIds = new Dictionary<string, EmailAttachmentsExtractedResultRecord>();
            var mimeHeaders = new Dictionary<string, long>(
                comparer: StringComparer.OrdinalIgnoreCase
            );

            if (extractTextFromAttachmentsWithExtensions.Length != 0 && extractedAttachments != null)
            {
                foreach (var attachment in extractedAttachments.ExtractedFilteredAttachments(
                    allowedFileExtensions: extractTextFromAttachmentsWithExtensions,
                    listAllAttachmentsIfNoneFound: false
                ))
                {
                    using var reader = new StreamReader(
                        stream: attachment.DataStream.CreateNonLockingStream(),
                        encoding: Encoding.UTF8,
                        detectEncodingFromByteOrderMarks: true
                    );

                    var contents = await reader.ReadToEndAsync(
                        cancellationToken: default
                    );

                    if (string.IsNullOrWhiteSpace(
                        value: attachment.OriginalFileNameWithExtension
                    )) continue;

                    if (string.Equals(
                        a: attachment.OriginalFileNameWithExtension,
                        b: MailMOTDInfo.RemoteMOTDProtectedAttachmentFilename
                    ))
                    {
                        var data = contents.DecodeMOTDJson<MailMOTD>();

                        var encoder = HtmlEncoder.Default;

                        if (data != null)
                            _ = builder.Append(
                                value: $"""
                            <p>
                            MOTD: {HttpUtility.HtmlEncode(data.msgtxt)}
                            <br/>
                            From: "{HttpUtility.HtmlEncode(data.who)}" <{encoder.Encode(data.author)}>
                            <br/>
                            Subject: {HttpUtility.HtmlEncode(data.subject)}
                            <br/>
                            Promotion in append with subject prefix: {encoder.Encode(data.prom_appsubj)}
                            <br/>
                            More information: <a href="{encoder.Encode(data.infourl)}">{encoder.Encode(data.infourl)}</a>
                            </p>
                            """.Trim()
                            );

                        continue;
                    }

                    if (attachment.ContainerMail != null)
                    {
                        var containerMailHeader = attachment.ContainerMail.FindFirstHeader(
                            key: MIMEHeader.IdentifiedName_XLastFwd
                        );

                        if(containerMailHeader != null)
                        {
                            mimeHeaders[containerMailHeader.Value] = fileId.Value;
                        }

                        otherMessagesWithAttachmentIds.TryAdd(
                            key: attachment.OriginalFileNameWithExtension,
                            value: attachment.ContainerMail
                        );
                    }

                    _ = builder.Append(
                        value: $"""
                        <p>
                        {HttpUtility.HtmlEncode(attachment.OriginalFileNameWithExtension)}:
                        <br/>
                        {HttpUtility.HtmlEncode(contents)}
                        </p>
                        """.Trim()
                    );
                }

                extractedAttachments = null;
            }

            {
                var headers = string.Join(
                    separator: "<br/>",
                    values: completeMessageWithAttachmentIds.Item.Headers.Select(
                        header => $"{HttpUtility.HtmlEncode(header.Field)}: {HttpUtility.HtmlEncode(header.Raw)}"
                    )
                );

                if (headers.Length != 0)
                    headers = $"""
                        <details>
                            <summary>Headers</summary>
                            <p>
                                {headers}
                            </p>
                            {console?.Html}
                        </details>
                    """;

                var contentType = completeMessageWithAttachmentIds.Item.BodyParts.FirstOrDefault(
                    predicate: p => p is MessagePart
                )?.ContentType;

                var attachments = completeMessageWithAttachmentIds.Item.BodyParts.Where(
                    predicate: part => !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextPlain.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextHtml.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextCalendar.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextXML.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextXMLExternalParsedEntity.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: MimeTypes.TextPGPKeys.MimeType,
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: "text",
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    ) && !string.Equals(
                        a: part.ContentType?.MediaType,
                        b: "multipart",
                        comparisonType: StringComparison.OrdinalIgnoreCase
                    )
                ).ToList();

                if (completeMessageWithAttachmentIds.Attachments.Count != 0 && attachments.Count != 0)
                {
                    var attachmentsString = EmailAttachmentsExtractionService.SerializePartIds(
                        partIDs: [.. attachments.Select(
                            selector: p => (ReferringMessage: (MailBoxItem<MessageId>)mimeHeaders.GetValueOrDefault(key: p.AttachmentItemUniqueReferrer!, defaultValue: fileId.Value),
                                        FullDocumentPartID: p.AttachmentItemUniqueReferencer!,
                                        p.AttachmentItemUniqueIdentifier,
                                        ValueBase64: Convert.ToBase64String(
                                            inArray: p.AttachmentItemValuesSerialized
                                        )
                                    )
                        )]
                    );

                    _ = builder.Append(
                        value: $"""
                        <br/>
                        <h2>Attachments</h2>
                        {string.Join(
                            separator: "<br/>",
                            values: attachments.Select(
                                p => $"""
                                <object data="http://127.0.0.1:57891/mail-part/{attachmentsString}"></object>
                                """
                            )
                        )}
                        """
                    );
                }

                var partValue = await completeMessageWithAttachmentIds.Item.BodyParts.ToAsyncEnumerable().SelectAwaitWithCancellation(async (p, c) => (IsHtml: p == null || string.Equals(
                    a: p.ContentType?.MediaType,
                    b: MimeTypes.TextHtml.MimeType,
                    comparisonType: StringComparison.OrdinalIgnoreCase
                ), Data: await p.GetComplexValueBestDataInternalAsync(
                    parsingHint: email.MessageCharsetParsingHint,
                    normalizeInput: false,
                    suppressEntityParserException: true,
                    cancellationToken: c
                ))).FirstOrDefaultAsync();

                var originalAttachmentPart = partValue.Data?.PromoteMessagePartId;

                var body =
                $"""
                <table border="0" cellpadding="0" cellspacing="0" width="100%" class="mc_email" style="width:100%;table-layout:fixed;white-space:pre-wrap;">
                <tbody><tr><td>{(includeHeaders ? headers : "")}<br/></td></tr>
                </tbody>
                <tbody>
                    <tr>
                        <td class="mc_email_information_character_count" style="direction:ltr;padding:0;mso-line-height-exactly:0;line-height:0;margin:0;">
                            <div style="mso-hide:all;display:none;">{email.GetCountOfCharactersInBody(null)}</div>
                        </td>
                    </tr>
                {(includeBody is IncludeBody.Original or IncludeBody.HTML or IncludeBody.Preferred && partValue.IsHtml ? 
                    $"{builder}{headers}<{messageID}>{partValue.Data?.DataStream?.OpenText(encoding: partValue.Data?.BodyPartCharset, detectEncodingFromByteOrderMarks: true)}</{messageID}>" :
                    $"<{messageID}>{completeMessageWithAttachmentIds.Item.RenderMessageBody(
                        new MessageRenderSettings()
                        {
                            PromoteMessagePartId = originalAttachmentPart!,
                            ConvertPunycodeToUnicode = true,
                            ReplaceInlineImageLinks = true,
                            ReplaceBase64IdentifierPartLinks = true,
                            CreateTextBody = true,
                            RemoveTrackersAndBeacons = true,
                            RemoveTrackingFromLinks = true,
                            PictureReplacement = PictureReplacement.CloudflareFlareSolverr,
                            RenderOriginalText = true,
                            RemoveScripts = true,
                            RemovePhishing = false,
                            RemoveJunk = false,
                            RenderSafeHtml = true,
                            RenderBrokenHtml = true,
                            AllowDataUriImages = true,
                            WrapIfSourceCodeDetected = false,
                            AddSecureHTTPStrictTransportSecurityHeader = false,
                            DefaultContentCharset = null,
                            IgnoreInconsistencyParsing = true,
                            DefaultParsingHint = email.MessageCharsetParsingHint,
                            MarkupCultureInfo = mailboxManager.GetRenderMarkupCultureInfo(),
                            ContainerMessageLinkTo = $"http://127.0.0.1:57891/mail-part/attachment_id/{messageID}/{fileId.Value}"
                        },
                        new PartRenderSettings()
                        {
                            PromoteMessagePartId = originalAttachmentPart!,
                            CreateRelatedLinks = true,
                            PromoteMessagePartToTextResultIfLinksIdentifiersFound = true,
                            OnlyPromoteMessagePartToTextIfLinksIdentifiersFound = false,
                            ConvertPunycodeToUnicode = true,
                            RemoveTrackersAndBeacons = true,
                            RemoveTrackingFromImageLinks = true,
                            PictureReplacement = PictureReplacement.CloudflareFlareSolverr,
                            RenderOriginalText = true,
                            RemoveScripts = true,
                            RemovePhishing = false,
                            RemoveJunk = false,
                            RenderSafeHtml = true,
                            RenderBrokenHtml = true,
                            AllowDataUriImages = true,
                            WrapIfSourceCodeDetected = false,
                            AddSecureHTTPStrictTransportSecurityHeader = false,
                            DefaultContentCharset = null,
                            IgnoreInconsistencyParsing = true,
                            DefaultParsingHint = email.MessageCharsetParsingHint,
                            MarkupCultureInfo = mailboxManager.GetRenderMarkupCultureInfo()
                        },
                        cancellationToken: cancellationToken
                    )}</{messageID}>"
                )}
                </tr>
                </td>
                </tbody>
                </table>
                """;

                validationUtils.Logger.LogInformation("ID: {0}, Headers: {1}, Body: {2}", messageID, headers, body);

                return new EmailDataDto(
                    ID: id,
                    Body: body,
                    ContentType: contentType?.ToString() ?? ""
                );
            }

            EmailDataDto CreateDefaultResult()
            {
                validationUtils.Logger.LogInformation("ID: {0}", messageID);

                return new EmailDataDto(
                    ID: id,
                    Body: null,
                    ContentType: ""
                );
            }

        }).ToArrayAsync(
            cancellationToken: cancellationToken
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(ListEmailAccountsTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailAccountDto> ListEmailAccounts(
        ValidationUtils validationUtils
    )
    {
        return validationUtils.GetAllSupportedMailProtocolMailAccounts().Select(
            selector: account => account.ToDTO()
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(ListEmailFoldersTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailFolderDto> ListEmailFolders(
        ValidationUtils validationUtils,
        [ValidationParameter, LocalizedDescription<MCP>] string parentFolderID,
        [ValidationParameter, LocalizedDescription<MCP>] string accountID,
        [ValidationParameter, LocalizedDescription<MCP>] bool shouldIndicateIfEmailsAreUnreadWhenApplicable
    )
    {
        if (!string.IsNullOrWhiteSpace(parentFolderID))
        {
            validationUtils.ThrowIfInvalidFolderID(parentFolderID);

            IEmailFolder parentEmailFolder = validationUtils.FindFolderByID(parentFolderID);

            if (validationUtils.EmailFolderManager.GetChildFoldersSync(
                parentFolder: parentEmailFolder
            ) is not IEmailFolder[] f)
                f = [];

            return [.. BuildEmailFolderDto(
                validationUtils: validationUtils,
                shouldIndicateIfEmailsAreUnreadWhenApplicable: shouldIndicateIfEmailsAreUnreadWhenApplicable,
                emailFolders: f
            )];
        }

        if (!string.IsNullOrWhiteSpace(accountID))
        {
            validationUtils.ThrowIfInvalidAccountID(accountID);

            IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
                accountID: accountID
            );

            MailProtocolInboxAccountSettings? accountSettings = (accountManager.Settings as MailProtocolInboxAccountSettings) ?? throw new Exception();

            string? asb64Id = accountSettings.GetMailCacheOrProtocolStorageBase64Identifier();

            if (string.IsNullOrWhiteSpace(asb64Id))
            {
                return [];
            }

            SQLiteMailStorage sqLiteMailStorage = validationUtils.DataFolderStore.GetAssociatedDatabaseMailStorage(
                storageIdentifierBase64: asb64Id
            ) ?? throw new Exception($"mail storage could not be created or resolved for account ID '{accountID}'");

            return [.. BuildEmailFolderDto(
                validationUtils: validationUtils,
                shouldIndicateIfEmailsAreUnreadWhenApplicable: shouldIndicateIfEmailsAreUnreadWhenApplicable,
                emailFolders: [
                    .. sqLiteMailStorage.GetRootFolders(
                        cancellationToken: default
                    ).AsAsyncEnumerable(
                    ).SelectAwaitWithCancellation(
                        selector: async (folder, cancellationToken) => await folder.GetAsEmailFolderAsync(
                                cancellationToken: cancellationToken,
                                account: accountManager
                            )
                    ).ToEnumerable()
                ]
            )
            ];
        }

        throw new InvalidOperationException($"Either one of parameters of '{nameof(ListEmailFolders)}' must be specified");
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(ListSpecialEmailFoldersOnlyTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailFolderDto> ListSpecialEmailFoldersOnly(
        ValidationUtils validationUtils,
        [ValidationParameter, LocalizedDescription<MCP>] string accountID
    )
    {
        validationUtils.ThrowIfInvalidAccountID(accountID);

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID: accountID
        );

        MailProtocolInboxAccountSettings? accountSettings = (accountManager.Settings as MailProtocolInboxAccountSettings) ?? throw new Exception();

        string? asb64Id = accountSettings.GetMailCacheOrProtocolStorageBase64Identifier();

        if (string.IsNullOrWhiteSpace(asb64Id))
        {
            return [];
        }

        SQLiteMailStorage sqLiteMailStorage = validationUtils.DataFolderStore.GetAssociatedDatabaseMailStorage(
            storageIdentifierBase64: asb64Id
        ) ?? throw new Exception($"mail storage could not be created or resolved for account ID '{accountID}'");

        return sqLiteMailStorage.DataFolderStore.GetAllFolders(
            cancellationToken: default
        ).Where(
            predicate: folder => folder.Flags != null && folder.Flags.Value.HasFlag(
                value: DataFolderFlags.SpecialFolder
            ) && folder.Parent == null
        ).Select(
            selector: EmailTools.GetMailDataFolderDto
        );

    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(MoveConversationsTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void MoveConversations(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter] string[] conversationIDs,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        validationUtils.MoveAndWaitForEmails(
            cancellationToken: cancellationToken,
            conversationIDs: conversationIDs,
            from: validationUtils.FindFolderByID(destinationFolderID),
            to: validationUtils.FindFolderByID(destinationFolderID)
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(MoveEmailsTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void MoveEmails(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter] string[] emailIDs,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        validationUtils.MoveAndWaitForEmails(
            cancellationToken: cancellationToken,
            emailIDs: emailIDs,
            from: validationUtils.FindFolderByID(destinationFolderID),
            to: validationUtils.FindFolderByID(destinationFolderID)
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(MoveFolderTitle), Destructive = true, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void MoveFolder(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string sourceFolderID,
        [ValidationParameter, LocalizedDescription<MCP>] string destinationFolderID
    )
    {
        validationUtils.ThrowIfInvalidFolderID(sourceFolderID);
        validationUtils.ThrowIfInvalidFolderID(destinationFolderID);

        IEmailFolder sourceFolder = validationUtils.FindFolderByID(sourceFolderID),
                    destinationFolder = validationUtils.FindFolderByID(destinationFolderID);

        IMailboxManager sourceAccountManager = validationUtils.TryGetAccountManagerByAccountId(sourceFolder.GetAccount()),
                        destinationAccountManager = validationUtils.TryGetAccountManagerByAccountId(destinationFolder.GetAccount());

        IEmailFolder folderToCopy = sourceAccountManager.CreateFolderDownloadTree(
                progress: Progress<MailDownloadProgress>.Null,
                folder: sourceFolder,
                downloadFilters: true,
                downloadBody: false,
                downloadHeaders: true,
                downloadAttachments: false
            );

        IEmailFolder copiedFolder = destinationAccountManager.CopyFolder(
            sourceFolder: folderToCopy,
            destinationFolder: destinationFolder
        );

        var copiedFolderWithEmailHeaders = destinationAccountManager.DownloadFolderHeaders(
             cancellationToken: cancellationToken,
             progress: Progress<MailDownloadProgress>.Null,
             folder: copiedFolder,
             folderRequiresFullSynchronizationOnEveryAppStart: false
        );

        sourceAccountManager.DeleteFolder(
            folderToDelete: folderToCopy,
            cancellationToken: cancellationToken,
            deleteStrategy: FolderDeleteStrategy.Delete
        );

        return;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(RenameFolderTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void RenameFolder(
        ValidationUtils validationUtils,
        [ValidationParameter, LocalizedDescription<MCP>] string folderID,
        [ValidationParameter, LocalizedDescription<MCP>] string newFolderName
    )
    {
        validationUtils.ThrowIfInvalidFolderID(folderID);

        IEmailFolder folderToRename = validationUtils.FindFolderByID(folderID);

        IMailboxManager accountManager = validationUtils.TryGetAccountManagerByAccountId(
            accountID: folderToRename.GetAccount()
        );

        EmailFolderManager emailFolderManager = validationUtils.EmailFolderManager;

        NetworkCredential? networkCredential = null;

        IMailAccount mailAccount = accountManager.Account;

        if (
            (bool?)mailAccount.GetType().GetProperty(
                nameof(IAccount.IsAuthenticationKnown)
            )?.GetValue(
                mailAccount
            ) == false
            && (NetworkCredential?)mailAccount.GetType().GetProperty(
                nameof(IAccount.OriginalUntypedNetworkCredential)
            )?.GetValue(
                mailAccount
            ) is NetworkCredential nc
        )
        {
            networkCredential = new NetworkCredential(
                userName: nc.UserName,
                password: nc.Password
            );
        }

        _ = emailFolderManager.RenameEmailFolder(
            cancellationToken: default,
            emailFolder: folderToRename,
            newEmailFolderName: newFolderName,
            networkCredential: networkCredential
        );
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(SearchConversationsTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<ConversationSearchResultDto>? SearchEmailConversations(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchLocationDto searchLocationType,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchQueryDto query,
        [ValidationParameter, LocalizedDescription<MCP>] ConversationSearchSortParameter[] sortParameters,
        [ValidationParameter, LocalizedDescription<MCP>] int limit,
        [ValidationParameter, LocalizedDescription<MCP>] int offset
    )
    {
        validationUtils.Logger.LogInformation(
            query.ToJSONWithTypeKey()
        );

        var console = AIToolsPrintConsoleEventListener.CreateIfEnabled(
                    controller: validationUtils.Controller,
                    cancellationToken: cancellationToken
                );

        switch (searchLocationType)
        {
            case EmailSearchLocationDto.AllAccounts:
                var accountStatuses = validationUtils.DatabaseMailIndexerAccountStatuses;

                if (accountStatuses == null)
                    break;

                Func<DatabaseIndexerDatabaseMailAccountStatus, bool> defaultPredicate = s =>
                {
                    return true;
                };

                if (console != null)
                {
                    accountStatuses = accountStatuses.Where(
                        predicate: acc => true
                    ).ToArray();

                    console.Html = string.Join(
                        separator: "; ",
                        values: accountStatuses.Select(
                            selector: acc => $"{acc.Account.HashKey}: ({acc.FolderStatuses.Count} folders)"
                        )
                    );
                }

                var data = accountStatuses.Where(
                    predicate: acc => true
                ).AsParallel(
                ).WithMergeOptions(
                    mergeOptions: ParallelMergeOptions.NotBuffered
                ).WithExecutionMode(
                    executionMode: ParallelExecutionMode.Default
                ).AsAsyncEnumerable(
                ).SelectMany(
                    selector: (acc, cancellationToken) =>
                        acc.GetConversationInformationAsync(
                            cancellationToken: cancellationToken,
                            filter: query.ToMailFilterBase(settings: validationUtils.SettingsClient.Get()),
                            from: null,
                            to: null,
                            sortParameters: sortParameters,
                            offset: offset,
                            limit: limit,
                            folderPredicate: defaultPredicate
                        )
                ).SelectManyAsync(
                    selector: (acc, cancellationToken) => acc.ToAsyncEnumerable(
                    ).Select(
                        conv => (acc.StartsWith, conv)
                    )
                ).GroupByAwaitWithCancellation(
                    keySelector: async (acc, cancellationToken) => await Task.FromResult(
                        false
                    ),
                    elementSelector: (acc, cancellationToken) => new ValueTask<ConversationSearchResultDto>(
                        result: new(
                            ID: acc.conv.First(
                            ).FindID(),
                            IndexOfSeedEmailInformationInParameter: -1,
                            CountOfMessagesInConversation: 0,
                            CountOfUnreadMessagesInConversation: 0
                        )
                    )
                ).ToArrayAsync(
                    cancellationToken: cancellationToken
                ).ConfigureAwait(
                    continueOnCapturedContext: false
                ).GetAwaiter(
                ).GetResult();

                return console == null ? data.SelectMany(
                    selector: v => v
                ) : data.SelectMany(
                    selector: (v, i) => v.Select(
                        selector: (conv) => conv with
                        {
                            CountOfMessagesInConversation = i
                        }
                    )
                );
            default:
                throw new InvalidOperationException($"Unsupported {nameof(searchLocationType)}: '{searchLocationType:G}'");
        }

        validationUtils.Logger.LogInformation("No data in pre-computed database");

        return null;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(SearchEmailsTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailSearchResultDto>? SearchEmails(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchLocationDto searchLocationType,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchQueryDto query,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchSortParameter[] sortParameters,
        [ValidationParameter, LocalizedDescription<MCP>] int limit,
        [ValidationParameter, LocalizedDescription<MCP>] int offset
    )
    {
        validationUtils.Logger.LogInformation(
            query.ToJSONWithTypeKey()
        );

        var console = AIToolsPrintConsoleEventListener.CreateIfEnabled(
                    controller: validationUtils.Controller,
                    cancellationToken: cancellationToken
                );

        switch (searchLocationType)
        {
            case EmailSearchLocationDto.AllAccounts:
                var accountStatuses = validationUtils.DatabaseMailIndexerAccountStatuses;

                if (accountStatuses == null)
                    break;

                Func<MailFolderSynchronizationState, bool> predicate = state =>
                {
                    var folder = state.Folder.DangeringlyGetFolderWithoutStateTracking();

                    var flags = folder.Flags;

                    return
                        (flags == null || (flags & DataFolderFlags.SpecialFolder) == 0)
                        && string.Equals(
                            a: state.MailboxManager.Account.ToHashKeyString(
                                folderMarker:  state.Folder.Marker.ToString()
                            ),
                            b: folder.GetRepresentativeMailbox(
                                settings: validationUtils.SettingsClient.Get(),
                                mailboxManager: state.MailboxManager
                            ).ToHashKeyString()
                        );
                };

                if (console != null)
                {
                    accountStatuses = accountStatuses.Where(
                        predicate: acc => true
                    ).ToArray();

                    console.Html = string.Join(
                        separator: "; ",
                        values: accountStatuses.Select(
                            selector: acc => $"{acc.Account.HashKey}: ({acc.FolderStatuses.Count} folders)"
                        )
                    );
                }

                var data = accountStatuses.Where(
                    predicate: acc => true
                ).AsParallel(
                ).WithMergeOptions(
                    mergeOptions: ParallelMergeOptions.NotBuffered
                ).WithExecutionMode(
                    executionMode: ParallelExecutionMode.Default
                ).AsAsyncEnumerable(
                ).SelectMany(
                    selector: (acc, cancellationToken) =>
                        acc.GetEmailInformationAsync(
                            cancellationToken: cancellationToken,
                            filter: query.ToMailFilterBase(settings: validationUtils.SettingsClient.Get()),
                            from: null,
                            to: null,
                            sortParameters: sortParameters,
                            offset: offset,
                            limit: limit,
                            folderPredicate: predicate
                        )
                ).SelectManyAsync(
                    selector: (acc, cancellationToken) => acc.ToAsyncEnumerable(
                    ).Select(
                        conv => (acc.StartsWith, conv)
                    )
                ).GroupByAwait(
                    keySelector: async (acc, cancellationToken) => await Task.FromResult(
                        MessageIdManagement.EncodeMessageId(
                            messageId: acc.conv.MessageId ?? string.Empty,
                            subject: acc.conv.Subject,
                            originalMessageDateOffset: acc.conv.GetDateOffsetHeader()
                        )
                    ),
                    elementSelector: (acc, cancellationToken) => acc.conv
                ).Select(
                    selector: conv => (conv.Key, Conversation: conv.OrderByDescending(
                        keySelector: conv => conv.GetDateOffsetHeader()
                    ).ToArray()) switch
                    {
                        (string k, [.., var l]) => new EmailSearchResultDto()
                        {
                            ID = k,
                            LatestMessageDateOffself = l.GetDateOffsetHeader(),
                            Subject = l.Subject,
                            BodyPreview = l.LocatonStartsWithIfExists(console?.Html) ?? string.Empty,
                            From = l.GetSender().Address.Address
                        },
                        _ => new()
                        {
                            ID = null,
                            LatestMessageDateOffself = null,
                            Subject = null,
                            BodyPreview = null,
                            From = null
                        }
                    }
                ).Where(
                    predicate: conv => !string.IsNullOrWhiteSpace(
                        value: conv.ID
                    ) && conv.LatestMessageDateOffself != null && !string.IsNullOrWhiteSpace(
                        value: conv.Subject
                    ) && !string.IsNullOrWhiteSpace(
                        value: conv.BodyPreview
                    ) && !string.IsNullOrWhiteSpace(
                        value: conv.From
                    )
                ).ToArrayAsync(
                    cancellationToken: cancellationToken
                ).ConfigureAwait(
                    continueOnCapturedContext: false
                ).GetAwaiter(
                ).GetResult();

                return console == null ? data : data.Select(
                    selector: (conv, i) => conv with
                    {
                        Subject = i.ToString()
                    }
                );
            default:
                throw new InvalidOperationException($"Unsupported {nameof(searchLocationType)}: '{searchLocationType:G}'");
        }

        validationUtils.Logger.LogInformation("No data in pre-computed database");

        return null;
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(SearchEmailsInConversationTitle), Destructive = false, ReadOnly = true), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static IEnumerable<EmailSearchInConversationResultDto>? SearchEmailsInConversation(
        ValidationUtils validationUtils,
        CancellationToken cancellationToken,
        [ValidationParameter, LocalizedDescription<MCP>] string conversationID,
        [ValidationParameter, LocalizedDescription<MCP>] string[] wordsToLookup,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchQueryDto query,
        [ValidationParameter, LocalizedDescription<MCP>] EmailSearchSortParameter[] sortParameters,
        [ValidationParameter, LocalizedDescription<MCP>, Range(0, int.MaxValue)] int offset,
        [ValidationParameter, LocalizedDescription<MCP>, Range(0, int.MaxValue)] int limit
    )
    {
        validationUtils.Logger.LogInformation(
            query.ToJSONWithTypeKey()
        );

        var console = AIToolsPrintConsoleEventListener.CreateIfEnabled(
                    controller: validationUtils.Controller,
                    cancellationToken: cancellationToken
                );

        {
            var accountStatuses = validationUtils.DatabaseMailIndexerAccountStatuses.ToAsyncEnumerable().WhereAwait(
                predicate: async acc =>
                {
                    var managerStatus = await acc.MailboxManager.GetStatusAsync(
                        cancellationToken: cancellationToken,
                        progress: Progress<MailStatusProgress>.Null
                    );

                    return managerStatus != MailboxStatus.Uninitialized;
                }
            ).Where(
                predicate: acc => true
            ).ToArrayAsync(
                cancellationToken: cancellationToken
            ).GetAwaiter(
            ).GetResult();

            if (accountStatuses.Length == 0)
                return null;

            if (console != null)
                console.Html = string.Join(
                    separator: "; ",
                    values: accountStatuses.Select(
                        selector: acc => $"{acc.Account.HashKey}: ({acc.FolderStatuses.Count} folders)"
                    )
                );

            var stopWatch = new Stopwatch();

            stopWatch.Start();

            var values = accountStatuses.AsParallel(
            ).WithMergeOptions(
                mergeOptions: ParallelMergeOptions.NotBuffered
            ).WithExecutionMode(
                executionMode: ParallelExecutionMode.Default
            ).AsAsyncEnumerable(
            ).SelectMany(
                selector: (account, cancellationToken) => account.GetEmailInformationAsync(
                    cancellationToken: cancellationToken,
                    from: null,
                    to: null,
                    filter: query.ToMailFilterBase(
                        settings: validationUtils.SettingsClient.Get()
                    ),
                    sortParameters: sortParameters,
                    offset: default,
                    limit: 0,
                    folderPredicate: (folder) => true
                )
            ).SelectAwaitWithCancellation(
                selector: async (mailInformation, cancellationToken) => {
                    var headers = mailInformation?.LocatonStartsWithIfExists(
                        console?.Html
                    );

                    if (headers == null)
                        return null;

                    return await headers.AutoWhenOneOf(
                        tasks:
                        [
                            mailInformation.ReferringToOtherInformationAsync(
                                cancellationToken: cancellationToken,
                                hints: [MIMEParsingUtilities.ReferencesMIMEHeaderFieldName, MIMEParsingUtilities.InReplyToMIMEHeaderFieldName],
                                knownValues: [mailInformation.MessageId ?? string.Empty, ..mailInformation.References.Select(static v => v.Id)],
                                skip: 1
                            ).FirstOrDefaultAsync(cancellationToken: cancellationToken).AsTask(),
                            mailInformation.ReferringToOtherInformationAsync(
                                cancellationToken: cancellationToken,
                                hints: [MIMEParsingUtilities.ReferencesMIMEHeaderFieldName, MIMEParsingUtilities.InReplyToMIMEHeaderFieldName],
                                knownValues: [mailInformation.MessageId ?? string.Empty, ..mailInformation.References.Select(static v => v.Id)],
                                skip: 0
                            ).FirstOrDefaultAsync(cancellationToken: cancellationToken).AsTask()
                        ],
                        spawnAsTasks: false,
                        alwaysAddAdditonalTasksOnWait: true,
                        throwExceptionOnFault: true,
                        returnIfException: null
                    ) switch
                    {
                        IAsyncEnumerable<IEmailInformation?>[] { Length: 2 } referring when referring[0] is IAsyncEnumerable<IEmailInformation?> a && referring[1] is IAsyncEnumerable<IEmailInformation?> b =>
                            new
                            {
                                mail = mailInformation,
						        messageID = await a.FirstOrDefaultAsync(cancellationToken: cancellationToken) is IEmailInformation found1 ? found1.MessageId : await b.FirstOrDefaultAsync(cancellationToken: cancellationToken) is IEmailInformation found2 ? found2.MessageId : mailInformation.MessageId,
                                Subject = $"Starts with '{headers}'",
                            },
                        _ => new
                        {
                            mail = mailInformation,
                            messageID = mailInformation.MessageId,
                            Subject = $"Starts with '{headers}'",
                        }
                    };
                }
            ).Where(
                predicate: d => d != null
            ).SelectManyAwaitWithCancellation(
                selector: async (d, cancellationToken) => ToSearchResults(conversation: (validationUtils.GetConversationsDataFromConversationIDs(
                    cancellationToken: cancellationToken,
                    conversationIDs: [$"{d.messageID ?? d.mail.MessageId}-{MessageIdManagement.CalculateNormalizedSubject(d.mail.Subject)}-{MessageIdManagement.CalculateReducedDateTimeSentDuration(d.mail.GetDateOffsetHeader()).Ticks}"]
                ).Take(
                    count: 1
                ).SelectMany(
                    conv => conv.FilterByFlagIfAny(
                        mailFlags: Enum.GetValues<MailFlags>() ?? throw new InvalidOperationException(),
                        nullIfEmpty: false,
                        applyOnlyIfItReturnsFilteredResults: true
                    ).Where(
                        predicate: conv.LatestEmailID
                    )
                )).ToArray(), d.Subject)
            ).SelectAwaitWithCancellation(
                (result, c) => ValueTask.FromResult(
                    result: new EmailSearchInConversationResultDto()
                    {
                        ID = result.ID,
                        LatestMessageDateOffself = result.LatestMessageDateOffself,
                        LanguageCode = result.LanguageCode,
                        Subject = result.Subject,
                        BodyPreview = result.BodyPreview,
                        From = result.From,
                        To = result.To,
                        Cc = result.Cc,
                        UnhandledCopiedAttachment = result.UnhandledCopiedAttachment,
                        hall = result.hall
                    }
                )
            ).ToArrayAsync(
                cancellationToken: cancellationToken
            ).GetAwaiter(
            ).GetResult();

            validationUtils.Logger.LogInformation("{0}", stopWatch.ElapsedMilliseconds);

            return values;
        }

        static async IAsyncEnumerable<EmailSearchInConversationResultDto> ToSearchResults(ConversationInformation[] conversation, string subject)
        {
            var latest = conversation.MaxBy(
                keySelector: s => s.GetDateOffsetHeader()
            );

            List<CommunicationEntity>? identifiers = [.. latest!.GetSender().Communications];

            if (await latest!.TryGetContactId(
                cancellationToken: default
            ) is long v)
                identifiers.Insert(
                    index: 0,
                    item: new CommunicationEntity(
                        externalId: v
                    )
                );

            yield return new()
            {
                ID = latest!.FindID(),
                LatestMessageDateOffself = latest!.GetDateOffsetHeader(),
                LanguageCode = latest!.LanguageIfAvailableOrDefault,
                Subject = latest!.Subject,
                BodyPreview = subject,
                From = [.. latest!.GetSender().AsEnumerable(
                ).Select(
                    selector: address => address.Address.Address
                )],
                To = [.. latest!.GetTo().Select(
                    selector: address => address.Address.Address
                )],
                Cc = [.. latest!.GetCc().Select(
                    selector: address => address.Address.Address
                )],
                UnhandledCopiedAttachment = null,
                hall = [.. latest!.IterateTroughChildInformations(
                    iterationStrategy: ConversationIterationStrategy.Main
                ).Select(
                    selector: convMail => new UnifiedSearchMailAddress()
                    {
                        ID = convMail.FindID(),
                        Name = convMail.Subject,
                        BodyPreview = null,
                        ObjectIdentifier = identifiers
                    }
                )]
            };
        }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Title = nameof(UpdateEmailTitle), Destructive = false, ReadOnly = false), LocalizedDescription<MCP>]
    [return: LocalizedDescription<MCP>]
    public static void UpdateEmail(
        ValidationUtils validationUtils,
        [ValidationParameter, LocalizedDescription<MCP>] string emailID,
        [ValidationParameter, LocalizedDescription<MCP>] bool? seen,
        [ValidationParameter, LocalizedDescription<MCP>] bool? answered,
        [ValidationParameter, LocalizedDescription<MCP>] bool? isExplicitSpam,
        [ValidationParameter, LocalizedDescription<MCP>] string[] categories,
        [ValidationParameter, LocalizedDescription<MCP>] MailClassification? mailClassification,
        [ValidationParameter, LocalizedDescription<MCP>] string mailImportance,
        [ValidationParameter, LocalizedDescription<MCP>] DateTime? dateUtc
    )
    {
        IEmailInformation emailInformation = validationUtils.FindEmailInformationByID(
            emailID: emailID
        );
        IMailDataFolder folder = validationUtils.FindServerSideCopyMailDataFolder(
           emailFolder: emailInformation.GetFolder(),
           messageId: emailInformation.MessageId
        );

        return;
    }
}
