/*
 * Converts contacts in both directions between Google Contacts API entries and the application's
 * IContact model. ToContact reads the name, emails, phones, postal addresses, IMs, websites,
 * birthday, first organization, fileAs alias and relations into a ContactComposer. ToGoogleContact
 * builds a new Google.Contacts.Contact from an IContact. Paired helpers map Google rel URIs and IM
 * protocols to purpose strings and IMType values, and back. Distribution lists travel as plain
 * emails whose label holds the member name, marked by a "kind" extended property that
 * ToGoogleContact writes and ToContact reads.
 */
using System;
using System.Collections.Generic;
using Google.GData.Extensions;
using Google.Contacts;
using Google.GData.Contacts;
using System.Globalization;
using Google.GData.Client;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.UI.Controls;
using RenriVel.Categories;
using RenriVel.iCalendar;
using RenriVel.Mail;
using RenriVel.Messages;

namespace RenriVel.Protocols.Gdata
{
	internal static class ContactConvert
	{
		/// <summary>
		/// Element for gContact:fileAs in the contact 2008 namespace. ContactsFeedExt attaches it
		/// to every entry it creates, and ToGoogleContact adds it before setting the alias value.
		/// </summary>
		public class FileAs : SimpleElement
		{
			public FileAs() : base("fileAs", "gContact", "http://schemas.google.com/contact/2008")
			{}

			public FileAs(string initValue) : base("fileAs", "gContact", "http://schemas.google.com/contact/2008", initValue) 
			{}
		}

		/// <summary>
		/// Maps a Google rel URI to a purpose token. Any other rel, including a null rel or the
		/// "#other" URI, returns defaultPurpose, which callers fill with the entry's label or a
		/// fallback such as "EMAIL" or "OTHER".
		/// </summary>
		static string RelToPurpose(string rel, string defaultPurpose)
		{
			switch (rel)
			{
				case "http://schemas.google.com/g/2005#home":
					return "HOME";
				case "http://schemas.google.com/g/2005#work":
					return "WORK";
                case "http://schemas.google.com/g/2005#car":
					return "CAR";
                case "http://schemas.google.com/g/2005#fax":
					return "FAX";
                case "http://schemas.google.com/g/2005#home_fax":
					return "FAXHOME";
                case "http://schemas.google.com/g/2005#work_fax":
					return "FAXWORK";
                case "http://schemas.google.com/g/2005#mobile":
					return "CELL";
                case "http://schemas.google.com/g/2005#pager":
					return "PAGER";
                case "http://schemas.google.com/g/2005#assistant":
                    return "ASSISTANT";
                case "http://schemas.google.com/g/2005#isdn":
					return "ISDN";
                case "http://schemas.google.com/g/2005#other_fax":
                    return "FAXOTHER";
			}

			return defaultPurpose;
		}


		/// <summary>
		/// Reverse of RelToPurpose. Text from the last underscore on is dropped first, so "WORK_2"
		/// becomes "WORK" and maps to the work URI. A custom label that contains an underscore
		/// loses its tail the same way. An unknown non-empty type, e.g. "Gym", returns a null rel
		/// with label "Gym". An empty purpose maps to "#other". The purpose must not be null, since
		/// LastIndexOf is called on it.
		/// </summary>
		static string PurposeToRel(string purpose, out string label)
		{
			int index = purpose.LastIndexOf('_');
			string type = index != -1 ? purpose.Substring(0, index) : purpose;
			label = null;
            switch (type)
			{
				case "HOME":
					return "http://schemas.google.com/g/2005#home";
				case "WORK":
					return "http://schemas.google.com/g/2005#work";
				case "CAR":
                    return "http://schemas.google.com/g/2005#car";
				case "FAX":
                    return "http://schemas.google.com/g/2005#fax";
				case "FAXHOME":
                    return "http://schemas.google.com/g/2005#home_fax";
				case "FAXWORK":
                    return "http://schemas.google.com/g/2005#work_fax";
				case "CELL":
                    return "http://schemas.google.com/g/2005#mobile";
				case "PAGER":
                    return "http://schemas.google.com/g/2005#pager";
				case "ASSISTANT":
                    return "http://schemas.google.com/g/2005#assistant";
				case "ISDN":
                    return "http://schemas.google.com/g/2005#isdn";
				case "FAXOTHER":
                    return "http://schemas.google.com/g/2005#other_fax";
				case "OTHER":
					return "http://schemas.google.com/g/2005#other";
				default:
					if (!string.IsNullOrEmpty(type))
					{
						label = type;
						return null;
					}
					else return "http://schemas.google.com/g/2005#other";
			}
		}


