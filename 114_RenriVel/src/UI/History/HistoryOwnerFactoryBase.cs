/*
 * Builds HistoryOwner instances from an e-mail address, a contact, an existing owner, or nothing
 * at all for the everyone case. Contact-based owners expand a distribution list into its members'
 * parsable addresses, and otherwise take the contact's own addresses. They also split
 * instant-messenger entries into Skype names and other accounts. The synchronous and asynchronous
 * contact builders run the same steps and differ only in how members and the default contact
 * folder are fetched. Every builder except NewForAll returns null for null input.
 */
using System.Diagnostics.CodeAnalysis;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.History
{
    public static class HistoryOwnerFactoryBase
    {
        /// <summary>
        /// The attribute tells nullable analysis that the result is non-null whenever mailAddress
        /// is non-null.
        /// </summary>
        [return: NotNullIfNotNull(nameof(mailAddress))]
        public static HistoryOwner NewByEmail(MailAddress mailAddress)
        {
            if (mailAddress == null)
            {
                return null;
            }

            // The owner has one address and no Contact, so Contact stays null and ForAll stays
            // false.
            return new HistoryOwner()
            {
                EmailAddresses = [mailAddress]
            };
        }

        [return: NotNullIfNotNull(nameof(contact))]
        public static HistoryOwner NewByContact(IContact contact, AccountManager accountManager, Func<Folder> getDefaultFolderContact)
        {
            if (contact == null)
            {
                return null;
            }

            List<MailAddress> emailAddresses = [];
            List<string> skypeNames = [];
            List<ContactIM> imAccounts = [];
            // A contact typed as a distribution list that is not a ContactItem falls to the else
            // branch and uses its own Emails.
            if (contact.Type == ContactType.DistributionList
                && contact is ContactItem contactItem)
            {
                // Member lookup receives the account manager and the default-folder callback, and
                // ToArray materializes the sequence once before the loop.
                DistributionMember[] distributionMembers = BaseCommonOperations.GetDistributionMembers(contactItem, accountManager, getDefaultFolderContact).ToArray();
                foreach (DistributionMember distributionMember in distributionMembers)
                {
                    // Members whose Email fails to parse are skipped silently; for example, three
                    // members with one unparsable address yield two entries.
                    if (MailAddress.TryCreate(distributionMember.Email, out MailAddress tmp))
                    {
                        emailAddresses.Add(tmp);
                    }
                }
            }
            else
            {
                // Addresses are added as stored, with no parsing and no removal of duplicates.
                foreach (ContactEmail contactEmail in contact.Emails)
                {
                    emailAddresses.Add(contactEmail.Email);
                }
            }

            foreach (ContactIM contactIM in contact.InstantMessengers)
            {
                // Skype entries keep only their Uin string, while every other IM type keeps the
                // whole ContactIM.
                if (contactIM.IMType == IMType.Skype)
                {
                    skypeNames.Add(contactIM.Uin);
                }
                else
                {
                    imAccounts.Add(contactIM);
                }
            }

            // ForAll is not set here, so it stays false for contact-based owners.
            HistoryOwner historyOwner = new()
            {
                Contact = contact,
                EmailAddresses = emailAddresses,
                IMAccounts = imAccounts,
                SkypeNames = skypeNames,
            };

            return historyOwner;
        }

        /// <summary>
        /// This runs the same steps as NewByContact, except that member lookup is awaited and the
        /// folder callback returns a task; it returns null for a null contact.
        /// </summary>
        public static async Task<HistoryOwner> NewByContactAsync(IContact contact, AccountManager accountManager, Func<Task<Folder>> getDefaultFolderContact)
        {
            if (contact == null)
            {
                return null;
            }

            List<MailAddress> emailAddresses = [];
            List<string> skypeNames = [];
            List<ContactIM> imAccounts = [];
            if (contact.Type == ContactType.DistributionList
                && contact is ContactItem contactItem)
            {
                // The await sits inside the parentheses so ToArray runs on the awaited member
                // sequence rather than on the task.
                DistributionMember[] distributionMembers = (await BaseCommonOperations.GetDistributionMembersAsync(contactItem, accountManager, getDefaultFolderContact)).ToArray();
                foreach (DistributionMember distributionMember in distributionMembers)
                {
                    if (MailAddress.TryCreate(distributionMember.Email, out MailAddress tmp))
                    {
                        emailAddresses.Add(tmp);
                    }
                }
            }
            else
            {
                foreach (ContactEmail contactEmail in contact.Emails)
                {
                    emailAddresses.Add(contactEmail.Email);
                }
            }

            foreach (ContactIM contactIM in contact.InstantMessengers)
            {
                if (contactIM.IMType == IMType.Skype)
                {
                    skypeNames.Add(contactIM.Uin);
                }
                else
                {
                    imAccounts.Add(contactIM);
                }
            }

            HistoryOwner historyOwner = new()
            {
                Contact = contact,
                EmailAddresses = emailAddresses,
                IMAccounts = imAccounts,
                SkypeNames = skypeNames,
            };

            return historyOwner;
        }

        [return: NotNullIfNotNull(nameof(owner))]
        public static HistoryOwner NewByOwner(HistoryOwner owner)
        {
            if (owner == null)
            {
                return null;
            }

            // The spreads build new lists, so later changes to the copy's lists do not affect the
            // source's lists; the Contact reference is kept as is.
            HistoryOwner historyOwner = new()
            {
                ForAll = owner.ForAll,
                Contact = owner.Contact,
                EmailAddresses = [.. owner.EmailAddresses],
                IMAccounts = [.. owner.IMAccounts],
                SkypeNames = [.. owner.SkypeNames]
            };

            return historyOwner;
        }

        public static HistoryOwner NewForAll()
        {
            // The owner has empty lists and no contact, and ForAll set to true stands for a
            // request across all history.
            return new HistoryOwner()
            {
                ForAll = true
            };
        }
    }
}
