/*
 * Converts contacts in both directions between the local ContactItem model and the AirSync
 * "Contacts" application data. The outgoing ConvertApplicationData copies an item's fields onto a
 * new Contact, turning empty strings into null. The incoming overload casts the server's data to
 * Contact and rebuilds e-mail, phone, address and messenger lists, tagging each with a purpose
 * string such as "HOME_1" and a priority. It then feeds everything into a ContactComposer and
 * yields a single ContactItem. Both directions share the two date helpers, which use the year 1604
 * as a marker for dates that have no year.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Utils.Text;
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync
{
    using Contact = RenriVel.Protocols.AirSync.ApplicationData.Contact;

    /// <summary>
    /// Plugs the contact mapping into the generic AirSync item synchronizer by overriding its class
    /// name, its factory and its two conversion methods.
    /// </summary>
    internal class AirSyncContactSynchronizer : AirSyncItemSynchronizer<ContactItem, IContactRepositoryItem>
    {
        #region Constructors
        
        public AirSyncContactSynchronizer(AirSyncAccount account)
            : base(account)
        {
        }
        
        #endregion
        
        #region AirSyncItemSynchronizer<ContactItem, IContactRepositoryItem> implementation

        /// <summary>
        /// The AirSync application data class name handled by this synchronizer.
        /// </summary>
        protected override string ApplicationDataClass
        {
            get
            {
                return "Contacts";
            }
        }

        /// <summary>
        /// Returns a fresh, empty Contact as the serializable application data object.
        /// </summary>
        protected override IXmlSerializable CreateApplicationData()
        {
            return new Contact();
        }

        /// <summary>
        /// Treats null and the zero-length string alike, returning null for both; any other text is
        /// returned unchanged, so a single space " " stays " ".
        /// </summary>
        private static string? NullIfEmpty(string? a)
        {
            if (a == null || a.Length == 0)
                return null;

            return a;
        }
        
        /// <summary>
        /// Builds the outgoing Contact field by field; of the extra parameters, only version is
        /// read, and it is passed on to SetBody.
        /// </summary>
        protected override IXmlSerializable ConvertApplicationData(ContactItem item, Func<ContactItem, IEnumerable<ContactItem>> getChildren, Version version)
        {
            var applicationData = new Contact();

            applicationData.Email1Address = NullIfEmpty(item.Email1Address);
            applicationData.Email2Address = NullIfEmpty(item.Email2Address);
            applicationData.Email3Address = NullIfEmpty(item.Email3Address);

            applicationData.MobilePhoneNumber = NullIfEmpty(item.MobilePhone);
            applicationData.HomePhoneNumber = NullIfEmpty(item.HomePhone);
            applicationData.BusinessPhoneNumber = NullIfEmpty(item.WorkPhone);
            applicationData.Business2PhoneNumber = NullIfEmpty(item.WorkPhone2);
            applicationData.CarPhoneNumber = NullIfEmpty(item.CarPhone);
            applicationData.Home2PhoneNumber = NullIfEmpty(item.HomePhone2);
            // Radio and MMS numbers have no dedicated ContactItem property here, so they are taken
            // from the first Telephones entry with the matching purpose tag. The result is null
            // when none matches, and these values skip NullIfEmpty.
            applicationData.RadioPhoneNumber = item.Telephones.Where(t => t.Purpose == "RADIO_1")
                .Select(t => t.Telephone)
                .FirstOrDefault();
            applicationData.BusinessFaxNumber = NullIfEmpty(item.FaxWork);
            applicationData.HomeFaxNumber = NullIfEmpty(item.HomeFax);
            applicationData.MMS = item.Telephones.Where(t => t.Purpose == "MMS_1")
                .Select(t => t.Telephone)
                .FirstOrDefault();
            applicationData.CompanyMainPhone = NullIfEmpty(item.CompanyPhone);
            
            // The name prefix fills the AirSync Title, while the item's own Title property is sent
            // later as JobTitle.
            applicationData.Title = NullIfEmpty(item.Name.Prefix);
            applicationData.FirstName = NullIfEmpty(item.Name.FirstName);
            applicationData.MiddleName = NullIfEmpty(item.Name.MiddleName);
            applicationData.LastName = NullIfEmpty(item.Name.LastName);
            applicationData.Suffix = NullIfEmpty(item.Name.Suffix);
            applicationData.NickName = NullIfEmpty(item.Name.NickName);
            // FileAs is copied as is, so an empty string stays empty rather than becoming null.
            applicationData.FileAs = item.FileAs;

            applicationData.Anniversary = ConvertDateToAirSync(item.Anniversary);
            applicationData.Birthday = ConvertDateToAirSync(item.Birthday);

            // The stored comment is stripped from HTML to plain text first. SetBody receives the
            // protocol version and both the Body and BodyOld fields by reference.
            SetBody(HtmlConversion.HtmlConversion.MakePlainTextFromHtml(NullIfEmpty(item.Comment), false), version, ref applicationData.Body, ref applicationData.BodyOld);

            applicationData.CompanyName = NullIfEmpty(item.Organization);
            applicationData.JobTitle = NullIfEmpty(item.Title);

            applicationData.AssistantName = NullIfEmpty(item.AssistantsName);
            applicationData.AssistantPhoneNumber = NullIfEmpty(item.AssistantsPhone);
            applicationData.ManagerName = NullIfEmpty(item.ManagersName);

            applicationData.Spouse = NullIfEmpty(item.Spouse);
            // Children are held locally as one ", "-separated string and sent as an array. For
            // example, "Anna, Ben" becomes ["Anna", "Ben"], while "Anna,Ben" stays a single entry
            // because the separator must include the space.
            if (!string.IsNullOrEmpty(item.Children))
                applicationData.Children = new ContactChildren() { Children = item.Children.Split(new [] {", "}, StringSplitOptions.RemoveEmptyEntries) };
            applicationData.Department = NullIfEmpty(item.Department);
            applicationData.OfficeLocation = NullIfEmpty(item.Office);

            applicationData.WebPage = NullIfEmpty(item.WebPage);

            // Categories are left null when the item has none, instead of sending an empty array.
            if (item.CategoryNames.Count > 0)
                applicationData.Categories = new ContactCategories() { Categories = item.CategoryNames.ToArray() };

            var homeAddress = item.HomeAddress;
            applicationData.HomeAddressStreet = NullIfEmpty(homeAddress.Street);
            applicationData.HomeAddressCity = NullIfEmpty(homeAddress.City);
            // The local County field is sent as the AirSync State, for the home, business and
            // other addresses alike.
            applicationData.HomeAddressState = NullIfEmpty(homeAddress.County);
            applicationData.HomeAddressCountry = NullIfEmpty(homeAddress.Country);
            applicationData.HomeAddressPostalCode = NullIfEmpty(homeAddress.Zip);

            var workAddress = item.WorkAddress;
            applicationData.BusinessAddressStreet = NullIfEmpty(workAddress.Street);
            applicationData.BusinessAddressCity = NullIfEmpty(workAddress.City);
            applicationData.BusinessAddressState = NullIfEmpty(workAddress.County);
            applicationData.BusinessAddressCountry = NullIfEmpty(workAddress.Country);
            applicationData.BusinessAddressPostalCode = NullIfEmpty(workAddress.Zip);
 
            var otherAddress = item.OtherAddress;
            applicationData.OtherAddressStreet = NullIfEmpty(otherAddress.Street);
            applicationData.OtherAddressCity = NullIfEmpty(otherAddress.City);
            applicationData.OtherAddressState = NullIfEmpty(otherAddress.County);
            applicationData.OtherAddressCountry = NullIfEmpty(otherAddress.Country);
            applicationData.OtherAddressPostalCode = NullIfEmpty(otherAddress.Zip);
            
            // Messengers are copied and sorted with ContactIMComparer.Descending. The first three
            // after sorting fill IMAddress, IMAddress2 and IMAddress3 by their Uin, and any beyond
            // three are not sent.
            var imcs = item.InstantMessengers.ToList();
            imcs.Sort(ContactIMComparer.Descending);
            applicationData.IMAddress = imcs.Count > 0 ? NullIfEmpty(imcs[0].Uin) : null;
            applicationData.IMAddress2 = imcs.Count > 1 ? NullIfEmpty(imcs[1].Uin) : null;
            applicationData.IMAddress3 = imcs.Count > 2 ? NullIfEmpty(imcs[2].Uin) : null;

            var picture = item.Avatar;
            // The avatar is sent as base64 only when it is at most 36 * 1024 = 36864 bytes; a
            // larger picture leaves Picture unset.
            if (picture != null && picture.Length <= 36 * 1024)
                applicationData.Picture = Convert.ToBase64String(picture);

            return applicationData;
        }


        /// <summary>
        /// An iterator, so nothing runs until the result is enumerated, and it yields exactly one
        /// ContactItem. The cast throws InvalidCastException if applicationData is not a Contact.
        /// </summary>
        protected override IEnumerable<ContactItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken)
        {
            var contact = (Contact)applicationData;

            var emails = new List<ContactEmail>();
            // An address is kept only if MailAddress.TryCreate accepts it, and invalid ones are
            // dropped. Priority 1 goes to whichever entry is added first and 100 to the rest, so
            // if Email1 is rejected, Email2 gets priority 1.
            if (!string.IsNullOrEmpty(contact.Email1Address) && MailAddress.TryCreate(contact.Email1Address, out var email1))
                emails.Add(new ContactEmail(email1, "EMAIL_1", string.Empty, emails.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.Email2Address) && MailAddress.TryCreate(contact.Email2Address, out var email2))
                emails.Add(new ContactEmail(email2, "EMAIL_2", string.Empty, emails.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.Email3Address) && MailAddress.TryCreate(contact.Email3Address, out var email3))
                emails.Add(new ContactEmail(email3, "EMAIL_3", string.Empty, emails.Count == 0 ? 1 : 100));

            // Phones use the same first-gets-1 priority scheme, in the fixed order mobile, home,
            // work, work 2, car, home 2, radio, business fax, home fax, MMS, company. The RADIO_1
            // and MMS_1 tags match the purposes the outgoing conversion searches for.
            var telephones = new List<ContactTelephone>();
            if (!string.IsNullOrEmpty(contact.MobilePhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.MobilePhoneNumber!, string.Empty, "CELL_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.HomePhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.HomePhoneNumber!, string.Empty, "HOME_1", string.Empty, telephones.Count == 0 ? 1 : 100));            
            if (!string.IsNullOrEmpty(contact.BusinessPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.BusinessPhoneNumber!, string.Empty, "WORK_1", string.Empty, telephones.Count == 0 ? 1 : 100));    
            if (!string.IsNullOrEmpty(contact.Business2PhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.Business2PhoneNumber!, string.Empty, "WORK_2", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.CarPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.CarPhoneNumber!, string.Empty, "CAR_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.Home2PhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.Home2PhoneNumber!, string.Empty, "HOME_2", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.RadioPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.RadioPhoneNumber!, string.Empty, "RADIO_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.BusinessFaxNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.BusinessFaxNumber!, string.Empty, "FAXWORK_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.HomeFaxNumber))
                telephones.Add(new ContactTelephone(string.Empty, contact.HomeFaxNumber!, string.Empty, "FAXHOME_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.MMS))
                telephones.Add(new ContactTelephone(string.Empty, contact.MMS!, string.Empty, "MMS_1", string.Empty, telephones.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.CompanyMainPhone))
                telephones.Add(new ContactTelephone(string.Empty, contact.CompanyMainPhone!, string.Empty, "COMPANY_1", string.Empty, telephones.Count == 0 ? 1 : 100));

            var addresses = new List<ContactAddress>();
            // Each address is created when any one of its five parts is non-empty, with the
            // missing parts stored as empty strings. The same priority rule applies in the order
            // home, work, other.
            if (!string.IsNullOrEmpty(contact.HomeAddressCity) || !string.IsNullOrEmpty(contact.HomeAddressCountry) || !string.IsNullOrEmpty(contact.HomeAddressPostalCode) || !string.IsNullOrEmpty(contact.HomeAddressState) || !string.IsNullOrEmpty(contact.HomeAddressStreet))
                addresses.Add(new ContactAddress(string.Empty, contact.HomeAddressStreet ?? "", contact.HomeAddressCity ?? "", contact.HomeAddressState ?? "", contact.HomeAddressCountry ?? "", contact.HomeAddressPostalCode ?? "", "HOME_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.BusinessAddressCity) || !string.IsNullOrEmpty(contact.BusinessAddressCountry) || !string.IsNullOrEmpty(contact.BusinessAddressPostalCode) || !string.IsNullOrEmpty(contact.BusinessAddressState) || !string.IsNullOrEmpty(contact.BusinessAddressStreet))
                addresses.Add(new ContactAddress(string.Empty, contact.BusinessAddressStreet ?? "", contact.BusinessAddressCity ?? "", contact.BusinessAddressState ?? "", contact.BusinessAddressCountry ?? "", contact.BusinessAddressPostalCode ?? "", "WORK_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));
            if (!string.IsNullOrEmpty(contact.OtherAddressCity) || !string.IsNullOrEmpty(contact.OtherAddressCountry) || !string.IsNullOrEmpty(contact.OtherAddressPostalCode) || !string.IsNullOrEmpty(contact.OtherAddressState) || !string.IsNullOrEmpty(contact.OtherAddressStreet))
                addresses.Add(new ContactAddress(string.Empty, contact.OtherAddressStreet ?? "", contact.OtherAddressCity ?? "", contact.OtherAddressState ?? "", contact.OtherAddressCountry ?? "", contact.OtherAddressPostalCode ?? "", "OTHER_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));

            var ims = new List<ContactIM>();
            // counter advances for every slot, even an empty one, so purpose tags follow the slot
            // position. For example, an empty IMAddress followed by a set IMAddress2 yields a
            // single messenger tagged "IM_2".
            var counter = 1;
            foreach (var imAddress in new[] { contact.IMAddress, contact.IMAddress2, contact.IMAddress3 })
            {
                if (!string.IsNullOrEmpty(imAddress))
                {
                    // An address that TryParseUri cannot read is kept as an Unknown-type
                    // messenger with the raw text in every field, so no value from the server is
                    // lost.
                    if (!ContactIM.TryParseUri(imAddress!, "IM_" + counter, out var im))
                        im = new ContactIM(imAddress!, IMType.Unknown, imAddress!, imAddress!, string.Empty, "IM_" + counter);
                    ims.Add(im);
                }
                counter++;
            }

            // The reverse of the outgoing split: the array is joined back with ", ", and an absent
            // list leaves an empty string.
            var children = string.Empty;
            if (contact.Children != null && contact.Children.Children != null)
                children = string.Join(", ", contact.Children.Children);

            var categories = new List<string>();
            if (contact.Categories != null && contact.Categories.Categories != null)
                categories.AddRange(contact.Categories.Categories);

            var homepages = new List<ContactHomepage>();
            // Only null is checked here, so an empty WebPage still produces a homepage entry
            // tagged "URL_1".
            if (contact.WebPage != null)
                homepages.Add(new ContactHomepage(contact.WebPage, "URL_1", ""));

            // Each non-empty name part is followed by one space and the result is trimmed. For
            // example, Title "Dr", FirstName "Ann" and LastName "Lee" give "Dr Ann Lee ", which
            // becomes "Dr Ann Lee"; if all parts are empty, the result is "".
            var displayName = (string.IsNullOrEmpty(contact.Title) ? "" : contact.Title + " ")
                + (string.IsNullOrEmpty(contact.FirstName) ? "" : contact.FirstName + " ")
                + (string.IsNullOrEmpty(contact.MiddleName) ? "" : contact.MiddleName + " ")
                + (string.IsNullOrEmpty(contact.LastName) ? "" : contact.LastName + " ")
                + (string.IsNullOrEmpty(contact.Suffix) ? "" : contact.Suffix + " ");
            displayName = displayName.Trim();

            // Fields with no AirSync counterpart get empty strings, null or DateTime.MinValue. The
            // body text comes from GetBody on Body and BodyOld, falling back to an empty string
            // when it returns null.
            var composer = new ContactComposer(
                ContactType.Contact, 
                Gender.Unknown, 
                ConvertDateFromAirSync(contact.Birthday), 
                new ContactName(contact.Title ?? string.Empty, contact.FirstName ?? string.Empty, contact.MiddleName ?? string.Empty, contact.LastName ?? string.Empty, contact.Suffix ?? string.Empty, displayName, contact.NickName ?? string.Empty, string.Empty, string.Empty),
                contact.FileAs ?? string.Empty,
                string.Empty, // Picture
                string.Empty, // Picture Mime Type
                string.Empty, // Owner Name
                (ICollection<ContactEmail>)emails, 
                (ICollection<ContactHomepage>)homepages, 
                (ICollection<ContactTelephone>)telephones, 
                (ICollection<ContactAddress>)addresses, 
                (ICollection<ContactIM>)ims, 
                GetBody(contact.Body!, contact.BodyOld!) ?? string.Empty,
                string.Empty, // Notes
                contact.CompanyName ?? string.Empty, 
                contact.JobTitle ?? string.Empty,
                Array.Empty<string>(),  // Relations
                null,  // Attachments
                (ICollection<string>)categories, // Category names
                null,  // Avatar
                contact.AssistantName ?? string.Empty, 
                contact.AssistantPhoneNumber ?? string.Empty,
                contact.ManagerName ?? string.Empty, 
                string.Empty, // Manager Phone
                string.Empty, // Manager Fax
                contact.Spouse ?? string.Empty, // Spouse
                children, // Children
                ConvertDateFromAirSync(contact.Anniversary), 
                string.Empty,
                contact.Department ?? string.Empty, 
                DateTime.MinValue, // Last Update
                DateTime.MinValue, // Creation Date
                string.Empty, // X400 Mail Address
                contact.OfficeLocation ?? string.Empty, 
                string.Empty, // GAL Ref
                string.Empty, // User Unique ID
                string.Empty, // User Fingerprint
                string.Empty, // Do Not Sync Data
                string.Empty,
                ContactClass.None);
            // The avatar is decoded separately so that malformed base64 is swallowed by the empty
            // catch, leaving Avatar at the null it was composed with.
            if (contact.Picture != null)
            {
                try { composer.Avatar = Convert.FromBase64String(contact.Picture); }
                catch { }
            }
            
            // The server ID becomes the item's UniqueId, and the version ID is set to an empty
            // string.
            yield return new ContactItem(
                composer, 
                (UniqueId)serverId, 
                (VersionId)"");
        }

        /// <summary>
        /// Drops the time of day and labels the result Local. A date in year 1604 is read as a
        /// yearless marker and rebuilt from its month and day. For example, 1604-03-15 becomes a
        /// yearless 15 March, while 1985-03-15 10:00 becomes 1985-03-15 00:00 Local.
        /// </summary>
        private static DateTime ConvertDateFromAirSync(DateTime value)
        {
            var date = value.Date;
            if (date == DateTime.MinValue || date.Year != 1604)
                return DateTime.SpecifyKind(date, DateTimeKind.Local);
            return DateTime.SpecifyKind(YearlessDateUtils.CreateYearlessDate(date.Month, date.Day), DateTimeKind.Local);
        }
        
        /// <summary>
        /// DateTime.MinValue passes through untouched, meaning "no date". Yearless dates are
        /// replaced by YearlessDateUtils.CreatePlaceholderDate, and other dates lose their time of
        /// day. SpecifyKind only relabels the value as Utc and does not shift it, so 1985-03-15
        /// stays 1985-03-15.
        /// </summary>
        private static DateTime ConvertDateToAirSync(DateTime value)
        {
            if (value == DateTime.MinValue)
                return DateTime.MinValue;

            return DateTime.SpecifyKind(
                YearlessDateUtils.IsYearlessDate(value) ? YearlessDateUtils.CreatePlaceholderDate(value) : value.Date,
                DateTimeKind.Utc);
        }
        
        #endregion
    }
}
