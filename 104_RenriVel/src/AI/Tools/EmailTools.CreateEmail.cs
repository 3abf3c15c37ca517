/*
 * Defines the attachment shapes a caller can pass when creating an email, and turns the raw
 * creation arguments into a checked CreateEmailContext. ValidateAndResolveContext loads the
 * original email for a reply or forward and uses its account when none is given. It then checks
 * that the sender is one of the account's addresses and maps the reply type to a response type. It
 * also picks the signature from the mail account's preset for that sender. Recipient arrays are
 * parsed by ParseAddresses, and every refusal is raised through utils.CreateException.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.AppLinks;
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

    /// <summary>
    /// Chosen when the JSON carries "kind": "file", as the JsonDerivedType on the base maps it;
    /// SourcePath and FileName are declared required, so both must be present when the object is
    /// built.
    /// </summary>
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

    /// <summary>
    /// The "reference" shape: only AttachmentId is required, while FileName and ContentId are
    /// optional overrides.
    /// </summary>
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

    /// <summary>
    /// The "blob" shape: the content and a file name are both required, as with the file shape;
    /// ContentType and ContentId are optional.
    /// </summary>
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

    /// <summary>
    /// The "email" shape carries only the ID of the email to attach, with no file name, media type
    /// or content ID.
    /// </summary>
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
        /// <summary>
        /// Null when the email is only saved as a draft, and also when MailAccount is null, because
        /// the lookup goes through mailAccount?.
        /// </summary>
        public Folder? OutboxFolder { get; init; }
        public EmailReplyType Type { get; init; }
        /// <summary>
        /// Stored as the caller passed it, even for a new email, while OriginalMail below is loaded
        /// only for Reply and Forward.
        /// </summary>
        public string? OriginalEmailId { get; init; }
        public MailItem? OriginalMail { get; init; }
        public SendResponseType ResponseType { get; init; }
        /// <summary>
        /// Stays null, and the position stays BeforeQuotedText, when the account is not a
        /// MailAccount and has no preset to read.
        /// </summary>
        public Snippet? Signature { get; init; }
        public SignaturePosition SignaturePosition { get; init; }
        public required MailAddress FromAddr { get; init; }
        public required MailAddressCollection ToAddrs { get; init; }
        public required MailAddressCollection CcAddrs { get; init; }
        public required MailAddressCollection BccAddrs { get; init; }
        /// <summary>
        /// Always the negation of sendImmediately; OutboxFolder is looked up only when this is
        /// false.
        /// </summary>
        public bool DraftOnly { get; init; }
    }

    /// <summary>
    /// Resolves and checks what creating an email needs before anything is composed: the original
    /// email of a reply or forward (whose account is used when no account is given), the account,
    /// the sender (one of the account's addresses, the primary one when none is given), the
    /// recipients, and the signature the account's presets name for the sender and response type.
    /// </summary>
    private static CreateEmailContext ValidateAndResolveContext(
        ValidationUtils utils,
        string? accountId,
        EmailReplyType type,
        string? originalEmailId,
        string? from,
        string[]? to,
        string[]? cc,
        string[]? bcc,
        bool sendImmediately,
        string? subject)
    {
        // Only replies and forwards need an original email; for New it stays null and no ID is
        // required.
        MailItem? originalMail = null;
        if (type != EmailReplyType.New)
        {
            // The message names the lowered type; for example, type Reply without an ID gives
            // "originalEmailId is required to reply an email."
            if (string.IsNullOrWhiteSpace(originalEmailId))
                throw utils.CreateException($"{nameof(originalEmailId)} is required to {type.ToString().ToLowerInvariant()} an email.");
            originalMail = utils.GetEmailFromId(originalEmailId!);
        }

        // ??= replaces only a null accountId with the original mail's account. A blank accountId
        // is kept and fails the check below, as does a null one for a new email.
        accountId ??= originalMail != null ? ItemIdUtils.GetAccountId(originalMail.Folder.Account) : null;
        if (string.IsNullOrWhiteSpace(accountId))
            throw utils.CreateException($"{nameof(accountId)} is required to create a new email. Use `list_email_accounts` to discover valid account IDs and retry.");

        IAccountWithFolder account = utils.ValidateAndGetEmailAccount(accountId!);
        // Either the account itself or the mail account an IBindableAccount is bound to; for any
        // other account it is null, which means no signature and no outbox folder.
        MailAccount? mailAccount = account as MailAccount ?? (account as IBindableAccount)?.BindingAccount as MailAccount;

        // Either part may be null: a null primary address is handled by the checks below, and null
        // aliases are treated as an empty list.
        var (primaryAddress, aliases) = GetEmailAccountAddresses(account);
        MailAddress fromAddress;
        if (string.IsNullOrWhiteSpace(from))
        {
            // With no from given, the primary address is used; an account without one cannot send
            // and the call fails here.
            fromAddress = primaryAddress != null ? MailAddress.Parse(primaryAddress) : throw utils.CreateException($"Account '{accountId}' has no email address to send from.");
        }
        else
        {
            if (!MailAddress.TryParse(from, out fromAddress))
                throw utils.CreateException($"'{from}' is not a valid email address.");
            // The candidate senders are the primary address and the aliases, with nulls dropped; a
            // from address that parses but matches none of them is refused on the next line.
            var sendable = new[] { primaryAddress }.Concat(aliases ?? []).Where(address => address != null).Select(address => MailAddress.Parse(address!));
            if (!sendable.Any(address => address.EqualAddress(fromAddress)))
                throw utils.CreateException($"'{from}' is not an address of account '{accountId}'. Use `list_email_accounts` to see the addresses each account can send from.");
        }

        // Any type other than Reply or Forward, which means New, maps to SendResponseType.New.
        SendResponseType responseType = type switch
        {
            EmailReplyType.Reply => SendResponseType.Reply,
            EmailReplyType.Forward => SendResponseType.Forward,
            _ => SendResponseType.New,
        };

        Snippet? signature = null;
        // These defaults apply when there is no mail account; otherwise both are overwritten from
        // the preset.
        SignaturePosition signaturePosition = SignaturePosition.BeforeQuotedText;
        if (mailAccount != null)
        {
            // The preset is looked up by the sender's address, so the chosen from address decides
            // which signature and position apply.
            SignaturePreset preset = mailAccount.MailConfiguration.GetSignaturePresetForEmailAddress(fromAddress.Address);
            signaturePosition = preset.Position;
            // Forward uses the preset's Forward snippet and New uses its New snippet; Reply and
            // any other type fall to the Reply snippet, which is looked up by its unique ID.
            signature = Program.Snippets.GetByUniqueId(responseType switch
            {
                SendResponseType.Forward => preset.Forward,
                SendResponseType.New => preset.New,
                _ => preset.Reply,
            });
        }

        // Recipients are parsed inside the initializer, after the account and sender checks, so an
        // invalid recipient is reported only once everything above has passed.
        return new CreateEmailContext
        {
            AccountId = accountId!,
            Account = account,
            MailAccount = mailAccount,
            // Mails waiting to be sent are stored in the Sent folder marked as waiting, as the
            // compose window stores them, and the account's Send delivers them.
            OutboxFolder = sendImmediately ? mailAccount?.GetSpecialFolder(SpecialFolderType.Sent, true) : null,
            Type = type,
            OriginalEmailId = originalEmailId,
            OriginalMail = originalMail,
            ResponseType = responseType,
            Signature = signature,
            SignaturePosition = signaturePosition,
            FromAddr = fromAddress,
            ToAddrs = ParseAddresses(utils, to),
            CcAddrs = ParseAddresses(utils, cc),
            BccAddrs = ParseAddresses(utils, bcc),
            DraftOnly = !sendImmediately,
        };
    }

    /// <summary>
    /// A null array gives an empty collection. The first entry that fails to parse throws, naming
    /// that address, and no partial collection is returned.
    /// </summary>
    private static MailAddressCollection ParseAddresses(ValidationUtils utils, string[]? addresses)
    {
        var collection = new MailAddressCollection();
        foreach (string address in addresses ?? [])
        {
            if (!MailAddress.TryParse(address, out MailAddress parsed))
                throw utils.CreateException($"'{address}' is not a valid email address.");
            collection.Add(parsed);
        }
        return collection;
    }
}
