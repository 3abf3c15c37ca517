/*
 * Converts contacts in both directions between the local ContactItem model and the serializable
 * ApplicationData.Contact form exchanged with the server, for use by the generic item synchronizer
 * base class. Outgoing, local names, phones, addresses, dates, categories, children and a
 * size-capped picture are flattened into single fields, with empty strings turned into nulls.
 * Incoming, those fields are rebuilt into tagged email, telephone, address, IM and homepage lists
 * and one ContactItem is yielded. Purpose tags such as "RADIO_1" and "MMS_1" written on the
 * incoming path are what the outgoing path searches for, so both sides must use the same tag
 * strings.
 */
namespace RenriVel.Protocols.AirSync
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;

    using RenriVel.Accounts;
    using RenriVel.Attachments;
    using RenriVel.Categories;
    using RenriVel.Contact;
    using RenriVel.Mail;
    using RenriVel.Mail.Streams;
    using RenriVel.Schedule;
    using RenriVel.Storage.Application.Contact;
    using RenriVel.Utils;
    using RenriVel.ExceptionUtils;

    using Convert = System.Convert;
    using IM = RenriVel.IM;

    /// <summary>
    /// Binds the generic synchronizer to ContactItem on the local side and IContactRepositoryItem
    /// on the storage side; all state it uses, such as the account, comes from the base.
    /// </summary>
    internal class AirSyncContactSynchronizer : AirSyncItemSynchronizer<ContactItem, Storage.Data.IContactRepositoryItem>
    {
        public AirSyncContactSynchronizer(AirSyncAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Class name the base reports for items of this collection.
        /// </summary>
        protected override string ApplicationDataClass
        {
            get { return ("Contacts"); }
        }

        /// <summary>
        /// The serializer targets ApplicationData.Contact, which is the type the incoming converter
        /// casts its applicationData argument to.
        /// </summary>
        protected override XmlSerializer CreateApplicationDataSerializer ()
        {
            return new System.Xml.Serialization.XmlSerializer(
                typeof (ApplicationData.Contact));
        }

        /// <summary>
        /// Maps an empty string to null so that an empty local field is sent as no value; the
        /// argument must not be null, since its Length is read directly.
        /// </summary>
        private static string NullIfEmpty (string s)
        {
            return ((s.Length == 0) ? null : s);
        }

        protected override object ConvertApplicationData(ContactItem item, Func<ContactItem, IEnumerable<ContactItem>> getChildren,
                Version version)
        {
            var ad = new ApplicationData.Contact ();
            ad.Email1Address = NullIfEmpty (item.Email1Address);
            ad.Email2Address = NullIfEmpty (item.Email2Address);
            ad.Email3Address = NullIfEmpty (item.Email3Address);
            ad.MobilePhoneNumber = NullIfEmpty (item.MobilePhone);
            ad.HomePhoneNumber = NullIfEmpty (item.HomePhone);
            ad.BusinessPhoneNumber = NullIfEmpty (item.WorkPhone);
            ad.Business2PhoneNumber = NullIfEmpty (item.WorkPhone2);
            ad.CarPhoneNumber = NullIfEmpty (item.CarPhone);
            ad.Home2PhoneNumber = NullIfEmpty (item.HomePhone2);
            // Radio and MMS numbers have no dedicated local property, so they are taken from the
            // Telephones list by purpose tag; the first match wins and FirstOrDefault gives null
            // when no entry has that tag.
            ad.RadioPhoneNumber = (from t in item.Telephones where t.Purpose == "RADIO_1" select t.Telephone)
                    .FirstOrDefault ();
            ad.BusinessFaxNumber = NullIfEmpty (item.FaxWork);
            ad.HomeFaxNumber = NullIfEmpty (item.HomeFax);
            ad.MMS = (from t in item.Telephones where t.Purpose == "MMS_1" select t.Telephone)
                    .FirstOrDefault ();
            ad.Title = NullIfEmpty (item.Name.Prefix);
            ad.FirstName = NullIfEmpty (item.Name.FirstName);
            ad.MiddleName = NullIfEmpty (item.Name.MiddleName);
            ad.LastName = NullIfEmpty(item.Name.LastName);
            ad.Suffix = NullIfEmpty (item.Name.Suffix);
            ad.NickName = NullIfEmpty (item.Name.NickName);
            // Unlike the other text fields, FileAs is passed as is, so an empty value stays empty
            // rather than becoming null.
            ad.FileAs = item.FileAs;
            // DateTime.MinValue marks a missing date and passes through unchanged; otherwise the
            // time of day is dropped and the kind is relabelled Utc without shifting the clock
            // value, e.g. 17 May 1990 23:30 local becomes 17 May 1990 00:00 Utc, so the calendar
            // day is preserved.
            ad.Anniversary = ((item.Anniversary == DateTime.MinValue) ? DateTime.MinValue :
                    DateTime.SpecifyKind(item.Anniversary.Date, DateTimeKind.Utc));
            ad.Birthday = ((item.Birthday == DateTime.MinValue) ? DateTime.MinValue :
                    DateTime.SpecifyKind (item.Birthday.Date, DateTimeKind.Utc));
            // The local comment text is carried in the BodyOld field.
            ad.BodyOld = NullIfEmpty (item.Comment);
            ad.CompanyName = NullIfEmpty (item.Organization);
            ad.JobTitle = NullIfEmpty (item.Title);
            ad.AssistantName = NullIfEmpty (item.AssistantsName);
            ad.AssistantPhoneNumber = NullIfEmpty (item.AssistantsPhone);
            ad.ManagerName = NullIfEmpty (item.ManagersName);
            ad.Spouse = NullIfEmpty (item.Spouse);
            ad.Department = NullIfEmpty (item.Department);
            ad.OfficeLocation = NullIfEmpty (item.Office);
            ad.WebPage = NullIfEmpty (item.WebPage);

            // Children are held locally as one string joined with ", " and split on that separator
            // here, e.g. "Ann, Bob" becomes ["Ann", "Bob"]; the incoming path joins them back the
            // same way.
            if (!string.IsNullOrEmpty(item.Children))
            {
                ad.Children = new ApplicationData.ContactChildren
                {
                    Children = item.Children.Split(new [] { ", " }, StringSplitOptions.RemoveEmptyEntries)
                };
            }

            // Categories are only set when there is at least one, so an empty list leaves the
            // field null instead of sending an empty array.
            if (item.Categories.Count > 0)
            {
                ad.Categories = new ApplicationData.ContactCategories
                {
                    Categories = item.Categories.Select(c => c.Name).ToArray()
                };
            }

            var homeAddress = item.HomeAddress;
            ad.HomeAddressStreet = NullIfEmpty (homeAddress.Street);
            ad.HomeAddressCity = NullIfEmpty (homeAddress.City);
            // The local County value fills the State field; the incoming path passes State back
            // into the same constructor position.
            ad.HomeAddressState = NullIfEmpty (homeAddress.County);
            ad.HomeAddressCountry = NullIfEmpty (homeAddress.Country);
            ad.HomeAddressPostalCode = NullIfEmpty (homeAddress.Zip);

            var workAddress = item.WorkAddress;
            ad.BusinessAddressStreet = NullIfEmpty (workAddress.Street);
            ad.BusinessAddressCity = NullIfEmpty (workAddress.City);
            ad.BusinessAddressState = NullIfEmpty (workAddress.County);
            ad.BusinessAddressCountry = NullIfEmpty (workAddress.Country);
            ad.BusinessAddressPostalCode = NullIfEmpty (workAddress.Zip);

            var otherAddress = item.OtherAddress;
            ad.OtherAddressStreet = NullIfEmpty (otherAddress.Street);
            ad.OtherAddressCity = NullIfEmpty (otherAddress.City);
            ad.OtherAddressState = NullIfEmpty (otherAddress.County);
            ad.OtherAddressCountry = NullIfEmpty (otherAddress.Country);
            ad.OtherAddressPostalCode = NullIfEmpty (otherAddress.Zip);

            // Any failure while reading or encoding the avatar is swallowed, so the contact is
            // still sent, only without a picture.
            try
            {
                var avatar = item.Avatar;

                if (avatar != null)
                {
                    var s = Utils.Utils.GetStreamFromImage(avatar);

                    // Images whose encoded stream exceeds 36*1024 = 36864 bytes are left out
                    // entirely rather than shrunk; at the limit the base64 text is 49152
                    // characters.
                    if (s.Length <= 36*1024)
                        ad.Picture = Convert.ToBase64String(s.ToArray());
                }
            }
            catch
            {
            }

            return ad;
        }

        /// <summary>
        /// Rebuilds one local contact from a server record and yields exactly one ContactItem for
        /// it.
        /// </summary>
        protected override IEnumerable<ContactItem> ConvertApplicationData (string serverId, object applicationData,
                CancellationToken cancellationToken)
        {
            var ad = (ApplicationData.Contact) applicationData;

            var emails = new List<IContactEmail> ();

            // The final argument is true only for the first address actually added, so if Email1
            // is empty and Email2 is set, Email2 gets the flag while keeping its "EMAIL_2" tag.
            if (!string.IsNullOrEmpty(ad.Email1Address))
                emails.Add(new ContactEmail(new MailAddress(ad.Email1Address), "EMAIL_1", string.Empty,
                        emails.Count == 0));

            if (!string.IsNullOrEmpty(ad.Email2Address))
                emails.Add(new ContactEmail(new MailAddress(ad.Email2Address), "EMAIL_2", string.Empty,
                        emails.Count == 0));

            if (!string.IsNullOrEmpty(ad.Email3Address))
                emails.Add(new ContactEmail(new MailAddress(ad.Email3Address), "EMAIL_3", string.Empty,
                        emails.Count == 0));

            var telephones = new List<IContactTelephone> ();

            // Telephones follow the same rule: the order of these checks decides which number gets
            // the true flag, starting with mobile and ending with MMS.
            if (!string.IsNullOrEmpty(ad.MobilePhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.MobilePhoneNumber,
                        string.Empty, "CELL_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.HomePhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.HomePhoneNumber,
                        string.Empty, "HOME_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.BusinessPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.BusinessPhoneNumber,
                        string.Empty, "WORK_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.Business2PhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.Business2PhoneNumber,
                        string.Empty, "WORK_2", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.CarPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.CarPhoneNumber,
                        string.Empty, "CAR_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.Home2PhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.Home2PhoneNumber,
                        string.Empty, "HOME_2", string.Empty, telephones.Count == 0));

            // The "RADIO_1" and "MMS_1" tags given here are the ones the outgoing converter looks
            // up, which lets these two numbers round-trip.
            if (!string.IsNullOrEmpty(ad.RadioPhoneNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.RadioPhoneNumber,
                        string.Empty, "RADIO_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.BusinessFaxNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.BusinessFaxNumber,
                        string.Empty, "FAXWORK_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.HomeFaxNumber))
                telephones.Add(new ContactTelephone(string.Empty, ad.HomeFaxNumber,
                        string.Empty, "FAXHOME_1", string.Empty, telephones.Count == 0));

            if (!string.IsNullOrEmpty(ad.MMS))
                telephones.Add(new ContactTelephone(string.Empty, ad.MMS,
                        string.Empty, "MMS_1", string.Empty, telephones.Count == 0));

            // Each address kind is created when any one of its five parts is non-empty, and the
            // missing parts become empty strings; the flag again goes to the first address added.
            var addresses = new List<IContactAddress>();

            if (!string.IsNullOrEmpty(ad.HomeAddressCity) ||
                    !string.IsNullOrEmpty(ad.HomeAddressCountry) ||
                    !string.IsNullOrEmpty(ad.HomeAddressPostalCode) ||
                    !string.IsNullOrEmpty(ad.HomeAddressState) ||
                    !string.IsNullOrEmpty(ad.HomeAddressStreet))
            {
                addresses.Add(new ContactAddress(string.Empty,
                        ad.HomeAddressStreet ?? string.Empty, ad.HomeAddressCity ?? string.Empty,
                        ad.HomeAddressState ?? string.Empty, ad.HomeAddressCountry ?? string.Empty,
                        ad.HomeAddressPostalCode ?? string.Empty,
                        "HOME_1", string.Empty, string.Empty, addresses.Count == 0));
            }

            if (!string.IsNullOrEmpty(ad.BusinessAddressCity) ||
                    !string.IsNullOrEmpty(ad.BusinessAddressCountry) ||
                    !string.IsNullOrEmpty(ad.BusinessAddressPostalCode) ||
                    !string.IsNullOrEmpty(ad.BusinessAddressState) ||
                    !string.IsNullOrEmpty(ad.BusinessAddressStreet))
            {
                addresses.Add(new ContactAddress(string.Empty,
                        ad.BusinessAddressStreet ?? string.Empty, ad.BusinessAddressCity ?? string.Empty,
                        ad.BusinessAddressState ?? string.Empty, ad.BusinessAddressCountry ?? string.Empty,
                        ad.BusinessAddressPostalCode ?? string.Empty,
                        "WORK_1", string.Empty, string.Empty, addresses.Count == 0));
            }

            if (!string.IsNullOrEmpty(ad.OtherAddressCity) ||
                    !string.IsNullOrEmpty(ad.OtherAddressCountry) ||
                    !string.IsNullOrEmpty(ad.OtherAddressPostalCode) ||
                    !string.IsNullOrEmpty(ad.OtherAddressState) ||
                    !string.IsNullOrEmpty(ad.OtherAddressStreet))
            {
                addresses.Add(new ContactAddress(string.Empty,
                        ad.OtherAddressStreet ?? string.Empty, ad.OtherAddressCity ?? string.Empty,
                        ad.OtherAddressState ?? string.Empty, ad.OtherAddressCountry ?? string.Empty,
                        ad.OtherAddressPostalCode ?? string.Empty,
                        "OTHER_1", string.Empty, string.Empty, addresses.Count == 0));
            }

            var ims = new List<IContactIM> ();

            // The counter advances for every slot, filled or not, so the tag keeps the slot
            // number: an empty IMAddress with IMAddress2 set yields a single entry tagged "IM_2".
            int imNumber = 1;
            foreach (var imAddress in new [] { ad.IMAddress, ad.IMAddress2, ad.IMAddress3 })
            {
                if (!string.IsNullOrEmpty(imAddress))
                {
                    ContactIM im;

                    // A value that cannot be parsed as an IM URI is kept as an IM of unknown type,
                    // with the raw text used as its address and both of its names.
                    if (!ContactIM.TryParseURI(imAddress, out im))
                    {
                        var name = imAddress;

                        im = new ContactIM(imAddress, IMType.Unknown, name, name,
                                string.Empty, null, IM.OnlineStatus.Unknown, string.Empty,
                                string.Empty, null, string.Empty);
                    }

                    im.Purpose = ("IM_" + imNumber);
                    ims.Add(im);
                }

                imNumber++;
            }

            var children = string.Empty;

            // Joins the children with ", ", the inverse of the outgoing split; missing children
            // give an empty string.
            if ((ad.Children != null) && (ad.Children.Children != null))
                children = string.Join(", ", ad.Children.Children);

            var categories = new List<ICategory>();

            if ((ad.Categories != null) && (ad.Categories.Categories != null))
            {
                // Each category name is resolved through the shared CategoriesManager under the
                // contact parent type.
                categories.AddRange(ad.Categories.Categories.Select(c =>
                        CategoriesManager.Instance.GetCategory(c, CategoryParentTypes.Contact)));
            }

            var homepages = new List<IContactHomepage>();

            // Only null is tested here, so an empty web page string would still produce a homepage
            // entry tagged "URL_1".
            if (ad.WebPage != null)
                homepages.Add(new ContactHomepage(ad.WebPage, "URL_1", ""));

            // Each non-empty part contributes its text plus a space and the trailing space is
            // trimmed, e.g. Title "Dr", FirstName "Ann", LastName "Lee" gives "Dr Ann Lee"; all
            // parts empty gives "".
            string generatedFullName = ((string.IsNullOrEmpty(ad.Title) ? "" : ad.Title + " ") +
                    (string.IsNullOrEmpty(ad.FirstName) ? "" : ad.FirstName + " ") +
                    (string.IsNullOrEmpty(ad.MiddleName) ? "" : ad.MiddleName + " ") +
                    (string.IsNullOrEmpty(ad.LastName) ? "" : ad.LastName + " ") +
                    (string.IsNullOrEmpty(ad.Suffix) ? "" : ad.Suffix + " ")).Trim();

            // Birthday and anniversary keep only their date and are labelled Local without
            // shifting, the counterpart of the Utc relabelling on the way out; a date the server
            // left unset stays DateTime.MinValue, the same no-date marker the outgoing path
            // writes.
            var contact = new ContactComposer(ContactType.Contact, Gender.Unknown,
                    DateTime.SpecifyKind(ad.Birthday.Date, DateTimeKind.Local),
                    new ContactName(ad.Title ?? string.Empty, ad.FirstName ?? string.Empty,
                            ad.MiddleName ?? string.Empty, ad.LastName ?? string.Empty,
                            ad.Suffix ?? string.Empty, generatedFullName,
                            ad.NickName ?? string.Empty, string.Empty, string.Empty),
                    ad.FileAs ?? string.Empty, string.Empty, string.Empty, string.Empty,
                    emails, homepages, telephones, addresses, ims,
                    ad.BodyOld ?? string.Empty, string.Empty, ad.CompanyName ?? string.Empty,
                    ad.JobTitle ?? string.Empty, new string[0], null, categories, null,
                    ad.AssistantName ?? string.Empty, ad.AssistantPhoneNumber ?? string.Empty,
                    ad.ManagerName ?? string.Empty, string.Empty, string.Empty,
                    ad.Spouse ?? string.Empty, children,
                    DateTime.SpecifyKind(ad.Anniversary.Date, DateTimeKind.Local), string.Empty,
                    ad.Department ?? string.Empty, DateTime.MinValue, DateTime.MinValue,
                    string.Empty, ad.OfficeLocation ?? string.Empty, string.Empty,
                    new ScheduleClass(StandardScheduleClass.None));

            // Invalid base64 or undecodable image data is ignored and the contact is kept without
            // an avatar; the MemoryStream is left open because Bitmap needs its source stream for
            // the image's lifetime.
            if (ad.Picture != null)
            {
                try
                {
                    contact.Avatar = new System.Drawing.Bitmap(
                        new System.IO.MemoryStream(Convert.FromBase64String(ad.Picture)));
                }
                catch
                {
                }
            }

            // The item is bound to the base class's account and the server id it came with.
            yield return (new ContactItem (contact, account, serverId, ""));
        }

        /// <summary>
        /// Options are written after whatever the base writes and ask for FilterType 0 for this
        /// collection.
        /// </summary>
        protected override void WriteSyncOptions (XmlWriter writer, Version protocolVersion)
        {
            base.WriteSyncOptions(writer, protocolVersion);

            writer.WriteStartElement("Options");
            writer.WriteElementString("FilterType", "0");
            writer.WriteEndElement();
        }
    }
}
