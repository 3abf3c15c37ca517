/*
 * Gives the partial EmailTools class a compile-time System.Text.Json serializer context for the
 * email tool payloads: search queries and their And, Or and Not forms, sort parameters, attachment
 * descriptors, folders, accounts, conversations and results. Metadata is generated at build time
 * rather than found by reflection at run time. EmailTools is marked with the function-calling and
 * MCP attributes, and its localized text comes from the MCP resource set.
 */
using JetBrains.Annotations;

using RenriVel.Accounts.Client;
using RenriVel.AI.Services.Api.FunctionCalling;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.MCP;
using RenriVel.Mail.Classification;
using RenriVel.Resources;

using Microsoft.Extensions.DependencyInjection;

using ModelContextProtocol.Server;

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace RenriVel.AI.Tools
{
    using MCP = RenriVel.Resources.MCP;
    [AIFunctionsType]
    [McpServerToolType]
    [McpLocalizationResource<MCP>]
    static partial class EmailTools
    {
        /// <summary>
        /// Snake_case_lower writes a property such as FolderId as folder_id, and case-insensitive
        /// matching also lets input like FOLDER_ID or Folder_Id bind when reading. Only the types
        /// listed here get generated metadata from this context, so any new DTO, collection shape
        /// or nullable enum the tools exchange must be added. A result typed as IEnumerable needs
        /// its own entry even when List of the same element is listed, which is why both appear.
        /// The context is private, so only code inside EmailTools can use it.
        /// </summary>
        [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower)]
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
    }
}