		/// <summary>
		/// Maps a GData IM protocol URI to an IMType; unrecognised or null protocols give
		/// IMType.Unknown.
		/// </summary>
		static IMType ProtocolToImType(string protocol)
		{
			switch (protocol)
			{
				case "http://schemas.google.com/g/2005#AIM":
					return IMType.AIM;
				case "http://schemas.google.com/g/2005#MSN":
					return IMType.MSN;
				case "http://schemas.google.com/g/2005#YAHOO":
					return IMType.Yahoo;
				case "http://schemas.google.com/g/2005#SKYPE":
					return IMType.Skype;
				case "http://schemas.google.com/g/2005#GOOGLE_TALK":
					return IMType.GoogleTalk;
				case "http://schemas.google.com/g/2005#ICQ":
					return IMType.ICQ;
				case "http://schemas.google.com/g/2005#JABBER":
					return IMType.Jabber;
			}

			return IMType.Unknown;
		}


		/// <summary>
		/// Reverse of ProtocolToImType. IMType.Unknown, and any value not listed, falls to the
		/// "#QQ" protocol URI.
		/// </summary>
		static string ImTypeToProtocol(IMType type)
		{
			switch (type)
			{
				case IMType.AIM:
					return "http://schemas.google.com/g/2005#AIM";
				case IMType.MSN:
					return "http://schemas.google.com/g/2005#MSN";
				case IMType.Yahoo:
					return "http://schemas.google.com/g/2005#YAHOO";
				case IMType.Skype:
					return "http://schemas.google.com/g/2005#SKYPE";
				case IMType.GoogleTalk:
					return "http://schemas.google.com/g/2005#GOOGLE_TALK";
				case IMType.ICQ:
					return "http://schemas.google.com/g/2005#ICQ";
				case IMType.Jabber:
					return "http://schemas.google.com/g/2005#JABBER";
				default:
					return "http://schemas.google.com/g/2005#QQ";
			}
		}

		/// <summary>
		/// Website rels are bare words, not URIs. An unrecognised rel yields the label, or "OTHER"
		/// when the label is null.
		/// </summary>
		static string WebSiteRelToPurpose(string rel, string label)
		{
			switch (rel)
			{
				case "profile":
					return "PROFILE";
				case "blog":
					return "BLOG";
				case "work":
					return "WORK";
				case "home-page":
					return "HOMEPAGE";
			}

			return label ?? "OTHER";
		}

		/// <summary>
		/// Strips text from the last underscore on, like PurposeToRel. Any type other than the four
		/// site kinds, including "OTHER", comes back as a label with a null rel. The caller sets
		/// Label only when Rel is null.
		/// </summary>
		static string PurposeToWebSiteRel(string purpose, out string label)
		{
			int index = purpose.LastIndexOf('_');
			string type = index != -1 ? purpose.Substring(0, index) : purpose;
			label = null;
			switch (type)
			{
				case "HOMEPAGE":
					return "home-page";
				case "WORK":
					return "work";
				case "BLOG":
					return "blog";
				case "PROFILE":
					return "profile";
				default:
					label = type;
					return null;
			}
		}

