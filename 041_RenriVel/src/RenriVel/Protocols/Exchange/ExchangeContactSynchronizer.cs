/*
 * Converts contacts and contact groups between the Exchange Web Services item model and the
 * application's ContactItem model, and can repair contacts by downloading them again. The
 * inherited synchronizer asks GetPropertySet which properties to fetch, then passes each fetched
 * item to the Item-to-ContactItem overload of ConvertApplicationData, which builds a
 * ContactComposer and its attachments. For upload, the other ConvertApplicationData overload binds
 * the existing server item, or creates a new one, and overwrites its fields from the ContactItem.
 * Both directions share the extended property definitions, the date helpers and the sensitivity
 * mapping, so the two sides stay symmetric. RepairItemsAsync drops local copies of the given
 * contacts and fetches them again by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using Microsoft.Exchange.WebServices.Data;
using ExchangeContact = Microsoft.Exchange.WebServices.Data.Contact;
namespace RenriVel.Protocols.Exchange
{
	internal class ExchangeContactSynchronizer : ExchangeItemSynchronizer<ContactItem, IContactRepositoryItem>, IItemRepairSynchronizer
	{
		/// <summary>
		/// Always true, so callers of IItemRepairSynchronizer can route contacts to
		/// RepairItemsAsync.
		/// </summary>
		bool global::RenriVel.Storage.Synchronization.IItemRepairSynchronizer.SupportsRepair => true;

		/// <summary>
		/// Tagged string property that carries the name prefix. It is fetched in GetPropertySet and
		/// in the bind on upload, and is written or removed from Name.Prefix.
		/// </summary>
		private readonly ExtendedPropertyDefinition PrefixProperty = new ExtendedPropertyDefinition(14917, MapiPropertyType.String);

		/// <summary>
		/// Ten named string properties that hold email addresses beyond the three built-in slots.
		/// Index 0 pairs with the fourth address overall: upload writes list[3] through list[12]
		/// here, and download appends each one that parses as a mail address after the built-in
		/// ones.
		/// </summary>
		private readonly ExtendedPropertyDefinition[] ExtendedEmailAddresses = new ExtendedPropertyDefinition[10]
		{
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email4originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email5originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email6originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email7originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email8originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email9originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email10originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email11originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email12originaldisplayname", MapiPropertyType.String),
			new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings, "http://schemas.microsoft.com/entourage/email13originaldisplayname", MapiPropertyType.String)
		};

		/// <summary>
		/// Tagged short property for gender. Download maps 1 to Female and 2 to Male, with any
		/// other value giving Unknown. Upload writes 0, 1 or 2.
		/// </summary>
		private static ExtendedPropertyDefinition GenderProperty = new ExtendedPropertyDefinition(14925, MapiPropertyType.Short);

		public ExchangeContactSynchronizer(ExchangeAccount account) : base(account)
		{
		}

		/// <summary>
		/// Returns the same set whatever itemClass is passed. It holds every contact field that
		/// download reads, plus the extended email, prefix and gender properties, so reading them
		/// later does not fail as not loaded.
		/// </summary>
		protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
		{
			PropertySet propertySet = new PropertySet()
			{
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
				ContactSchema.Generation,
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
				ItemSchema.Categories,
				GenderProperty,
				ItemSchema.LastModifiedTime
			};
			// The extended properties are not part of ContactSchema, so they must be added to the
			// set explicitly or TryGetProperty would find nothing.
			propertySet.AddRange(ExtendedEmailAddresses);
			propertySet.Add(PrefixProperty);
			return propertySet;
		}

		/// <summary>
		/// Turns an empty string into null, so that empty local fields clear the property on the
		/// server instead of storing "". Passing null throws, because Length is read directly.
		/// </summary>
		private static string NullIfEmpty(string a)
		{
			if (a.Length == 0)
			{
				return null;
			}
			return a;
		}

		/// <summary>
		/// Maps server sensitivity to the local class. Personal becomes Confidential and
		/// Confidential becomes Secret, and any unknown value falls back to Public.
		/// ContactClassToSensitivity is the exact inverse for the four named values.
		/// </summary>
		protected static ContactClass SensitivityToContactClass(Sensitivity sensitivity)
		{
			return sensitivity switch
			{
				Sensitivity.Normal => new ContactClass(StandardContactClass.Public),
				Sensitivity.Personal => new ContactClass(StandardContactClass.Confidential),
				Sensitivity.Private => new ContactClass(StandardContactClass.Private),
				Sensitivity.Confidential => new ContactClass(StandardContactClass.Secret),
				_ => new ContactClass(StandardContactClass.Public),
			};
		}

		protected static Sensitivity ContactClassToSensitivity(ContactClass scheduleClass)
		{
			return scheduleClass.Class switch
			{
				StandardContactClass.Public => Sensitivity.Normal,
				StandardContactClass.Confidential => Sensitivity.Personal,
				StandardContactClass.Private => Sensitivity.Private,
				StandardContactClass.Secret => Sensitivity.Confidential,
				_ => Sensitivity.Normal,
			};
		}

		/// <summary>
		/// Yields one ContactItem for an Exchange contact or a contact group, and nothing for any
		/// other item type. The first address, phone or postal address found gets preference 1 and
		/// every later one gets 100, so the first slot in each table's order becomes the preferred
		/// entry.
		/// </summary>
		protected override IEnumerable<ContactItem> ConvertApplicationData(ExchangeService service, global::RenriVel.Storage.Application.Folder folder, Item item, CancellationToken cancellationToken)
		{
			if (item is ExchangeContact contact)
			{
				List<ContactEmail> list = new List<ContactEmail>();
				// Built-in slots are read before the extended ones, which keeps EMAIL_1..EMAIL_3
				// tied to the three server slots.
				foreach (KeyValuePair<EmailAddressKey, string> emailKey in new KeyValuePair<EmailAddressKey, string>[3]
				{
					new KeyValuePair<EmailAddressKey, string>(EmailAddressKey.EmailAddress1, "EMAIL_1"),
					new KeyValuePair<EmailAddressKey, string>(EmailAddressKey.EmailAddress2, "EMAIL_2"),
					new KeyValuePair<EmailAddressKey, string>(EmailAddressKey.EmailAddress3, "EMAIL_3")
				})
				{
					// Addresses that are missing, null or fail MailAddress.TryCreate are skipped,
					// so a slot with a bad value leaves no gap and later entries move up in
					// preference.
					if (contact.EmailAddresses.TryGetValue(emailKey.Key, out EmailAddress emailAddress) && emailAddress.Address != null && MailAddress.TryCreate(emailAddress.Address, out MailAddress result))
					{
						int preference = list.Count == 0 ? 1 : 100;
						list.Add(new ContactEmail(MailAddress.CreateFromValid(emailAddress.Name ?? "", result.Address), emailKey.Value, string.Empty, preference));
					}
				}
				ExtendedPropertyDefinition[] extendedEmailAddresses = ExtendedEmailAddresses;
				for (int i = 0; i < extendedEmailAddresses.Length; i++)
				{
					ExtendedPropertyDefinition extendedProperty = extendedEmailAddresses[i];
					// Extended values are parsed as full mail addresses, so a display name
					// embedded in the string is kept.
					if (contact.TryGetProperty<string>(extendedProperty, out string result2) && result2 != null && MailAddress.TryCreate(result2, out MailAddress result3))
					{
						int preference2 = list.Count == 0 ? 1 : 100;
						// The label comes from the current list size. For example, with only
						// EMAIL_1 present and one valid extended value, that value is labelled
						// EMAIL_2, not EMAIL_4.
						list.Add(new ContactEmail(MailAddress.CreateFromValid(result3.Name ?? "", result3.Address), $"EMAIL_{list.Count + 1}", string.Empty, preference2));
					}
				}
				List<ContactTelephone> list2 = new List<ContactTelephone>();
				// AssistantPhone is left out of this table because it is read separately into the
				// assistant's phone field. The cast of 19 pairs with the IPPHONE_1 label, and the
				// upload table uses the same pair.
				foreach (KeyValuePair<PhoneNumberKey, string> phoneKey in new KeyValuePair<PhoneNumberKey, string>[19]
				{
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessFax, "FAXWORK_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessPhone, "WORK_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessPhone2, "WORK_2"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Callback, "CALLBACK_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.CarPhone, "CAR_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.CompanyMainPhone, "COMPANY_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomeFax, "FAXHOME_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomePhone, "HOME_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomePhone2, "HOME_2"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Isdn, "ISDN_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.MobilePhone, "CELL_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.OtherFax, "FAXOTHER_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.OtherTelephone, "OTHER_2"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Pager, "PAGER_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.PrimaryPhone, "OTHER_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.RadioPhone, "RADIO_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Telex, "TELEX_1"),
					new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.TtyTddPhone, "TTYTDD_1"),
					new KeyValuePair<PhoneNumberKey, string>((PhoneNumberKey)19, "IPPHONE_1")
				})
				{
					// Empty or missing numbers are skipped, so only set slots become telephones.
					if (contact.PhoneNumbers.TryGetValue(phoneKey.Key, out string result4) && !string.IsNullOrEmpty(result4))
					{
						list2.Add(new ContactTelephone(string.Empty, result4, string.Empty, phoneKey.Value, string.Empty, (list2.Count != 0) ? 100 : 1));
					}
				}
				List<ContactAddress> list3 = new List<ContactAddress>();
				foreach (KeyValuePair<PhysicalAddressKey, string> addressKey in new KeyValuePair<PhysicalAddressKey, string>[3]
				{
					new KeyValuePair<PhysicalAddressKey, string>(PhysicalAddressKey.Home, "HOME_1"),
					new KeyValuePair<PhysicalAddressKey, string>(PhysicalAddressKey.Business, "WORK_1"),
					new KeyValuePair<PhysicalAddressKey, string>(PhysicalAddressKey.Other, "OTHER_1")
				})
				{
					// An address is kept when at least one of its five parts is non-null. Null
					// parts become empty strings in the local address.
					if (contact.PhysicalAddresses.TryGetValue(addressKey.Key, out PhysicalAddressEntry result5) && (result5.Street != null || result5.City != null || result5.State != null || result5.CountryOrRegion != null || result5.PostalCode != null))
					{
						list3.Add(new ContactAddress(string.Empty, result5.Street ?? "", result5.City ?? "", result5.State ?? "", result5.CountryOrRegion ?? "", result5.PostalCode ?? "", addressKey.Value, string.Empty, string.Empty, (list3.Count != 0) ? 100 : 1));
					}
				}
				List<ContactIM> list4 = new List<ContactIM>();
				foreach (KeyValuePair<ImAddressKey, string> imKey in new KeyValuePair<ImAddressKey, string>[3]
				{
					new KeyValuePair<ImAddressKey, string>(ImAddressKey.ImAddress1, "IM_1"),
					new KeyValuePair<ImAddressKey, string>(ImAddressKey.ImAddress2, "IM_2"),
					new KeyValuePair<ImAddressKey, string>(ImAddressKey.ImAddress3, "IM_3")
				})
				{
					if (contact.ImAddresses.TryGetValue(imKey.Key, out string result6) && !string.IsNullOrEmpty(result6))
					{
						// The same string fills the three leading IM fields, and the type is
						// Unknown because the server stores only a bare address.
						list4.Add(new ContactIM(result6, IMType.Unknown, result6, result6, string.Empty, imKey.Value, string.Empty, string.Empty, null, null, 0, IMContactType.Contact, default(ChatNotificationsType), null, null, default(ChatVisibility), default(ContactChatFlags), default(ChatChannelActionType)));
					}
				}
				string relationship = string.Empty;
				if (contact.Children != null)
				{
					// Children are joined with ", ", and upload splits on the same separator, so
					// names that themselves contain ", " do not survive a round trip unchanged.
					relationship = string.Join(", ", contact.Children);
				}
				DateTime birthday = DateTime.MinValue;
				DateTime anniversary = DateTime.MinValue;
				Sensitivity sensitivity = Sensitivity.Normal;
				// The out value stays null when no assistant phone is stored. It is checked for
				// null and empty before it goes into the composer.
				contact.PhoneNumbers.TryGetValue(PhoneNumberKey.AssistantPhone, out string value);
				// Reading a property that was not loaded throws ServiceObjectPropertyException.
				// Each of these guarded reads then keeps its default of MinValue or Normal instead
				// of failing the whole item.
				try
				{
					// A missing birthday becomes MinValue, whose year is not 1604, so it passes
					// through unchanged as "no date".
					birthday = ConvertDateFromExchange(contact.Birthday ?? DateTime.MinValue);
				}
				catch (ServiceObjectPropertyException)
				{
				}
				try
				{
					anniversary = ConvertDateFromExchange(contact.WeddingAnniversary ?? DateTime.MinValue);
				}
				catch (ServiceObjectPropertyException)
				{
				}
				try
				{
					sensitivity = item.Sensitivity;
				}
				catch (ServiceObjectPropertyException)
				{
				}
				List<ContactHomepage> list5 = new List<ContactHomepage>();
				if (contact.BusinessHomePage != null)
				{
					// Only the business home page exists on the server side, so at most one
					// homepage is produced.
					list5.Add(new ContactHomepage(contact.BusinessHomePage, "URL_1", ""));
				}
				ContactName name;
				// CompleteName supplies the title and suffix. Without it, those fields stay empty
				// and the individual name properties are used instead.
				if (contact.CompleteName != null)
				{
					name = new ContactName(contact.CompleteName.Title ?? string.Empty, contact.CompleteName.GivenName ?? string.Empty, contact.CompleteName.MiddleName ?? string.Empty, contact.CompleteName.Surname ?? string.Empty, contact.CompleteName.Suffix ?? string.Empty, contact.DisplayName ?? string.Empty, contact.NickName ?? string.Empty, contact.Initials ?? string.Empty, string.Empty);
				}
				else
				{
					name = new ContactName(string.Empty, contact.GivenName ?? string.Empty, contact.MiddleName ?? string.Empty, contact.Surname ?? string.Empty, string.Empty, contact.DisplayName ?? string.Empty, contact.NickName ?? string.Empty, contact.Initials ?? string.Empty, string.Empty);
				}
				Gender gender = Gender.Unknown;
				if (contact.TryGetProperty<short>(GenderProperty, out short value2))
				{
					switch (value2)
					{
					case 1:
						gender = Gender.Female;
						break;
					case 2:
						gender = Gender.Male;
						break;
					}
				}
				// Categories have full-width comma and semicolon turned back into ASCII, undoing
				// the replacement made on upload.
				ContactComposer newContact = new ContactComposer(ContactType.Contact, gender, birthday.Date, name, contact.FileAs ?? string.Empty, string.Empty, string.Empty, string.Empty, list, list5, list2, list3, list4, GetBody(contact), string.Empty, contact.CompanyName ?? string.Empty, contact.JobTitle ?? string.Empty, Array.Empty<string>(), null, item.Categories?.Select((string a) => a.Replace('，', ',').Replace('﹔', ';')).ToList(), null, contact.AssistantName ?? string.Empty, (value != null && !string.IsNullOrEmpty(value)) ? value : string.Empty, contact.Manager ?? string.Empty, string.Empty, string.Empty, contact.SpouseName ?? string.Empty, relationship, anniversary.Date, string.Empty, contact.Department ?? string.Empty, DateTime.MinValue, item.LastModifiedTime, contact.Profession ?? string.Empty, contact.OfficeLocation ?? string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, SensitivityToContactClass(sensitivity));
				// Attachments are added to the composer after it is built, so the picture
				// attachment can set its Avatar.
				ProcessAttachments(contact.Attachments, newContact);
				// The server change key is stored as the version, so later uploads can be compared
				// against it.
				yield return new ContactItem(newContact, (UniqueId)item.Id.UniqueId, (VersionId)item.Id.ChangeKey);
			}
			else if (item is ContactGroup contactGroup)
			{
				// Members are not in the requested property set, so the group's first-class
				// properties are loaded before Members is read.
				contactGroup.Load(PropertySet.FirstClassProperties);
				ContactType contactType = ContactType.DistributionList;
				Gender gender2 = Gender.Unknown;
				DateTime dateTime = DateTime.MinValue;
				ContactName name2 = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, contactGroup.DisplayName ?? string.Empty, string.Empty, string.Empty, string.Empty);
				string fileAs = contactGroup.FileAs;
				if (fileAs == null)
				{
					fileAs = string.Empty;
				}
				string comment = GetBody(contactGroup);
				string[] array = Array.Empty<string>();
				StringList categories = item.Categories;
				ContactComposer newGroup = new ContactComposer(contactType, gender2, dateTime, name2, fileAs, string.Empty, string.Empty, string.Empty, null, null, null, null, null, comment, string.Empty, string.Empty, string.Empty, array, null, categories?.Select((string a) => a.Replace('，', ',').Replace('﹔', ';')).ToList(), null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, item.LastModifiedTime, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, SensitivityToContactClass(item.Sensitivity));
				foreach (GroupMember member in contactGroup.Members)
				{
					// A member is kept when its mailbox type is not Mailbox, OneOff or Contact, or
					// when its routing type is SMTP. The address must also form a valid mailto
					// URI. Other members are dropped without notice.
					if (((member.AddressInformation.MailboxType != MailboxType.Mailbox && member.AddressInformation.MailboxType != MailboxType.OneOff && member.AddressInformation.MailboxType != MailboxType.Contact) || member.AddressInformation.RoutingType == "SMTP") && Uri.TryCreate("mailto:" + member.AddressInformation.Address, UriKind.RelativeOrAbsolute, out Uri memberUri))
					{
						newGroup.Members.Add(new ContactMember(memberUri, null, member.AddressInformation.Name ?? string.Empty));
					}
				}
				ProcessAttachments(contactGroup.Attachments, newGroup);
				yield return new ContactItem(newGroup, (UniqueId)item.Id.UniqueId, (VersionId)item.Id.ChangeKey);
			}
		}

		/// <summary>
		/// Copies file attachments into the composer. A file whose name without extension is
		/// ContactPicture becomes the avatar bytes instead of an attachment. Item attachments are
		/// ignored.
		/// </summary>
		private static void ProcessAttachments(AttachmentCollection attachments, ContactComposer newContact)
		{
			List<AttachmentComposer> list = new List<AttachmentComposer>();
			foreach (FileAttachment item in attachments.OfType<FileAttachment>())
			{
				ScatteredMemoryStream scatteredMemoryStream = null;
				try
				{
					if (Path.GetFileNameWithoutExtension(item.Name) == "ContactPicture")
					{
						// Load with no argument fills ContentStream. The stream is used directly
						// when it already is a ScatteredMemoryStream, and is copied into one
						// otherwise.
						item.Load();
						ScatteredMemoryStream scatteredMemoryStream2 = item.ContentStream as ScatteredMemoryStream;
						if (scatteredMemoryStream2 != null)
						{
							newContact.Avatar = scatteredMemoryStream2.ToArray();
						}
						else if (item.ContentStream != null)
						{
							scatteredMemoryStream2 = new ScatteredMemoryStream();
							StreamHelper.CopyStream(item.ContentStream, scatteredMemoryStream2, default(CancellationToken), null);
							newContact.Avatar = scatteredMemoryStream2.ToArray();
						}
					}
					else
					{
						scatteredMemoryStream = new ScatteredMemoryStream();
						// The content is loaded into a fresh stream that is rewound to 0 before
						// being handed over, so readers start at the first byte. The
						// AttachmentComposer receives the stream open.
						item.Load(scatteredMemoryStream);
						scatteredMemoryStream.Position = 0L;
						list.Add(new AttachmentComposer(default(AttachmentType), item.Name, item.Id, scatteredMemoryStream, null, item.ContentType));
					}
				}
				catch (ServiceResponseException ex) when (ex.ErrorCode == (ServiceError)65)
				{
					scatteredMemoryStream?.Dispose();
				}
			}
			// Attachments are added only after every download has succeeded, so a propagated error
			// leaves the composer without a partial set.
			foreach (AttachmentComposer attachment in list)
			{
				newContact.Attachments.Add(attachment);
			}
		}

		/// <summary>
		/// Builds the server item to save. An existing UniqueId binds the current server item so
		/// that only mapped fields change, otherwise a new item is created. Every mapped field is
		/// assigned, including null, so anything removed locally is cleared on the server.
		/// additionalProperties is always returned empty.
		/// </summary>
		protected override Item ConvertApplicationData(ExchangeService service, ContactItem item, Func<ContactItem, IEnumerable<ContactItem>> getChildren, out List<string> additionalProperties)
		{
			additionalProperties = new List<string>();
			if (item.Type == ContactType.DistributionList)
			{
				ContactGroup contactGroup;
				if (((ISynchronizableRepositoryItem)item.DataObject).UniqueId != null)
				{
					contactGroup = ContactGroup.Bind(service, new ItemId((string)((ISynchronizableRepositoryItem)item.DataObject).UniqueId), PropertySet.FirstClassProperties);
				}
				else
				{
					contactGroup = new ContactGroup(service);
				}
				// For a group, only the name, body, categories, members and sensitivity are
				// written.
				contactGroup.DisplayName = NullIfEmpty(item.Name.DisplayName);
				contactGroup.Body = (string.IsNullOrEmpty(item.Comment) ? null : new MessageBody(item.Comment));
				contactGroup.Categories.Clear();
				// ASCII comma and semicolon are stored as full-width forms and NULs are removed.
				// Download reverses the first two.
				contactGroup.Categories.AddRange((from c in item.CategoryNames
					select c.Replace(',', '，').Replace(';', '﹔').Replace("\0", string.Empty)).ToList());
				// Members are rebuilt from scratch as one-off entries. Local members without an
				// email are not written.
				contactGroup.Members.Clear();
				foreach (ContactMember member in item.Members)
				{
					if (member.Email != null)
					{
						contactGroup.Members.AddOneOff(member.CommonName ?? string.Empty, member.Email);
					}
				}
				contactGroup.Sensitivity = ContactClassToSensitivity(item.PrivacyClass);
				return contactGroup;
			}
			ExchangeContact contact;
			if (((ISynchronizableRepositoryItem)item.DataObject).UniqueId != null)
			{
				// Extended emails and the prefix are requested in the bind, so they are loaded on
				// the bound item before the code below sets or removes them.
				PropertySet propertySet = new PropertySet(BasePropertySet.FirstClassProperties, ItemSchema.Attachments);
				propertySet.AddRange(ExtendedEmailAddresses);
				propertySet.Add(PrefixProperty);
				contact = ExchangeContact.Bind(service, new ItemId((string)((ISynchronizableRepositoryItem)item.DataObject).UniqueId), propertySet);
			}
			else
			{
				contact = new ExchangeContact(service);
			}
			List<ContactEmail> list = item.Emails.ToList();
			EmailAddressKey[] emailKeys = new EmailAddressKey[3]
			{
				EmailAddressKey.EmailAddress1,
				EmailAddressKey.EmailAddress2,
				EmailAddressKey.EmailAddress3
			};
			// The sorted order decides which addresses land in the three built-in slots and which
			// go to the extended properties.
			list.Sort(ContactEmailComparer.Descending);
			int index = 0;
			// index carries over across the three loops. For example, with 5 addresses: slots 1 to
			// 3 get list[0..2], the null-filling loop does nothing, and the last loop runs index 3
			// to 12, setting ExtendedEmailAddresses[0] and [1] and removing [2] to [9].
			for (; index < emailKeys.Length && index < list.Count; index++)
			{
				contact.EmailAddresses[emailKeys[index]] = new EmailAddress(list[index].Email.Name, list[index].Email.Address);
			}
			for (; index < emailKeys.Length; index++)
			{
				// Built-in slots past the list's end are set to null so that stale server
				// addresses are cleared.
				contact.EmailAddresses[emailKeys[index]] = null;
			}
			for (; index < 13; index++)
			{
				ExtendedPropertyDefinition extendedProperty = ExtendedEmailAddresses[index - 3];
				if (list.Count > index)
				{
					// Only the bare address is written, so the display name of the fourth and
					// later addresses is lost. Download then parses the bare address back.
					contact.SetExtendedProperty(extendedProperty, list[index].Email.Address);
				}
				else
				{
					contact.RemoveExtendedProperty(extendedProperty);
				}
			}
			// Telephones are grouped by purpose label. Only the first phone in each group is used,
			// so duplicates with the same purpose are dropped.
			Dictionary<string, IGrouping<string, ContactTelephone>> dictionary = item.Telephones.GroupBy((ContactTelephone telephone) => telephone.Purpose).ToDictionary((IGrouping<string, ContactTelephone> grouping) => grouping.Key, (IGrouping<string, ContactTelephone> grouping) => grouping);
			KeyValuePair<PhoneNumberKey, string>[] phoneKeys = new KeyValuePair<PhoneNumberKey, string>[20]
			{
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.AssistantPhone, "ASSISTANT_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessFax, "FAXWORK_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessPhone, "WORK_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.BusinessPhone2, "WORK_2"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Callback, "CALLBACK_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.CarPhone, "CAR_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.CompanyMainPhone, "COMPANY_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomeFax, "FAXHOME_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomePhone, "HOME_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.HomePhone2, "HOME_2"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Isdn, "ISDN_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.MobilePhone, "CELL_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.OtherFax, "FAXOTHER_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.OtherTelephone, "OTHER_2"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Pager, "PAGER_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.PrimaryPhone, "OTHER_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.RadioPhone, "RADIO_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.Telex, "TELEX_1"),
				new KeyValuePair<PhoneNumberKey, string>(PhoneNumberKey.TtyTddPhone, "TTYTDD_1"),
				new KeyValuePair<PhoneNumberKey, string>((PhoneNumberKey)19, "IPPHONE_1")
			};
			// Every slot is written. A purpose that is missing or has an empty first number sets
			// the slot to null, which clears it.
			foreach (KeyValuePair<PhoneNumberKey, string> keyValuePair in phoneKeys)
			{
				if (!dictionary.TryGetValue(keyValuePair.Value, out IGrouping<string, ContactTelephone> value) || string.IsNullOrEmpty(value.First().Telephone))
				{
					contact.PhoneNumbers[keyValuePair.Key] = null;
				}
				else
				{
					contact.PhoneNumbers[keyValuePair.Key] = value.First().Telephone;
				}
			}
			KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress>[] addressKeys = new KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress>[3]
			{
				new KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress>(PhysicalAddressKey.Home, item.HomeAddress),
				new KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress>(PhysicalAddressKey.Business, item.WorkAddress),
				new KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress>(PhysicalAddressKey.Other, item.OtherAddress)
			};
			// All three postal addresses are always written, with empty parts turned to null. The
			// local County goes into State.
			foreach (KeyValuePair<PhysicalAddressKey, RenriVel.Contact.ContactAddress> keyValuePair2 in addressKeys)
			{
				contact.PhysicalAddresses[keyValuePair2.Key] = new PhysicalAddressEntry
				{
					Street = NullIfEmpty(keyValuePair2.Value.Street),
					City = NullIfEmpty(keyValuePair2.Value.City),
					State = NullIfEmpty(keyValuePair2.Value.County),
					CountryOrRegion = NullIfEmpty(keyValuePair2.Value.Country),
					PostalCode = NullIfEmpty(keyValuePair2.Value.Zip)
				};
			}
			List<ContactIM> ims = item.InstantMessengers.ToList();
			// After sorting, only the first three IM entries are used. Slots with no entry or an
			// empty Uin are cleared.
			ims.Sort(ContactIMComparer.Descending);
			KeyValuePair<ImAddressKey, ContactIM>[] imKeys = new KeyValuePair<ImAddressKey, ContactIM>[3]
			{
				new KeyValuePair<ImAddressKey, ContactIM>(ImAddressKey.ImAddress1, (ims.Count > 0) ? ims[0] : null),
				new KeyValuePair<ImAddressKey, ContactIM>(ImAddressKey.ImAddress2, (ims.Count > 1) ? ims[1] : null),
				new KeyValuePair<ImAddressKey, ContactIM>(ImAddressKey.ImAddress3, (ims.Count > 2) ? ims[2] : null)
			};
			foreach (KeyValuePair<ImAddressKey, ContactIM> keyValuePair3 in imKeys)
			{
				if (keyValuePair3.Value == null || string.IsNullOrEmpty(keyValuePair3.Value.Uin))
				{
					contact.ImAddresses[keyValuePair3.Key] = null;
				}
				else
				{
					contact.ImAddresses[keyValuePair3.Key] = keyValuePair3.Value.Uin;
				}
			}
			contact.BusinessHomePage = null;
			// Take(1) keeps only the first homepage. With no homepages, the null assigned above
			// clears the field.
			foreach (ContactHomepage homepage in item.HomePageURLs.Take(1))
			{
				contact.BusinessHomePage = homepage.Url;
			}
			contact.Children.Clear();
			contact.Children.AddRange(item.Children.Split(new string[1] { ", " }, StringSplitOptions.RemoveEmptyEntries));
			contact.Categories.Clear();
			contact.Categories.AddRange(item.CategoryNames.ToList((string c) => c.Replace(',', '，').Replace(';', '﹔').Replace("\0", string.Empty)));
			contact.NickName = NullIfEmpty(item.Name.NickName);
			contact.GivenName = NullIfEmpty(item.Name.FirstName);
			contact.MiddleName = NullIfEmpty(item.Name.MiddleName);
			contact.Surname = NullIfEmpty(item.Name.LastName);
			contact.DisplayName = NullIfEmpty(item.Name.DisplayName);
			contact.Initials = NullIfEmpty(item.Name.Initials);
			contact.FileAs = NullIfEmpty(item.FileAs);
			contact.Generation = NullIfEmpty(item.Name.Suffix);
			// A blank or whitespace prefix removes the property instead of storing it.
			if (!string.IsNullOrWhiteSpace(item.Name.Prefix))
			{
				contact.SetExtendedProperty(PrefixProperty, item.Name.Prefix);
			}
			else
			{
				contact.RemoveExtendedProperty(PrefixProperty);
			}
			// The comment is stored as plain text made from HTML. The group path above stores the
			// comment as given.
			contact.Body = (string.IsNullOrEmpty(item.Comment) ? null : new MessageBody(BodyType.Text, global::RenriVel.HtmlConversion.HtmlConversion.MakePlainTextFromHtml(item.Comment, false)));
			contact.CompanyName = NullIfEmpty(item.Organization);
			contact.JobTitle = NullIfEmpty(item.Title);
			contact.AssistantName = NullIfEmpty(item.AssistantsName);
			// This runs after the phone loop, so a non-empty AssistantsPhone overrides whatever
			// the ASSISTANT_1 telephone put there. An empty one leaves that value.
			if (NullIfEmpty(item.AssistantsPhone) != null)
			{
				contact.PhoneNumbers[PhoneNumberKey.AssistantPhone] = item.AssistantsPhone;
			}
			contact.Manager = NullIfEmpty(item.ManagersName);
			contact.SpouseName = NullIfEmpty(item.Spouse);
			contact.Department = NullIfEmpty(item.Department);
			contact.OfficeLocation = NullIfEmpty(item.Office);
			contact.Profession = NullIfEmpty(item.Profession);
			contact.Birthday = ConvertDateToExchange(item.Birthday);
			contact.WeddingAnniversary = ConvertDateToExchange(item.Anniversary);
			contact.Sensitivity = ContactClassToSensitivity(item.PrivacyClass);
			// Any Gender outside these three cases leaves the server's stored value untouched.
			switch (item.Gender)
			{
			case Gender.Unknown:
				contact.SetExtendedProperty(GenderProperty, 0);
				break;
			case Gender.Female:
				contact.SetExtendedProperty(GenderProperty, 1);
				break;
			case Gender.Male:
				contact.SetExtendedProperty(GenderProperty, 2);
				break;
			}
			return contact;
		}

		/// <summary>
		/// Strips the time of day. A year of 1604 is read as a date without a year and rebuilt with
		/// YearlessDateUtils, while any other year is kept.
		/// </summary>
		private static DateTime ConvertDateFromExchange(DateTime value)
		{
			DateTime date = value.Date;
			if (date.Year != 1604)
			{
				return date;
			}
			return YearlessDateUtils.CreateYearlessDate(date.Month, date.Day);
		}

		/// <summary>
		/// MinValue means "no date" and returns null, which clears the server field. Yearless dates
		/// go through CreatePlaceholderDate. The result is marked UTC and moved to 11:59, so
		/// 2020-05-17 becomes 2020-05-17 11:59 UTC.
		/// </summary>
		private static DateTime? ConvertDateToExchange(DateTime value)
		{
			if (value == DateTime.MinValue)
			{
				return null;
			}
			DateTime date = (YearlessDateUtils.IsYearlessDate(value) ? YearlessDateUtils.CreatePlaceholderDate(value) : value.Date);
			return DateTime.SpecifyKind(date, DateTimeKind.Utc) + new TimeSpan(11, 59, 0);
		}

		/// <summary>
		/// Returns null when the account is offline, and otherwise the number of items downloaded
		/// again. Items without a UniqueId are still removed locally but are not searched for.
		/// </summary>
		public async Task<int?> RepairItemsAsync(IEnumerable<object> items)
		{
			if (!((AccountBase)(object)account).IsOnline)
			{
				return default(int?);
			}
			int count = 0;
			ExchangeService service = ((ExchangeAccount)account).ExchangeService;
			List<ContactItem> list = items.OfType<ContactItem>().ToList();
			// The id list covers items from every folder and is passed unchanged to each folder's
			// search below.
			List<ItemId> itemIds = (from u in list
				where ((ISynchronizableRepositoryItem)u.DataObject).UniqueId != null
				select new ItemId(((ISynchronizableRepositoryItem)u.DataObject).UniqueId.ToString())).ToList();
			List<IGrouping<global::RenriVel.Storage.Application.Folder, ContactItem>> list2 = list.GroupBy((ContactItem i) => i.Folder).ToList();
			foreach (IGrouping<global::RenriVel.Storage.Application.Folder, ContactItem> folderItems in list2)
			{
				var contactRepository = account.ItemRepositories.ContactRepository;
				if (contactRepository != null)
				{
					// Local copies are removed before the download, so the search results
					// re-create them instead of meeting existing entries. When there is no contact
					// repository, removal is skipped.
					contactRepository.Remove(this, folderItems.Select((ContactItem i) => i.DataObject));
				}
				// The count is captured before the awaited request, and each folder's result is
				// added on top, so the total is the sum over folders.
				int startCount = count;
				int num = await RunRequest(delegate(WorkerStatus status, CancellationToken cancellationToken)
				{
					IItemSynchronizeContext<ContactItem> synchronizeContext = new ItemSynchronizeContext<ContactItem, IContactRepositoryItem>(status, folderItems.Key);
					// A zero starting value is passed with the explicit id list, so this search
					// fetches the listed items instead of continuing an incremental sync.
					return System.Threading.Tasks.Task.FromResult(SearchAndDownloadNewItems(folderItems.Key, 0uL, service, itemIds, synchronizeContext, cancellationToken).Count);
				}, CancellationToken.None, default(OperationPriority), global::RenriVel.Protocols.Resources.Protocols.Common.SearchError);
				count = startCount + num;
			}
			return count;
		}
	}
}
