/*
 * Adds to the email tool class a System.Text.Json source-generated serializer context, so that the
 * DTOs, sort parameters, enums and result collections listed below get serialization metadata
 * produced at compile time instead of by runtime reflection. The class attributes register it as a
 * holder of AI functions and MCP server tools, with text taken from the MCP localization resource.
 */
using RenriVel.AI;
using RenriVel.AI.Models;
using RenriVel.AI.Service;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.AI.Tools;

[AIFunctionsType]
[McpServerToolType]
[McpLocalizationResource<global::RenriVel.Resources.MCP>]
internal static partial class EmailTools
{
    /// <summary>
    /// Names are written in lower snake case, so a property such as SortOrder becomes sort_order,
    /// while reading ignores case, so Sort_Order also binds to it. Metadata is generated only for
    /// each exact declared type, which is why both IEnumerable and List forms of every result
    /// collection are registered, and why the nullable enums MailClassification? and
    /// MailImportance? have their own entries. A new DTO, collection shape or polymorphic
    /// attachment or query variant needs its own JsonSerializable line here.
    /// </summary>
    [System.Text.Json.Serialization.JsonSourceGenerationOptions(
        PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
        PropertyNameCaseInsensitive = true)]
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
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext 
        { }
}
