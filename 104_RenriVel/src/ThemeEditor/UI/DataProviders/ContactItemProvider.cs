/*
 * Builds two fixed sample contact items for the theme editor, each a new ContactItem wrapped
 * around a ContactComposer. The public constants hold each contact's display name and email
 * address, so callers can compare against what the UI shows without building an item. Each builder
 * fills only a few fields: the first and last name parts, the display name, one work email, and
 * the company text. Every other field is set to an empty string, null or DateTime.MinValue. Both
 * methods have the same shape and differ only in their name and address values.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    public static class ContactItemProvider
    {
        /// <summary>
        /// This feeds two places: the ContactComposer display-name argument and the display name of
        /// the contact's only email address, so a change here shows up in both.
        /// </summary>
        public const string Contact1Name = "John Doe";
        public const string Contact1Email = "john@company.org";

        /// <summary>
        /// Returns a freshly constructed item on every call, with its own email list, so edits made
        /// to one returned item do not carry over to later calls.
        /// </summary>
        public static Storage.Application.Contact.ContactItem GetContactItem()
        {
            // All arguments are positional and most are string.Empty or null. If the
            // ContactComposer or ContactName constructor changes its parameter order, a value can
            // land in the wrong field without any compile error, so keep this call aligned with
            // those signatures. The email list holds exactly one entry labelled WORK_1, built from
            // the two constants above.
            return new Storage.Application.Contact.ContactItem(new Contact.ContactComposer(Contact.ContactType.Contact, Contact.Gender.Unknown, DateTime.MinValue, new Contact.ContactName(
                            string.Empty,
                            "John",
                            string.Empty,
                            "Doe",
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty), Contact1Name, string.Empty, string.Empty, string.Empty, new List<Contact.ContactEmail>
                        {
                            new Contact.ContactEmail(Mail.MailAddress.CreateFromValid(Contact1Name, Contact1Email), "WORK_1", string.Empty)
                        },
                            null,
                            null,
                            null,
                            null,
                            string.Empty,
                            string.Empty,
                            "Company.org",
                            string.Empty,
                            null,
                            null,
                            null,
                            null,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            DateTime.MinValue,
                            string.Empty,
                            string.Empty,
                            DateTime.MinValue,
                            DateTime.MinValue,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty, Contact.ContactClass.None));
        }

        /// <summary>
        /// These play the same double role as the first pair: the display name of the contact and
        /// of its single email address.
        /// </summary>
        public const string Contact2Name = "Jim Faulkner";
        public const string Contact2Email = "jim@company.org";

        /// <summary>
        /// Mirrors GetContactItem so callers get a second contact with a different name and
        /// address.
        /// </summary>
        public static Storage.Application.Contact.ContactItem GetContactItem2()
        {
            // Any change to the field layout here must also be made in GetContactItem, or the two
            // sample contacts will stop matching in shape.
            return new Storage.Application.Contact.ContactItem(new Contact.ContactComposer(Contact.ContactType.Contact, Contact.Gender.Unknown, DateTime.MinValue, new Contact.ContactName(
                            string.Empty,
                            "Jim",
                            string.Empty,
                            "Faulkner",
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty), Contact2Name, string.Empty, string.Empty, string.Empty, new List<Contact.ContactEmail>
                        {
                            new Contact.ContactEmail(Mail.MailAddress.CreateFromValid(Contact2Name, Contact2Email), "WORK_1", string.Empty)
                        },
                            null,
                            null,
                            null,
                            null,
                            string.Empty,
                            string.Empty,
                            "Company.org",
                            string.Empty,
                            null,
                            null,
                            null,
                            null,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            DateTime.MinValue,
                            string.Empty,
                            string.Empty,
                            DateTime.MinValue,
                            DateTime.MinValue,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty, Contact.ContactClass.None));
        }
    }
}
