/*
 * Pairs a MIME content part with the recipients it goes to; the envelope constructor copies To,
 * CC, Bcc, Sender and From into a new MailRecipientInfo, where null lists become empty ones.
 */
using RenriVel.Mail;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

public class ContentRecipientPair
{
    private readonly IMimePart content;
    private readonly MailRecipientInfo recipient;

    public ContentRecipientPair(IMimePart content, IMailEnvelope envelope)
        : this(content, new MailRecipientInfo(envelope.To, envelope.CC, envelope.Bcc, envelope.Sender, envelope.From))
    { }

    public ContentRecipientPair(IMimePart content, MailRecipientInfo recipient)
    {
        this.content = content;
        this.recipient = recipient;
    }

    public IMimePart Content
    {
        get { return content; }
    }

    public MailRecipientInfo Recipient
    {
        get { return recipient; }
    }
}
