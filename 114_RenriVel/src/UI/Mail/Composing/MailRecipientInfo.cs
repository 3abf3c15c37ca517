/*
 * Immutable set of recipient addresses plus sender, from and two flags; null address collections
 * are replaced by empty ones, so To, Cc and Bcc are never null.
 */
using RenriVel.Mail;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

public class MailRecipientInfo
{
    public MailRecipientInfo(
        MailAddressCollection? to,
        MailAddressCollection? cc,
        MailAddressCollection? bcc,
        MailAddress? sender,
        MailAddress? from)
        : this(to, cc, bcc, sender, from, false, false)
    { }

    public MailRecipientInfo(
        MailAddressCollection? to,
        MailAddressCollection? cc,
        MailAddressCollection? bcc,
        MailAddress? sender,
        MailAddress? from,
        bool dontSend,
        bool dontShow)
    {
        To = to ?? [];
        Cc = cc ?? [];
        Bcc = bcc ?? [];
        Sender = sender;
        From = from;
        DontSend = dontSend;
        DontShow = dontShow;
    }

    public MailAddressCollection To { get; }
    public MailAddressCollection Cc { get; }
    public MailAddressCollection Bcc { get; }
    public MailAddress? Sender { get; }
    public MailAddress? From { get; }
    public bool DontSend { get; }
    public bool DontShow { get; }

    /// <summary>
    /// Passes the current To, Cc and Bcc values straight back through the constructor without
    /// duplicating their contents.
    /// </summary>
    public MailRecipientInfo Copy()
    {
        return new MailRecipientInfo(To, Cc, Bcc, Sender, From, DontSend, DontShow);
    }
}
