/*
 * Turns one parsed WABRecord into a contact or a distribution list. The private ToContact walks
 * the record's properties in ascending id order and copies string values into name, phone, e-mail,
 * web, note, organization and title fields. It holds the parts of up to three postal addresses in
 * locals until the walk ends, then builds the addresses and the FileAs alias. ToGroup reuses that
 * walk and then adds one MEMBER entry per member reference that the caller's callback can resolve.
 * A property whose value is not a string makes its cast throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using RenriVel.Contact;
using RenriVel.iCalendar;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.Importers.Wab
{
	internal static class WABContact
	{
		#region Constructors and Destructors
		
		/// <summary>
		/// Builds a ContactComposer of the given type and uid from every property of the record,
		/// then returns it still writable so that ToGroup can add members to it.
		/// </summary>
		private static ContactComposer ToContact(WABRecord record, string uid, ContactType type)
		{
			ContactComposer contact = new ContactComposer(type, uid);
			// Address parts can arrive in any order among the other properties, so they are
			// gathered here and each address is built only after the loop.
			string address1Street = null;
			string address1City = null;
			string address1PostalCode = null;
			string address1State = null;
			string address1Country = null;
			string address2Street = null;
			string address2City = null;
			string address2PostalCode = null;
			string address2State = null;
			string address2Country = null;
			string address3Street = null;
			string address3City = null;
			string address3PostalCode = null;
			string address3State = null;
			string address3Country = null;
			string addressLabel1 = null;
			string addressLabel2 = null;
			string addressLabel3 = null;
			// WABRecord enumerates a SortedDictionary, so properties come in ascending id order,
			// and that order decides which "Count == 0" telephone or address is primary.
			foreach (KeyValuePair<uint, object> raw in record)
			{
				// The switch has no default, so an id with no case is skipped exactly like the ids
				// that have empty cases further down.
				switch (raw.Key)
				{
					case 0x3001:
						contact.Name.DisplayName = (string) raw.Value;
						break;
					// The string is converted to a MailAddress and is always added as the primary
					// e-mail, even if another e-mail was added before it.
					case 0x3003:
						contact.Emails.Add(
							new ContactEmail((RenriVel.Mail.MailAddress)(string) raw.Value, "EMAIL_1", string.Empty, true));
						break;
					case 0x3004:
						contact.Comment = (string) raw.Value;
						break;
					// This number is never primary. 0x3A08 and 0x3A1a below are always primary,
					// whatever came before them.
					case 0x3A02:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "CALLBACK_1", string.Empty, false));
						break;
					case 0x3A06:
						contact.Name.FirstName = (string) raw.Value;
						break;
					case 0x3A08:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "WORK_1", string.Empty, true));
						break;
					case 0x3A09:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "HOME_1", string.Empty, false));
						break;
					case 0x3A16:
						contact.Organization = (string) raw.Value;
						break;
					case 0x3A0C:
						contact.LanguageList.Add((string) raw.Value);
						break;
					case 0x3A11:
						contact.Name.LastName = (string) raw.Value;
						break;
					case 0x3A44:
						contact.Name.MiddleName = (string) raw.Value;
						break;
					case 0x3a45:
						contact.Name.Prefix = (string) raw.Value;
						break;
					case 0x3A17:
						contact.Title = (string) raw.Value;
						break;
					case 0x3A1a:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "OTHER_1", string.Empty, true));
						break;
					// This entry is primary only if no telephone was added before it. For example,
					// a record holding 0x3A08 and 0x3A1c adds WORK_1 first as primary, so CELL_1
					// gets false.
					case 0x3A1b:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string)raw.Value, string.Empty, "WORK_2", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3A1c:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "CELL_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3A1d:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string)raw.Value, string.Empty, "RADIO_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3A1E:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "CAR_1", string.Empty, contact.Telephones.Count == 0));
						break;
					// This uses the same "OTHER_1" label as 0x3A1a, so both can be present at
					// once, and only the 0x3A1a one is always primary.
					case 0x3A1f:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "OTHER_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3a21:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "PAGER_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3a23:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "FAXWORK_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3A24:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string)raw.Value, string.Empty, "FAXWORK_2", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3A25:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string)raw.Value, string.Empty, "FAXHOME_1", string.Empty, contact.Telephones.Count == 0));
						break;
					// The first address group ends up typed WORK_1, the second HOME_1 and the
					// third OTHER_1.
					case 0x3a26:
						address1Country = (string) raw.Value;
						break;
					case 0x3a27:
						address1City = (string) raw.Value;
						break;
					case 0x3a28:
						address1State = (string) raw.Value;
						break;
					case 0x3a29:
						address1Street = (string) raw.Value;
						break;
					case 0x3a2a:
						address1PostalCode = (string) raw.Value;
						break;
					case 0x3a2b:
						addressLabel1 = (string) raw.Value;
						break;
					case 0x3a2e:
						contact.AssistantsPhone = (string) raw.Value;
						break;
					case 0x3a2f:
						contact.Telephones.Add( 
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "HOME_2", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3a4f:
						contact.Name.NickName = (string) raw.Value;
						break;
					case 0x3A50:
						contact.URIs.Add(new ContactHomepage((string)raw.Value, "URL_1", string.Empty));
						break;
					case 0x3A51:
						contact.URIs.Add(new ContactHomepage((string)raw.Value, "URL_2", string.Empty));
						break;
					case 0x3a57:
						contact.Telephones.Add(
							new ContactTelephone(string.Empty, (string) raw.Value, string.Empty, "COMPANY_1", string.Empty, contact.Telephones.Count == 0));
						break;
					case 0x3a59:
						address2City = (string) raw.Value;
						break;
					case 0x3a5a:
						address2Country = (string) raw.Value;
						break;
					case 0x3a5b:
						address2PostalCode = (string) raw.Value;
						break;
					case 0x3a5c:
						address2State = (string) raw.Value;
						break;
					case 0x3a5d:
						address2Street = (string) raw.Value;
						break;
					case 0x3a5e:
						addressLabel2 = (string) raw.Value;
						break;
					case 0x3a5f:
						address3City = (string) raw.Value;
						break;
					case 0x3a60:
						address3Country = (string) raw.Value;
						break;
					case 0x3a61:
						address3PostalCode = (string) raw.Value;
						break;
					case 0x3a62:
						address3State = (string) raw.Value;
						break;
					case 0x3a63:
						address3Street = (string) raw.Value;
						break;
					case 0x3a64:
						addressLabel3 = (string) raw.Value;
						break;
					// These ids are listed on purpose but read nothing. Removing them would change
					// nothing, because unlisted ids are ignored too.
					case 0x3002:
						break;
					case 0x3A03:
						break;
					case 0x3A04:
						break;
					case 0x3A05:
						break;
					case 0x3A07:
						break;
					case 0x3A0A:
						break;
					case 0x3A0B:
						break;
					case 0x3A0D:
						break;
					case 0x3A0E:
						break;
					case 0x3a0f:
						break;
					case 0x3A10:
						break;
					case 0x3A12:
						break;
					case 0x3A13:
						break;
					case 0x3A14:
						break;
					case 0x3a15:
						break;
					case 0x3A18:
						break;
					case 0x3A19:
						break;
					case 0x3A20:
						break;
					case 0x3A22:
						break;
					case 0x3A2c:
						break;
					case 0x3A2d:
						break;
					case 0x3A46:
						break;
					case 0x3A47:
						break;
					case 0x3A48:
						break;
					case 0x3A49:
						break;
					case 0x3a4a:
						break;
					case 0x3A4B:
						break;
					case 0x3A4C:
						break;
					case 0x3A4D:
						break;
					case 0x3A4E:
						break;
					case 0x3A52:
						break;
					case 0x3A53:
						break;
					case 0x3A54:
						break;
					case 0x3A55:
						break;
					case 0x3A56:
						break;
					case 0x3A58:
						break;
				}
			}
			// An address is added only if at least one of its six parts was found. Any part that
			// is missing becomes an empty string, not null.
			if (address1Country != null || address1State != null ||
			    address1Street != null || address1City != null ||
			    addressLabel1 != null || address1PostalCode != null)
			{
				contact.Addresses.Add(
					new ContactAddress(addressLabel1 ?? string.Empty,
						address1Street ?? string.Empty, 
						address1City ?? string.Empty,
						address1State ?? string.Empty,
						address1Country ?? string.Empty,
						address1PostalCode ?? string.Empty,
						"WORK_1",
						string.Empty,
						string.Empty, contact.Addresses.Count == 0));
			}
			// Primary is whichever address was added first. For example, if only group two exists,
			// HOME_1 is primary. If groups one and two both exist, WORK_1 is primary and HOME_1 is
			// not.
			if (address2Country != null || address2State != null ||
				address2Street != null || address2City != null ||
				addressLabel2 != null || address2PostalCode != null)
			{
				contact.Addresses.Add(
					new ContactAddress(addressLabel2 ?? string.Empty,
						address2Street ?? string.Empty,
						address2City ?? string.Empty,
						address2State ?? string.Empty,
						address2Country ?? string.Empty,
						address2PostalCode ?? string.Empty,
						"HOME_1",
						string.Empty,
						string.Empty, contact.Addresses.Count == 0));
			}
			if (address3Country != null || address3State != null ||
				address3Street != null || address3City != null ||
				addressLabel3 != null || address3PostalCode != null)
			{
				contact.Addresses.Add(
					new ContactAddress(addressLabel3 ?? string.Empty,
						address3Street ?? string.Empty,
						address3City ?? string.Empty,
						address3State ?? string.Empty,
						address3Country ?? string.Empty,
						address3PostalCode ?? string.Empty,
						"OTHER_1",
						string.Empty,
						string.Empty,
						contact.Addresses.Count == 0));
			}
			// This is computed after the loop because first, middle and last name and the
			// organization may each arrive in any order.
			contact.FileAs = CommonOperations.ComposeAlias(
				contact.Name.FirstName,
				contact.Name.MiddleName,
				contact.Name.LastName,
				contact.Organization);
			return contact;
		}

		/// <summary>
		/// Builds a plain contact. The uid may be null when the record had no reference.
		/// </summary>
		public static IContact ToContact(WABRecord record, string uid)
		{
			return ToContact(record, uid, ContactType.Contact);
		}

		/// <summary>
		/// Builds a distribution list. The callback maps a member's raw reference bytes to an
		/// already created contact, or to null if it cannot.
		/// </summary>
		public static IContact ToGroup(WABRecord record, Func<byte[], IContact> referenceToContact)
		{
			// Groups are built with a null uid, so nothing else can resolve a reference to a
			// group.
			ContactComposer contact = ToContact(record, null, ContactType.DistributionList);
			// The member list is read as an object array. A missing property or a single value
			// gives null, and then the list has no members.
			object[] entries = record[0x6600] as object[];
			if (entries != null)
			{
				foreach (object refEntry in entries)
				{
					// An entry that is not a byte array becomes null here and is still passed to
					// the callback.
					byte[] reference = refEntry as byte[];
					IContact foundContact = referenceToContact(reference);
					// Members the callback cannot resolve are skipped without any error.
					if (foundContact != null)
					{
						// The member is recorded as a MEMBER property whose value is the member's
						// ComponentUid. Its caption goes into X-CN and its primary e-mail, if it
						// has one, into X-EMAIL.
						Property prop = new Property("MEMBER", new TextValue(foundContact.ComponentUid));
						prop.Parameters.SetParameterValueParameter("X-CN", foundContact.Caption, true);
						ContactItem ci = new ContactItem(foundContact);
						IContactEmail email = ci.PrimaryEmail;
						if (email != null)
							prop.Parameters.SetParameterValueParameter("X-EMAIL", email.Email.Address, true);
						// The composed property text is kept as the third argument of a URI entry
						// of kind "MEMBER", next to the member's uid.
						contact.URIs.Add(new ContactHomepage(foundContact.ComponentUid, "MEMBER", prop.Compose()));
					}
				}
			}
			return contact;
		}

		#endregion Constructors and Destructors
	}
}
