/*
 * Turns contact and distribution-list records read from a PST store into ContactItem objects.
 * CreateContactItem builds a ContactName, collects categories, attachments, body HTML and an
 * avatar through Helper, and passes them with the DTO's scalar fields into one ContactComposer. It
 * then fills the composer's email, telephone, address, URL and IM collections before wrapping it.
 * CreateDistributionList follows the same path with mostly empty fields and fills Members either
 * from a raw Unicode stream or from one-off entry blobs. Sensitivity and gender are mapped from
 * XstReader enums, and progress is written under a verbose trace switch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Import.Pst.Dto;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application.Contact;
using RenriVel.Streams;
using RenriVel.UI.Contacts;
using XstReader;
using Gender = RenriVel.Contact.Gender;

namespace RenriVel.Import.Pst
{
    internal static class ContactImporter
    {
        /// <summary>
        /// Every nullable string on the DTO is replaced by an empty string before it reaches
        /// ContactName or the composer. The collection helpers run only after the composer exists,
        /// because they append to its lists.
        /// </summary>
        public static ContactItem CreateContactItem(ContactDto contact, RenriVel.Settings.Settings settings)
        {
            ReportTrace("Creating Contact");
            var sensitivity = DetermineContactClass(contact.Sensitivity);
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose,
                $"Importing contact item: {contact.Subject}",
                "OUTLOOK");

            var avatar = GetContactAvatar(contact);

            // DisplayName is passed twice, in the sixth and ninth positions, and null name parts
            // become empty strings.
            var name = new ContactName(
                contact.DisplayNamePrefix ?? string.Empty,
                contact.GivenName ?? string.Empty,
                contact.MiddleName ?? string.Empty,
                contact.Surname ?? string.Empty,
                contact.Generation ?? string.Empty,
                contact.DisplayName ?? string.Empty,
                contact.Nickname ?? string.Empty,
                contact.Initials ?? string.Empty,
                contact.DisplayName ?? String.Empty);

            // The case-insensitive comparer merges categories that differ only in case, so "Work"
            // and "work" are stored once.
            var categories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Helper.FetchCategories(contact, categories);
            ReportTrace("Contacts categories fetched");

            var atts = Helper.FetchAttachments(contact, null, null, out _);
            ReportTrace("Contacts attachments fetched");

            // Subject is used whenever it is non-null, even if it is empty. Only a null Subject
            // falls back to ComposeAlias, built from the name, the company and the settings.
            var fullName = contact.Subject ?? BaseCommonOperations.ComposeAlias(name, contact.CompanyName ?? string.Empty, settings);

            var body = Helper.ComposeBodyHtml(contact, true);

            // Arguments are positional, and slots not filled from the PST get null, an empty
            // string or DateTime.MinValue. CreateDistributionList puts the creation time and
            // DateTime.Now in the two slots that receive MinValue here. Children names are joined
            // with a bare comma, so ["Ann","Bo"] becomes "Ann,Bo".
            var composer = new ContactComposer(
                ContactType.Contact,
                DetermineGender(contact.Gender),
                contact.Birthday,
                name,
                fullName,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                null,
                null,
                null,
                null,
                body,
                string.Empty,
                contact.CompanyName ?? string.Empty,
                contact.Title ?? string.Empty,
                null,
                atts,
                categories,
                avatar,
                contact.AssistentName ?? string.Empty,
                contact.AssistentPhone ?? string.Empty,
                contact.ManagerName ?? string.Empty,
                string.Empty,
                string.Empty,
                contact.SpouseName ?? string.Empty,
                contact.ChildrenNames == null ? string.Empty : string.Join(",", contact.ChildrenNames),
                contact.WeddingAnniversary,
                contact.Hobbies ?? string.Empty,
                contact.DepartmentName ?? string.Empty,
                DateTime.MinValue,
                DateTime.MinValue,
                contact.Profession ?? string.Empty,
                contact.OfficeLocation ?? string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                sensitivity);

            ReportTrace("Contacts composer created");

            // Each helper writes to its own collection on the composer, so order only matters
            // inside each helper, where it sets the preference values.
            AddMails(composer, contact);
            AddTelephones(composer, contact);
            AddAddress(composer, contact);
            AddOther(composer, contact);

            return new ContactItem(composer);
        }

        /// <summary>
        /// Builds a distribution-list item: personal fields stay empty, the gender is Unknown,
        /// there is no avatar, and members are added after construction.
        /// </summary>
        public static ContactItem CreateDistributionList(DistributionListDto list)
        {
            ReportTrace("Creating Distribution list");
            var sensitivity = DetermineContactClass(list.Sensitivity);
            // A null subject is parsed as an empty string. If parsing fails, the whole subject
            // goes into the display-name slot and every other name part stays empty.
            if (!ContactName.TryParse(list.Subject ?? string.Empty, out var name))
            {
                name = new ContactName(string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    list.Subject ?? string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty);
            }

            var categories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Helper.FetchCategories(list, categories);
            ReportTrace("Distribution list categories fetched");

            var atts = Helper.FetchAttachments(list, null, null, out _);
            ReportTrace("Distribution list attachments fetched");

            var body = Helper.ComposeBodyHtml(list, true);

            var composer = new ContactComposer(
                ContactType.DistributionList,
                Gender.Unknown,
                DateTime.MinValue,
                name,
                list.Subject ?? string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                null,
                null,
                null,
                null,
                body,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                atts,
                categories,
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
                list.CreationTime,
                DateTime.Now,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                sensitivity);

            // Members are added only once the composer has been built, since
            // AddDistributionListMembers mutates composer.Members.
            AddDistributionListMembers(composer, list);
            ReportTrace("Distribution list composer created");

            return new ContactItem(composer);
        }

        private static bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
        }

        /// <summary>
        /// Reads up to three address slots and skips any whose address is null or empty. The
        /// display name is passed through unchanged.
        /// </summary>
        private static void AddMails(ContactComposer composer, ContactDto contact)
        {
            ReportTrace("Adding emails");
            (string, string, string)[] emails =
            [
                (contact.Email1DisplayName, contact.Email1Address, "EMAIL_1"),
                (contact.Email2DisplayName, contact.Email2Address, "EMAIL_2"),
                (contact.Email3DisplayName, contact.Email3Address, "EMAIL_3"),
            ];

            for (int i = 0; i < emails.Length; i++)
            {
                (string disp, string addr, string purp) = emails[i];

                if (string.IsNullOrEmpty(addr))
                {
                    continue;
                }

                // Within this loop at most one entry gets preference 1, and the rest get 100. If
                // Email1 is empty and Email2 and Email3 are set, Email2 gets 1 because the list is
                // still empty, and Email3 gets 100.
                int preference = i == 0 || composer.Emails.Count == 0 ? 1 : 100;
                composer.Emails.Add(new ContactEmail(RenriVel.Mail.MailAddress.Create(disp, addr), purp, string.Empty, preference));
            }
        }

        /// <summary>
        /// Every phone entry gets an empty prefix, suffix and description, and only the number and
        /// the purpose tag vary. Table order decides which number is preferred.
        /// </summary>
        private static void AddTelephones(ContactComposer composer, ContactDto contact)
        {
            ReportTrace("Adding telephones");
            (string?, string?, string?, string, string)[] phones =
            [
                (string.Empty, contact.PrimaryPhone, string.Empty, "OTHER_1", string.Empty),
                (string.Empty, contact.CellularPhone, string.Empty, "CELL_1", string.Empty),
                (string.Empty, contact.HomePhone, string.Empty, "HOME_1", string.Empty),
                (string.Empty, contact.HomePhone2, string.Empty, "HOME_2", string.Empty),
                (string.Empty, contact.BusinessPhone, string.Empty, "WORK_1", string.Empty),
                (string.Empty, contact.BusinessPhone2, string.Empty, "WORK_2", string.Empty),
                (string.Empty, contact.BusinessFax, string.Empty, "FAXWORK_1", string.Empty),
                (string.Empty, contact.CallbackPhone, string.Empty, "CALLBACK_1", string.Empty),
                (string.Empty, contact.CarPhone, string.Empty, "CAR_1", string.Empty),
                (string.Empty, contact.CompanyMainPhone, string.Empty, "COMPANY_1", string.Empty),
                (string.Empty, contact.HomeFax, string.Empty, "FAXHOME_1", string.Empty),
                (string.Empty, contact.Isdn, string.Empty, "ISDN_1", string.Empty),
                (string.Empty, contact.PrimaryFax, string.Empty, "FAXOTHER_1", string.Empty),
                (string.Empty, contact.OtherPhone, string.Empty, "OTHER_2", string.Empty),
                (string.Empty, contact.Pager, string.Empty, "PAGER_1", string.Empty),
                (string.Empty, contact.RadioPhone, string.Empty, "RADIO_1", string.Empty),
                (string.Empty, contact.Telex, string.Empty, "TELEX_1", string.Empty),
                (string.Empty, contact.TtyTddPhone, string.Empty, "TTYTDD_1", string.Empty),
            ];

            for (int i = 0; i < phones.Length; i++)
            {
                (string prefix, string phone, string suffix, string purp, string description) = phones[i];

                if (string.IsNullOrEmpty(phone))
                {
                    continue;
                }

                // PrimaryPhone, when present, gets preference 1. If it is empty, the first
                // non-empty number further down the table gets 1 instead, and every later one gets
                // 100.
                int preference = i == 0 || composer.Telephones.Count == 0 ? 1 : 100;
                composer.Telephones.Add(new ContactTelephone(prefix, phone, suffix, purp, description, preference));
            }
        }

        /// <summary>
        /// Each of the home, business and other addresses is added only when its combined address
        /// string is non-empty. If that string is empty, the address is skipped even when the
        /// street or city parts are filled.
        /// </summary>
        private static void AddAddress(ContactComposer composer, ContactDto contact)
        {
            ReportTrace("Adding address");
            (string address, string street, string city, string state, string country, string postalCode, string purpose)[] addresses =
            [
                (contact.HomeAddress, contact.HomeAddressStreet, contact.HomeAddressCity, contact.HomeAddressState, contact.HomeAddressCountry, contact.HomeAddressPostalCode, "HOME_1"),
                (contact.BusinessAddress, contact.BusinessAddressStreet, contact.BusinessAddressCity, contact.BusinessAddressState, contact.BusinessAddressCountry, contact.BusinessAddressPostalCode, "WORK_1"),
                (contact.OtherAddress, contact.OtherAddressStreet, contact.OtherAddressCity, contact.OtherAddressState, contact.OtherAddressCountry, contact.OtherAddressPostalCode, "OTHER_1"),
            ];

            for (int i = 0; i < addresses.Length; i++)
            {
                (string address, string? street, string? city, string? state, string? country, string? postalCode, string purp) = addresses[i];

                if (string.IsNullOrEmpty(address))
                {
                    continue;
                }

                // The preference rule matches AddMails: the home address, or the first address
                // actually added, gets 1, and the others get 100.
                int preference = i == 0 || composer.Addresses.Count == 0 ? 1 : 100;
                composer.Addresses.Add(new ContactAddress(
                    mailingName: string.Empty,
                    street: street ?? string.Empty,
                    city: city ?? string.Empty,
                    county: state ?? string.Empty,
                    country: country ?? string.Empty,
                    zip: postalCode ?? string.Empty,
                    purpose: purp ?? string.Empty,
                    description: string.Empty,
                    geo: string.Empty,
                    preference));
            }
        }

        /// <summary>
        /// Adds homepage URLs and one IM entry. The counter numbers the URLs in the order they are
        /// found, so a contact with only a business page gets "URL_1", and one with both pages gets
        /// personal "URL_1" and business "URL_2".
        /// </summary>
        private static void AddOther(ContactComposer composer, ContactDto contact)
        {
            ReportTrace("Adding others");
            var i = 0;
            if (!string.IsNullOrEmpty(contact.PersonalHomePage))
            {
                var category = $"URL_{++i}";
                composer.URIs.Add(new ContactHomepage(contact.PersonalHomePage, category, string.Empty));
            }

            if (!string.IsNullOrEmpty(contact.BusinessHomePage))
            {
                var category = $"URL_{++i}";
                composer.URIs.Add(new ContactHomepage(contact.BusinessHomePage, category, string.Empty));
            }

            if (!string.IsNullOrEmpty(contact.InstantMessengerAddress))
            {
                // The IM address is used as both the display name and the identifier, with the
                // type left Unknown.
                composer.InstantMessengers.Add(new ContactIM(
                    displayName: contact.InstantMessengerAddress,
                    iMType: IMType.Unknown,
                    uin: contact.InstantMessengerAddress));
            }
        }

        /// <summary>
        /// A non-null Stream takes precedence: the method returns after processing it, so
        /// OneOffMembers is never read in that case.
        /// </summary>
        private static void AddDistributionListMembers(ContactComposer composer, DistributionListDto list)
        {
            if (list.Stream != null)
            {
                // Encoding.Unicode decodes the bytes as UTF-16 little-endian. The text is split on
                // NUL characters, and only pieces that pass IsValidEmail become members, so empty
                // pieces between separators are dropped.
                string content = Encoding.Unicode.GetString(list.Stream);
                string[] emails = content.Split('\0');
                IEnumerable<string> filteredEmails = emails.Where(IsValidEmail);
                foreach (string email in filteredEmails)
                {
                    // Each member's URI is "mailto:" followed by the address, and its display name
                    // is left empty.
                    composer.Members.Add(new ContactMember(new Uri("mailto:" + email), email, string.Empty));
                }

                return;
            }

            if (list.OneOffMembers != null)
            {
                foreach (byte[] oneOffMembers in list.OneOffMembers)
                {
                    // Each blob must be at least 24 bytes long for AsSpan. The bytes after the
                    // first 24 are decoded as UTF-16 and split on NUL.
                    string[] content = Encoding.Unicode.GetString(oneOffMembers.AsSpan(24)).Split('\0');
                    // At least three pieces are needed, because the display name and the address
                    // are read from positions 0 and 2.
                    if (content.Length <= 2)
                    {
                        continue;
                    }

                    string displayName = content[0];
                    string entryId = content[1];
                    string emailAddres = content[2];

                    // A member is added only when the third piece is a valid address, and the
                    // first piece becomes its display name.
                    if (IsValidEmail(emailAddres))
                    {
                        composer.Members.Add(new ContactMember(new Uri("mailto:" + emailAddres), emailAddres, displayName));
                    }
                }
            }
        }

        // gender
        private static Gender DetermineGender(XstReader.Gender pstGender)
        {
            // Male and Female map across directly, and every other value becomes Unknown.
            ReportTrace("DetermineGender");
            return pstGender switch
            {
                XstReader.Gender.Male => Gender.Male,
                XstReader.Gender.Female => Gender.Female,
                _ => Gender.Unknown,
            };
        }

        // sensitivity
        private static ContactClass DetermineContactClass(XstReader.Sensitivity sensitivity)
        {
            // Personal and Private both map to Private, Confidential stays Confidential, and any
            // other sensitivity becomes Public.
            ContactClass contactClass = sensitivity switch
            {
                XstReader.Sensitivity.Personal or XstReader.Sensitivity.Private => new (StandardContactClass.Private),
                XstReader.Sensitivity.Confidential => new (StandardContactClass.Confidential),
                _ => new ContactClass(StandardContactClass.Public),
            };

            return contactClass;
        }

        /// <summary>
        /// Returns null when HasPicture is false, or when it is true but no attachment is flagged
        /// as a contact photo.
        /// </summary>
        private static byte[]? GetContactAvatar(ContactDto contact)
        {
            if (!contact.HasPicture)
            {
                return null;
            }

            // The return inside the loop means only the first photo attachment is used. The using
            // declaration disposes the stream after ToArray has copied its bytes.
            foreach (var attach in contact.Attachments.Where(a => a.IsContactPhoto))
            {
                using var stream = Helper.OpenStream(attach, contact.File);
                return stream.ToArray();
            }

            return null;
        }

        private static void ReportTrace(string message)
        {
            // Messages go out only when the import switch is at verbose level, under one category
            // shared by every ReportTrace call in this class.
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, message, "PST Import - ContactImporter");
        }
    }
}
