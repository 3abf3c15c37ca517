/*
 * Supplies compile-time System.Text.Json metadata for the email search, folder, account,
 * conversation, attachment and result types handled by the static EmailTools class. That class is
 * split across partial declarations and carries AI function, MCP tool type and MCP localization
 * attributes. The nested EmailToolJsonSerializerContext is generated from the JsonSerializable
 * list. Its options apply one naming policy and case-insensitive matching to every type it covers.
 */
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.AI.Tools.Attachments;
using RenriVel.Data.Contact;
using RenriVel.Logging;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Services;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

[AIFunctionsType]
[McpServerToolType]
[McpLocalizationResource<Resources.MCP>]
internal static partial class EmailTools
{
	#region Classes

	/// <summary>
	/// With SnakeCaseLower, a property named ConversationId is written as "conversation_id".
	/// PropertyNameCaseInsensitive lets reading also accept "Conversation_Id". The context only has
	/// metadata for the exact types listed. That is why IEnumerable&lt;T&gt; and List&lt;T&gt;
	/// appear as separate entries, and why the nullable classification and importance enums are
	/// listed in their nullable form. Any new DTO or collection shape passed through this context
	/// must get its own JsonSerializable entry here.
	/// </summary>
	[JsonSourceGenerationOptions(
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
	[JsonSerializable(typeof(RenriVel.Mail.Classification.MailClassification?))]
	[JsonSerializable(typeof(RenriVel.Mail.MailImportance?))]
    private partial class EmailToolJsonSerializerContext : JsonSerializerContext;

	#endregion
}
