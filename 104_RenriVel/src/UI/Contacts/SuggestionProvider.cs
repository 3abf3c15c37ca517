/*
 * Builds a ranked list of address suggestions for a typed fragment. A single match-any query over
 * name, organization and address fields runs first against the recipients history folder. There,
 * every matching address is scored by how often and how recently it was sent to. Then, only while
 * fewer than limit suggestions exist, the same query runs against the all-items folder of each
 * local account, whose entries get score 0. A shared lowercase key map keeps the first entry seen
 * for each display address, so history entries win over address-book duplicates, and a final sort
 * puts higher scores first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Accounts;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using System.Linq;

namespace RenriVel.UI.Contacts
{
    /// <summary>
    /// Stateless holder; all the work is in the static GetEmailSuggestions, which reads folders and
    /// contacts through Program.AccountManager.
    /// </summary>
    public class SuggestionProvider
    {
        /// <summary>
        /// Returns the specified amount of suggested email contacts.
        /// </summary>
        /// <param name="text">Specifies a certain subtext that the suggestions must match.</param>
        /// <param name="limit">Specifies the amount of suggestions</param>
        /// <returns>Returns the list of email suggestions.</returns>
        public static List<EmailSuggestion> GetEmailSuggestions(string text, int limit)
        {
            List<EmailSuggestion> suggestions = new List<EmailSuggestion>();
            // Keys are the lowercased MailAddress text (caption plus address) and values record
            // the position in suggestions; only key presence is consulted, so the first suggestion
            // added for a key is the one kept.
            Dictionary<string, int> indexMap = new Dictionary<string, int>();

            // Null or empty text yields an empty list without touching any folder.
            if (string.IsNullOrEmpty(text))
            {
                return suggestions;
            }

            // Any one of the seven field queries matching is enough, and the same condition is
            // reused for the history folder and for every local account folder.
            QueryCondition condition = BooleanQuery.MatchAny(new QueryCondition[]
            {
                new FirstNameQuery(text, true),
                new LastNameQuery(text, true),
                new DisplayNameQuery(text, true),
                new FileAsQuery(text, true),
                new OrganizationQuery(text, true),
                new Storage.Contact.Query.MailAddressQuery(text, true),
                new MailNameQuery(text, true)
            });

            var filteredHistoryFolder = Program.AccountManager.RecipientsHistoryFolder.CreateFilteredFolder(new QueryDefinition(condition));
            foreach (ContactItem recipientItem in filteredHistoryFolder.ContactItems)
            {
                foreach (ContactEmail recipientEmail in recipientItem.Emails)
                {
                    // Age since the last send to this history entry; a LastSend in the future
                    // gives a negative span and so the top factor.
                    TimeSpan span = (DateTime.UtcNow - recipientItem.LastSend);
                    double timeFactor;

                    // Recency buckets map to factors 7 down to 1: for example, a last send 10 days
                    // ago falls under 14 and gives 5, and anything 180 days or older gives 1.
                    if (span.TotalDays < 2)
                    {
                        timeFactor = 7;
                    }
                    else if (span.TotalDays < 7)
                    {
                        timeFactor = 6;
                    }
                    else if (span.TotalDays < 14)
                    {
                        timeFactor = 5;
                    }
                    else if (span.TotalDays < 30)
                    {
                        timeFactor = 4;
                    }
                    else if (span.TotalDays < 90)
                    {
                        timeFactor = 3;
                    }
                    else if (span.TotalDays < 180)
                    {
                        timeFactor = 2;
                    }
                    else
                    {
                        timeFactor = 1;
                    }

                    // Send count is weighted on a log base 2.5 scale, rounded and multiplied by
                    // 10, so a different rounded count always outweighs the 1 to 7 recency term.
                    // Example: SendCount 10 gives log 2.51, which rounds to 3 and gives 30 points,
                    // and a send 10 days ago adds 5 for 35. Counts of 0 and 1 both clamp to 1 and
                    // give 0 points, leaving only the recency factor.
                    double score = (Math.Round(Math.Log(Math.Max(recipientItem.SendCount, 1), 2.5)) * 10) + timeFactor;

                    ContactEmail foundContactEmail = recipientEmail;
                    // Stays null when no address-book contact holds this address; the suggestion
                    // then carries only its history item.
                    ContactItem foundContactItem = null;

                    string caption = recipientItem.Caption;
                    // History captions that are empty or merely repeat the address or its user
                    // part count as uninformative, so a name from the address book is preferred.
                    bool preferGlobal = string.IsNullOrEmpty(caption) || caption.Equals(recipientEmail.Email.Address) || caption.Equals(recipientEmail.Email.User);

                    // Find original contact
                    foreach (ContactItem item in Program.AccountManager.FindContactByEmail(recipientEmail.Email.Address))
                    {
                        foreach (ContactEmail mail in item.Emails)
                        {
                            // Addresses compare case-insensitively, so a contact storing the
                            // address in another case still counts as the same recipient.
                            if (mail.Email.Address.Equals(recipientEmail.Email.Address, StringComparison.OrdinalIgnoreCase))
                            {
                                foundContactItem = item;
                                foundContactEmail = mail;

                                // With an informative history caption, only the contact link is
                                // recorded and the history caption is kept.
                                if (!preferGlobal)
                                {
                                    break;
                                }
                                else if (string.IsNullOrEmpty(foundContactEmail.Email.Name) || foundContactEmail.Email.Name.Equals(foundContactEmail.Email.Address) || foundContactEmail.Email.Name.Equals(foundContactEmail.Email.User))
                                {
                                    // The contact's stored name for this address is also
                                    // uninformative, so the caption falls back to the contact's
                                    // display name.
                                    caption = item.Name.DisplayName;
                                    break;
                                }

                                // Otherwise the caption becomes the name stored with the matching
                                // address in the contact.
                                caption = foundContactEmail.Email.Name;
                                break;
                            }
                        }

                        // The breaks above leave only the inner loop; the contact search stops
                        // when this contact's caption equals the history caption, otherwise a
                        // later matching contact overwrites the found contact, email and caption.
                        if (item.Caption.Equals(recipientItem.Caption))
                        {
                            break;
                        }
                    }

                    string email = recipientEmail.Email.Address;
                    MailAddress address = new MailAddress(caption, email);

                    // Avoid overwrite of more important suggestions
                    string lower = address.ToString().ToLowerInvariant();
                    // First insertion wins: a later history entry or address-book entry with the
                    // same lowercased display address is dropped.
                    if (!indexMap.ContainsKey(lower))
                    {
                        indexMap.Add(lower, suggestions.Count);
                        suggestions.Add(new EmailSuggestion(caption, email, address, foundContactItem, recipientItem, score));
                    }
                }
            }

            // The address-book phase runs only when history produced fewer than limit entries.
            if (suggestions.Count < limit)
            {
                // Only accounts whose AccountType flags include Local are searched; the bit test
                // allows other flags alongside it.
                foreach (IAccountWithFolder account in Program.AccountManager.AccountsWithFolders.Where(a => (a.AccountType & AccountType.Local) == AccountType.Local))
                {
                    var filteredFolder = account.FolderCache.AllItemFolder.CreateFilteredFolder(new QueryDefinition(condition));
                    foreach (ContactItem contactItem in filteredFolder.ContactItems)
                    {
                        // Checked per contact, not per address, so all addresses of the last
                        // contact are added even past limit; the break leaves only this account's
                        // loop, and each later account breaks before adding anything.
                        if (suggestions.Count >= limit)
                        {
                            break;
                        }

                        // A distribution list matched the folder query; this branch decides
                        // whether the list as a whole or only its matching member addresses are
                        // offered.
                        if (contactItem.Type == ContactType.DistributionList)
                        {
                            string lower = text.ToLowerInvariant();

                            // When the text is a case-insensitive substring of the list's caption,
                            // display name, first name or last name, the whole list becomes one
                            // suggestion.
                            if (contactItem.Caption.ToLowerInvariant().Contains(lower)
                                || contactItem.Name.DisplayName.ToLowerInvariant().Contains(lower)
                                || contactItem.Name.FirstName.ToLowerInvariant().Contains(lower)
                                || contactItem.Name.LastName.ToLowerInvariant().Contains(lower))
                            {
                                StringBuilder sb = new StringBuilder();

                                // Member addresses are joined with semicolons, so members A and B
                                // give the detail "A;B", and that joined text is also the address
                                // of the suggestion.
                                foreach (string email in CommonOperations.GetEmailsFromDistributionList(contactItem))
                                {
                                    if (sb.Length > 0)
                                    {
                                        sb.Append(";");
                                    }

                                    sb.Append(email);
                                }

                                string foundEmail = sb.ToString();

                                MailAddress address = new MailAddress(contactItem.Caption, foundEmail);

                                // Avoid overwrite of more important suggestions
                                string lower2 = address.ToString().ToLowerInvariant();
                                if (!indexMap.ContainsKey(lower2))
                                {
                                    indexMap.Add(lower2, suggestions.Count);
                                    // List entries carry score 0 and no history item; every
                                    // history entry scores at least 1, so these sort after all
                                    // history entries.
                                    suggestions.Add(new EmailSuggestion(contactItem.Caption, foundEmail, address, contactItem, 0));
                                }
                            }
                            else
                            {
                                // Otherwise each member address containing the text becomes its
                                // own suggestion under the list's caption, and null members are
                                // skipped.
                                foreach (string email in CommonOperations.GetEmailsFromDistributionList(contactItem))
                                {
                                    string foundEmail = email;
                                    if (foundEmail != null && foundEmail.ToLowerInvariant().Contains(lower))
                                    {
                                        MailAddress address = new MailAddress(contactItem.Caption, foundEmail);

                                        // Avoid overwrite of more important suggestions
                                        string lower2 = address.ToString().ToLowerInvariant();
                                        if (!indexMap.ContainsKey(lower2))
                                        {
                                            indexMap.Add(lower2, suggestions.Count);
                                            suggestions.Add(new EmailSuggestion(contactItem.Caption, foundEmail, address, contactItem, 0));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Ordinary contacts contribute every stored address, without checking
                            // each one against the text.
                            foreach (ContactEmail mail in contactItem.Emails)
                            {
                                // The suggested address keeps the name stored with the email,
                                // while the dedup key and the caption use the contact's caption.
                                MailAddress address = mail.Email;

                                string email = mail.Email.Address;
                                // Avoid overwrite of more important suggestions
                                string lower = new MailAddress(contactItem.Caption, email).ToString().ToLowerInvariant();
                                if (!indexMap.ContainsKey(lower))
                                {
                                    indexMap.Add(lower, suggestions.Count);
                                    suggestions.Add(new EmailSuggestion(contactItem.Caption, email, address, contactItem, 0));
                                }
                            }
                        }
                    }
                }
            }

            // Sorting uses EmailSuggestion.CompareTo, so insertion order matters only for which
            // duplicate was kept.
            suggestions.Sort();
            return suggestions;
        }

        /// <summary>
        /// One suggested recipient: a display caption, detail text (a single address or a
        /// semicolon-joined member list), the address, the linked contact and history entries, and
        /// the ranking score.
        /// </summary>
        public class EmailSuggestion: IComparable<EmailSuggestion>
        {
            private string caption;
            private string detail;
            private MailAddress mailAddress;
            private ContactItem contact;
            private ContactItem historyItem;
            private double score;

            /// <summary>
            /// Used for address-book entries, which have no history item.
            /// </summary>
            public EmailSuggestion(string caption, string detail, MailAddress mailAddress, ContactItem contact, double score)
                : this(caption, detail, mailAddress, contact, null, score)
            {

            }

            public EmailSuggestion(string caption, string detail, MailAddress mailAddress, ContactItem contact, ContactItem historyItem, double score)
            {
                this.caption = caption;
                this.detail = detail;
                this.mailAddress = mailAddress;
                this.contact = contact;
                this.historyItem = historyItem;
                this.score = score;
            }

            public string Caption
            {
                get { return this.caption; }
            }

            public string Detail
            {
                get { return this.detail; }
            }

            public MailAddress MailAddress
            {
                get { return this.mailAddress; }
            }

            public ContactItem Contact
            {
                get { return this.contact; }
            }

            public ContactItem HistoryItem
            {
                get { return this.historyItem; }
            }

            public double Score
            {
                get
                {
                    return this.score;
                }
                // Settable within the assembly so a score can be adjusted after construction; a
                // changed score affects order only when the list is sorted again.
                internal set
                {
                    this.score = value;
                }
            }

            #region IComparable<EmailSuggestion> Members

            /// <summary>
            /// Orders by score descending through the sign flip, then by caption, then by detail,
            /// using ordinal code-unit comparison. With scores 35 and 21, the 35 entry comes first;
            /// equal scores fall back to case-sensitive text order.
            /// </summary>
            public int CompareTo(EmailSuggestion other)
            {
                int result;

                if ((result = this.Score.CompareTo(other.Score) * -1) != 0)
                {
                    return result;
                }

                if ((result = string.CompareOrdinal(this.Caption, other.Caption)) != 0)
                {
                    return result;
                }

                if ((result = string.CompareOrdinal(this.Detail, other.Detail)) != 0)
                {
                    return result;
                }

                return 0;
            }

            #endregion
        }
    }
}
