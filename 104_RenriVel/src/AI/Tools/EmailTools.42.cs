using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.MCP;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;
using SortOrder = RenriVel.Storage.Query.SortField.SortOrder;
using ModelContextProtocol.Server;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
	/// <summary>
	/// Controls which body parts are returned.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<IncludeBody>))]
	public enum IncludeBody
	{
		/// <summary>
		/// Contains no body (only attributes)
		/// </summary>
		[Description("name=none;localize=true"), DataMember(Name = "none")]
		None,

		/// <summary>
		/// Contains plaintext body
		/// </summary>
		[Description("name=plain;localize=true"), DataMember(Name = "plain")]
		Plain,

		/// <summary>
		/// Contains html body
		/// </summary>
		[Description("name=html;localize=true"), DataMember(Name = "html")]
		Html,

		/// <summary>
		/// Contains plaintext and html body
		/// </summary>
		[Description("name=plainAndHtml;localize=true"), DataMember(Name = "plainAndHtml")]
		PlainAndHtml,

		/// <summary>
		/// Contains html body (fallback on plaintext if no html body exists)
		/// </summary>
		[Description("name=htmlOrPlain;localize=true"), DataMember(Name = "htmlOrPlain")]
		HtmlOrPlain,

		/// <summary>
		/// Contains plaintext body (fallback on html body if no plaintext body exists)
		/// </summary>
		[Description("name=plainOrHtml;localize=true"), DataMember(Name = "plainOrHtml")]
		PlainOrHtml,

		/// <summary>
		/// Contains html body converted to plaintext.
		/// If no html body exists then plaintext is available as fallback
		/// </summary>
		[Description("name=htmlAsPlaintext;localize=true"), DataMember(Name = "htmlAsPlaintext")]
		HtmlAsPlaintext,

		/// <summary>
		/// Contains html body converted to plaintext (fallback on plaintext if no html body exists)
		/// If no html nor plaintext body exists then nothing is available as fallback
		/// </summary>
		[Description("name=htmlAsPlaintextOrPlain;localize=true"), DataMember(Name = "htmlAsPlaintextOrPlain")]
		HtmlAsPlaintextOrPlain,

		/// <summary>
		/// Contains plaintext body (fallback on html body converted to plaintext if no plaintext body exists).
		/// If no plaintext nor html body exists then nothing is available as fallback
		/// </summary>
		[Description("name=plainOrHtmlAsPlaintext;localize=true"), DataMember(Name = "plainOrHtmlAsPlaintext")]
		PlainOrHtmlAsPlaintext,
	}

	/// <summary>
	/// Special mail folder type.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<SpecialMailFolderType>))]
	public enum SpecialMailFolderType
	{
		/// <summary>
		/// No special type.
		/// </summary>
		[Description("name=none;localize=true"), DataMember(Name = "none")]
		None,

		/// <summary>
		/// Inbox special type.
		/// </summary>
		[Description("name=inbox;localize=true"), DataMember(Name = "inbox")]
		Inbox,

		/// <summary>
		/// Outbox special type.
		/// </summary>
		[Description("name=outbox;localize=true"), DataMember(Name = "outbox")]
		Outbox,

		/// <summary>
		/// Sent special type.
		/// </summary>
		[Description("name=sent;localize=true"), DataMember(Name = "sent")]
		Sent,

		/// <summary>
		/// Trash special type.
		/// </summary>
		[Description("name=trash;localize=true"), DataMember(Name = "trash")]
		Trash,

		/// <summary>
		/// Drafts special type.
		/// </summary>
		[Description("name=drafts;localize=true"), DataMember(Name = "drafts")]
		Drafts,

		/// <summary>
		/// Spam special type.
		/// </summary>
		[Description("name=spam;localize=true"), DataMember(Name = "spam")]
		Spam,

		/// <summary>
		/// Archive special type.
		/// </summary>
		[Description("name=archive;localize=true"), DataMember(Name = "archive")]
		Archive,

		/// <summary>
		/// All special type.
		/// </summary>
		[Description("name=all;localize=true"), DataMember(Name = "all")]
		All,
	}

	/// <summary>
	/// Type of send email operation
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<EmailReplyType>))]
	public enum EmailReplyType
	{
		/// <summary>
		/// Compose a new email
		/// </summary>
		[Description("name=new;localize=true"), DataMember(Name = "new")]
		New,

		/// <summary>
		/// Compose a email reply
		/// </summary>
		[Description("name=reply;localize=true"), DataMember(Name = "reply")]
		Reply,

		/// <summary>
		/// Compose a email forward
		/// </summary>
		[Description("name=forward;localize=true"), DataMember(Name = "forward")]
		Forward,
	}

	/// <summary>
	/// Field by which conversations in results are sorted.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<ConversationSearchSortBy>))]
	public enum ConversationSearchSortBy
	{
		/// <summary>
		/// Sort by date received.
		/// </summary>
		[Description("name=receivedDate;localize=true"), DataMember(Name = "receivedDate")]
		ReceivedDate,

		/// <summary>
		/// Sort by date delivered.
		/// </summary>
		[Description("name=deliveredDate;localize=true"), DataMember(Name = "deliveredDate")]
		DeliveredDate,

		/// <summary>
		/// Sort by date sent (date in date header).
		/// </summary>
		[Description("name=sentDate;localize=true"), DataMember(Name = "sentDate")]
		SentDate,

		/// <summary>
		/// Sort by subject.
		/// </summary>
		[Description("name=subject;localize=true"), DataMember(Name = "subject")]
		Subject,

		/// <summary>
		/// Sort by senders.
		/// </summary>
		[Description("name=senders;localize=true"), DataMember(Name = "senders")]
		Senders,

		/// <summary>
		/// Sort by recipients.
		/// (Own mailboxes are excluded)
		/// </summary>
		[Description("name=recipients;localize=true"), DataMember(Name = "recipients")]
		Recipients,

		/// <summary>
		/// Sort by message count.
		/// </summary>
		[Description("name=messageCount;localize=true"), DataMember(Name = "messageCount")]
		MessageCount,

		/// <summary>
		/// Sort by flagged.
		/// </summary>
		[Description("name=isFlagged;localize=true"), DataMember(Name = "isFlagged")]
		IsFlagged,

		/// <summary>
		/// Sort by has attachments.
		/// </summary>
		[Description("name=hasAttachments;localize=true"), DataMember(Name = "hasAttachments")]
		HasAttachments,

		/// <summary>
		/// Sort by has signed messages.
		/// </summary>
		[Description("name=hasSignedMessages;localize=true"), DataMember(Name = "hasSignedMessages")]
		HasSignedMessages,

		/// <summary>
		/// Sort by has encrypted messages.
		/// </summary>
		[Description("name=hasEncryptedMessages;localize=true"), DataMember(Name = "hasEncryptedMessages")]
		HasEncryptedMessages,

		/// <summary>
		/// Sort by pinned.
		/// </summary>
		[Description("name=isPinned;localize=true"), DataMember(Name = "isPinned")]
		IsPinned,

		/// <summary>
		/// Sort by unread.
		/// </summary>
		[Description("name=isUnread;localize=true"), DataMember(Name = "isUnread")]
		IsUnread,

		/// <summary>
		/// Sort by snoozed.
		/// </summary>
		[Description("name=isSnoozed;localize=true"), DataMember(Name = "isSnoozed")]
		IsSnoozed,

		/// <summary>
		/// Sort by has email messages with tracking pixels.
		/// </summary>
		[Description("name=hasMessagesWithTrackingPixel;localize=true"), DataMember(Name = "hasMessagesWithTrackingPixel")]
		HasMessagesWithTrackingPixel,

		/// <summary>
		/// Sort by has notes.
		/// </summary>
		[Description("name=hasNotes;localize=true"), DataMember(Name = "hasNotes")]
		HasNotes,

		/// <summary>
		/// Sort by preview (inner content).
		/// Useful for sorting by phone numbers (Like sorting numbers in spreadsheet).
		/// </summary>
		[Description("name=preview;localize=true"), DataMember(Name = "preview")]
		Preview,

		/// <summary>
		/// Sort by category.
		/// </summary>
		[Description("name=category;localize=true"), DataMember(Name = "category")]
		Category,
	}

	/// <summary>
	/// Field by which email messages in results are sorted.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<EmailSearchSortBy>))]
	public enum EmailSearchSortBy
	{
		/// <summary>
		/// Sort by date received.
		/// </summary>
		[Description("name=receivedDate;localize=true"), DataMember(Name = "receivedDate")]
		ReceivedDate,

		/// <summary>
		/// Sort by date delivered.
		/// </summary>
		[Description("name=deliveryDate;localize=true"), DataMember(Name = "deliveryDate")]
		DeliveryDate,

		/// <summary>
		/// Sort by date sent (date in date header).
		/// </summary>
		[Description("name=sentDate;localize=true"), DataMember(Name = "sentDate")]
		SentDate,

		/// <summary>
		/// Sort by origination date (date used for displaying position in mailbox).
		/// </summary>
		[Description("name=originationDate;localize=true"), DataMember(Name = "originationDate")]
		OriginationDate,

		/// <summary>
		/// Sort by subject.
		/// </summary>
		[Description("name=subject;localize=true"), DataMember(Name = "subject")]
		Subject,

		/// <summary>
		/// Sort by sender.
		/// </summary>
		[Description("name=from;localize=true"), DataMember(Name = "from")]
		From,

		/// <summary>
		/// Sort by recipients.
		/// </summary>
		[Description("name=to;localize=true"), DataMember(Name = "to")]
		To,

		/// <summary>
		/// Sort by importance.
		/// </summary>
		[Description("name=importance;localize=true"), DataMember(Name = "importance")]
		Importance,

		/// <summary>
		/// Sort by flagged.
		/// </summary>
		[Description("name=isFlagged;localize=true"), DataMember(Name = "isFlagged")]
		IsFlagged,

		/// <summary>
		/// Sort by has attachments.
		/// </summary>
		[Description("name=hasAttachments;localize=true"), DataMember(Name = "hasAttachments")]
		HasAttachments,

		/// <summary>
		/// Sort by signed.
		/// </summary>
		[Description("name=isSigned;localize=true"), DataMember(Name = "isSigned")]
		IsSigned,

		/// <summary>
		/// Sort by encrypted.
		/// </summary>
		[Description("name=isEncrypted;localize=true"), DataMember(Name = "isEncrypted")]
		IsEncrypted,

		/// <summary>
		/// Sort by unread.
		/// </summary>
		[Description("name=isUnread;localize=true"), DataMember(Name = "isUnread")]
		IsUnread,

		/// <summary>
		/// Sort by pinned.
		/// </summary>
		[Description("name=isPinned;localize=true"), DataMember(Name = "isPinned")]
		IsPinned,

		/// <summary>
		/// Sort by size.
		/// </summary>
		[Description("name=size;localize=true"), DataMember(Name = "size")]
		Size,

		/// <summary>
		/// Sort by snoozed.
		/// </summary>
		[Description("name=isSnoozed;localize=true"), DataMember(Name = "isSnoozed")]
		IsSnoozed,

		/// <summary>
		/// Sort by tracking pixel/s.
		/// </summary>
		[Description("name=hasTrackingPixel;localize=true"), DataMember(Name = "hasTrackingPixel")]
		HasTrackingPixel,

		/// <summary>
		/// Sort by has notes.
		/// </summary>
		[Description("name=hasNotes;localize=true"), DataMember(Name = "hasNotes")]
		HasNotes,

		/// <summary>
		/// Sort by preview (inner content).
		/// Useful for sorting by phone numbers (Like sorting numbers in spreadsheet).
		/// </summary>
		[Description("name=preview;localize=true"), DataMember(Name = "preview")]
		Preview,

		/// <summary>
		/// Sort by category.
		/// </summary>
		[Description("name=category;localize=true"), DataMember(Name = "category")]
		Category,
	}

	[JsonSerializable(typeof(EmailContentDto))]
	[JsonSerializable(typeof(EmailContentDto[]))]
	[JsonSerializable(typeof(EmailContentDto.RelatedBody))]
	[JsonSerializable(typeof(ConversationDto))]
	[JsonSerializable(typeof(EmailSearchResultDto))]
	[JsonSerializable(typeof(ConversationSearchResultDto))]
	[JsonSerializable(typeof(EmailSearchResultDto[]))]
	[JsonSerializable(typeof(ConversationSearchResultDto[]))]
	[JsonSerializable(typeof(EmailAttachmentDto))]
	[JsonSerializable(typeof(EmailAttachmentDto[]))]
	[JsonSerializable(typeof(AttachmentsResultDto.EmailAttachmentQueryResultDto))]
	[JsonSerializable(typeof(AttachmentsResultDto.EmailAttachmentQueryResultDto[]))]
	[JsonSerializable(typeof(AttachmentsResultDto.ConversationAttachmentQueryResultDto))]
	[JsonSerializable(typeof(AttachmentsResultDto.ConversationAttachmentQueryResultDto[]))]
	[JsonSerializable(typeof(NameAddressDto))]
	[JsonSerializable(typeof(NameAddressDto[]))]
	[JsonSerializable(typeof(EmailFolderDto))]
	[JsonSerializable(typeof(EmailFolderDto[]))]
	[JsonSerializable(typeof(EmailTaskDto))]
	[JsonSerializable(typeof(EmailTaskDto[]))]
	[JsonSerializable(typeof(EmailAccountDto))]
	[JsonSerializable(typeof(EmailAccountDto[]))]
	[JsonSerializable(typeof(EmailNoteDto))]
	[JsonSerializable(typeof(EmailNoteDto[]))]
	[JsonSerializable(typeof(EmailCategoryDto))]
	[JsonSerializable(typeof(EmailCategoryDto[]))]
	[JsonSerializable(typeof(EmailSnoozeCreateResult))]
	[JsonSerializable(typeof(EmailSnoozeCreateResult[]))]
	[JsonSerializable(typeof(EmailSnoozeDeleteResult))]
	[JsonSerializable(typeof(EmailSnoozeDeleteResult[]))]
	[JsonSerializable(typeof(EmailSnoozeItemDto))]
	[JsonSerializable(typeof(EmailSnoozeItemDto[]))]
	[JsonSerializable(typeof(EmailSendResult))]
	[JsonSerializable(typeof(EmailSendResult[]))]
	[JsonSerializable(typeof(GpgOperationResultDto))]
	[JsonSerializable(typeof(GpgOperationResultDto[]))]
	[JsonSerializable(typeof(VerifyGpgKeyResultDto))]
	[JsonSerializable(typeof(VerifyGpgKeyResultDto[]))]
	// Enums
