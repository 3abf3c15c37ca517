namespace RenriVel.Mail;

/// <summary>
/// An envelope given field by field: for messages composed here, converted from another
/// service, or read from a parsed header.
/// </summary>
public class MailEnvelope : IMailEnvelope
{
    /// <summary>
    /// A placeholder: the current time, an empty subject, no addresses and a new message id.
    /// </summary>
    public MailEnvelope()
        : this(DateTime.UtcNow, string.Empty, MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid,
            new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(), new MessageIdCollection(), MessageId.Random)
    {
    }

    public MailEnvelope(DateTime originationDate, string subject, MailAddress from, MailAddress sender, MailAddress replyTo,
        MailAddressCollection to, MailAddressCollection cc, MailAddressCollection bcc,
        MessageIdCollection inReplyTo, MessageIdCollection references, MessageId messageId,
        MailImportance importance = MailImportance.Normal)
    {
        OriginationDate = originationDate;
        Subject = subject;
        From = from ?? MailAddress.Invalid;
        Sender = sender ?? From;
        ReplyTo = replyTo ?? From;
        To = to;
        CC = cc;
        Bcc = bcc;
        InReplyTo = inReplyTo;
        References = references;
        MessageId = messageId;
        Importance = importance;
    }

    public DateTime OriginationDate { get; }

    public string Subject { get; }

    public MailAddress From { get; }

    public MailAddress Sender { get; }

    public MailAddress ReplyTo { get; }

    public MailAddressCollection To { get; }

    public MailAddressCollection CC { get; }

    public MailAddressCollection Bcc { get; }

    public MessageIdCollection InReplyTo { get; }

    public MessageIdCollection References { get; }

    public MessageId MessageId { get; }

    public MailImportance Importance { get; }
}
