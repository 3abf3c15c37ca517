/*
 * Pairs a mail address with the contact it belongs to; the contact may be null.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

public class MassMailRecipient
{
    public readonly MailAddress MailAddress;
    public readonly ContactItem? ContactItem;

    public MassMailRecipient(ContactItem? contact, MailAddress address)
    {
        MailAddress = address;
        ContactItem = contact;
    }
}
