using System.ComponentModel;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Mail.Composing;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// One attachment of an email being created (see LoadAttachmentsAsync): a local file, an
    /// attachment already known by its ID, base64 content, or a whole email attached as a message.
    /// </summary>
    [Description("An attachment of the email. Use exactly one of the shapes: \"file\" (a local file path), \"reference\" (an attachment ID returned by another tool), \"blob\" (base64 content), or \"email\" (an email attached as a message).")]
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
    [JsonDerivedType(typeof(AttachmentFromFileDto), typeDiscriminator: "file")]
    [JsonDerivedType(typeof(ReferencedAttachmentDto), typeDiscriminator: "reference")]
    [JsonDerivedType(typeof(AttachmentFromBlobDto), typeDiscriminator: "blob")]
    [JsonDerivedType(typeof(AttachmentFromEmailDto), typeDiscriminator: "email")]
    internal abstract class CreateEmailAttachmentDto;

    [Description("Attaches a local file.")]
    internal sealed class AttachmentFromFileDto : CreateEmailAttachmentDto
    {
        [Description("Absolute path of the file to attach.")]
        public required string SourcePath { get; init; }

        [Description("The file name the attachment gets in the email.")]
        public required string FileName { get; init; }

        [Description("The media type of the attachment; detected from the file name when omitted.")]
        public string? ContentType { get; init; }

        [Description("Content ID, for an inline attachment referenced from the HTML body by cid:.")]
        public string? ContentId { get; init; }
    }

    [Description("Attaches an attachment known by its ID (from an email or a file attached to the prompt).")]
    internal sealed class ReferencedAttachmentDto : CreateEmailAttachmentDto
    {
        [Description("The attachment ID.")]
        public required string AttachmentId { get; init; }

        [Description("The file name the attachment gets in the email; the original name when omitted.")]
        public string? FileName { get; init; }

        [Description("Content ID, for an inline attachment referenced from the HTML body by cid:.")]
        public string? ContentId { get; init; }
    }

    [Description("Attaches content given as base64.")]
    internal sealed class AttachmentFromBlobDto : CreateEmailAttachmentDto
    {
        [Description("The attachment content, base64 encoded.")]
        public required string Base64Content { get; init; }

        [Description("The file name the attachment gets in the email.")]
        public required string FileName { get; init; }

        [Description("The media type of the attachment; detected from the file name when omitted.")]
        public string? ContentType { get; init; }

        [Description("Content ID, for an inline attachment referenced from the HTML body by cid:.")]
        public string? ContentId { get; init; }
    }

    [Description("Attaches a whole email as a message.")]
    internal sealed class AttachmentFromEmailDto : CreateEmailAttachmentDto
    {
        [Description("The ID of the email to attach.")]
        public required string EmailId { get; init; }
    }

    /// <summary>
    /// What creating an email resolved from the tool's arguments: the account and its mail
    /// account and outbox, the original email of a reply or forward, the signature, and the
    /// parsed addresses.
    /// </summary>
    internal sealed class CreateEmailContext
    {
        public required string AccountId { get; init; }
        public required IAccountWithFolder Account { get; init; }
        public MailAccount? MailAccount { get; init; }
        public Folder? OutboxFolder { get; init; }
        public EmailReplyType Type { get; init; }
        public string? OriginalEmailId { get; init; }
        public MailItem? OriginalMail { get; init; }
        public SendResponseType ResponseType { get; init; }
        public Snippet? Signature { get; init; }
        public SignaturePosition SignaturePosition { get; init; }
        public required MailAddress FromAddr { get; init; }
        public required MailAddressCollection ToAddrs { get; init; }
        public required MailAddressCollection CcAddrs { get; init; }
        public required MailAddressCollection BccAddrs { get; init; }
        public bool DraftOnly { get; init; }
    }
}
