/*
 * Builds a ranked, size-limited list of address suggestions for typed text. Recipient-history
 * entries are collected first and scored by send count and recency. Contacts and distribution
 * lists that match by name or email then fill any remaining room with score 0. A lowercased key of
 * the formatted address drops duplicates across all sources, so the first entry seen wins. The
 * list is sorted and trimmed to the limit. History entries with empty or placeholder captions then
 * get a name and contact from FindContactForRecipientHistory, and the list is sorted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;

namespace RenriVel.UI.Contacts
{
    /// <summary>
    /// This singleton provides suggestions for to:, cc: and bcc: text boxes
    /// </summary>
    public static class EmailSuggestionProvider
    {

        /// <summary>
        /// Generates an indexed autocompletion list.
        /// </summary>
        /// <param name="text">The text that is matched.</param>
        public static List<EmailSuggestion> GetSuggestions(string text, int limit, bool includeRecipientsHistory)
        {
            List<EmailSuggestion> suggestions = new List<EmailSuggestion>();
            // Maps each lowercased formatted address to its index in suggestions; only the keys
            // are read, to detect duplicates.
            Dictionary<string, int> suggestionLookup = new Dictionary<string, int>();

            // Null or empty text returns an empty list without querying any folder.
            if (string.IsNullOrEmpty(text))
                return suggestions;

            // A single condition matches the text against either the name or the email, and both
            // the history and contact queries use it.
            QueryCondition queryCondition =
              BooleanQuery.MatchAny(new NameQuery(text,true),new MailQuery(text, true));

            if (includeRecipientsHistory)
            {
                // first, load suggestions from Recipients History
                Folder recipientsHistoryFolder = Program.AccountManager.RecipientsHistoryFolder;
                QueryDefinition _queryDefinition = new QueryDefinition(queryCondition);
                // Each matching history item yields one suggestion per email, and all of them
                // share the same score.
                foreach (ContactItem recipientHistoryItem in recipientsHistoryFolder.CreateFilteredFolder(_queryDefinition.Condition, false).ContactItems)
                {
                    foreach (var recipientHistoryItemEmail in recipientHistoryItem.Emails)
                    {
                        var userLastSendDiff = DateTime.UtcNow - recipientHistoryItem.LastSend;
                        //round lastSendSuggestion
                        double lastSendSuggestionminutes;
                        // Recency bonus from 7 (last send under 2 days ago) down to 1 (180 days or
                        // more). The bands are checked in ascending order, so the first one that
                        // fits wins.
                        if (userLastSendDiff.TotalDays < 2)
                        {
                            lastSendSuggestionminutes = 7;
                        }
                        else if (userLastSendDiff.TotalDays < 7)
                        {
                            lastSendSuggestionminutes = 6;
                        }
                        else if (userLastSendDiff.TotalDays < 14)
                        {
                            lastSendSuggestionminutes = 5;
                        }
                        else if (userLastSendDiff.TotalDays < 30)
                        {
                            lastSendSuggestionminutes = 4;
                        }

                        else if (userLastSendDiff.TotalDays < 90)
                        {
                            lastSendSuggestionminutes = 3;
                        }
                        else if (userLastSendDiff.TotalDays < 180)
                        {
                            lastSendSuggestionminutes = 2;
                        }
                        else
                        {
                            lastSendSuggestionminutes = 1;
                        }


                        // Score is the rounded log base 2.5 of the send count (at least 1), times
                        // 10, plus the bonus. Example: 10 sends 3 days ago gives log≈2.51, which
                        // rounds to 3, so 30 + 6 = 36. A single send gives log 0, so the score is
                        // just the bonus, with a minimum of 1.
                        double score =
                            Math.Round(Math.Log(Math.Max(recipientHistoryItem.SendCount, 1), 2.5)) * 10 +
                            lastSendSuggestionminutes;

                        var _email = recipientHistoryItemEmail.Email.Address.ToString();

                        MailAddress address = MailAddress.CreateFromValid(recipientHistoryItem.Caption, _email);

                        // The duplicate key ignores case. Because history is added first, a
                        // history entry wins over a contact with the same formatted address.
                        string addresHash = address.ToString().ToLowerInvariant();

                        // eliminate duplicates (there's a chance that some emails are exactly the same, but AutoCompleteStringCollection doesn't care)
                        if (suggestionLookup.ContainsKey(addresHash)) continue;

                        suggestionLookup.Add(addresHash, suggestions.Count);

                        suggestions.Add(new EmailSuggestion(recipientHistoryItem.Caption, _email, address, null, recipientHistoryItem, score));
                    }
                }
            }

            // then, add suggestions from Email, or Contact and/or name
            if (suggestions.Count < limit)
            {
                // Contacts are considered only while there is room. History entries alone may
                // exceed the limit; the later Take trims them.
                foreach (ContactItem citem in Program.AccountManager.AllContactsFolder.CreateFilteredFolder(queryCondition, false).CreateContactView(
                    DiscardingUIDispatcher.Instance, System.Threading.CancellationToken.None))
                {
                    // Once the limit is reached, the remaining contacts in the view are never
                    // examined.
                    if (suggestions.Count >= limit)
                        break;

                    // A distribution list whose caption or name parts contain the text (ignoring
                    // case) becomes one suggestion holding all member emails. Otherwise, each
                    // member email that contains the text becomes its own suggestion.
                    if (citem.Type == ContactType.DistributionList)
                    {
                        string match = text.ToLowerInvariant();
                        if (citem.Caption.ToLowerInvariant().Contains(match) ||
                            citem.Name.DisplayName.ToLowerInvariant().Contains(match) ||
                            citem.Name.FirstName.ToLowerInvariant().Contains(match) || citem.Name.LastName.ToLowerInvariant().Contains(match))
                        {
                            var group = new StringBuilder();
                            foreach (var contactGroupMember in CommonOperations.GetEmailsFromDistributionList(citem))
                            {
                                // The separator goes only between members, so members a and b give
                                // "a;b".
                                if (group.Length > 0) group.Append(";");
                                group.Append(contactGroupMember);
                            }
                            var _email = group.ToString();

                            MailAddress address = MailAddress.CreateFromValid(citem.Caption, _email);

                            string addresHash = address.ToString().ToLowerInvariant();

                            // eliminate duplicates (there's a chance that some emails are exactly the same, but AutoCompleteStringCollection doesn't care)
                            if (suggestionLookup.ContainsKey(addresHash)) continue;

                            suggestionLookup.Add(addresHash, suggestions.Count);

                            // Contact-derived suggestions get score 0, below every history score
                            // (minimum 1). After sorting they always follow history entries.
                            suggestions.Add(new EmailSuggestion(citem.Caption, _email, address, citem, 0));
                        }
                        else
                        {
                            foreach (string email in CommonOperations.GetEmailsFromDistributionList(citem))
                            {
                                var _email = email;
                                // Null member emails are skipped. In this branch only the email
                                // text is matched.
                                if (_email != null && _email.ToLowerInvariant().Contains(match))
                                {
                                    MailAddress address = MailAddress.CreateFromValid(citem.Caption, _email);

                                    string addresHash = address.ToString().ToLowerInvariant();

                                    // eliminate duplicates (there's a chance that some emails are exactly the same, but AutoCompleteStringCollection doesn't care)
                                    if (suggestionLookup.ContainsKey(addresHash)) continue;

                                    suggestionLookup.Add(addresHash, suggestions.Count);

                                    suggestions.Add(new EmailSuggestion(citem.Caption, _email, address, citem, 0));
                                }
                            }
                        }
                    }
                    else
                    {
                        // An ordinary contact adds every one of its emails, whichever part matched
                        // the query.
                        for (int i = 0; i < citem.Emails.Count; i++)
                        {
                            var _email = citem.Emails.ElementAt(i).Email.Address.ToString();

                            string addresHash = (MailAddress.CreateFromValid(citem.Caption, _email)).ToString().ToLowerInvariant();

                            // eliminate duplicates (there's a chance that some emails are exactly the same, but AutoCompleteStringCollection doesn't care)
                            if (suggestionLookup.ContainsKey(addresHash)) continue;

                            suggestionLookup.Add(addresHash, suggestions.Count);

                            // The stored address is the contact's own email object. The duplicate
                            // key, however, comes from the address built from caption and email.
                            suggestions.Add(new EmailSuggestion(citem.Caption, _email, citem.Emails.ElementAt(i).Email, citem, 0));
                        }
                    }
                }
            }

            // Sorting uses CompareTo: higher score first, then caption and detail compared
            // ordinally.
            suggestions.Sort();

            // Trimming happens after sorting, so the best-scoring suggestions are the ones kept.
            suggestions = suggestions.Take(limit).ToList();

            // Handling recipients history
            foreach (var suggestion in suggestions.Where(itm => itm.HistoryItem != null))
            {
                var caption = suggestion.Caption;
                // A caption counts as a placeholder when it is empty, equal to the full address,
                // or equal to MailAddress.User.
                if (string.IsNullOrEmpty(caption)
                    || caption.Equals(suggestion.MailAddress.Address)
                    || caption.Equals(suggestion.MailAddress.User))
                {
                    // this item contains no valid caption or has dummy caption instead of
                    // real name from the message, try to find a contact for this email...
                    var result = FindContactForRecipientHistory(caption, suggestion.MailAddress.Address);
                    var contact = result.Item1;
                    caption = result.Item2;

                    // Both values are overwritten even when no contact matched; in that case
                    // caption and contact both become null.
                    suggestion.Caption = caption;
                    suggestion.Contact = contact;
                }
            }

            // Sorted again because replaced captions change the tie-break order among equal
            // scores.
            suggestions.Sort();
            return suggestions;
        }

        /// <summary>
        /// Returns the last examined contact that has an exact address match. The name comes from
        /// that contact's email entry, or from the contact's display name when the entry's name is
        /// empty or a placeholder. Checking stops after the first contact whose caption differs
        /// from the history caption.
        /// </summary>
        private static Tuple<ContactItem, string> FindContactForRecipientHistory(string recipientHistoryContactCaption, string email)
        {
            ContactItem bestContact = null;
            string bestDisplayName = null;

            foreach (var contact in Program.AccountManager.FindContactByEmail(email))
            {
                foreach (ContactEmail contactEmail in contact.Emails)
                {
                    // Only an exact address match, ignoring case, counts. When one is found, the
                    // rest of that contact's emails are not checked.
                    if (contactEmail.Email.Address.Equals(email, StringComparison.OrdinalIgnoreCase))
                    {
                        bestContact = contact;

                        // we need the exact email match here!

                        var email2 = contactEmail.Email;
                        if (string.IsNullOrEmpty(email2.Name)
                            || email2.Name.Equals(email2.Address)
                            || email2.Name.Equals(email2.User))
                        {
                            // this email has no valid name, try to find a good display name in the contact
                            bestDisplayName = contact.Name.DisplayName;
                            break;
                        }

                        bestDisplayName = email2.Name;
                        break;
                    }
                }

                // The first contact is always checked. Later ones are checked only while each
                // examined contact's caption equals the history caption.
                if (!contact.Caption.Equals(recipientHistoryContactCaption))
                {
                    // only contacts with the same Caption as the recipient history item
                    // are searched further
                    break;
                }
            }

            // Both values are null when no examined contact had an exact match.
            return new Tuple<ContactItem, string>(bestContact, bestDisplayName);
        }
    }
}
