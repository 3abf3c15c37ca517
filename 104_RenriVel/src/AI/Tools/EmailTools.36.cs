/*
 * Declares a source-generated System.Text.Json context nested inside the partial EmailTools class,
 * listing the email, conversation, folder, attachment and search DTOs, sort parameters, enums and
 * nullable classification types that the email tools convert to and from JSON. The generator emits
 * serialization metadata only for the types named here, so a tool that passes an unlisted type
 * through this context has no generated metadata for it. Both the IEnumerable and List shapes of
 * result collections are listed.
 */
using ModelContextProtocol.Server;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Common.UI.Controls;
using RenriVel.Attachments;
using RenriVel.Models.LocalFilesystem.SpecialFolderData;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Resources;
using RenriVel.MCP;

namespace RenriVel.AI.Tools;

[McpLocalizationResource<Resources.MCP>]
[McpServerToolType, AIFunctionsType]
static partial class EmailTools
{
    /// <summary>
    /// Property names are written in lower snake case, so a property named FolderId becomes
    /// "folder_id" in output. Reads match names case-insensitively, so "folder_id" and "Folder_Id"
    /// both bind to FolderId. Any new DTO or collection shape that the tools exchange needs its own
    /// JsonSerializable entry here, or this context will have no metadata for it.
    /// </summary>
    [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(IEnumerable<EmailAccountDto>))]
    [JsonSerializable(typeof(List<EmailAccountDto>))]
    [JsonSerializable(typeof(EmailSearchQueryDto))]
    [JsonSerializable(typeof(IEnumerable<EmailSearchResultDto>))]
    [JsonSerializable(typeof(List<EmailSearchResultDto>))]
    [JsonSerializable(typeof(EmailSearchLocationDto))]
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
    [JsonSerializable(typeof(EmailSearchSortParameter[]))]
    [JsonSerializable(typeof(List<EmailSearchSortParameter>))]
    [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
    [JsonSerializable(typeof(List<ConversationSearchSortParameter>))]
    [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
    [JsonSerializable(typeof(AttachmentFromFileDto))]
    [JsonSerializable(typeof(ReferencedAttachmentDto))]
    [JsonSerializable(typeof(AttachmentFromBlobDto))]
    [JsonSerializable(typeof(AttachmentFromEmailDto))]
    [JsonSerializable(typeof(EmailReplyType))]
    [JsonSerializable(typeof(IncludeBody))]
    [JsonSerializable(typeof(EmailSearchAndQueryDto))]
    [JsonSerializable(typeof(EmailSearchOrQueryDto))]
    [JsonSerializable(typeof(EmailSearchNotQueryDto))]
    [JsonSerializable(typeof(EmailSearchPropertiesDto))]
    [JsonSerializable(typeof(EmailSearchPropertiesQueryDto))]
    [JsonSerializable(typeof(SpecialMailFolderType))]
    [JsonSerializable(typeof(EmailFolderStatusDto))]
    [JsonSerializable(typeof(CreateEmailResultDto))]
    [JsonSerializable(typeof(MailClassification?))]
    [JsonSerializable(typeof(MailImportance?))]
    partial class EmailToolJsonSerializerContext : JsonSerializerContext;
}
