/*
 * Builds a compile-time System.Text.Json metadata context nested in EmailTools, covering the
 * enums, request DTOs, attachment and search-query variants, and result collections that the email
 * tools read and write as JSON. Property names are written in lower snake case and matched
 * case-insensitively when read.
 */
using System.Text.Json.Serialization;
using RenriVel.Mail;
using RenriVel.Mail.Classification;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
	/// <summary>
	/// Source generation only emits metadata for the types listed here and the types they reach
	/// through their properties, so a new DTO or collection shape needs its own attribute. For
	/// example, a property named ConversationId is written as conversation_id, and conversation_id
	/// or CONVERSATION_ID are both accepted when read. Results are registered as both IEnumerable
	/// and List, and sort parameters as both arrays and lists, because each registered shape gets
	/// its own type info.
	/// </summary>
	[JsonSourceGenerationOptions(
		PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
		PropertyNameCaseInsensitive = true)]
	[JsonSerializable(typeof(SpecialMailFolderType))]
	[JsonSerializable(typeof(EmailSearchQueryDto))]
	[JsonSerializable(typeof(EmailSearchSortParameter[]))]
	[JsonSerializable(typeof(ConversationSearchSortParameter[]))]
	[JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
	[JsonSerializable(typeof(EmailReplyType))]
	[JsonSerializable(typeof(IncludeBody))]
	[JsonSerializable(typeof(Mail.Classification.MailClassification?))]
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
	[JsonSerializable(typeof(EmailSearchLocationDto))]
	[JsonSerializable(typeof(EmailFolderStatusDto))]
	[JsonSerializable(typeof(CreateEmailResultDto))]
	private partial class EmailToolJsonSerializerContext : JsonSerializerContext { }

}
