/*
 * Supplies the email tools class with a compile-time System.Text.Json metadata context for the
 * values its functions exchange: search locations, queries, sort parameters, attachments, enums,
 * folder status and result collections. The class is flagged as an AI function type and an MCP
 * server tool type, with MCP localization resources, and this serializer context is nested private
 * so that only members of this class can use it.
 */
using RenriVel.AI.Models;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Common.Utils.Extensions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Serialization;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.SortField;
using RenriVel.Tools;
using RenriVel.Utils;
using ModelContextProtocol.Server;
using Microsoft.Extensions.AI;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Mime;
using System.Text.Json.Serialization;
using EmailAddress = RenriVel.Mail.EmailAddress;

namespace RenriVel.AI.Tools;

[AIFunctionsType, McpServerToolType, McpLocalizationResource<Resources.MCP>]
internal static partial class EmailTools
{
    /// <summary>
    /// Each listed type gets generated metadata, and a type missing from this list has none here.
    /// Both IEnumerable&lt;T&gt; and List&lt;T&gt; are listed, so either the declared or the
    /// runtime collection type can be resolved. The nullable enums and each attachment and query
    /// DTO are also listed separately. Snake-case naming maps a property such as IncludeBody to
    /// "include_body", and case-insensitive matching also reads "Include_Body".
    /// </summary>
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
    [JsonSourceGenerationOptions(
        PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
        PropertyNameCaseInsensitive = true)]
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext;
}
