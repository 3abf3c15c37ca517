/*
 * Keeps a recipients-history contact folder up to date and turns distribution-list history entries
 * back into contacts. UpdateRecipientsHistory removes duplicate addresses, then for each one
 * either updates the first history contact with that address or creates a new one; new contacts
 * are added together at the end. Addresses ending in the virtual domain are stored as
 * distribution-list contacts. DecodeDistributionListFromRecipientHistory reads such an address
 * back into an account, a folder and a contact, and returns null on any failure.
 * GetEmailsFromDistributionList joins a list's member emails, with an optional cap and an "and
 * more" suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Contacts;
using RenriVel.Utils.Text;
using Microsoft.IdentityModel.Tokens;

namespace RenriVel.Utils
{
    public static class ContactUtils
    {
        /// <summary>
        /// Two nulls count as equal. The hash uses the Address string, so addresses whose Address
        /// strings differ go to different hash buckets and are never compared by EqualAddress.
        /// </summary>
        private class MailAddressEqualityComparer : IEqualityComparer<MailAddress>
        {
            public bool Equals(MailAddress x, MailAddress y)
            {
                if ((object)x == null && (object)y == null) return true;
                if ((object)x == null || (object)y == null) return false;
                return x.EqualAddress(y);
            }

            public int GetHashCode(MailAddress obj)
            {
                return obj.Address.GetHashCode();
            }
        }

        public const string DistributionListVirtualDomain = "@distributionlist.local";

        public static void UpdateRecipientsHistory(List<MailAddress> addresses, AccountManager accountManager)
        {
            List<Storage.Application.Contact.ContactItem> newContacts = new List<Storage.Application.Contact.ContactItem>();

            // Distinct keeps the first occurrence of each address, so a duplicate's display name
            // is ignored.
            foreach (MailAddress address in addresses.Distinct(new MailAddressEqualityComparer()))
            {
                Folder queryFolder = accountManager.RecipientsHistoryFolder.CreateFilteredFolder(new RenriVel.Storage.Contact.Query.MailAddressQuery(address.Address), false);
                bool match = false;

                // The break at the end of this block means only the first matching contact is
                // updated.
                foreach (Storage.Application.Contact.ContactItem contactItem in queryFolder.ContactItems)
                {
                    contactItem.BeginUpdate();

                    // A changed display name replaces every stored email with this single address.
                    if (!address.Name.Equals(contactItem.PrimaryEmail.Email.Name))
                    {
                        //Update name
                        contactItem.Emails.Clear();
                        contactItem.Emails.Add(new ContactEmail(address, "EMAIL_1", string.Empty, 1));
                    }

                    contactItem.SendCount++;
                    contactItem.LastSend = DateTime.UtcNow;

                    contactItem.EndUpdate();
                    match = true;
                    break;
                }

                if (!match)
                {
                    ContactName name = null;

                    // A missing or unparsable display name falls back to an empty ContactName.
                    if (string.IsNullOrEmpty(address.Name) || !ContactName.TryParse(address.Name, out name))
                    {
                        name = new ContactName();
                    }

                    Storage.Application.Contact.ContactItem newContact = new Storage.Application.Contact.ContactItem(
                        new ContactComposer(address.Address.EndsWith(DistributionListVirtualDomain, StringComparison.InvariantCultureIgnoreCase) ?  ContactType.DistributionList : ContactType.Contact)
                        { Name = name, Birthday = System.DateTime.MinValue, Emails = { new ContactEmail(address, "EMAIL_1", string.Empty, 1) } });

                    newContact.BeginUpdate();

                    newContact.SendCount++;
                    newContact.LastSend = DateTime.UtcNow;

                    newContact.EndUpdate();

                    newContacts.Add(newContact);
                }
            }

            // New contacts are added in one batch after the loop, so contacts created in this call
            // are not found by the queries for later addresses.
            if (newContacts.Any())
            {
                accountManager.RecipientsHistoryFolder.ContactItems.AddRange(newContacts);
            }
        }

        public static Storage.Application.Contact.ContactItem DecodeDistributionListFromRecipientHistory(string emailAddress, AccountManager accountManager)
        {
            // Any exception, for example from malformed Base64Url input, makes the method return
            // null.
            try
            {
                // The address must split into exactly three Base64Url parts, separated by '+':
                // account id, folder unique id and contact unique id. Replace matches the domain
                // with exact case.
                string[] parts = emailAddress.Replace(DistributionListVirtualDomain, string.Empty).Split('+');

                if (parts.Length != 3)
                    return null;

                string accountId = Base64UrlEncoder.Decode(parts[0]);

                IAccount account = accountManager.GetAccountById(accountId);

                if (!(account is IAccountWithFolder accountWithFolder))
                    return null;

                Folder folder;

                // Gdata accounts ignore the folder part and search their default contacts folder.
                if (account is GdataContactsAccount)
                {
                    folder = accountWithFolder.GetSpecialFolder(Storage.Application.SpecialFolderType.DefaultContacts, false);
                }
                else
                {
                    folder = accountWithFolder.FolderCache.GetFolderByUniqueId(Base64UrlEncoder.Decode(parts[1]));
                }

                if (folder == null)
                    return null;

                return folder.CreateFilteredFolder(new UniqueIdQuery(Base64UrlEncoder.Decode(parts[2])), false).ContactItems.FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public static string GetEmailsFromDistributionList(Storage.Application.Contact.ContactItem distributionList, Func<Folder> getDefaultFolderContact, int maxEntries = int.MaxValue)
        {
            // Contacts that are not distribution lists yield an empty string.
            if (distributionList.Type != ContactType.DistributionList)
                return string.Empty;

            StringBuilder sb = StringBuilderCache.Acquire(16);

            // count is the 1-based position of the next email, so the loop stops once maxEntries
            // emails have been appended.
            int count = 1;

            List<string> emails = BaseCommonOperations.GetEmailsFromDistributionList(distributionList, getDefaultFolderContact);

            foreach (string email in emails)
            {
                if (count > maxEntries)
                    break;

                if (sb.Length > 0)
                    sb.Append(", ");

                sb.Append(email);
                count++;
            }

            // The suffix appears only when a cap is given and at least one email was left out. For
            // example, 5 emails with a cap of 3 append three emails, leave count at 4, and since 4
            // <= 5 the suffix reports 2 more.
            if (maxEntries < int.MaxValue)
            {
                if (count <= emails.Count)
                    sb.Append(' ' + string.Format(Resources.UI.Controls_base.AndMore, emails.Count - maxEntries));
            }

            return StringBuilderCache.GetStringAndRelease(sb);
        }
    }
}
