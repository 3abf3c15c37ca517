namespace RenriVel.Mail;

/// <summary>
/// The envelope of a message: the header fields an IMAP ENVELOPE carries (RFC 3501), plus the
/// References and the importance.
/// </summary>
public interface IMailEnvelope
{
    DateTime OriginationDate { get; }

    string Subject { get; }

    MailAddress From { get; }

    MailAddress Sender { get; }

    MailAddress ReplyTo { get; }

    MailAddressCollection To { get; }

    MailAddressCollection CC { get; }

    MailAddressCollection Bcc { get; }

    MessageIdCollection InReplyTo { get; }

    MessageIdCollection References { get; }

    MessageId MessageId { get; }

    MailImportance Importance { get; }
}
