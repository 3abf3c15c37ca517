/*
 * Declares the result shapes the email tools hand back: init-only property bags, set once when the
 * result is built and read when it is serialized, with no logic of their own. Members typed as
 * nullable are the ones a result may leave empty.
 */
namespace RenriVel.AI.Tools;

/// <summary>
/// Result types of the email tools, as the tools build them and their JSON contexts list them.
/// </summary>
internal static partial class EmailTools
{
    /// <summary>
    /// CanSend and IsOnline are separate flags, so an account can be listed even when it is offline
    /// or cannot send; ParentAccountId is null when there is no parent.
    /// </summary>
    internal sealed class EmailAccountDto
    {
        public string Id { get; init; }
        public string Url { get; init; }
        public string? ParentAccountId { get; init; }
        public string Name { get; init; }
        public string EmailAddress { get; init; }
        public bool CanSend { get; init; }
        public string[] Aliases { get; init; }
        public bool IsOnline { get; init; }
    }

    /// <summary>
    /// One email hit from a search; AccountId and FileAs may be null, while the IDs and URL are
    /// always set.
    /// </summary>
    internal sealed class EmailSearchResultDto
    {
        public string EmailId { get; init; }
        public string? AccountId { get; init; }
        public string FolderId { get; init; }
        public string Url { get; init; }
        public string? FileAs { get; init; }
    }

    /// <summary>
    /// A hit inside a single conversation, so it carries no account or FileAs, only the email,
    /// folder and URL.
    /// </summary>
    internal sealed class EmailSearchInConversationResultDto
    {
        public string EmailId { get; init; }
        public string FolderId { get; init; }
        public string Url { get; init; }
    }

    /// <summary>
    /// A conversation hit with two distinct IDs, ConversationItemId and ConversationId, plus the
    /// same optional account and FileAs as an email hit.
    /// </summary>
    internal sealed class ConversationSearchResultDto
    {
        public string ConversationItemId { get; init; }
        public string ConversationId { get; init; }
        public string? AccountId { get; init; }
        public string FolderId { get; init; }
        public string Url { get; init; }
        public string? FileAs { get; init; }
    }

    /// <summary>
    /// The three IDs the CreateEmail tool promises in its description: the account, email and
    /// conversation of the created email.
    /// </summary>
    internal sealed class CreateEmailResultDto
    {
        public string AccountId { get; init; }
        public string EmailId { get; init; }
        public string ConversationId { get; init; }
    }

    // The types below are listed only in the JSON contexts of EmailTools.42.cs; no tool builds
    // them, so they carry no members yet.
    internal sealed class EmailContentDto
    {
        internal sealed class RelatedBody;
    }

    internal sealed class ConversationDto;

    internal sealed class EmailAttachmentDto;

    internal sealed class AttachmentsResultDto
    {
        internal sealed class EmailAttachmentQueryResultDto;

        internal sealed class ConversationAttachmentQueryResultDto;
    }

    internal sealed class NameAddressDto;

    internal sealed class EmailTaskDto;

    internal sealed class EmailNoteDto;

    internal sealed class EmailCategoryDto;

    internal sealed class EmailSnoozeCreateResult;

    internal sealed class EmailSnoozeDeleteResult;

    internal sealed class EmailSnoozeItemDto;

    internal sealed class EmailSendResult;

    internal sealed class GpgOperationResultDto;

    internal sealed class VerifyGpgKeyResultDto;
}