	   public static IContact ToContact(Google.Contacts.Contact contact)
		{
			// Null name parts become empty strings. The full name falls back to the entry title
			// when Google supplies none.
			var name = new ContactName(contact.Name.NamePrefix ?? string.Empty, contact.Name.GivenName ?? string.Empty,
									   contact.Name.AdditionalName ?? string.Empty, contact.Name.FamilyName ?? string.Empty,
									   contact.Name.NameSuffix ?? string.Empty, contact.Name.FullName ?? contact.Title ?? string.Empty,
									   contact.ContactEntry.Nickname ?? string.Empty, string.Empty, string.Empty);

			ContactType type = ContactType.Contact;
			// Only the "kind" extended property changes the type. If it appears more than once,
			// the last recognised value wins; any other value leaves ContactType.Contact.
			foreach (var ex in contact.ContactEntry.ExtendedProperties)
			{
				if (ex.Name == "http://zaltavik.com/ns/#kind")
				{
					if (ex.Value == "DistributionList")
						type = ContactType.DistributionList;
					else if (ex.Value == "Organization")
						type = ContactType.Organization;
				}
			}

			var emails = new List<IContactEmail>();
			var uris = new List<IContactHomepage>();
			{

				PurposeCounter purposeCounter = new PurposeCounter();
				// Each list gets its own PurposeCounter, so counting restarts for emails, phones,
				// addresses, IMs and websites.
				foreach (var mail in contact.Emails)
				{
					if (type != ContactType.DistributionList)
					{
						string purpose = RelToPurpose(mail.Rel, mail.Label ?? "EMAIL");
						string purposeEx = purposeCounter.GetPurposeWithCounter(purpose);
						// Rel wins over label. When the rel is not recognised, the Google label
						// becomes the purpose, or "EMAIL" if there is no label.
						emails.Add(new ContactEmail(new MailAddress(string.Empty, mail.Address), purposeEx, string.Empty, mail.Primary));
					}
					else
					{
						// For a distribution list, each email becomes a "MEMBER" homepage with a
						// mailto: URL. The label is stored as the X-CN parameter of a composed
						// property. A label of a single space, which ToGoogleContact writes for
						// nameless members, turns back into an empty name.
						string url = "mailto:" + mail.Address;
						Property property = new Property("X", new TextValue(""));
						property.Parameters.SetParameterValueParameter("X-CN", mail.Label == " " ? "" : mail.Label, true);
						uris.Add(new ContactHomepage(url, "MEMBER", property.Compose()));
					}
				}
			}
			
			var phones = new List<IContactTelephone>();
			{
				PurposeCounter purposeCounter = new PurposeCounter();
				foreach (var phone in contact.Phonenumbers)
				{
					string purpose = RelToPurpose(phone.Rel, phone.Label ?? "OTHER");
					string purposeEx = purposeCounter.GetPurposeWithCounter(purpose);
					phones.Add(new ContactTelephone(string.Empty, phone.Value ?? string.Empty, string.Empty, purposeEx, string.Empty, phone.Primary));
				}
			}

			var addresses = new List<IContactAddress>();
			{
				PurposeCounter purposeCounter = new PurposeCounter();
				foreach (var address in contact.PostalAddresses)
				{
					string purpose = RelToPurpose(address.Rel, address.Label ?? "OTHER");
					string purposeEx = purposeCounter.GetPurposeWithCounter(purpose);
					// Google's Region fills the slot that ToGoogleContact reads back as County.
					var contactAddress = new ContactAddress(address.Housename ?? string.Empty, address.Street ?? string.Empty, address.City ?? string.Empty, address.Region ?? string.Empty, address.Country ?? string.Empty, address.Postcode ?? string.Empty, purposeEx, string.Empty, string.Empty, address.Primary);
					contactAddress.Purpose = purposeEx;
					addresses.Add(contactAddress);
				}
			}

			var messengers = new List<IContactIM>();
			{
				PurposeCounter purposeCounter = new PurposeCounter();
				foreach (var im in contact.IMs)
				{
					IMType imType = ProtocolToImType(im.Protocol);
					// When the IM rel is not recognised, the purpose becomes the protocol URI
					// itself, not the label.
					string purpose = RelToPurpose(im.Rel, im.Protocol ?? "OTHER");
					string purposeEx = purposeCounter.GetPurposeWithCounter(purpose);
					var imContact =  new ContactIM(im.Address, imType, im.Address, string.Empty, im.Address, null, RenriVel.IM.OnlineStatus.Unknown, purposeEx, string.Empty, null, string.Empty);
					// The bound IM account is chosen after construction because
					// GetSuitableIMAccount takes the built ContactIM.
					imContact.BoundAccount = RenriVel.IM.Common.GetSuitableIMAccount(imContact);
					messengers.Add(imContact);
				}
			}

			{
				PurposeCounter purposeCounter = new PurposeCounter();
				foreach (var website in contact.ContactEntry.Websites)
				{
					string purpose = WebSiteRelToPurpose(website.Rel, website.Label ?? "OTHER");
					string purposeEx = purposeCounter.GetPurposeWithCounter(purpose);
					// Websites go into the same uris list as distribution-list members.
					var uri = new ContactHomepage(website.Href, purposeEx, string.Empty);
					uris.Add(uri);
				}
			}

			DateTime birthday = DateTime.MinValue;
			if (contact.ContactEntry.Birthday != null)
			{
				string birthdayString = contact.ContactEntry.Birthday;
				// A birthday without a year ("--MM-dd") gets year 0001, so "--07-14" parses as
				// 0001-07-14. If parsing fails, TryParseExact leaves DateTime.MinValue.
				if (birthdayString.StartsWith("--")) birthdayString = "0001-" + birthdayString.Substring(2);
				DateTime.TryParseExact(birthdayString,"yyyy'-'MM'-'dd", null, DateTimeStyles.None, out birthday);
			}

			string organization = null;
			string title = null;
			// Only the first organization is read, and only when its name is non-null; its title
			// is ignored otherwise.
			if (contact.Organizations.Count > 0 && contact.Organizations[0].Name != null)
			{
				organization = contact.Organizations[0].Name;
				title = contact.Organizations[0].Title;
			}
			
			string alias = ((AtomEntry)contact.ContactEntry).GetExtensionValue("fileAs", "http://schemas.google.com/contact/2008");
			// With no stored fileAs, the alias is composed from the name parts and organization,
			// the same value ToGoogleContact compares against before writing fileAs.
			if (string.IsNullOrEmpty(alias)) alias = UI.Contacts.CommonOperations.ComposeAlias(name.FirstName, name.MiddleName, name.LastName, organization);

			string assistantsName = string.Empty;
			string managersName = string.Empty;
			string spouse = string.Empty;
			string referredBy = string.Empty;
			// Relations with null values are skipped, unknown rels are ignored, and a repeated rel
			// keeps its last value.
			foreach (var relation in contact.ContactEntry.Relations)
			{
				if (relation.Value == null) continue;
				if (relation.Rel == "assistant")
					assistantsName = relation.Value;
				else if (relation.Rel == "manager")
					managersName = relation.Value;
				else if (relation.Rel == "spouse")
					spouse = relation.Value;
				else if (relation.Rel == "referred-by")
					referredBy = relation.Value;
			}

			var composer = new ContactComposer(type, Gender.Unknown, birthday, name, alias, string.Empty, string.Empty, string.Empty,
											   emails, uris, phones, addresses, messengers,
											   contact.Content ?? string.Empty, contact.Summary ?? string.Empty, organization ?? string.Empty, title ?? string.Empty, null, null, null, null,
											   assistantsName, string.Empty, managersName, string.Empty, referredBy, spouse, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty, string.Empty, RenriVel.Schedule.ScheduleClass.None);

			return composer;
		}

