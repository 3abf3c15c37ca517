/*
 * Declares, inside the partial EmailTools class marked as an MCP server tool type and AI functions
 * type, a source-generated System.Text.Json context for the DTOs, enums and collection shapes the
 * email tools exchange, plus the ConversationDataDto that describes one conversation. The context
 * sets the wire naming for all of them, so a property such as MessageCount is written and read as
 * message_count.
 */
using RenriVel.Abstractions.Contacts;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Temp;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using RenriVel.Abstractions.UI;
using RenriVel.Abstractions.Accounts.Protocols.Clients;
using RenriVel.Attachments;
using RenriVel.Indexer;
using RenriVel.Mail.Conversations;
using RenriVel.MCP;
using RenriVel.Resources;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

[McpLocalizationResource<RenriVel.Resources.MCP>]
[McpServerToolType]
[AIFunctionsType]
internal static partial class EmailTools
{
    /// <summary>
    /// The source generator emits metadata only for the listed types. A new DTO or a new collection
    /// shape must be added here before it can go through this context, and IEnumerable&lt;T&gt; and
    /// List&lt;T&gt; count as separate entries. SnakeCaseLower turns HasMessageWithTrackingPixel
    /// into has_message_with_tracking_pixel, and case-insensitive matching still binds input such
    /// as Message_Count.
    /// </summary>
    [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(EmailSearchLocationDto))]
    [JsonSerializable(typeof(EmailSearchQueryDto))]
    [JsonSerializable(typeof(EmailSearchSortParameter[]))]
    [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
    [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
    [JsonSerializable(typeof(EmailReplyType))]
    [JsonSerializable(typeof(IncludeBody))]
    [JsonSerializable(typeof(SpecialMailFolderType))]
    [JsonSerializable(typeof(EmailFolderStatusDto))]
    [JsonSerializable(typeof(CreateEmailResultDto))]
    [JsonSerializable(typeof(MailClassification?))]
    [JsonSerializable(typeof(MailImportance?))]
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
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext;

    /// <summary>
    /// Members marked required must be set in every object initializer, and System.Text.Json
    /// rejects input JSON that lacks them. The nullable, non-required members may be left out.
    /// </summary>
    internal class ConversationDataDto
    {
        public required string ConversationId { get; init; }

        public required string Url { get; init; }

        public required string AccountId { get; init; }

        public required bool IsUnread { get; init; }

        public required bool IsFlagged { get; init; }

        /// <summary>
        /// Neither nullable nor required, so it can be absent; readers must handle null as well as
        /// an empty array.
        /// </summary>
        public string[]? Tags { get; init; }

        /// <summary>
        /// Required and non-nullable, unlike the MailClassification? entry registered in the
        /// context, so every conversation carries a category.
        /// </summary>
        public required MailClassification Category { get; init; }

        public required int MessageCount { get; init; }

        public required bool IsPinned { get; init; }

        /// <summary>
        /// Optional, so null is a valid value and is written as null rather than omitted under the
        /// context's default settings.
        /// </summary>
        public DateTime? SnoozedUntil { get; init; }

        public required bool HasNotes { get; init; }

        public required bool ContainsImip { get; init; }

        public required bool HasMessageWithTrackingPixel { get; init; }

        public required bool HasAttachments { get; init; }

        public required bool HasEncryptedMessages { get; init; }

        public required bool HasSignedMessages { get; init; }

        /// <summary>
        /// The DateTime Kind is not fixed by this type; it serializes with whatever offset
        /// information the assigned value carries.
        /// </summary>
        public required DateTime Date { get; init; }

        public IEnumerable<string>? Recipients { get; init; }

        public IEnumerable<string>? Senders { get; init; }

        public string? Subject { get; init; }

        public string? Preview { get; init; }

        /// <summary>
        /// Declared as IEnumerable, so a lazy sequence assigned here is enumerated only when the
        /// DTO is serialized.
        /// </summary>
        public IEnumerable<string>? EmailIds { get; init; }
    }
}
