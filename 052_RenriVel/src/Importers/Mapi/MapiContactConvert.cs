/*
 * Turns one MAPI property record into a contact or a distribution list, and returns null when the
 * record has no object type or one that is neither kind. It reads the object type and entry id
 * first, then walks every property once. Some properties go straight into a ContactComposer: the
 * comment, organization, title, phones, languages and URIs. Name, e-mail and address parts are
 * held in locals, because each of these is built from several properties. After the loop the
 * locals become at most one e-mail, up to three addresses and the name, and FileAs is filled from
 * the name if it is empty. Because locals are overwritten, a repeated property keeps only its last
 * value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RenriVel;
using RenriVel.Contact;
using RenriVel.Mail;
using Convert = System.Convert;

namespace RenriVel.Importers.Mapi
	{
	internal static class MapiContactConvert
		{
		public static RenriVel.Contact.IContact ToContact(IEnumerable<MapiProperty> record)
			{
			// The record is copied so it can be enumerated three times, once for each lookup and
			// once for the main loop, even if the source is lazy.
			var props = new List<MapiProperty>(record);

			// Ids 0x0FFE and 0x0FFF are the MAPI object type (a Long) and the entry id (Binary).
			// Only the object type is required; a record without an entry id still converts.
			MapiProperty specprop = props.Where(p => p.Id == 0x0FFE && p.Type == MapiPropertyDataType.Long ).FirstOrDefault();
			MapiProperty entryid = props.Where(p => p.Id == 0x0FFF && p.Type == MapiPropertyDataType.Binary ).FirstOrDefault();

			if (specprop == null)
				return null;

			ContactType type;

			// The value is unboxed as uint. Only 6 and 8 are accepted; every other object type
			// makes the method return null.
			switch( (uint)specprop.Value )
				{
				// MAPI_MAILUSER
				case 6:
					{
					type = ContactType.Contact;
					break;
					}
				// MAPI_DISTLIST
				case 8:
					{
					type = ContactType.DistributionList;
					break;
					}
				default:
					{
					return null;
					}
				}

			// When there is an entry id, the contact's identifier is "urn:x-entryid:" followed by
			// its Base64 form. For example, bytes 01 02 03 give "urn:x-entryid:AQID".
			ContactComposer contact = new ContactComposer(type, entryid != null ? "urn:x-entryid:" + Convert.ToBase64String((byte[])entryid.Value) : null, null);

			#region Mapi.Store
			// These locals stay null until a matching property is seen. That lets the checks after
			// the loop tell an absent part from an empty one.
			string homepostofficebox = null;
			string homestreet = null;
			string homecity = null;
			string homestate = null;
			string homecountry = null;
			string homepostalcode = null;
			string businessPostOfficeBox = null;
			string businessStreet = null;
			string businessCity = null;
			string businessState = null;
			string businessCountry = null;
			string businessPostalCode = null;
			string otherAddressPostOfficeBox = null;
			string otherAddressStreet = null;
			string otherAddressCity = null;
			string otherAddressState = null;
			string otherAddressCountry = null;
			string otherAddressPostalCode = null;
			string fullname = null;
			string givenname = null;
			string surname = null;
			string middlename = null;
			string title = null;
			string nickname = null;
			string addrtype = null;
			string smtp = null;

			foreach (MapiProperty p in props)
				{
				// The switch key puts the property id in the high 16 bits and the type in the low
				// 16 bits. Unicode strings are folded to the ANSI type so one case handles both: a
				// Unicode PR_DISPLAY_NAME has id 0x3001 and type 0x1F, which is folded to 0x1E,
				// giving 0x3001001E. Properties with no matching case are ignored.
				switch( ((uint)p.Id << 16) | (uint)(p.Type == MapiPropertyDataType.UnicodeString ? MapiPropertyDataType.AnsiString : p.Type ))
					{
					// PR_DISPLAY_NAME
					case 0x3001001E:
						fullname = (string)p.Value;
						break;
					// PR_ADDRTYPE
					case 0x3002001E: 
						addrtype = (string)p.Value;
						break;
					// PR_EMAIL_ADDRESS
					case 0x3003001E:
						smtp = (string)p.Value;
						break;
					// PR_COMMENT
					case 0x3004001E:
						contact.Comment = (string)p.Value;
						break;
					// PR_SMTP_ADDRESS
					case 0x39FE001E:
						// PR_SMTP_ADDRESS forces the type to SMTP, but a PR_ADDRTYPE or
						// PR_EMAIL_ADDRESS later in the record can still overwrite addrtype or
						// smtp. The order of the record therefore decides which e-mail survives.
						addrtype = "SMTP";
						smtp = (string)p.Value;
						break;
					// PR_CALLBACK_TELEPHONE_NUMBER
					case 0x3A02001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "CALLBACK_1", ""));
						break;
					// PR_GIVEN_NAME
					case 0x3A06001E:
						givenname = (string)p.Value;
						break;
					// PR_BUSINESS_TELEPHONE_NUMBER
					case 0x3A08001E:
						// Business and primary numbers always get preference 1. Most numbers below
						// get 1 only when they are the first telephone added, and 100 otherwise,
						// so a mobile number seen first also gets 1. HOME_1 and CALLBACK_1 use the
						// constructor without a preference argument.
						contact.Telephones.Add( new ContactTelephone("", (string)p.Value, "", "WORK_1", "", 1));
						break;
					// PR_HOME_TELEPHONE_NUMBER
					case 0x3A09001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "HOME_1", ""));
						break;
					// PR_LANGUAGE
					case 0x3A0C001E:
					{
						contact.LanguageList.Add((string)p.Value);
						break;
					}
					// PR_SURNAME
					case 0x3A11001E:
						surname = (string)p.Value;
						break;
					// PR_COMPANY_NAME
					case 0x3A16001E:
						contact.Organization = (string)p.Value;
						break;
					// PR_TITLE
					case 0x3A17001E:
						contact.Title = (string)p.Value;
						break;
					// PR_PRIMARY_TELEPHONE_NUMBER
					case 0x3A1A001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "OTHER_1", "", 1 ));
						break;
					// PR_BUSINESS2_TELEPHONE_NUMBER
					case 0x3A1B001E:
						contact.Telephones.Add( new ContactTelephone("", (string)p.Value, "", "WORK_2", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_MOBILE_TELEPHONE_NUMBER
					case 0x3A1C001E:
						contact.Telephones.Add( new ContactTelephone("", (string)p.Value, "", "CELL_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_RADIO_TELEPHONE_NUMBER
					case 0x3A1D001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "RADIO_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_CAR_TELEPHONE_NUMBER
					case 0x3A1E001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "CAR_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_OTHER_TELEPHONE_NUMBER
					case 0x3A1F001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "OTHER_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_PAGER_TELEPHONE_NUMBER
					case 0x3A21001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "PAGER_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_PRIMARY_FAX_NUMBER
					case 0x3A23001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "FAXWORK_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_BUSINESS_FAX_NUMBER
					case 0x3A24001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "FAXWORK_2", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_HOME_FAX_NUMBER
					case 0x3A25001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "FAXHOME_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_COUNTRY
					case 0x3A26001E:
						// PR_COUNTRY, PR_LOCALITY and the other address properties without a
						// prefix fill the business address.
						businessCountry = (string)p.Value;
						break;
					// PR_LOCALITY
					case 0x3A27001E:
						businessCity = (string)p.Value;
						break;
					// PR_STATE_OR_PROVINCE
					case 0x3A28001E:
						businessState = (string)p.Value;
						break;
					// PR_STREET_ADDRESS
					case 0x3A29001E:
						businessStreet = (string)p.Value;
						break;
					// PR_POSTAL_CODE
					case 0x3A2A001E:
						businessPostalCode = (string)p.Value;
						break;
					// PR_POST_OFFICE_BOX
					case 0x3A2B001E:
						businessPostOfficeBox = (string)p.Value;
						break;
					// PR_ASSISTANT_TELEPHONE_NUMBER
					case 0x3A2E001E:
						contact.AssistantsPhone = (string)p.Value;
						break;
					// PR_HOME2_TELEPHONE_NUMBER
					case 0x3A2F001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "HOME_2", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_MIDDLE_NAME
					case 0x3A44001E:
						middlename = (string)p.Value;
						break;
					// PR_DISPLAY_NAME_PREFIX
					case 0x3A45001E:
						title = (string)p.Value;
						break;
					// PR_NICKNAME
					case 0x3A4F001E:
						nickname = (string)p.Value;
						break;
					// PR_PERSONAL_HOME_PAGE
					case 0x3A50001E:
						contact.URIs.Add(new ContactHomepage((string)p.Value, "URL_1", ""));
						break;
					// PR_BUSINESS_HOME_PAGE
					case 0x3A51001E:
						contact.URIs.Add(new ContactHomepage((string)p.Value, "URL_2", ""));
						break;
					// PR_COMPANY_MAIN_PHONE_NUMBER
					case 0x3A57001E:
						contact.Telephones.Add(new ContactTelephone("", (string)p.Value, "", "COMPANY_1", "", contact.Telephones.Count == 0 ? 1 : 100 ));
						break;
					// PR_HOME_ADDRESS_CITY
					case 0x3A59001E:
						homecity = (string)p.Value;
						break;
					// PR_HOME_ADDRESS_COUNTRY
					case 0x3A5A001E:
						homecountry = (string)p.Value;
						break;
					// PR_HOME_ADDRESS_POSTAL_CODE
					case 0x3A5B001E:
						homepostalcode = (string)p.Value;
						break;
					// PR_HOME_ADDRESS_STATE_OR_PROVINCE
					case 0x3A5C001E:
						homestate = (string)p.Value;
						break;
					// PR_HOME_ADDRESS_STREET
					case 0x3A5D001E:
						homestreet = (string)p.Value;
						break;
					// PR_HOME_ADDRESS_POST_OFFICE_BOX
					case 0x3A5E001E:
						homepostofficebox = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_CITY
					case 0x3A5F001E:
						otherAddressCity = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_COUNTRY
					case 0x3A60001E:
						otherAddressCountry = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_POSTAL_CODE
					case 0x3A61001E:
						otherAddressPostalCode = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_STATE_OR_PROVINCE
					case 0x3A62001E:
						otherAddressState = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_STREET
					case 0x3A63001E:
						otherAddressStreet = (string)p.Value;
						break;
					// PR_OTHER_ADDRESS_POST_OFFICE_BOX
					case 0x3A64001E:
						otherAddressPostOfficeBox = (string)p.Value;
						break;
					// PT_MV_BINARY: distribution list members
					case 0x66001102:
					{
						// Members arrive as a multi-valued binary (id 0x6600, type 0x1102). Each
						// member's entry id is stored as a "MEMBER" URI in the same urn:x-entryid
						// form as the contact's own id. A value that is not an object array is
						// skipped, and each element is cast to byte[].
						object[] value = p.Value as object[];

							if (value != null)
							{
								foreach (byte[] v in value)
								{
									string val = "urn:x-entryid:" + Convert.ToBase64String(v);
									contact.URIs.Add(new ContactHomepage(val, "MEMBER", string.Empty));
								}
							}
						break;
					}
					}
				}

			// object.Equals compares the two strings by value, so the e-mail is added only when
			// the address type is exactly "SMTP", case included, and an address was seen.
			// CreateFromValid is passed null as its first argument.
			if( object.Equals((object)addrtype, "SMTP" ) && smtp != null)
				{
				contact.Emails.Add(new ContactEmail(MailAddress.CreateFromValid(null, smtp), "EMAIL_1", "", 1));
				}

			// An address is created when any one of its six parts was seen, and missing parts
			// become empty strings. Business is checked first, so if it exists it takes preference
			// 1 and home or other get 100. With only a home address, home gets 1.
			if (businessCity != null || businessCountry != null || businessPostalCode != null || businessState != null || businessStreet != null || businessPostOfficeBox != null)
				{
				contact.Addresses.Add(new ContactAddress(businessPostOfficeBox ?? string.Empty, businessStreet ?? string.Empty, businessCity ?? string.Empty, businessState ?? string.Empty, businessCountry ?? string.Empty, businessPostalCode ?? string.Empty, "WORK_1", string.Empty, string.Empty, contact.Addresses.Count == 0 ? 1 : 100 ));
				}
			if (homecity != null || homecountry != null || homepostalcode != null || homestate != null || homestreet != null || homepostofficebox != null)
				{
				contact.Addresses.Add(new ContactAddress(homepostofficebox ?? string.Empty, homestreet ?? string.Empty, homecity ?? string.Empty, homestate ?? string.Empty, homecountry ?? string.Empty, homepostalcode ?? string.Empty, "HOME_1", string.Empty, string.Empty, contact.Addresses.Count == 0 ? 1 : 100 ));
				}
			if (otherAddressCity != null || otherAddressCountry != null || otherAddressPostalCode != null || otherAddressState != null || otherAddressStreet != null || otherAddressPostOfficeBox != null)
				{
				contact.Addresses.Add(new ContactAddress(otherAddressPostOfficeBox ?? string.Empty, otherAddressStreet ?? string.Empty, otherAddressCity ?? string.Empty, otherAddressState ?? string.Empty, otherAddressCountry ?? string.Empty, otherAddressPostalCode ?? string.Empty, "OTHER_1", string.Empty, string.Empty, contact.Addresses.Count == 0 ? 1 : 100 ));
				}
			
			// The name is always set, even when no name property was present, with every missing
			// part as an empty string. PR_DISPLAY_NAME_PREFIX supplies the title position.
			contact.Name = new ContactName(title ?? string.Empty, givenname ?? string.Empty, middlename ?? string.Empty, surname ?? string.Empty, string.Empty, fullname ?? string.Empty, nickname ?? string.Empty, string.Empty, string.Empty);

			// FileAs falls back to the name's DisplayName only when nothing earlier has set it.
			if( string.IsNullOrEmpty(contact.FileAs))
				{
				contact.FileAs = contact.Name.DisplayName;
				}
			#endregion

			return contact;
			}
		}
	}
