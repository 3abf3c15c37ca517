/*
 * Converts contacts and contact groups between Exchange Web Services items and the application's
 * ContactItem, in both directions. The inbound path takes a fetched Exchange item, reads the
 * properties requested by GetPropertySet, and yields one ContactItem built through a
 * ContactComposer. The outbound path binds the existing Exchange item by its unique id, or creates
 * a new one, and overwrites its fields from the ContactItem. ConvertApplicationDataAttachments
 * then syncs the contact picture and saves the item. Both directions share the same key-to-purpose
 * tables for phones, e-mails, addresses and IM slots, so a value returns to the Exchange slot it
 * came from.
 */
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Folder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.iCalendar;
using RenriVel.TimeZone;
using RenriVel.Mail.Streams;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// Specialises the generic Exchange item synchronizer for contacts, pairing the application's
    /// ContactItem with the contact repository item type.
    /// </summary>
    internal class ExchangeContactSynchronizer : ExchangeItemSynchronizer<ContactItem, Storage.Data.IContactRepositoryItem>
    {
        public ExchangeContactSynchronizer(ExchangeAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Lists every contact property that ConvertApplicationData reads, plus body, sensitivity,
        /// attachments and categories, so those values are present on the fetched items.
        /// </summary>
        protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
        {
            return new PropertySet(
                ContactSchema.AssistantName,
                ContactSchema.Birthday,
                ContactSchema.BusinessHomePage,
                ContactSchema.Companies,
                ContactSchema.CompanyName,
                ContactSchema.CompleteName,
                ContactSchema.Department,
                ContactSchema.DisplayName,
                ContactSchema.EmailAddress1,
                ContactSchema.EmailAddress2,
                ContactSchema.EmailAddress3,
                ContactSchema.FileAs,
                ContactSchema.FileAsMapping,
                ContactSchema.GivenName,
                ContactSchema.Children,
                ContactSchema.ImAddress1,
                ContactSchema.ImAddress2,
                ContactSchema.ImAddress3,
                ContactSchema.Initials,
                ContactSchema.JobTitle,
                ContactSchema.Manager,
                ContactSchema.MiddleName,
                ContactSchema.Mileage,
                ContactSchema.NickName,
                ContactSchema.OfficeLocation,
                ContactSchema.AssistantPhone,
                ContactSchema.BusinessFax,
                ContactSchema.BusinessPhone,
                ContactSchema.BusinessPhone2,
                ContactSchema.Callback,
                ContactSchema.CarPhone,
                ContactSchema.CompanyMainPhone,
                ContactSchema.HomeFax,
                ContactSchema.HomePhone,
                ContactSchema.HomePhone2,
                ContactSchema.Isdn,
                ContactSchema.MobilePhone,
                ContactSchema.OtherFax,
                ContactSchema.OtherTelephone,
                ContactSchema.Pager,
                ContactSchema.PrimaryPhone,
                ContactSchema.RadioPhone,
                ContactSchema.Telex,
                ContactSchema.TtyTddPhone,
                ContactSchema.HomeAddressStreet,
                ContactSchema.HomeAddressCity,
                ContactSchema.HomeAddressState,
                ContactSchema.HomeAddressCountryOrRegion,
                ContactSchema.HomeAddressPostalCode,
                ContactSchema.BusinessAddressStreet,
                ContactSchema.BusinessAddressCity,
                ContactSchema.BusinessAddressState,
                ContactSchema.BusinessAddressCountryOrRegion,
                ContactSchema.BusinessAddressPostalCode,
                ContactSchema.OtherAddressStreet,
                ContactSchema.OtherAddressCity,
                ContactSchema.OtherAddressState,
                ContactSchema.OtherAddressCountryOrRegion,
                ContactSchema.OtherAddressPostalCode,
                ContactSchema.Profession,
                ContactSchema.SpouseName,
                ContactSchema.Surname,
                ContactSchema.WeddingAnniversary,
                ItemSchema.Body,
                ItemSchema.Sensitivity,
                ItemSchema.Attachments,
                ItemSchema.Categories);
        }

        /// <summary>
        /// Maps an empty string to null so that blank application fields clear the matching
        /// Exchange property instead of storing "".
        /// </summary>
        private static string NullIfEmpty(string a)
        {
            return a.Length == 0 ? null : a;
        }

        /// <summary>
        /// Yields exactly one ContactItem for a Contact or a ContactGroup. For any other item type
        /// both casts fail and the sequence is empty.
        /// </summary>
        protected override IEnumerable<ContactItem> ConvertApplicationData(ExchangeService service, Item item, CancellationToken cancellationToken)
        {
            var contact = item as Microsoft.Exchange.WebServices.Data.Contact;

            if (contact != null)
            {
                var emails = new List<IContactEmail>();
                // E-mail slots 1 to 3 keep their order; an empty slot or one without an address is
                // skipped, and the final argument is true only for the first entry actually added.
                foreach (var email in new[] { new { Key = EmailAddressKey.EmailAddress1, Purpose = "EMAIL_1" }, new { Key = EmailAddressKey.EmailAddress2, Purpose = "EMAIL_2" }, new { Key = EmailAddressKey.EmailAddress3, Purpose = "EMAIL_3" } })
                {
                    EmailAddress authorEmailAddress;
                    if (contact.EmailAddresses.TryGetValue(email.Key, out authorEmailAddress) && authorEmailAddress.Address != null)
                    {
                        emails.Add(new ContactEmail(new MailAddress(authorEmailAddress.Name, authorEmailAddress.Address), email.Purpose, string.Empty, emails.Count == 0));
                    }
                }

                var telephones = new List<IContactTelephone>();
                // Each Exchange phone key has a fixed purpose string, and the outbound conversion
                // uses the same table. Empty numbers are skipped, and only the first number added
                // gets true as its last argument.
                foreach (var phoneNumber in new[] { new { Key = PhoneNumberKey.AssistantPhone, Purpose = "ASSISTANT_1" }, new { Key = PhoneNumberKey.BusinessFax, Purpose = "FAXWORK_1" }, new { Key = PhoneNumberKey.BusinessPhone, Purpose = "WORK_1" }, new { Key = PhoneNumberKey.BusinessPhone2, Purpose = "WORK_2" }, new { Key = PhoneNumberKey.Callback, Purpose = "CALLBACK_1" }, new { Key = PhoneNumberKey.CarPhone, Purpose = "CAR_1" }, new { Key = PhoneNumberKey.CompanyMainPhone, Purpose = "COMPANY_1" }, new { Key = PhoneNumberKey.HomeFax, Purpose = "FAXHOME_1" }, new { Key = PhoneNumberKey.HomePhone, Purpose = "HOME_1" }, new { Key = PhoneNumberKey.HomePhone2, Purpose = "HOME_2" }, new { Key = PhoneNumberKey.Isdn, Purpose = "ISDN_1" }, new { Key = PhoneNumberKey.MobilePhone, Purpose = "CELL_1" }, new { Key = PhoneNumberKey.OtherFax, Purpose = "FAXOTHER_1" }, new { Key = PhoneNumberKey.OtherTelephone, Purpose = "OTHER_2" }, new { Key = PhoneNumberKey.Pager, Purpose = "PAGER_1" }, new { Key = PhoneNumberKey.PrimaryPhone, Purpose = "OTHER_1" }, new { Key = PhoneNumberKey.RadioPhone, Purpose = "RADIO_1" }, new { Key = PhoneNumberKey.Telex, Purpose = "TELEX_1" }, new { Key = PhoneNumberKey.TtyTddPhone, Purpose = "TTYTDD_1" } })
                {
                    string providerData;
                    if (contact.PhoneNumbers.TryGetValue(phoneNumber.Key, out providerData) && !string.IsNullOrEmpty(providerData))
                    {
                        telephones.Add(new ContactTelephone(string.Empty, providerData, string.Empty, phoneNumber.Purpose, string.Empty, telephones.Count == 0));
                    }
                }

                var addresses = new List<IContactAddress>();
                foreach (var providerData in new[] { new { Key = PhysicalAddressKey.Home, Purpose = "HOME_1" }, new { Key = PhysicalAddressKey.Business, Purpose = "WORK_1" }, new { Key = PhysicalAddressKey.Other, Purpose = "OTHER_1" } })
                {
                    PhysicalAddressEntry value;
                    if (contact.PhysicalAddresses.TryGetValue(providerData.Key, out value))
                    {
                        // An address is kept only when at least one part is non-null; missing
                        // parts become "" so the composer never receives null address fields.
                        if (value.Street != null || value.City != null || value.State != null || value.CountryOrRegion != null || value.PostalCode != null)
                        {
                            addresses.Add(new ContactAddress(string.Empty, value.Street ?? "", value.City ?? "", value.State ?? "", value.CountryOrRegion ?? "", value.PostalCode ?? "", providerData.Purpose, string.Empty, string.Empty, addresses.Count == 0));
                        }
                    }
                }

                var messengers = new List<IContactIM>();
                foreach (var id in new[] { new { Key = ImAddressKey.ImAddress1, Purpose = "IM_1" }, new { Key = ImAddressKey.ImAddress2, Purpose = "IM_2" }, new { Key = ImAddressKey.ImAddress3, Purpose = "IM_3" } })
                {
                    string providerData;
                    if (contact.ImAddresses.TryGetValue(id.Key, out providerData) && !string.IsNullOrEmpty(providerData))
                    {
                        // The Exchange IM address is the only data available, so the same string
                        // fills several fields of ContactIM, with type and online status left
                        // unknown.
                        messengers.Add(new ContactIM(providerData, IMType.Unknown, providerData, providerData, string.Empty, null, OnlineStatus.Unknown, id.Purpose, string.Empty, null, string.Empty));
                    }
                }

                var children = string.Empty;
                if (contact.Children != null)
                {
                    // Children are flattened into one comma-separated string, for example ["Ann",
                    // "Bo"] becomes "Ann, Bo"; the outbound conversion splits on ", " to restore
                    // the list.
                    children = string.Join(", ", contact.Children.ToArray());
                }


                var categories = new List<ICategory>();
                if (contact.Categories != null)
                    categories.AddRange(contact.Categories.Select(c => CategoriesManager.Instance.GetCategory(c, CategoryParentTypes.Contact)));


                var urls = new List<IContactHomepage>();
                if (contact.BusinessHomePage != null)
                {
                    // Only the business home page exists on the Exchange side, so at most one URL
                    // is produced, always under purpose "URL_1".
                    urls.Add(new ContactHomepage(contact.BusinessHomePage, "URL_1", ""));
                }

                // DateTime.MinValue stands for "no date", and sensitivity defaults to Normal, so a
                // property that cannot be read still yields a usable value.
                DateTime birthday = DateTime.MinValue;
                DateTime wedding = DateTime.MinValue;
                Sensitivity sensitivity = Sensitivity.Normal;

                // If reading Birthday throws ServiceObjectPropertyException, the exception is
                // swallowed and the MinValue default is kept; the two blocks below do the same for
                // the anniversary and sensitivity.
                try
                {
                    birthday = contact.Birthday ?? DateTime.MinValue;
                }
                catch (ServiceObjectPropertyException)
                {
                }

                try
                {
                    wedding = contact.WeddingAnniversary ?? DateTime.MinValue;
                }
                catch (ServiceObjectPropertyException)
                {
                }

                try
                {
                    sensitivity = contact.Sensitivity;
                }
                catch (ServiceObjectPropertyException)
                {
                }

                // When CompleteName is present its parts are used, including title and suffix;
                // otherwise the top-level given, middle and surname fields are used, and title and
                // suffix stay empty.
                var names = contact.CompleteName != null
                    ? new Contact.ContactName(contact.CompleteName.Title ?? string.Empty, contact.CompleteName.GivenName ?? string.Empty, contact.CompleteName.MiddleName ?? string.Empty, contact.CompleteName.Surname ?? string.Empty, contact.CompleteName.Suffix ?? string.Empty, contact.DisplayName ?? string.Empty, contact.NickName ?? string.Empty, contact.Initials ?? string.Empty, string.Empty)
                    : new Contact.ContactName(string.Empty, contact.GivenName ?? string.Empty, contact.MiddleName ?? string.Empty, contact.Surname ?? string.Empty, string.Empty, contact.DisplayName ?? string.Empty, contact.NickName ?? string.Empty, contact.Initials ?? string.Empty, string.Empty);

                // Birthday and anniversary are treated as UTC and converted to local time here;
                // the outbound conversion turns them back into UTC, so the two directions mirror
                // each other.
                var composer = new ContactComposer(ContactType.Contact, Gender.Unknown, TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, birthday), names, contact.FileAs ?? string.Empty, string.Empty, string.Empty, string.Empty, emails, urls, telephones, addresses, messengers, GetBody(contact), string.Empty, contact.CompanyName ?? string.Empty, contact.JobTitle ?? string.Empty, new string[0], null, categories, null, contact.AssistantName ?? string.Empty, string.Empty, contact.Manager ?? string.Empty, string.Empty, string.Empty, contact.SpouseName ?? string.Empty, children, TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, wedding), string.Empty, contact.Department ?? string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, contact.OfficeLocation ?? string.Empty, string.Empty, SensitivityToScheduleClass(sensitivity));

                // The picture is the first file attachment whose name without extension is
                // "ContactPicture", the same name that ConvertApplicationDataAttachments writes.
                foreach (var attachment in contact.Attachments.OfType<FileAttachment>())
                {
                    if (Path.GetFileNameWithoutExtension(attachment.Name) == "ContactPicture")
                    {
                        // The attachment content is loaded before the bytes are read. If the bytes
                        // cannot be decoded as an image, the avatar stays unset, and the loop
                        // stops after the first matching name either way.
                        attachment.Load();
                        try
                        {
                            composer.Avatar = new Bitmap(new MemoryStream(attachment.Content));
                        }
                        catch
                        {
                        }
                        break;
                    }
                }

                // The item's unique id and change key travel with the ContactItem. The outbound
                // conversion binds by that unique id.
                yield return new ContactItem(composer, account, item.Id.UniqueId, item.Id.ChangeKey);
                yield break;
            }

            // Contact groups become distribution lists. Their members are carried as URLs, because
            // ContactComposer has no member list.
            var @group = item as ContactGroup;

            if (@group != null)
            {
                // The group is reloaded with its first-class properties before its categories and
                // members are read here.
                @group.Load(PropertySet.FirstClassProperties);

                var categories = new List<ICategory>();
                if (@group.Categories != null)
                    categories.AddRange(group.Categories.Select(c => CategoriesManager.Instance.GetCategory(c, CategoryParentTypes.Contact)));

                var urls = new List<IContactHomepage>();
                foreach (var member in @group.Members)
                {
                    // Each member becomes a "mailto:" URL with purpose "MEMBER". Its description
                    // holds a composed property whose X-CN parameter carries the member's display
                    // name, which the outbound conversion parses back.
                    var url = "mailto:" + member.AddressInformation.Address;
                    var p = new Property("X", new TextValue(""));
                    p.Parameters.SetParameterValueParameter("X-CN", member.AddressInformation.Name, true);
                    urls.Add(new ContactHomepage(url, "MEMBER", p.Compose())); 
                }

                // Only display name, file-as, body, categories, sensitivity and member URLs are
                // filled for a group; every other composer field is empty, null or MinValue.
                var composer = new ContactComposer(ContactType.DistributionList, Gender.Unknown, DateTime.MinValue, new Contact.ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, @group.DisplayName ?? string.Empty, string.Empty, string.Empty, string.Empty), @group.FileAs ?? string.Empty, string.Empty, string.Empty, string.Empty, null, urls, null, null, null, GetBody(@group), string.Empty, string.Empty, string.Empty, new string[0], null, categories, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty, string.Empty, SensitivityToScheduleClass(@group.Sensitivity));

                yield return new ContactItem(composer, account, item.Id.UniqueId, item.Id.ChangeKey);
            }
        }

        /// <summary>
        /// Builds the Exchange item to save. DistributionList items map to ContactGroup and
        /// everything else maps to Contact. An item with a unique id is bound from the server and
        /// updated; one without becomes a new item.
        /// </summary>
        protected override Item ConvertApplicationData(ExchangeService service, ContactItem item, Func<ContactItem, IEnumerable<ContactItem>> getChildren)
        {
            if (item.Type == ContactType.DistributionList)
            {
                ContactGroup group;

                if (item.DataObject.UniqueId != null)
                {
                    group = ContactGroup.Bind(service, new ItemId((string)item.DataObject.UniqueId), PropertySet.FirstClassProperties);
                }
                else
                {
                    group = new ContactGroup(service);
                }

                group.DisplayName = NullIfEmpty(item.Name.DisplayName);
                group.Body = string.IsNullOrEmpty(item.Comment) ? null : new MessageBody(item.Comment);
                // Members are cleared and rebuilt from scratch, so the URI list is the whole
                // member list and any member missing from it is dropped.
                group.Members.Clear();
                foreach (var uri in item.URIs)
                {
                    if (!string.IsNullOrEmpty(uri.Url) && uri.Purpose == "MEMBER")
                    {
                        // The description, when non-empty, is parsed as a property so the X-CN
                        // name written by the inbound conversion can be recovered; without it the
                        // name is "".
                        var p = uri.Description != "" ? new Property(uri.Description) : null;
                        var formattedName = p != null ? p.Parameters.GetParameterValueParameter("X-CN") ?? string.Empty : string.Empty;
                        if (uri.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                        {
                            group.Members.AddOneOff(formattedName, uri.Url.Substring(7));
                        }
                        else
                        {
                            // For non-mailto URLs the address comes from an X-EMAIL parameter in
                            // the description; the member is skipped when that parameter is
                            // absent.
                            var email = p != null ? p.Parameters.GetParameterValueParameter("X-EMAIL") : null;
                            if (email != null)
                                group.Members.AddOneOff(formattedName, email);
                        }
                    }
                }

                group.Sensitivity = ScheduleClassToSensitivity(item.PrivacyClass);

                return group;
            }
            else
            {
                Microsoft.Exchange.WebServices.Data.Contact contact;

                if (item.DataObject.UniqueId != null)
                {
                    // Attachments are requested along with the first-class properties because
                    // ConvertApplicationDataAttachments later adds or removes the picture on this
                    // same object.
                    contact = Microsoft.Exchange.WebServices.Data.Contact.Bind(service, new ItemId((string)item.DataObject.UniqueId), new PropertySet(BasePropertySet.FirstClassProperties, ItemSchema.Attachments));
                }
                else
                {
                    contact = new Microsoft.Exchange.WebServices.Data.Contact(service);
                }

                var emails = item.Emails.ToList();
                var emailKeys = new[] { EmailAddressKey.EmailAddress1, EmailAddressKey.EmailAddress2, EmailAddressKey.EmailAddress3 };
                // E-mails are sorted with the descending comparer before being assigned, so the
                // first three after sorting fill slots 1 to 3.
                emails.Sort(ContactEmailComparer.Descending);

                int index;
                for (index = 0; index < emailKeys.Length && index < emails.Count; index++)
                {
                    contact.EmailAddresses[emailKeys[index]] = new EmailAddress(emails[index].Email.Name, emails[index].Email.Address);
                }
                // Slots beyond the supplied e-mails are set to null, which clears them; with two
                // e-mails, slots 1 and 2 are set and slot 3 is cleared.
                for (; index < emailKeys.Length; index++)
                {
                    contact.EmailAddresses[emailKeys[index]] = null;
                }

                // Telephones are grouped by purpose and only the first number in each group is
                // written, because each purpose maps to a single Exchange phone key.
                var telephones = item.Telephones.GroupBy(i => i.Purpose).ToDictionary(i => i.Key, i => i);

                foreach (var phoneNumber in new[] { new { Key = PhoneNumberKey.AssistantPhone, Purpose = "ASSISTANT_1" }, new { Key = PhoneNumberKey.BusinessFax, Purpose = "FAXWORK_1" }, new { Key = PhoneNumberKey.BusinessPhone, Purpose = "WORK_1" }, new { Key = PhoneNumberKey.BusinessPhone2, Purpose = "WORK_2" }, new { Key = PhoneNumberKey.Callback, Purpose = "CALLBACK_1" }, new { Key = PhoneNumberKey.CarPhone, Purpose = "CAR_1" }, new { Key = PhoneNumberKey.CompanyMainPhone, Purpose = "COMPANY_1" }, new { Key = PhoneNumberKey.HomeFax, Purpose = "FAXHOME_1" }, new { Key = PhoneNumberKey.HomePhone, Purpose = "HOME_1" }, new { Key = PhoneNumberKey.HomePhone2, Purpose = "HOME_2" }, new { Key = PhoneNumberKey.Isdn, Purpose = "ISDN_1" }, new { Key = PhoneNumberKey.MobilePhone, Purpose = "CELL_1" }, new { Key = PhoneNumberKey.OtherFax, Purpose = "FAXOTHER_1" }, new { Key = PhoneNumberKey.OtherTelephone, Purpose = "OTHER_2" }, new { Key = PhoneNumberKey.Pager, Purpose = "PAGER_1" }, new { Key = PhoneNumberKey.PrimaryPhone, Purpose = "OTHER_1" }, new { Key = PhoneNumberKey.RadioPhone, Purpose = "RADIO_1" }, new { Key = PhoneNumberKey.Telex, Purpose = "TELEX_1" }, new { Key = PhoneNumberKey.TtyTddPhone, Purpose = "TTYTDD_1" } })
                {
                    IGrouping<string, IContactTelephone> value;
                    // Every phone key is written on each save, so a purpose that is absent or has
                    // an empty number clears the Exchange value.
                    if (!telephones.TryGetValue(phoneNumber.Purpose, out value) || string.IsNullOrEmpty(value.First().Telephone))
                    {
                        contact.PhoneNumbers[phoneNumber.Key] = null;
                    }
                    else
                    {
                        contact.PhoneNumbers[phoneNumber.Key] = value.First().Telephone;
                    }
                }

                foreach (var providerData in new[] { new { Key = PhysicalAddressKey.Home, Address = item.HomeAddress }, new { Key = PhysicalAddressKey.Business, Address = item.WorkAddress }, new { Key = PhysicalAddressKey.Other, Address = item.OtherAddress } })
                {
                    // All three address slots are always rewritten. The application's County field
                    // goes to Exchange State, and empty parts become null.
                    contact.PhysicalAddresses[providerData.Key] = new PhysicalAddressEntry()
                    {
                        Street = NullIfEmpty(providerData.Address.Street),
                        City = NullIfEmpty(providerData.Address.City),
                        State = NullIfEmpty(providerData.Address.County),
                        CountryOrRegion = NullIfEmpty(providerData.Address.Country),
                        PostalCode = NullIfEmpty(providerData.Address.Zip),
                    };
                }

                var im = item.InstantMessengers.ToDictionary(i => i.Purpose, i => i);
                // Each IM slot is set from the Uin of the entry with the matching purpose, and
                // cleared when that entry is missing or has an empty Uin.
                foreach (var id in new[] { new { Key = ImAddressKey.ImAddress1, Purpose = "IM_1" }, new { Key = ImAddressKey.ImAddress2, Purpose = "IM_2" }, new { Key = ImAddressKey.ImAddress3, Purpose = "IM_3" } })
                {
                    IContactIM value;
                    if (!im.TryGetValue(id.Purpose, out value) || string.IsNullOrEmpty(value.Uin))
                    {
                        contact.ImAddresses[id.Key] = null;
                    }
                    else
                    {
                        contact.ImAddresses[id.Key] = value.Uin;
                    }
                }

                // The home page is reset first, so with no URLs it ends up cleared; with several,
                // only the first is stored.
                contact.BusinessHomePage = null;
                foreach (var url in item.HomePageURLs.Take(1))
                {
                    contact.BusinessHomePage = url.Url;
                }

                contact.Children.Clear();
                // Reverses the ", " join done on the inbound side; RemoveEmptyEntries keeps an
                // empty string from becoming an empty child entry.
                contact.Children.AddRange((item.Children).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries));

                contact.Categories.Clear();
                contact.Categories.AddRange(item.Categories.Select(c => c.Name));

                contact.NickName = NullIfEmpty(item.Name.NickName);
                contact.GivenName = NullIfEmpty(item.Name.FirstName);
                contact.MiddleName = NullIfEmpty(item.Name.MiddleName);
                contact.Surname = NullIfEmpty(item.Name.LastName);
                contact.DisplayName = NullIfEmpty(item.Name.DisplayName);
                contact.Initials = NullIfEmpty(item.Name.Initials);
                contact.FileAs = NullIfEmpty(item.FileAs);
                contact.Body = string.IsNullOrEmpty(item.Comment) ? null : new MessageBody(item.Comment);
                contact.CompanyName = NullIfEmpty(item.Organization);
                contact.JobTitle = NullIfEmpty(item.Title);
                contact.AssistantName = NullIfEmpty(item.AssistantsName);
                contact.Manager = NullIfEmpty(item.ManagersName);
                contact.SpouseName = NullIfEmpty(item.Spouse);
                contact.Department = NullIfEmpty(item.Department);
                contact.OfficeLocation = NullIfEmpty(item.Office);

                // MinValue is the "no date" marker and becomes null here; any other date is
                // converted from local time to UTC, undoing the inbound conversion.
                contact.Birthday = item.Birthday != DateTime.MinValue ? (DateTime?)TimeZoneConvert.ConvertTimeToUtc(item.Birthday, TimeZoneInfo.Local) : null;
                contact.WeddingAnniversary = item.Anniversary != DateTime.MinValue ? (DateTime?)TimeZoneConvert.ConvertTimeToUtc(item.Anniversary, TimeZoneInfo.Local) : null;

                contact.Sensitivity = ScheduleClassToSensitivity(item.PrivacyClass);

                return contact;
            }
        }

        /// <summary>
        /// The base conversion runs first, then the contact picture is synchronised, and finally
        /// the item is updated on the server with automatic conflict resolution.
        /// </summary>
        protected override void ConvertApplicationDataAttachments(ExchangeService service, ContactItem item, Item contact, Func<ContactItem, IEnumerable<ContactItem>> getChildren)
        {
            base.ConvertApplicationDataAttachments(service, item, contact, getChildren);

            var image = item.Avatar;

            if (image != null)
            {
                // The avatar is serialized to bytes and attached as "ContactPicture.jpg". The
                // inbound conversion finds it by that name without the extension.
                ScatteredMemoryStream ms = RenriVel.Utils.Utils.GetStreamFromImage(image);
                FileAttachment attachment = contact.Attachments.AddFileAttachment("ContactPicture.jpg", ms.ToArray());

                // Exchange 2007 lacks the IsContactPhoto attribute
                if (service.RequestedServerVersion >= ExchangeVersion.Exchange2010)
                {
                    attachment.IsContactPhoto = true;
                }
            }
            else
            {
                // When the application contact has no avatar, the first attachment named
                // ContactPicture is removed, so the picture is deleted on the server as well.
                foreach (var attachment in contact.Attachments.OfType<FileAttachment>())
                {
                    if (Path.GetFileNameWithoutExtension(attachment.Name) == "ContactPicture")
                    {
                        contact.Attachments.Remove(attachment);
                        break;
                    }
                }
            }

            // Updating the contact will save new attachments
            contact.Update(ConflictResolutionMode.AutoResolve);
        }
    }
}