	  public static Google.Contacts.Contact ToGoogleContact(IContact contact)
		{
		
			Google.Contacts.Contact googleContact = new Google.Contacts.Contact();
			googleContact.Name = new Name()
								 {  NamePrefix = contact.Name.Prefix,
									GivenName = contact.Name.FirstName,
									AdditionalName = contact.Name.MiddleName,
									FamilyName = contact.Name.LastName,
									NameSuffix = contact.Name.Suffix,
									FullName = contact.Name.DisplayName
								 };
			googleContact.ContactEntry.Nickname = contact.Name.NickName;

			string label;
			string alias = UI.Contacts.CommonOperations.ComposeAlias(contact.Name.FirstName, contact.Name.MiddleName, contact.Name.LastName, contact.Organization);
			// FileAs is written only when it differs from the alias ComposeAlias would derive, so
			// a default alias is never stored and ToContact recomposes it on import.
			if (!string.IsNullOrEmpty(contact.FileAs) && contact.FileAs != alias)
			{
				googleContact.ContactEntry.AddExtension(new FileAs());
				googleContact.ContactEntry.SetExtensionValue("fileAs", "http://schemas.google.com/contact/2008", contact.FileAs);
			}

			// hasPrimary keeps at most one primary per list: the first item flagged primary keeps
			// it. With two primary emails, the first gets Primary=true and the second false. The
			// flag is reset before each list.
			bool hasPrimary = false;
			foreach (var email in contact.Emails)
			{
				// Blank or whitespace-only addresses are skipped. Postal addresses below are not
				// filtered this way.
				if ((email.Email.Address ?? string.Empty).Trim().Length > 0)
				{
					var ae = new EMail(email.Email.Address);
					ae.Rel = PurposeToRel(email.Purpose, out label);
					// A label is set only when PurposeToRel found no known rel, so each entry
					// carries either a rel or a label.
					if (label != null)
					{
						ae.Label = label;
					}
					ae.Primary = email.IsPrimary && !hasPrimary;
					hasPrimary |= email.IsPrimary;
					googleContact.Emails.Add(ae);
				}
			}

			hasPrimary = false;
			foreach (var telephone in contact.Telephones)
			{ 
				if ((telephone.Telephone ?? string.Empty).Trim().Length > 0)
				{
					var pn = new PhoneNumber(telephone.Telephone);
					pn.Rel = PurposeToRel(telephone.Purpose, out label);
					if (label != null)
					{
						pn.Label = label;
					}
					pn.Primary = telephone.IsPrimary && !hasPrimary;
					hasPrimary |= telephone.IsPrimary;
					googleContact.Phonenumbers.Add(pn);
				}
			}

			hasPrimary = false;
			foreach (var address in contact.Addresses)
			{
				var structured = new StructuredPostalAddress();
				structured.Housename = address.MailingName;
				structured.Street = address.Street;
				structured.City = address.City;
				// County maps to Google's Region, matching the reverse mapping in ToContact.
				structured.Region = address.County;
				structured.Country = address.Country;
				structured.Postcode = address.Zip;
				structured.Rel = PurposeToRel(address.Purpose, out label);
				if (label != null)
				{
					structured.Label = label;
				}
				structured.Primary = address.IsPrimary && !hasPrimary;
				hasPrimary |= address.IsPrimary;
				googleContact.PostalAddresses.Add(structured);
			}

			foreach (var im in contact.InstantMessengers)
			{
				var im2 = new IMAddress(im.Uin);
				// IM entries always get a rel, falling back to "#other". A custom purpose becomes
				// the protocol text. A known purpose leaves label null, so the protocol comes from
				// the IMType.
				im2.Rel = PurposeToRel(im.Purpose, out label) ?? "http://schemas.google.com/g/2005#other";
                im2.Protocol = label ?? ImTypeToProtocol(im.IMType);
				googleContact.IMs.Add(im2);
			}

			foreach (var uri in contact.URIs)
			{
				if (!string.IsNullOrEmpty(uri.Url))
				{
					// Distribution-list members ("MEMBER" mailto: URIs) go back to emails. X-CN is
					// read from the description property, and Substring(7) drops the "mailto:"
					// prefix.
					if (contact.Type == ContactType.DistributionList && uri.Purpose == "MEMBER" && uri.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
					{
						Property property = uri.Description != "" ? new Property(uri.Description) : null;
						string name = property != null ? property.Parameters.GetParameterValueParameter("X-CN") ?? "": "";
						var email = new EMail(uri.Url.Substring(7));
						// An empty name is stored as a single space, which ToContact maps back to
						// an empty name.
						if (name == string.Empty) name = " ";
						email.Label = name;
						email.Primary = false;
						googleContact.Emails.Add(email);
					}
					else
					{
						var web = new Website();
						web.Href = uri.Url;
						// Known site kinds get a rel; anything else gets a null rel, and the label
						// is set instead.
						web.Rel = PurposeToWebSiteRel(uri.Purpose, out label);
						if (web.Rel == null)
						{
							web.Label = label;
						}
						googleContact.ContactEntry.Websites.Add(web);
					}
				}
			}

			if (contact.Birthday != DateTime.MinValue)
			{
				// Year 1, or the date picker's minimum year, means "no year" and is written as
				// "--MM-dd". For example, 0001-07-14 becomes "--07-14", which ToContact parses
				// back to the same date.
				if (contact.Birthday.Year > 1 && contact.Birthday.Year != RenriVel.UI.Controls.DateTimePicker.MinDateTime.Year)
					googleContact.ContactEntry.Birthday = contact.Birthday.ToString("yyyy'-'MM'-'dd");
				else
					googleContact.ContactEntry.Birthday = contact.Birthday.ToString("'--'MM'-'dd");
			}

			// An organization is written when either its name or its title is present. ToContact
			// reads it back only when the name is non-null.
			if(!string.IsNullOrEmpty(contact.Organization) || !string.IsNullOrEmpty(contact.Title))
			{
				googleContact.Organizations.Add(new Organization()
				{
					Name = contact.Organization,
					Title = contact.Title,
					Rel = "http://schemas.google.com/g/2005#other"
				});
			}

			// Each relation is written only when non-empty, using the same rel words that
			// ToContact matches on import.
			if (!string.IsNullOrEmpty(contact.AssistantsName))
			{
				googleContact.ContactEntry.Relations.Add(new Relation()
				{
					Rel = "assistant",
					Value = contact.AssistantsName
				});
			}

			if (!string.IsNullOrEmpty(contact.ManagersName))
			{
				googleContact.ContactEntry.Relations.Add(new Relation()
				{
					Rel = "manager",
					Value = contact.ManagersName
				});
			}

			if (!string.IsNullOrEmpty(contact.Spouse))
			{
				googleContact.ContactEntry.Relations.Add(new Relation()
				{
					Rel = "spouse",
					Value = contact.Spouse
				});
			}

			if (!string.IsNullOrEmpty(contact.ReferredBy))
			{
				googleContact.ContactEntry.Relations.Add(new Relation()
				{
					Rel = "referred-by",
					Value = contact.ReferredBy
				});
			}

			googleContact.Content = contact.Comment;

			// Non-Contact types are recorded under the "kind" namespace by enum name, which
			// ToContact's type check recognises.
			if (contact.Type != ContactType.Contact)
			{
				googleContact.ExtendedProperties.Add(new Google.GData.Extensions.ExtendedProperty(contact.Type.ToString(), "http://zaltavik.com/ns/#kind"));
			}

			return googleContact;
		}
	}
}
