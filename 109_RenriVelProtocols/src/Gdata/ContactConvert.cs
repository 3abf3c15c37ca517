/*
 * Translates contacts between the application's IContact model and GData Contacts entries, in both
 * directions. ToContact reads a GData contact and builds a ContactComposer, turning rel URIs into
 * purpose strings through RelToPurpose, ProtocolToImType and WebSiteRelToPurpose. ToGoogleContact
 * walks an IContact and fills a new GData contact through the reverse helpers PurposeToRel,
 * ImTypeToProtocol and PurposeToWebSiteRel. Both directions share a kind extended property that
 * marks distribution lists and organizations. Distribution list members are GData e-mail entries
 * on one side and MEMBER mailto URLs on the other. The IInteractionController supplies the default
 * alias that decides whether a file-as value is stored at all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Google.GData.Client;
using RenriVel.iCalendar;

namespace RenriVel.Protocols.Gdata
{
	using Contact;
	using Contacts = Google.Contacts;
	using Attachments;
	using Accounts;
	using Google.GData.Contacts;
	using Google.GData.Extensions;
	using RenriVel.Mail;

	/// <summary>
	/// Manages the conversion between contact structures used in our system and GData. 
	/// </summary>
	static class ContactConvert
	{
		/// <summary>
		/// GData extension element for gContact fileAs; ToGoogleContact adds an empty instance
		/// before setting its value, and ToContact reads the value back by element name and
		/// namespace.
		/// </summary>
		public class FileAs: SimpleElement
		{
			public FileAs(): base("fileAs", "gContact", "http://schemas.google.com/contact/2008")
			{
			}

			public FileAs(string initValue) : base("fileAs", "gContact", "http://schemas.google.com/contact/2008", initValue)
			{

			}
		}

		/// <summary>
		/// Birthdays whose year is this value, or year 1, are written to GData without a year, in
		/// the --MM-dd form.
		/// </summary>
		private static readonly int minYear = 1753;

		/// <summary>
		/// Maps a GData rel URI to a purpose string; unknown or null rels fall back to
		/// defaultPurpose, which callers pass as the entry's label or a generic purpose. The #other
		/// rel has no case here, so it also yields the default.
		/// </summary>
		private static string RelToPurpose(string rel, string defaultPurpose)
		{
			switch (rel)
			{
				case "http://schemas.google.com/g/2005#home": return "HOME";
				case "http://schemas.google.com/g/2005#work": return "WORK";
				case "http://schemas.google.com/g/2005#car": return "CAR";
				case "http://schemas.google.com/g/2005#fax": return "FAX";
				case "http://schemas.google.com/g/2005#home_fax": return "FAXHOME";
				case "http://schemas.google.com/g/2005#work_fax": return "FAXWORK";
				case "http://schemas.google.com/g/2005#mobile": return "CELL";
				case "http://schemas.google.com/g/2005#pager": return "PAGER";
				case "http://schemas.google.com/g/2005#assistant": return "ASSISTANT";
				case "http://schemas.google.com/g/2005#isdn": return "ISDN";
				case "http://schemas.google.com/g/2005#other_fax": return "FAXOTHER";
				default: return defaultPurpose;
			}
		}

		/// <summary>
		/// Reverse of RelToPurpose. Text from the last underscore on is dropped first, so HOME_2
		/// maps like HOME. A purpose with no known rel returns null and hands its text back as
		/// label, which GData carries in place of a rel. An empty purpose, such as the one left by
		/// _1, becomes #other.
		/// </summary>
		private static string PurposeToRel(string purpose, out string label)
		{
			int idx = purpose.LastIndexOf('_');

			string purposeType = idx != -1 ? purpose.Substring(0, idx) : purpose;

			label = null;

			switch (purposeType)
			{
				case "HOME": return "http://schemas.google.com/g/2005#home";
				case "WORK": return "http://schemas.google.com/g/2005#work";
				case "CAR": return "http://schemas.google.com/g/2005#car";
				case "FAX": return "http://schemas.google.com/g/2005#fax";
				case "FAXHOME": return "http://schemas.google.com/g/2005#home_fax";
				case "FAXWORK": return "http://schemas.google.com/g/2005#work_fax";
				case "CELL": return "http://schemas.google.com/g/2005#mobile";
				case "PAGER": return "http://schemas.google.com/g/2005#pager";
				case "ASSISTANT": return "http://schemas.google.com/g/2005#assistant";
				case "ISDN": return "http://schemas.google.com/g/2005#isdn";
				case "FAXOTHER": return "http://schemas.google.com/g/2005#other_fax";
				case "OTHER": return "http://schemas.google.com/g/2005#other";
				default:
					if (string.IsNullOrEmpty(purposeType))
					{
						return "http://schemas.google.com/g/2005#other";
					}
					else
					{
						label = purposeType;
						return null;
					}
			}
		}

		/// <summary>
		/// Any protocol not listed, null included, gives IMType.Unknown.
		/// </summary>
		private static IMType ProtocolToImType(string protocol)
		{
			switch (protocol)
			{
				case "http://schemas.google.com/g/2005#AIM": return IMType.AIM;
				case "http://schemas.google.com/g/2005#MSN": return IMType.MSN;
				case "http://schemas.google.com/g/2005#YAHOO": return IMType.Yahoo;
				case "http://schemas.google.com/g/2005#SKYPE": return IMType.Skype;
				case "http://schemas.google.com/g/2005#GOOGLE_TALK": return IMType.GoogleTalk;
				case "http://schemas.google.com/g/2005#ICQ": return IMType.ICQ;
				case "http://schemas.google.com/g/2005#JABBER": return IMType.Jabber;
			}
			return IMType.Unknown;
		}

		/// <summary>
		/// Any IMType not listed, Unknown included, is written as the QQ protocol, which
		/// ProtocolToImType reads back as Unknown.
		/// </summary>
		private static string ImTypeToProtocol(IMType type)
		{
			switch (type)
			{
				case IMType.AIM: return "http://schemas.google.com/g/2005#AIM";
				case IMType.MSN: return "http://schemas.google.com/g/2005#MSN";
				case IMType.Yahoo: return "http://schemas.google.com/g/2005#YAHOO";
				case IMType.Skype: return "http://schemas.google.com/g/2005#SKYPE";
				case IMType.GoogleTalk: return "http://schemas.google.com/g/2005#GOOGLE_TALK";
				case IMType.ICQ: return "http://schemas.google.com/g/2005#ICQ";
				case IMType.Jabber: return "http://schemas.google.com/g/2005#JABBER";
			}
			return "http://schemas.google.com/g/2005#QQ";
		}

		/// <summary>
		/// Website rels are short words rather than URIs; an unknown rel yields the label, or OTHER
		/// when the label is null.
		/// </summary>
		private static string WebSiteRelToPurpose(string rel, string label)
		{
			switch (rel)
			{
				case "profile": return "PROFILE";
				case "blog": return "BLOG";
				case "work": return "WORK";
				case "home-page": return "HOMEPAGE";
			}
			return label ?? "OTHER";
		}

		/// <summary>
		/// Uses the same underscore stripping as PurposeToRel; every purpose not listed, empty
		/// included, becomes a label with a null rel.
		/// </summary>
		private static string PurposeToWebSiteRel(string purpose, out string label)
		{
			int idx = purpose.LastIndexOf('_');

			string purposeType = idx != -1 ? purpose.Substring(0, idx) : purpose;

			label = null;

			switch (purposeType)
			{
				case "HOMEPAGE": return "home-page";
				case "WORK": return "work";
				case "BLOG": return "blog";
				case "PROFILE": return "profile";
				default:
					label = purposeType;
					return null;
			}
		}

		/// <summary>
		/// Each multi-valued list runs through its own PurposeCounter, so repeated purposes are
		/// passed to the counter per list. A GData primary flag becomes preference 1 and any other
		/// entry 100. Fields with no GData counterpart are filled with empty strings, nulls or
		/// DateTime.MinValue.
		/// </summary>
		public static IContact ToContact(Contacts.Contact contact, IInteractionController controller)
		{
			// Missing name parts become empty strings; the display name falls back to the entry
			// title when FullName is null.
			ContactName name = new ContactName(
				contact.Name.NamePrefix ?? string.Empty, 
				contact.Name.GivenName ?? string.Empty, 
				contact.Name.AdditionalName ?? string.Empty, 
				contact.Name.FamilyName ?? string.Empty, 
				contact.Name.NameSuffix ?? string.Empty,
				contact.Name.FullName ?? contact.Title ?? string.Empty,
				contact.ContactEntry.Nickname ?? string.Empty, string.Empty, string.Empty);

			ContactType type = ContactType.Contact;

			// The kind extended property written by ToGoogleContact decides the type; any other
			// value, or none, leaves Contact.
			foreach (ExtendedProperty ep in contact.ContactEntry.ExtendedProperties)
			{
				if (ep.Name == "http://zaltavik.com/ns/#kind")
				{
					if (ep.Value == "DistributionList")
					{
						type = ContactType.DistributionList;
					}
					else if (ep.Value == "Organization")
					{
						type = ContactType.Organization;
					}
				}
			}

			List<ContactEmail> emails = new List<ContactEmail>();
			List<ContactHomepage> urls = new List<ContactHomepage>();

			PurposeCounter countEmails = new PurposeCounter();

			// For a distribution list, e-mails are members rather than own addresses: each becomes
			// a MEMBER homepage with a mailto URL, and its label is kept as an X-CN parameter on a
			// composed property so ToGoogleContact can restore it.
			foreach (EMail email in contact.Emails)
			{
				if (type != ContactType.DistributionList)
				{
					// With no known rel the label is the purpose, and EMAIL when there is no label
					// either.
					string purposeEmail = RelToPurpose(email.Rel, email.Label ?? "EMAIL");

					string purpose = countEmails.GetPurposeWithCounter(purposeEmail);

					emails.Add(new ContactEmail(new MailAddress(string.Empty, email.Address), purpose, string.Empty, email.Primary ? 1 : 100));
				}
				else
				{
					string url = "mailto:" + email.Address;

					Property p = new Property("X", new TextValue("", false));
					// A label of a single space is stored as an empty name; ToGoogleContact writes
					// empty names back as a single space.
					p.Parameters.SetParameterValueParameter("X-CN", email.Label == " " ? "" : email.Label, true);

					urls.Add(new ContactHomepage(url, "MEMBER", p.Compose()));
				}
			}

			List<ContactTelephone> telephones = new List<ContactTelephone>();

			PurposeCounter countPhones = new PurposeCounter();

			foreach (PhoneNumber phoneNumber in contact.Phonenumbers)
			{
				string purposeNumber = RelToPurpose(phoneNumber.Rel, phoneNumber.Label ?? "OTHER");

				string purpose = countPhones.GetPurposeWithCounter(purposeNumber);

				telephones.Add(new ContactTelephone(string.Empty, phoneNumber.Value ?? string.Empty, string.Empty, purpose, string.Empty, phoneNumber.Primary ? 1 : 100));
			}

			List<ContactAddress> addresses = new List<ContactAddress>();

			PurposeCounter countAddress = new PurposeCounter();

			foreach (StructuredPostalAddress address in contact.PostalAddresses)
			{
				string purposeAddress = RelToPurpose(address.Rel, address.Label ?? "OTHER");

				string purpose = countAddress.GetPurposeWithCounter(purposeAddress);

				ContactAddress addressN = new ContactAddress(
					address.Housename ?? string.Empty,
					address.Street ?? string.Empty,
					address.City ?? string.Empty,
					address.Region ?? string.Empty, address.Country ?? string.Empty, address.Postcode ?? string.Empty,
					purpose, string.Empty, string.Empty, address.Primary ? 1 : 100);

				addresses.Add(addressN);
			}

			List<ContactIM> messengers = new List<ContactIM>();

			PurposeCounter countIM = new PurposeCounter();

			foreach (IMAddress im in contact.IMs)
			{
				IMType type_ = ProtocolToImType(im.Protocol);

				// Here the fallback for an unknown rel is the protocol URI, not a label;
				// ToGoogleContact writes such a purpose back as the protocol.
				string purposeIM = RelToPurpose(im.Rel, im.Protocol ?? "OTHER");

				string purpose = countIM.GetPurposeWithCounter(purposeIM);

				ContactIM messenger = new ContactIM(im.Address, type_, im.Address, string.Empty, im.Address, purpose, string.Empty, string.Empty);

				messengers.Add(messenger);
			}

			PurposeCounter countWebSite = new PurposeCounter();

			foreach (Website website in contact.ContactEntry.Websites)
			{
				string purposeWebSite = WebSiteRelToPurpose(website.Rel, website.Label ?? "OTHER");

				string purpose = countWebSite.GetPurposeWithCounter(purposeWebSite);

				ContactHomepage homepage = new ContactHomepage(website.Href, purpose, string.Empty);
				urls.Add(homepage);
			}

			// Stays DateTime.MinValue when there is no birthday or it fails to parse, since
			// TryParseExact sets its out value to MinValue on failure.
			DateTime anniversary = DateTime.MinValue;

			if (contact.ContactEntry.Birthday != null)
			{
				string birthday = contact.ContactEntry.Birthday;

				// A yearless GData birthday such as --04-12 is parsed as 0001-04-12, which
				// ToGoogleContact writes back without a year because the year is 1.
				if (birthday.StartsWith("--"))
				{
					birthday = "0001-" + birthday.Substring(2);
				}

				DateTime.TryParseExact(birthday, "yyyy'-'MM'-'dd", null, DateTimeStyles.None, out anniversary);
			}

			string organization = null;
			string title = null;

			// Only the first organization is read, and only when it has a name; a title without an
			// organization name is dropped.
			if (contact.Organizations.Count > 0)
			{
				if (contact.Organizations[0].Name != null)
				{
					organization = contact.Organizations[0].Name;
					title = contact.Organizations[0].Title;
				}
			}

			string fileAs = contact.ContactEntry.GetExtensionValue("fileAs", "http://schemas.google.com/contact/2008");

			// Without a stored fileAs, the controller's alias from name and organization is used;
			// ToGoogleContact skips storing a fileAs equal to that alias, so the default is
			// recomputed on each read.
			if (string.IsNullOrEmpty(fileAs))
			{
				fileAs = controller.ComposeAlias(name, organization);
			}

			string assistant = string.Empty;
			string manager = string.Empty;
			string spouse = string.Empty;
			string referredBy = string.Empty;
			
			// Relations with a null value are ignored; if a rel repeats, the last value wins.
			foreach (Relation relation in contact.ContactEntry.Relations)
			{
				if (relation.Value != null)
				{
					if (relation.Rel == "assistant")
					{
						assistant = relation.Value;
					}
					else if (relation.Rel == "manager")
					{
						manager = relation.Value;
					}
					else if (relation.Rel == "spouse")
					{
						spouse = relation.Value;
					}
					else if (relation.Rel == "referred-by")
					{
						referredBy =  relation.Value;
					}
				}
			}
			

			// Gender is set to Unknown because none is read from the entry; the entry's Content
			// and Summary fill the two text fields that follow the lists.
			return new ContactComposer(
				type,
				Gender.Unknown,
				anniversary,
				name,
				fileAs,
				string.Empty, string.Empty, string.Empty,
				emails,
				urls,
				telephones,
				addresses,
				messengers,
				contact.Content ?? string.Empty,
				contact.Summary ?? string.Empty,
				organization ?? string.Empty, title ?? string.Empty,
				null, null, null, null,
				assistant,
				string.Empty,
				manager, string.Empty,
				referredBy,
				spouse,
				string.Empty,
				DateTime.MinValue,
				string.Empty,
				string.Empty,
				DateTime.MinValue, DateTime.MinValue,
				string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty,
				ContactClass.None);
		}

		/// <summary>
		/// Converts our contact data structure into GDATA one.
		/// </summary>
		/// <param name="contact">Our contact.</param>
		/// <param name="controller">Interactive controller.</param>
		public static Contacts.Contact ToGoogleContact(IContact contact, IInteractionController controller)
		{
			Contacts.Contact ct = new Contacts.Contact();

			ct.Name = new Google.GData.Extensions.Name {NamePrefix = contact.Name.Prefix, GivenName = contact.Name.FirstName, AdditionalName = contact.Name.MiddleName, FamilyName = contact.Name.LastName, NameSuffix = contact.Name.Suffix, FullName = contact.Name.DisplayName};

			ct.ContactEntry.Nickname = contact.Name.NickName;

			string label;

			string orgAlias = controller.ComposeAlias(contact.Name, contact.Organization);

			// The fileAs extension is written only when it differs from the alias the controller
			// would compose anyway, matching the fallback in ToContact.
			if (!string.IsNullOrEmpty(contact.FileAs) && contact.FileAs != orgAlias)
			{
				ct.ContactEntry.AddExtension(new ContactConvert.FileAs());
				ct.ContactEntry.SetExtensionValue("fileAs", "http://schemas.google.com/contact/2008", contact.FileAs);
			}

			// Tracks whether this list already has a primary entry, so only the first entry with
			// preference 1 is marked primary; it is reset before each list.
			bool primary = false;

			foreach (ContactEmail email in contact.Emails)
			{
				string address = email.Email.Address ?? string.Empty;

				// Blank or whitespace-only addresses are skipped.
				if (address.Trim().Length > 0)
				{
					EMail emailC = new EMail(address);

					// A null rel with a label keeps a custom purpose: MY_1 becomes label MY with
					// no rel.
					emailC.Rel = PurposeToRel(email.Purpose, out label);

					if (label != null)
					{
						emailC.Label = label;
					}

					emailC.Primary = email.Preference == 1 && !primary;

					primary |= emailC.Primary;

					ct.Emails.Add(emailC);
				}
			}

			primary = false;

			foreach (ContactTelephone telephone in contact.Telephones)
			{
				string number = telephone.Telephone ?? string.Empty;

				if (number.Trim().Length > 0)
				{
					PhoneNumber numberC = new PhoneNumber(telephone.Telephone);

					numberC.Rel = PurposeToRel(telephone.Purpose, out label);

					if (label != null)
					{
						numberC.Label = label;
					}

					numberC.Primary = telephone.Preference == 1 && !primary;

					primary |= numberC.Primary;

					ct.Phonenumbers.Add(numberC);
				}
			}

			primary = false;

			// Addresses are written even when every field is empty; the County field goes to the
			// GData region.
			foreach (ContactAddress address in contact.Addresses)
			{
				StructuredPostalAddress addressC = new StructuredPostalAddress();

				addressC.Housename = address.MailingName;
				addressC.Street = address.Street;
				addressC.City = address.City;
				addressC.Region = address.County;
				addressC.Country = address.Country;
				addressC.Postcode = address.Zip;
				addressC.Rel = PurposeToRel(address.Purpose, out label);

				if (label != null)
				{
					addressC.Label = label;
				}

				addressC.Primary = address.Preference == 1 && !primary;

				primary |= addressC.Primary;

				ct.PostalAddresses.Add(addressC);
			}


			foreach (ContactIM im in contact.InstantMessengers)
			{
				IMAddress imC = new IMAddress(im.Uin);

				// IM rels default to #other when the purpose has no known rel, and that purpose
				// text then replaces the protocol derived from IMType, mirroring ToContact, which
				// uses the protocol as the purpose for an unknown rel.
				imC.Rel = PurposeToRel(im.Purpose, out label) ?? "http://schemas.google.com/g/2005#other";

				imC.Protocol = label ?? ImTypeToProtocol(im.IMType);

				ct.IMs.Add(imC);
			}

			foreach (ContactHomepage url in contact.URIs)
			{
				if (!string.IsNullOrEmpty(url.Url))
				{
					// Distribution list members go back into GData as e-mail entries: the X-CN
					// parameter parsed from the description becomes the label, and Substring(7)
					// cuts the seven characters of mailto:.
					if (contact.Type == ContactType.DistributionList && url.Purpose == "MEMBER" && url.Url.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase))
					{
						Property p = url.Description != "" ? new Property(url.Description, (CalendarStreamReader)null) : null;

						string cn = p != null ? p.Parameters.GetParameterValueParameter("X-CN") : null;
						if (cn == null)
						{
							cn = string.Empty;
						}

						string cnn = cn;

						EMail emailC = new EMail(url.Url.Substring(7));

						// An empty name is sent as a single space; ToContact turns it back into an
						// empty name.
						if (cnn == string.Empty)
						{
							cnn = " ";
						}

						emailC.Label = cnn;

						emailC.Primary = false;

						ct.Emails.Add(emailC);
					}
					else
					{
						Website urlC = new Website();

						urlC.Href = url.Url;

						urlC.Rel = PurposeToWebSiteRel(url.Purpose, out label);

						// The label is set only when no website rel was found.
						if (urlC.Rel == null)
						{
							urlC.Label = label;
						}

						ct.ContactEntry.Websites.Add(urlC);
					}
				}
			}

			// Year 1 and minYear mark an unknown year, so only month and day are sent; for example
			// 1753-04-12 becomes --04-12.
			if (contact.Birthday != DateTime.MinValue)
			{
				if (contact.Birthday.Year > 1 && contact.Birthday.Year != minYear)
				{
					ct.ContactEntry.Birthday = contact.Birthday.ToString("yyyy'-'MM'-'dd");
				}
				else
				{
					ct.ContactEntry.Birthday = contact.Birthday.ToString("'--'MM'-'dd");
				}
			}


			// A single organization with the #other rel carries both organization and title when
			// either is present.
			if (!string.IsNullOrEmpty(contact.Organization) || !string.IsNullOrEmpty(contact.Title))
			{
				ct.Organizations.Add(new Organization { Name = contact.Organization, Title = contact.Title, Rel = "http://schemas.google.com/g/2005#other" });
			}

			if (!string.IsNullOrEmpty(contact.AssistantsName))
			{
				ct.ContactEntry.Relations.Add(new Relation { Rel = "assistant", Value = contact.AssistantsName });
			}

			if (!string.IsNullOrEmpty(contact.ManagersName))
			{
				ct.ContactEntry.Relations.Add(new Relation { Rel = "manager", Value = contact.ManagersName });
			}

			if (!string.IsNullOrEmpty(contact.Spouse))
			{
				ct.ContactEntry.Relations.Add(new Relation { Rel = "spouse", Value = contact.Spouse });
			}

			if (!string.IsNullOrEmpty(contact.ReferredBy))
			{
				ct.ContactEntry.Relations.Add(new Relation { Rel = "referred-by", Value = contact.ReferredBy });
			}

			ct.Content = contact.Comment;

			// Plain contacts get no kind property; other types are written by enum name, which
			// ToContact compares with DistributionList and Organization.
			if (contact.Type != ContactType.Contact)
			{
				ct.ExtendedProperties.Add(new ExtendedProperty(contact.Type.ToString(), "http://zaltavik.com/ns/#kind"));
			}

			return ct;
		}
	}
}
