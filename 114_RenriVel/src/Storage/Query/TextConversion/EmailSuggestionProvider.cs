/*
 * Builds ranked e-mail address suggestions for a typed fragment, drawn from the recipients
 * history, all contacts, addresses found in account mail repositories and optional in-memory
 * sources. The detailed GetSuggestions overload fills one list in that order and stops taking new
 * sources once the limit is reached. Two local functions share its sets and variables to skip
 * duplicates, and only history entries get a non-zero score. After sorting and trimming,
 * history-backed entries are matched to real contacts through FindContactForRecipientHistory. The
 * interface overload wraps the results as QuerySuggestion objects that can remove their history
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Mail.Data;
using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Storage.Views;
using RenriVel.UI.Contacts;
using ContactUtils = RenriVel.Utils.ContactUtils;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Suggestion source that mixes several stores, so it reports no single folder or contact type.
/// </summary>
public class EmailSuggestionProvider : ISuggestionProvider
{
	/// <summary>
	/// Resolves the default contacts folder lazily; passed to the distribution-list helpers to
	/// expand members.
	/// </summary>
	private readonly Func<Folder> getDefaultFolderContact;

    private readonly AccountManager accountManager;

	private readonly RenriVel.Settings.Settings settings;

	public EmailSuggestionProvider(AccountManager accountManager, Func<Folder> getDefaultFolderContact, RenriVel.Settings.Settings settings)
	{
		this.accountManager = accountManager;
		this.getDefaultFolderContact = getDefaultFolderContact;
		this.settings = settings;
    }
	
    public Folder SuggestionFolder => null;

    public ContactType? SuggestionsContactType => null;

    /// <summary>
    /// Lazy iterator: the detailed overload runs on first enumeration, using the sent-folder
    /// setting and including history, contact names and distribution lists.
    /// </summary>
    public IEnumerable<QuerySuggestion> GetSuggestions(string text, int limit, CancellationToken token = default)
    {
        var suggestions = GetSuggestions(text, limit, true, true, settings.ShowSuggestionsFromSentFolder, true, token: token);
        foreach (var suggestion in suggestions)
        {
            var suggestionCopy = suggestion;
            // Only suggestions from the recipients history get a delegate, and it removes that
            // history item from the history folder; others cannot be removed.
            var removeOperation = suggestionCopy.HistoryItem != null
                ? new QuerySuggestion.RemoveSuggestionDelegate(() => 
                accountManager.RecipientsHistoryFolder.ContactItems.Remove(suggestionCopy.HistoryItem))
                : null;

            yield return new QuerySuggestion(suggestion.MailAddress.Name, suggestion.MailAddress.Address, suggestion, removeOperation);
        }
    }

    /// <param name="additionalSources"> 
    /// Used for additional source contacts/emails/mail addresses that are only in memory and not in DB yet
    /// </param>
    public List<EmailSuggestion> GetSuggestions(string text, int limit, bool includeRecipientsHistory, bool includingContactName, bool includeSentFolder, bool includeDistributionLists = true, IEnumerable<ContactWithAddress> additionalSources = null, System.Threading.CancellationToken token = default)
    {
        var recipientHistoryDistributionList = new List<ContactItem>();
        var suggestionsList = new List<EmailSuggestion>();
        // Tracks name-and-address pairs already suggested, so the same address under two different
        // names can still appear twice.
        var usedAddresses = new HashSet<MailAddress>();
        // Case-insensitive set of bare addresses; only AddFromMailAddress checks it, so a mailbox
        // or extra address already given by a contact is not repeated.
        var usedEmailAddresses = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        string emailAddress = null;
        bool hasSpecialCharacters;

        // Empty or whitespace text returns the empty list before any store is queried.
        if (string.IsNullOrWhiteSpace(text))
            return suggestionsList;

        // A quote or angle bracket means the text looks like a formatted address such as a name
        // followed by an address in angle brackets, so AddFromMailAddress then matches against the
        // full string form.
        hasSpecialCharacters = text.IndexOfAny(['"', '<', '>']) >= 0;

        var filter = BooleanQuery.MatchAny(
            new NameQuery(text, true),
            new MailQuery(text, true));
        // History entries are added without checking the limit; the list can grow past it here and
        // is trimmed after sorting.
        if (includeRecipientsHistory)
        {
            var contacts = accountManager.RecipientsHistoryFolder.CreateFilteredFolder(filter, false).ContactItems;
            foreach (var contact in contacts)
            {
                // Cancellation only breaks the loops; whatever was gathered is still sorted and
                // returned.
                if (token.IsCancellationRequested)
                    break;

                if (!includeDistributionLists && contact.Type == ContactType.DistributionList)
                    continue;

                foreach (var email in contact.Emails)
                {
                    if (token.IsCancellationRequested)
                        break;

                    var daysSinceContacted = (DateTime.UtcNow - contact.LastSend).TotalDays;
                    var recencyScore =
                        daysSinceContacted < 2 ? 7 :
                        daysSinceContacted < 7 ? 6 :
                        daysSinceContacted < 14 ? 5 :
                        daysSinceContacted < 30 ? 4 :
                        daysSinceContacted < 90 ? 3 :
                        daysSinceContacted < 180 ? 2 :
                        1;
                    // Send count adds tens on a log base 2.5 scale, recency adds 1 to 7; for
                    // example 10 sends give log about 2.51, rounded to 3, so 30, and a last send 3
                    // days ago adds 6 for a score of 36. A count of 0 is raised to 1, giving 0
                    // plus recency.
                    var score = (Math.Round(Math.Log(Math.Max(contact.SendCount, 1), 2.5)) * 10) + recencyScore;
                    emailAddress = email.Email.Address;
                    var mailAddress = MailAddress.CreateFromValid(includingContactName ? contact.Caption : null, emailAddress);
                    // A false result means this exact name and address pair is already suggested,
                    // so the entry is skipped.
                    if (usedAddresses.Add(mailAddress))
                    {
                        usedEmailAddresses.Add(emailAddress);
                        // When the caption is just the address, the nameless form is also marked
                        // used so a bare address from a later source is not added again.
                        if (contact.Caption == emailAddress)
                            usedAddresses.Add(MailAddress.CreateFromValid(null, email.Email.Address));
                        // History distribution lists only yield a suggestion if the address has
                        // the list suffix and decodes to a stored contact; otherwise nothing is
                        // added for them.
                        if (contact.Type == ContactType.DistributionList)
                        {
                            if (emailAddress.EndsWith("@distributionlist.local", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var originalContact = ContactUtils.DecodeDistributionListFromRecipientHistory(emailAddress, accountManager);
                                if (originalContact != null)
                                {
                                    // prevent creating temporary contact multiple times
                                    recipientHistoryDistributionList.Add(originalContact);
                                    emailAddress = ContactUtils.GetEmailsFromDistributionList(originalContact, getDefaultFolderContact, 3);
                                    suggestionsList.Add(new EmailSuggestion(originalContact.Caption, emailAddress, mailAddress, originalContact, contact, score));
                                }
                            }
                        }
                        else suggestionsList.Add(new EmailSuggestion(contact.Caption, emailAddress, mailAddress, null, contact, score));

                    }
                }
            }
        }

        // Each later source runs only while under the limit and checks it again per item.
        if (suggestionsList.Count < limit)
        {
            // The view gets CancellationToken.None, so the caller's token is honoured only by the
            // checks in the loop.
            var allContacts = accountManager.AllContactsFolder.CreateFilteredFolder(filter, false).CreateContactView(DiscardingUIDispatcher.Instance, CancellationToken.None);
            foreach (var contact in allContacts)
            {
                if (token.IsCancellationRequested)
                    break;

                if (suggestionsList.Count >= limit)
                    break;

                AddFromContactItem(contact);
            }
        }

        if (includeSentFolder && suggestionsList.Count < limit)
        {
            // Only accounts with folders, a mail repository and not of type DataFileAccount are
            // searched for matching addresses.
            foreach (var suggestionsAddress in accountManager.AllAccounts.OfType<IAccountWithFolder>()
                .Where(a => a.ItemRepositories.MailRepository != null && a is not DataFileAccount)
                .Select(a => a.ItemRepositories.MailRepository)
                .SelectMany(repositories => repositories.FindMailAddresses(text)))
            {
                if (suggestionsList.Count >= limit)
                    break;

                AddFromMailAddress(suggestionsAddress);
            }
        }

        if (additionalSources != null && suggestionsList.Count < limit)
        {
            foreach (var recipient in additionalSources)
            {
                if (token.IsCancellationRequested)
                    break;

                if (suggestionsList.Count >= limit)
                    break;

                // An extra source may add both its contact entries and its bare address, with the
                // limit checked between the two.
                if (recipient.Contact != null)
                {
                    AddFromContactItem(recipient.Contact, filterContacts: true);
                }

                if (suggestionsList.Count >= limit)
                    break;

                AddFromMailAddress(recipient.Address);
            }
        }

        suggestionsList.Sort();
        // The sort uses EmailSuggestion's own ordering, so the kept entries are the first ones in
        // that order.
        suggestionsList = suggestionsList.Take(limit).ToList();

        // History-backed entries take the caption and contact of a matching stored contact when
        // one is found, then the list is sorted again after those changes.
        foreach (var suggestion in suggestionsList.Where(itm => itm.HistoryItem != null))
        {
            var result = FindContactForRecipientHistory(suggestion.Caption, suggestion.MailAddress.Address, includeDistributionLists);
            if (result.HasValue)
            {
                suggestion.Caption = result.Value.DisplayCaption;
                suggestion.Contact = result.Value.Contact;
            }
        }

        suggestionsList.Sort();
        return suggestionsList;

        // Shares the outer locals, including emailAddress, and adds entries with score 0. A
        // distribution list while includeDistributionLists is false falls to the later branches
        // and is handled like any contact.
        void AddFromContactItem(ContactItem contact, bool filterContacts = false)
		    {
		        if (contact.Type == ContactType.DistributionList && includeDistributionLists)
		        {
		            if (recipientHistoryDistributionList.Contains(contact))
		                return;

		            // If the list's names match the text, one entry stands for the whole list;
		            // otherwise each member address containing the text becomes its own entry.
		            if (ContainsTextInDistributionListHeader())
		            {
		                emailAddress = ContactUtils.GetEmailsFromDistributionList(contact, getDefaultFolderContact, 3);
		                var mailAddress = MailAddress.CreateFromValid(includingContactName ? contact.Caption : null, emailAddress);
		                if (usedAddresses.Add(mailAddress))
		                {
		                    usedEmailAddresses.Add(mailAddress.Address);
		                    suggestionsList.Add(new EmailSuggestion(contact.Caption, emailAddress, mailAddress, contact, 0));
		                }
		            }
		            else
		            {
		                foreach (var dlEmail in BaseCommonOperations.GetEmailsFromDistributionList(contact, getDefaultFolderContact))
		                {
		                    emailAddress = dlEmail;
		                    if (emailAddress != null && emailAddress.Contains(text, StringComparison.CurrentCultureIgnoreCase))
		                    {
		                        var mailAddress = MailAddress.CreateFromValid(includingContactName ? contact.Caption : null, emailAddress);
		                        if (usedAddresses.Add(mailAddress))
		                        {
		                            usedEmailAddresses.Add(mailAddress.Address);
		                            suggestionsList.Add(new EmailSuggestion(contact.Caption, emailAddress, mailAddress, contact, 0));
		                        }
		                    }
		                }
		            }
		        }
		        else if (!filterContacts || ContainsTextInDistributionListHeader())
		        {
		            foreach (var email in contact.Emails)
		            {
		                emailAddress = email.Email.Address;
		                var mailAddress = MailAddress.CreateFromValid(includingContactName ? contact.Caption : null, emailAddress);
		                if (usedAddresses.Add(mailAddress))
		                {
		                    usedEmailAddresses.Add(mailAddress.Address);
		                    suggestionsList.Add(new EmailSuggestion(contact.Caption, emailAddress, mailAddress, contact, 0));
		                }
		            }
		        }
		        else
		        {
		            foreach (var email in contact.Emails)
		            {
		                emailAddress = email.Email.Address;
		                if (emailAddress.Contains(text, StringComparison.OrdinalIgnoreCase))
		                {
		                    var mailAddress = MailAddress.CreateFromValid(includingContactName ? contact.Caption : null, emailAddress);
		                    if (usedAddresses.Add(mailAddress))
		                    {
		                        usedEmailAddresses.Add(mailAddress.Address);
		                        suggestionsList.Add(new EmailSuggestion(contact.Caption, emailAddress, mailAddress, contact, 0));
		                    }
		                }
		            }
		        }

		        // Checks caption, display, first and last name with current-culture
		        // case-insensitive matching.
		        bool ContainsTextInDistributionListHeader()
		        {
		            return contact.Caption.Contains(text, StringComparison.CurrentCultureIgnoreCase) ||
		                   contact.Name.DisplayName.Contains(text, StringComparison.CurrentCultureIgnoreCase) ||
		                   contact.Name.FirstName.Contains(text, StringComparison.CurrentCultureIgnoreCase) ||
		                   contact.Name.LastName.Contains(text, StringComparison.CurrentCultureIgnoreCase);
		        }
		    }

		    void AddFromMailAddress(MailAddress suggestionsAddress)
		    {
		        // Plain text may match either the address or the display name; formatted text must
		        // appear in the whole formatted string.
		        if (hasSpecialCharacters)
		        {
		            if (!suggestionsAddress.ToString().Contains(text, StringComparison.InvariantCultureIgnoreCase))
		                return;
		        }
		        else
		        {
		            if (!suggestionsAddress.Address.Contains(text, StringComparison.InvariantCultureIgnoreCase) &&
		                !suggestionsAddress.Name.Contains(text, StringComparison.InvariantCultureIgnoreCase))
		                return;
		        }

		        // Both sets must accept the entry; because of short-circuiting, a new pair is
		        // still recorded in usedAddresses even when its bare address was already used.
		        if (usedAddresses.Add(suggestionsAddress) && usedEmailAddresses.Add(suggestionsAddress.Address))
		        {
		            var caption = suggestionsAddress.Name;
		            // An address without a display name uses the address itself as its caption.
		            if (string.IsNullOrEmpty(caption)) caption = suggestionsAddress.Address;

		            suggestionsList.Add(new EmailSuggestion(caption, suggestionsAddress.Address, suggestionsAddress, null, null, 0));
		        }
		    }
		}

		/// <summary>
		/// Looks up stored contacts by address and returns the contact and caption to show for a
		/// history entry, or null when no candidate has that exact address.
		/// </summary>
		private (ContactItem Contact, string DisplayCaption)? FindContactForRecipientHistory(string recipientHistoryContactCaption, string email, bool includeDistributionLists)
		{
		    ContactItem contact = null;
		    string contactCaption = null;

        foreach (var contactCandidate in accountManager.FindContactByEmail(email))
		    {
		        if (!includeDistributionLists && contactCandidate.Type == ContactType.DistributionList)
		            continue;

		        foreach (var emailContact in contactCandidate.Emails)
		        {
		            // Address match ignores case; the first matching e-mail of a candidate decides
		            // its caption.
		            if (emailContact.Email.Address.Equals(email, StringComparison.OrdinalIgnoreCase))
		            {
		                contact = contactCandidate;
		                // The e-mail's own name is used unless it is empty or just repeats the
		                // address or its user part, in which case the contact's display name is
		                // used.
		                if (string.IsNullOrEmpty(emailContact.Email.Name) || emailContact.Email.Name.Equals(emailContact.Email.Address, StringComparison.OrdinalIgnoreCase) || emailContact.Email.Name.Equals(emailContact.Email.User, StringComparison.OrdinalIgnoreCase))
		                {
		                    contactCaption = contactCandidate.Name.DisplayName;
		                    break;
		                }

		                contactCaption = emailContact.Email.Name;
		                break;
		            }
		        }

		        // Later candidates are only examined while each one's caption exactly equals the
		        // history caption (case-sensitive), and any later match overwrites the earlier
		        // result.
		        if (!contactCandidate.Caption.Equals(recipientHistoryContactCaption))
		            break;
		    }

		    // Returns null when no candidate had a matching address.
		    if (contact == null || contactCaption == null)
		        return null;

		    return (contact, contactCaption);
		}
}
