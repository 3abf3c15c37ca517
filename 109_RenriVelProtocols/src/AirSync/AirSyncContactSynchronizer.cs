/*
 * Converts contacts both ways between the local ContactItem model and the AirSync Contact class
 * that the XmlSerializer handles. The outgoing path copies fields into a Contact, turning empty
 * strings into null. It also picks phone and instant-messenger entries by purpose or sort order,
 * and keeps an avatar only when it is small enough. The incoming path does the reverse: it builds
 * lists of emails, phones, addresses and IM handles tagged with purpose codes that mirror the
 * outgoing ones, then passes everything positionally to a ContactComposer. WriteSyncOptions adds
 * this class's Options block after the base output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Protocols.AirSync.ApplicationData;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Contact.Data;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Mail;
using RenriVel.Attachments;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Binds the generic item synchronizer to ContactItem locally and IContactRepositoryItem in
	/// storage, supplying the contact-specific conversions and options.
	/// </summary>
	class AirSyncContactSynchronizer : AirSyncItemSynchronizer<ContactItem, IContactRepositoryItem>
	{
		public AirSyncContactSynchronizer(AirSyncAccount account) : base(account) { }

		/// <summary>
		/// Class name reported for this synchronizer's application data.
		/// </summary>
		protected override string ApplicationDataClass
		{
			get { return "Contacts"; }
		}

		/// <summary>
		/// Serializes the Contact type, which is the same type the outgoing conversion returns and
		/// the incoming conversion casts to.
		/// </summary>
		protected override XmlSerializer CreateApplicationDataSerializer()
		{
			return new XmlSerializer(typeof(Contact));
		}

		/// <summary>
		/// Maps a zero-length string to null and returns anything else unchanged. The argument must
		/// not be null, because Length is read directly.
		/// </summary>
		private static string NullIfEmpty(string a)
		{
			return a.Length == 0 ? null : a;
		}

		/// <summary>
		/// Builds one Contact from a local item and returns it as an object, always the same
		/// Contact type the serializer expects.
		/// </summary>
		protected override object ConvertApplicationData(ContactItem item, Func<ContactItem, IEnumerable<ContactItem>> getChildren, Version version)
		{
			// Most fields go through NullIfEmpty, so blank local values stay null.
			// RadioPhoneNumber and MMS take the first Telephones entry whose purpose is RADIO_1 or
			// MMS_1, or null if there is none. Name.Prefix maps to Title, and the item's Title
			// maps to JobTitle. A date equal to DateTime.MinValue is kept as the unset marker. Any
			// other date loses its time of day and is relabelled Utc without shifting, so 18:30
			// becomes midnight of the same day.
			var serial = new Contact
			{
				Email1Address = NullIfEmpty(item.Email1Address),
				Email2Address = NullIfEmpty(item.Email2Address),
				Email3Address = NullIfEmpty(item.Email3Address),

				MobilePhoneNumber = NullIfEmpty(item.MobilePhone),
				HomePhoneNumber = NullIfEmpty(item.HomePhone),
				BusinessPhoneNumber = NullIfEmpty(item.WorkPhone),
				Business2PhoneNumber = NullIfEmpty(item.WorkPhone2),
				CarPhoneNumber = NullIfEmpty(item.CarPhone),
				Home2PhoneNumber = NullIfEmpty(item.HomePhone2),

				RadioPhoneNumber = item.Telephones.Where(t => t.Purpose == "RADIO_1").Select(t => t.Telephone).FirstOrDefault(),

				BusinessFaxNumber = NullIfEmpty(item.FaxWork),
				HomeFaxNumber = NullIfEmpty(item.HomeFax),

				MMS = item.Telephones.Where(t => t.Purpose == "MMS_1").Select(t => t.Telephone).FirstOrDefault(),

				Title = NullIfEmpty(item.Name.Prefix),
				FirstName = NullIfEmpty(item.Name.FirstName),
				MiddleName = NullIfEmpty(item.Name.MiddleName),
				LastName = NullIfEmpty(item.Name.LastName),
				Suffix = NullIfEmpty(item.Name.Suffix),
				NickName = NullIfEmpty(item.Name.NickName),

				FileAs = item.FileAs,

				Anniversary = item.Anniversary == DateTime.MinValue ? DateTime.MinValue : DateTime.SpecifyKind(item.Anniversary.Date, DateTimeKind.Utc),
				Birthday = item.Birthday == DateTime.MinValue ? DateTime.MinValue : DateTime.SpecifyKind(item.Birthday.Date, DateTimeKind.Utc),

				BodyOld = NullIfEmpty(item.Comment),

				CompanyName = NullIfEmpty(item.Organization),
				JobTitle = NullIfEmpty(item.Title),

				AssistantName = NullIfEmpty(item.AssistantsName),
				AssistantPhoneNumber = NullIfEmpty(item.AssistantsPhone),

				ManagerName = NullIfEmpty(item.ManagersName),

				Spouse = NullIfEmpty(item.Spouse),

				Department = NullIfEmpty(item.Department),
				OfficeLocation = NullIfEmpty(item.Office),
				WebPage = NullIfEmpty(item.WebPage)
			};

			// Splits on the exact ", " separator and drops empty pieces, so "x, y, , z" yields x,
			// y, z. The incoming side joins the pieces back with the same separator.
			if (!string.IsNullOrEmpty(item.Children))
				serial.Children = new ContactChildren
				{
					Children = item.Children.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries)
				};

			// Categories stay null unless the item has at least one name.
			if (item.CategoryNames.Count > 0)
				serial.Categories = new ContactCategories { Categories = item.CategoryNames.ToArray() };

			// The local County field fills the State element for each of the three addresses. The
			// same variable is reused for home, work and other.
			var addr = item.HomeAddress;
			serial.HomeAddressStreet = NullIfEmpty(addr.Street);
			serial.HomeAddressCity = NullIfEmpty(addr.City);
			serial.HomeAddressState = NullIfEmpty(addr.County);
			serial.HomeAddressCountry = NullIfEmpty(addr.Country);
			serial.HomeAddressPostalCode = NullIfEmpty(addr.Zip);

			addr = item.WorkAddress;
			serial.BusinessAddressStreet = NullIfEmpty(addr.Street);
			serial.BusinessAddressCity = NullIfEmpty(addr.City);
			serial.BusinessAddressState = NullIfEmpty(addr.County);
			serial.BusinessAddressCountry = NullIfEmpty(addr.Country);
			serial.BusinessAddressPostalCode = NullIfEmpty(addr.Zip);

			addr = item.OtherAddress;
			serial.OtherAddressStreet = NullIfEmpty(addr.Street);
			serial.OtherAddressCity = NullIfEmpty(addr.City);
			serial.OtherAddressState = NullIfEmpty(addr.County);
			serial.OtherAddressCountry = NullIfEmpty(addr.Country);
			serial.OtherAddressPostalCode = NullIfEmpty(addr.Zip);

			// Sorting a copy leaves the item's own collection untouched. The first three entries
			// in ContactIMComparer.Descending order fill IMAddress, IMAddress2 and IMAddress3, and
			// any later entries are not sent.
			var ims = item.InstantMessengers.ToList();
			ims.Sort(ContactIMComparer.Descending);

			serial.IMAddress = ims.Count > 0 ? NullIfEmpty(ims[0].Uin) : null;
			serial.IMAddress2 = ims.Count > 1 ? NullIfEmpty(ims[1].Uin) : null;
			serial.IMAddress3 = ims.Count > 2 ? NullIfEmpty(ims[2].Uin) : null;

			var avatar = item.Avatar;
			// A larger avatar is not shrunk, so Picture stays null. At the limit, 36864 bytes
			// become 49152 base64 characters.
			if (avatar != null && avatar.Length <= 36864) //only smaller than or equal to 36kb will be considered
				serial.Picture = Convert.ToBase64String(avatar);

			return serial;
		}

		/// <summary>
		/// Iterator that yields exactly one ContactItem. Because it is lazy, the cast and all
		/// parsing run only when the result is enumerated.
		/// </summary>
		protected override IEnumerable<ContactItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken)
		{
			// Throws InvalidCastException if the data is not a Contact.
			var contact = (Contact)applicationData;
			// The first address actually present gets 1 as the last constructor argument, and
			// every later one gets 100. For example, with only Email2 and Email3 set, EMAIL_2 gets
			// 1 and EMAIL_3 gets 100.
			var emails = new List<ContactEmail>();
			if (!string.IsNullOrEmpty(contact.Email1Address))
				emails.Add(new ContactEmail(new MailAddress(contact.Email1Address), "EMAIL_1", string.Empty, emails.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.Email2Address))
				emails.Add(new ContactEmail(new MailAddress(contact.Email2Address), "EMAIL_2", string.Empty, emails.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.Email3Address))
				emails.Add(new ContactEmail(new MailAddress(contact.Email3Address), "EMAIL_3", string.Empty, emails.Count == 0 ? 1 : 100));

			// Each non-empty number gets a purpose code matching the field it came from, using the
			// same first-gets-1 rule. RADIO_1 and MMS_1 match the purposes searched on the
			// outgoing side.
			var telephones = new List<ContactTelephone>();
			if (!string.IsNullOrEmpty(contact.MobilePhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.MobilePhoneNumber, string.Empty, "CELL_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.HomePhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.HomePhoneNumber, string.Empty, "HOME_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.BusinessPhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.BusinessPhoneNumber, string.Empty, "WORK_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.Business2PhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.Business2PhoneNumber, string.Empty, "WORK_2", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.CarPhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.CarPhoneNumber, string.Empty, "CAR_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.Home2PhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.Home2PhoneNumber, string.Empty, "HOME_2", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.RadioPhoneNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.RadioPhoneNumber, string.Empty, "RADIO_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.BusinessFaxNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.BusinessFaxNumber, string.Empty, "FAXWORK_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.HomeFaxNumber))
				telephones.Add(new ContactTelephone(string.Empty, contact.HomeFaxNumber, string.Empty, "FAXHOME_1", string.Empty, telephones.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.MMS))
				telephones.Add(new ContactTelephone(string.Empty, contact.MMS, string.Empty, "MMS_1", string.Empty, telephones.Count == 0 ? 1 : 100));

			// An address is created if any one of its five parts is non-empty, with missing parts
			// stored as empty strings. HOME_1, WORK_1 and OTHER_1 are appended in that fixed
			// order.
			var addresses = new List<ContactAddress>();
			if (!string.IsNullOrEmpty(contact.HomeAddressCity) || !string.IsNullOrEmpty(contact.HomeAddressCountry) || !string.IsNullOrEmpty(contact.HomeAddressPostalCode) || !string.IsNullOrEmpty(contact.HomeAddressState) || !string.IsNullOrEmpty(contact.HomeAddressStreet))
				addresses.Add(new ContactAddress(string.Empty, contact.HomeAddressStreet ?? string.Empty, contact.HomeAddressCity ?? string.Empty, contact.HomeAddressState ?? string.Empty, contact.HomeAddressCountry ?? string.Empty, contact.HomeAddressPostalCode ?? string.Empty, "HOME_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.BusinessAddressCity) || !string.IsNullOrEmpty(contact.BusinessAddressCountry) || !string.IsNullOrEmpty(contact.BusinessAddressPostalCode) || !string.IsNullOrEmpty(contact.BusinessAddressState) || !string.IsNullOrEmpty(contact.BusinessAddressStreet))
				addresses.Add(new ContactAddress(string.Empty, contact.BusinessAddressStreet ?? string.Empty, contact.BusinessAddressCity ?? string.Empty, contact.BusinessAddressState ?? string.Empty, contact.BusinessAddressCountry ?? string.Empty, contact.BusinessAddressPostalCode ?? string.Empty, "WORK_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));
			if (!string.IsNullOrEmpty(contact.OtherAddressCity) || !string.IsNullOrEmpty(contact.OtherAddressCountry) || !string.IsNullOrEmpty(contact.OtherAddressPostalCode) || !string.IsNullOrEmpty(contact.OtherAddressState) || !string.IsNullOrEmpty(contact.OtherAddressStreet))
				addresses.Add(new ContactAddress(string.Empty, contact.OtherAddressStreet ?? string.Empty, contact.OtherAddressCity ?? string.Empty, contact.OtherAddressState ?? string.Empty, contact.OtherAddressCountry ?? string.Empty, contact.OtherAddressPostalCode ?? string.Empty, "OTHER_1", string.Empty, string.Empty, addresses.Count == 0 ? 1 : 100));

			var ims = new List<ContactIM>();
			// n advances for every slot, including empty ones, so the purpose follows the field
			// position. An IMAddress3 set alone becomes IM_3, not IM_1.
			var n = 1;
			foreach (var uin in new[] { contact.IMAddress, contact.IMAddress2, contact.IMAddress3 })
			{
				if (!string.IsNullOrEmpty(uin))
				{
					ContactIM im;
					// If TryParseUri rejects the value, the raw string is kept as an IMType.Other
					// entry so the handle is not lost.
					if (!ContactIM.TryParseUri(uin, "IM_" + n, out im))
						im = new ContactIM(uin, IMType.Other, uin, uin, string.Empty, "IM_" + n, string.Empty, string.Empty);
					ims.Add(im);
				}
				n++;
			}

			// Joins with ", ", the same separator the outgoing side splits on.
			var children = string.Empty;
			if (contact.Children != null && contact.Children.Children != null)
				children = string.Join(", ", contact.Children.Children);

			var categories = new List<string>();
			if (contact.Categories != null && contact.Categories.Categories != null)
				categories.AddRange(contact.Categories.Categories);

			var homepages = new List<ContactHomepage>();
			// Only null is checked here, so any non-null WebPage becomes one URL_1 homepage, even
			// an empty one.
			if (contact.WebPage != null)
				homepages.Add(new ContactHomepage(contact.WebPage, "URL_1", ""));

			// Each non-empty part is followed by a space and the end is trimmed. Title "Dr",
			// FirstName "A" and LastName "B" give "Dr A B". NickName is not part of the full name.
			var fullName = ((string.IsNullOrEmpty(contact.Title) ? "" : contact.Title + " ")
						  + (string.IsNullOrEmpty(contact.FirstName) ? "" : contact.FirstName + " ")
						  + (string.IsNullOrEmpty(contact.MiddleName) ? "" : contact.MiddleName + " ")
						  + (string.IsNullOrEmpty(contact.LastName) ? "" : contact.LastName + " ")
						  + (string.IsNullOrEmpty(contact.Suffix) ? "" : contact.Suffix + " "))
						  .Trim();

			// Arguments are positional, so their order must match the ContactComposer constructor.
			// Birthday and Anniversary drop the time of day and are relabelled Local, the reverse
			// of the outgoing Utc marking. An unset DateTime.MinValue stays MinValue.
			var item = new ContactComposer(ContactType.Person, Gender.Unknown, DateTime.SpecifyKind(contact.Birthday.Date, DateTimeKind.Local),
					new ContactName(contact.Title ?? string.Empty, contact.FirstName ?? string.Empty, contact.MiddleName ?? string.Empty, contact.LastName ?? string.Empty, contact.Suffix ?? string.Empty, fullName, contact.NickName ?? string.Empty, string.Empty, string.Empty),
					contact.FileAs ?? string.Empty, string.Empty, string.Empty, string.Empty, emails, homepages, telephones, addresses,
					ims, contact.BodyOld ?? string.Empty, string.Empty, contact.CompanyName ?? string.Empty, contact.JobTitle ?? string.Empty,
					new string[0], (ICollection<IAttachment>)null, categories, null, contact.AssistantName ?? string.Empty, contact.AssistantPhoneNumber ?? string.Empty,
					contact.ManagerName ?? string.Empty, string.Empty, string.Empty, contact.Spouse ?? string.Empty, children,
					DateTime.SpecifyKind(contact.Anniversary.Date, DateTimeKind.Local), string.Empty, contact.Department ?? string.Empty,
					DateTime.MinValue, DateTime.MinValue, string.Empty, contact.OfficeLocation ?? string.Empty, string.Empty, RenriVel.Contact.ContactClass.None)
			;

			// Malformed base64 throws FormatException, which is swallowed here. The contact is
			// still produced, just without an avatar.
			if (contact.Picture != null)
				try { item.Avatar = Convert.FromBase64String(contact.Picture); }
				catch { }

			// Wraps the composed contact with the server id it arrived under.
			yield return new ContactItem(item, serverId, string.Empty);
		}

		/// <summary>
		/// The base options are written first, then an Options element containing FilterType "0",
		/// so this block follows the base output in the stream.
		/// </summary>
		protected override void WriteSyncOptions(XmlWriter writer, Version protocolVersion)
		{
			base.WriteSyncOptions(writer, protocolVersion);

			writer.WriteStartElement("Options");

			writer.WriteElementString("FilterType", "0");

			writer.WriteEndElement();
		}
	}
}
