using RenriVel.AI.Output;
using RenriVel.Collections;
using RenriVel.Common.Mail.Output;
using static RenriVel.Extensions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Search;
using RenriVel.Mail.Types;
using RenriVel.MCP;
using RenriVel.Security.Permissions;
using RenriVel.Security.Permissions.Ownership;
using RenriVel.Security.Permissions.Settings;
using RenriVel.Storage.Databases;
using RenriVel.Storage.Databases.Mail;
using RenriVel.Storage.Databases.Mail.Models;
using RenriVel.Widgets;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;
using System.Net.Mime;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RenriVel.AI.Tools;

#region RenriVel.AI.Tools.EmailTools

[AIFunctionsType]
[McpLocalizationResource<Resources.MCP>]
[McpServerToolType]
internal static partial class EmailTools
{
    #region Fields

#pragma warning disable SYSLIB1103

    /// <summary>
    /// Json serializer context.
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
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext
    {
    }

#pragma warning restore SYSLIB1103

    #endregion
}

#endregion