#pragma warning disable SYSLIB1224 // Resolves an error in source generator
	[JsonSerializable(typeof(EmailReplyType), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(MailClassification), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(MailImportance), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(IncludeBody), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(SpecialMailFolderType), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(ConversationSearchSortBy), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(SortOrder), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSearchSortBy), GenerationMode = JsonSourceGenerationMode.Serialization)]
#pragma warning restore SYSLIB1224
	[JsonSourceGenerationOptions(
		JsonSerializerDefaults.Web,
		DefaultBufferSize = 16 * 1024,
		WriteIndented = false,
		GenerationMode = JsonSourceGenerationMode.Serialization,
		UseStringEnumConverter = false,
		IncludeFields = false,
		IgnoreReadOnlyFields = true,
		IgnoreReadOnlyProperties = true,
		PropertyNameCaseInsensitive = true,
		PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
		RespectNullableAnnotations = true
		)]
	internal sealed partial class EmailToolsJsonContext : JsonSerializerContext
	{
		// A static constructor runs before the first access to any static member, including
		// Default, so the converters are in place before Default.Options can be used.
		// JsonSerializerOptions become read-only after their first use for serialization, and
		// adding converters after that throws. This call therefore has to stay here rather than in
		// code that might run after a tool has already written output.
		static EmailToolsJsonContext()
		{
			// Ensures the generated SnakeCaseEnumConverter wrappers are appended before STJ's built-in enum converter.
			GeneratedSnakeCaseEnumConverters.Configure(Default.Options);
		}
	}

