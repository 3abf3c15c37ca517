/*
 * Declares a source-generated System.Text.Json serializer context, nested inside the static
 * partial EmailTools class, that supplies compile-time metadata for the email tool data types. The
 * registered types cover account, search, conversation, email, copy and folder results, along with
 * sort parameters, attachment variants, search query shapes, enums and the create-email result.
 * Both the IEnumerable and the List form of each result collection are registered, so either
 * declared type can resolve its metadata from this context.
 */
using RenriVel.AI.Security;
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.MCP;
using RenriVel.Storage;
using RenriVel.Storage.Search;
using RenriVel.Filters;
using RenriVel.Filters.Modules;
using RenriVel.Mail;
using RenriVel.Mail.Create;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Streams;
using RenriVel.Logging;
using RenriVel.Utils.Threading;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Schema;
using System.IO.Pipelines;
using RenriVel.Protocols;
using RenriVel.Services.CloudStorage;
using RenriVel.Services.CloudStorage.Operations;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// The source generator emits metadata only for the types named in these JsonSerializable
    /// attributes, so adding a new DTO to the tools also means adding an entry here. The class must
    /// stay partial because the generator writes the rest of it. SnakeCaseLower maps a property
    /// such as FolderId to "folder_id" in both directions. PropertyNameCaseInsensitive lets input
    /// such as "Folder_Id" still bind when reading. The nullable enums are listed as their own
    /// entries because MailClassification? and MailClassification are distinct types for metadata
    /// lookup.
    /// </summary>
    [JsonSourceGenerationOptions(
        PropertyNameCaseInsensitive = true,
        PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower)]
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
    [JsonSerializable(typeof(EmailSearchSortParameter[]))]
    [JsonSerializable(typeof(List<EmailSearchSortParameter>))]
    [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
    [JsonSerializable(typeof(List<ConversationSearchSortParameter>))]
    [JsonSerializable(typeof(AttachmentFromFileDto))]
    [JsonSerializable(typeof(ReferencedAttachmentDto))]
    [JsonSerializable(typeof(AttachmentFromBlobDto))]
    [JsonSerializable(typeof(AttachmentFromEmailDto))]
    [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
    [JsonSerializable(typeof(EmailSearchAndQueryDto))]
    [JsonSerializable(typeof(EmailSearchOrQueryDto))]
    [JsonSerializable(typeof(EmailSearchNotQueryDto))]
    [JsonSerializable(typeof(EmailSearchPropertiesDto))]
    [JsonSerializable(typeof(EmailSearchLocationDto))]
    [JsonSerializable(typeof(EmailSearchPropertiesQueryDto))]
    [JsonSerializable(typeof(EmailSearchQueryDto))]
    [JsonSerializable(typeof(EmailReplyType))]
    [JsonSerializable(typeof(IncludeBody))]
    [JsonSerializable(typeof(SpecialMailFolderType))]
    [JsonSerializable(typeof(EmailFolderStatusDto))]
    [JsonSerializable(typeof(CreateEmailResultDto))]
    [JsonSerializable(typeof(MailClassification?))]
    [JsonSerializable(typeof(MailImportance?))]
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext
    {

    }
}
