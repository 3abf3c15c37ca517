/*
 * Supplies compile-time JSON metadata for the data objects that the email tools read and write, so
 * they can be serialized without runtime reflection. The nested context below is the only member
 * here, and its attributes decide which types get generated metadata and how their property names
 * appear in JSON.
 */
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using RenriVel.Common.Utils;
using RenriVel.Indexer.Server.Utils;
using RenriVel.Interop.Interface;
using RenriVel.Logging;
using RenriVel.MCP;
using RenriVel.Shared.Threading;
using RenriVel.Utils.Text;
using RenriVel.UI.Extenions;
using RenriVel;
using RenriVel.Accounts;
using RenriVel.Accounts.Clients;
using RenriVel.Search.Mail;
using RenriVel.Common.Extenions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.General;
using RenriVel.Mail.Headers;
using RenriVel.Mail.Resources;
using RenriVel.Sending;
using RenriVel.Utils;

namespace RenriVel.AI.Tools;

static partial class EmailTools
{
    /// <summary>
    /// Properties are written in lower snake case, so a property named CreatedAt becomes
    /// "created_at", and reading ignores case, so "CREATED_AT" also binds to it. A type only has
    /// metadata in this context if it is listed here. For that reason, several types are registered
    /// twice, as IEnumerable and as List, or as an array and a List, since each declared shape
    /// needs its own entry. The nullable enums need their nullable form listed as well. A new DTO,
    /// or a new collection shape of an existing one, must get its own attribute before it can be
    /// serialized through this context.
    /// </summary>
    [JsonSourceGenerationOptions(
        PropertyNameCaseInsensitive = true,
        PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower)]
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
    partial class EmailToolJsonSerializerContext : JsonSerializerContext 
    {
    }
}