#pragma warning disable SYSLIB1224 // Resolves an error in source generator
	/// <summary>
	/// Second context for the MCP server path. It registers the same result and enum types with the
	/// same options, and only the enum converter setup in its static constructor differs. Keep both
	/// type lists and both option blocks in step. A type missing here cannot be serialized through
	/// this context, and an option that differs changes the JSON seen by MCP clients compared with
	/// other callers. Each entry repeats the serialization-only generation mode, so this context
	/// also only writes these types and cannot read them back.
	/// </summary>
	[JsonSerializable(typeof(EmailContentDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailContentDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailContentDto.RelatedBody), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(ConversationDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSearchResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(ConversationSearchResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSearchResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(ConversationSearchResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailAttachmentDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailAttachmentDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(AttachmentsResultDto.EmailAttachmentQueryResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(AttachmentsResultDto.EmailAttachmentQueryResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(AttachmentsResultDto.ConversationAttachmentQueryResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(AttachmentsResultDto.ConversationAttachmentQueryResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(NameAddressDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(NameAddressDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailFolderDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailFolderDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailTaskDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailTaskDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailAccountDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailAccountDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailNoteDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailNoteDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailCategoryDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailCategoryDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeCreateResult), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeCreateResult[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeDeleteResult), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeDeleteResult[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeItemDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSnoozeItemDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSendResult), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSendResult[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(GpgOperationResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(GpgOperationResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(VerifyGpgKeyResultDto), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(VerifyGpgKeyResultDto[]), GenerationMode = JsonSourceGenerationMode.Serialization)]
	// Enums
	[JsonSerializable(typeof(EmailReplyType), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(MailClassification), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(MailImportance), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(IncludeBody), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(SpecialMailFolderType), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(ConversationSearchSortBy), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(SortOrder), GenerationMode = JsonSourceGenerationMode.Serialization)]
	[JsonSerializable(typeof(EmailSearchSortBy), GenerationMode = JsonSourceGenerationMode.Serialization)]
#pragma warning restore SYSLIB1224
	[JsonSourceGenerationOptions(
		JsonSerializerDefaults.Web,
		DefaultBufferSize = 16 * 1024,
		WriteIndented = false,
		GenerationMode = JsonSourceGenerationMode.Serialization,
		UseStringEnumConverter = false,
		IncludeFields = false,
		IgnoreReadOnlyFields = true,
		IgnoreReadOnlyProperties = true,
		PropertyNameCaseInsensitive = true,
		PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
		RespectNullableAnnotations = true
		)]
	internal sealed partial class EmailToolsMcpJsonContext : JsonSerializerContext
	{
		// Same ordering rule as the other context: the MCP enum converters must be added to
		// Default.Options before the options are first used. After that the options are read-only
		// and adding converters throws.
		static EmailToolsMcpJsonContext()
		{
			// Ensures the generated MCP SnakeCaseEnumConverter wrappers are appended before STJ's built-in enum converter.
			GeneratedSnakeCaseEnumConverters.Configure(Default.Options);
		}
	}
}
