using RenriVel.Abstractions.Accounts;
using RenriVel.Abstractions.Mail;
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Utils.Duration;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.AI.Tools
{
    using MCP = RenriVel.Resources.MCP;
    /// <summary>
    /// Provides MCP server tools for email operations including account management, email searching, reading, and conversation retrieval.
    /// </summary>
    [AIFunctionsType]
    [McpServerToolType]
    [McpLocalizationResource<MCP>()]
    internal static partial class EmailTools
    {
        /// <summary>
        /// JSON source generator context for email-related types to enable AOT compilation with System.Text.Json.
        /// </summary>
        /// <remarks>
        /// This context includes all types used in email serialization, including DTOs and enumerations for locations, query types, sort parameters, attachment types,
        /// account types, and body content types.
        /// </remarks>
        [JsonSerializable(typeof(EmailSearchQueryDto))]
        [JsonSerializable(typeof(EmailSearchSortParameter[]))]
        [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
        [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
        [JsonSerializable(typeof(EmailReplyType))]
        [JsonSerializable(typeof(IncludeBody))]
        [JsonSerializable(typeof(SpecialMailFolderType))]
        [JsonSerializable(typeof(EmailFolderStatusDto))]
        [JsonSerializable(typeof(CreateEmailResultDto))]
        [JsonSerializable(typeof(IEnumerable<EmailAccountDto>))]
        [JsonSerializable(typeof(List<EmailAccountDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(List<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationDataDto>))]
        [JsonSerializable(typeof(List<ConversationDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailDataDto>))]
        [JsonSerializable(typeof(List<EmailDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailCopyResultDto>))]
        [JsonSerializable(typeof(List<EmailCopyResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailSearchSortParameter>))]
        [JsonSerializable(typeof(List<ConversationSearchSortParameter>))]
        [JsonSerializable(typeof(AttachmentFromFileDto))]
        [JsonSerializable(typeof(ReferencedAttachmentDto))]
        [JsonSerializable(typeof(AttachmentFromBlobDto))]
        [JsonSerializable(typeof(AttachmentFromEmailDto))]
        [JsonSerializable(typeof(EmailSearchAndQueryDto))]
        [JsonSerializable(typeof(EmailSearchOrQueryDto))]
        [JsonSerializable(typeof(EmailSearchNotQueryDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesQueryDto))]
        [JsonSerializable(typeof(EmailSearchLocationDto))]
        [JsonSerializable(typeof(MailClassification?))]
        [JsonSerializable(typeof(MailImportance?))]
        [JsonSourceGenerationOptions(
            PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
            PropertyNameCaseInsensitive = true)]
        private partial class EmailToolJsonSerializerContext: JsonSerializerContext
        {
        }
    }
}
