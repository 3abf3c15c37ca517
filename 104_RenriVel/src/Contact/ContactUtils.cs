/*
 * Turns a contact into an address string. A distribution list yields all of its addresses joined
 * by semicolons. Any other contact yields one address: the first whose Preference is below 100, or
 * else the first listed.
 */
using System;
using System.Text;

namespace RenriVel.Contact
{
    public static class ContactUtils
    {
        public static string GetContactEmails(IContact contact)
        {
            // A null contact or an empty Emails collection gives an empty string.
            if (contact == null || contact.Emails.Count == 0)
                return String.Empty;

            if (contact.Type == ContactType.DistributionList)
            {
                StringBuilder temp = new StringBuilder();
                foreach (ContactEmail email in contact.Emails)
                {
                    if (temp.Length > 0)
                        temp.Append(';');

                    temp.Append(email.Email.Address);
                }

                return temp.ToString();
            }
            else
            {
                foreach (ContactEmail email in contact.Emails)
                {
                    if (email.Preference < 100)
                        return email.Email.Address;
                }

                // Reached only when no entry passed the preference test, so the first entry is
                // returned.
                foreach (ContactEmail email in contact.Emails)
                {
                    return email.Email.Address;
                }
            }

            return String.Empty;
        }
    }
}
