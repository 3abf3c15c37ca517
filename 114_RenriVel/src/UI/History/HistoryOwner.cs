/*
 * Describes whose conversation history is wanted. It holds either a contact with its e-mail
 * addresses, Skype names and other IM accounts, or, through ForAll, everyone. The lists start
 * empty and can only be replaced during object initialization.
 */
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.History
{
    public class HistoryOwner
    {
        public IList<MailAddress> EmailAddresses { get; init; } = new List<MailAddress>();

        public IList<string> SkypeNames { get; init; } = new List<string>();

        public List<ContactIM> IMAccounts { get; init; } = new List<ContactIM>();

        public IContact Contact { get; init; }

        public bool ForAll { get; init; }

        public bool ContainsAnyOfEmailAddresses(IReadOnlySet<string> emails)
        {
            // Only the address text of each MailAddress is compared, and the passed set's own
            // comparison decides what counts as a match.
            return emails.Overlaps(EmailAddresses.Select(x => x.Address));
        }
    }
}
