/*
 * Converts between the vCard-style Card object model and the application's contact model, in both
 * directions. ToContact reads a Card's properties into a ContactComposer, numbering each email,
 * address, URI and telephone purpose per type (for example "HOME_1", "HOME_2"), and
 * UpdateCardFromContact writes a contact back into a new or existing Card as vCard 3.0 or 4.0. On
 * the way back, GetGroupFromPurpose strips that numeric suffix again. Private Get* and Set* helper
 * pairs read and write one property family each, and every Set* helper first removes the
 * properties it owns, so repeated updates replace values instead of appending.
 * ContactConvertOptions flags choose between bare-parameter, X-GROUP and TYPE spellings of groups
 * and preference markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using RenriVel.Collections;
using RenriVel.iCalendar;
using RenriVel.IM;
using System.Drawing;
using RenriVel.Attachments;
using RenriVel.Schedule;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.Categories;
using System.Drawing.Imaging;

namespace RenriVel.Contact
{
	/// <summary>
	/// Stateless: every method works only on its arguments, apart from the shared CategoriesManager
	/// instance that ToContact uses to resolve category names.
	/// </summary>
	public static class ContactConvert
	{
		#region Contact To vCard

        /// <summary>
        /// Builds a new contact from a card; the card is also handed to the ContactComposer, so the
        /// result holds a reference to it. Image decoding failures in PHOTO or LOGO surface as
        /// FormatException.
        /// </summary>
        public static IContact ToContact(Card card)
        {
            ContactType type;

            // KIND "group" and "org" map to the two special contact types; any other value,
            // including null, gives an ordinary contact.
            switch (card.Kind)
            {
                case "group":
                    type = ContactType.DistributionList;
                    break;
                case "org":
                    type = ContactType.Organization;
                    break;
                default:
                    type = ContactType.Contact;
                    break;
            }

            // UIDs are normalised to the "urn:uuid:" form: a missing UID gets a fresh GUID and a
            // bare value such as "1234" becomes "urn:uuid:1234". UpdateCardFromContact strips the
            // prefix again for vCard 3.0.
            string uid = card.Uid;
            if (string.IsNullOrEmpty(uid))
            {
                uid = "urn:uuid:" + Guid.NewGuid().ToString();
            }
            else if (!uid.StartsWith("urn:uuid:"))
            {
                uid = "urn:uuid:" + uid;
            }

            ContactComposer newContact = new ContactComposer(type, uid, card);
            newContact.Comment = card.Note ?? string.Empty;

            // Gender sources are tried in a fixed order, Sex first, then XWabGender, then Gender,
            // matching where UpdateCardFromContact writes it for each version.
            if (card.Sex != Gender.Unknown)
            {
                newContact.Gender = card.Sex;
            }
            else if (card.XWabGender != Gender.Unknown)
            {
                newContact.Gender = card.XWabGender;
            }
            else
            {
                newContact.Gender = card.Gender;
            }                            

            ContactName name;
            string formattedName = card.FormattedName;
            string[][] structuredName = card.StructuredName;
            // The structured N value wins when it parses, but an explicit formatted name still
            // replaces the display name it produced. Without N, the formatted name is parsed as
            // free text.
            if (structuredName != null && TryParseName(structuredName, out name))
            {
                if (formattedName != null)
                    name.DisplayName = formattedName;
            }
            else if (formattedName == null || !ContactName.TryParse(formattedName, out name))
            {
                // Fallback when neither source parses: the whole formatted name (or an empty
                // string) goes into a single component of an otherwise empty name.
                name = new ContactName(
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    formattedName ?? string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty);
            }
            newContact.Name.DisplayName = name.DisplayName;
            newContact.Name.FirstName = name.FirstName;
            newContact.Name.Initials = name.Initials;
            newContact.Name.LastName = name.LastName;
            newContact.Name.MiddleName = name.MiddleName;
            // Properties of their own on the card take precedence over the parsed name for
            // nickname and salutation.
            newContact.Name.NickName = card.Nickname ?? name.NickName;
            newContact.Name.Prefix = name.Prefix;
            newContact.Name.Salutation = card.Salutation ?? string.Empty;
            newContact.Name.Suffix = name.Suffix;
            
            newContact.Title = card.Title ?? string.Empty;
            newContact.Profession = card.Role ?? string.Empty;

            // Each category name is trimmed and resolved to a shared category object of the
            // contact category type.
            foreach (string category in card.Categories)
            {
                ICategory cat = CategoriesManager.Instance.GetCategory(category.Trim(), CategoryParentTypes.Contact);
                newContact.Categories.Add(cat);
            }

            newContact.PrivacyClass = card.Class;

            #region Emails

            // Each email gets a numbered purpose per group. An email without a group becomes
            // "EMAIL_1", "EMAIL_2", and so on; SetEmails maps the "EMAIL" group back to no TYPE at
            // all.
            Dictionary<string, int> usedPurposes2 = new Dictionary<string, int>();
            foreach (ContactEmail email in GetEmails(card))
            {
                ContactEmail item = new ContactEmail(email);
                string purpose = item.Purpose.ToUpper();
                if (purpose == string.Empty)
                {
                    purpose = "EMAIL";
                }
                int count;
                if (!usedPurposes2.TryGetValue(purpose, out count))
                {
                    count = 1;
                }

                // Post-increment stores the next free number: the first "WORK" email becomes
                // "WORK_1" and the dictionary then holds 2 for "WORK".
                item.Purpose = string.Format("{0}_{1}", purpose, count++);
                usedPurposes2[purpose] = count;
                newContact.Emails.Add(item);
            }

            #endregion

            #region Messengers

            foreach (ContactIM im in GetInstantMessengers(card))
            {
                ContactIM item = new ContactIM(im);
                newContact.InstantMessengers.Add(item);
            }

            #endregion

            #region Addresses

            Dictionary<string, int> usedPurposes = new Dictionary<string, int>();
            // Addresses use the same numbering with "OTHER" as the default group. GetAddresses
            // yields fresh objects, so their Purpose is changed in place rather than on a copy.
            foreach (ContactAddress address in GetAddresses(card))
            {
                string purpose = address.Purpose.ToUpper();
                if (string.IsNullOrEmpty(purpose))
                {
                    purpose = "OTHER";
                }
                int count;
                if (!usedPurposes.TryGetValue(purpose, out count))
                {
                    count = 1;
                }

                address.Purpose = string.Format("{0}_{1}", purpose, count++);
                usedPurposes[purpose] = count;
                newContact.Addresses.Add(address);
            }

            #endregion

            newContact.Birthday = card.Birthday;
            newContact.Description = card.Role ?? string.Empty;

            string[][] x = card.Organization;

            #region Organization

            // The first ORG component is the organisation, with its multiple values joined by ",
            // ".
            if (x != null && x.Length > 0)
            {
                newContact.Organization = string.Join(", ", x[0]);
            }

            #endregion

            #region Department

            // Every later ORG component is folded into the department, skipping blank ones; for
            // ORG:Acme;Sales;EMEA the department becomes "Sales, EMEA".
            if (x != null && x.Length > 1)
            {
                newContact.Department = string.Join(", ", x[1]);

                for (int i = 2; i < x.Length; i++)
                {
                    string dep = string.Join(", ", x[i]).Trim();
                    if (!string.IsNullOrEmpty(dep))
                    {
                        newContact.Department = newContact.Department + ", " + dep;
                    }
                }
            }

            #endregion

            #region FileAs

            // FileAs is chosen in order: the SORT-AS parameter of N (the vCard 4.0 place), the
            // card's own FileAs value, an alias composed from name parts and organisation, and
            // finally the display name.
            string fileAs = card.Properties.GetParameterValueParameter("N", "SORT-AS");
            if (fileAs != null)
            {
                newContact.FileAs = fileAs;
            }
            else
            {
                newContact.FileAs = card.FileAs ?? RenriVel.UI.Contacts.CommonOperations.ComposeAlias(name.FirstName, name.MiddleName, name.LastName, newContact.Organization);

                if (string.IsNullOrEmpty(newContact.FileAs))
                {
                    newContact.FileAs = newContact.Name.DisplayName;
                }
            }

            #endregion

            #region Avatar

            // PHOTO is tried first, and LOGO only when PHOTO gave no image, for example when it is
            // missing or holds a non-data URI.
            try
            {
                using (Image img = ExtractImageFromProperty(card, "PHOTO"))
                {
                    newContact.Avatar = img;
                }

                if (newContact.Avatar == null)
                {
                    using (Image img = ExtractImageFromProperty(card, "LOGO"))
                    {
                        newContact.Avatar = img;
                    }
                }
            }
            catch (ExternalException ex)
            {
                // Image decoding errors coming from System.Drawing, and ArgumentException from an
                // unreadable image stream, are rethrown as FormatException with a localised
                // message; other external errors pass through unchanged.
                if (ex.Source == "System.Drawing")
                {
                    throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, ex.Message), ex);
                }
                else
                {
                    throw;
                }
            }
            catch (ArgumentException ex)
            {
                throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, ex.Message), ex);
            }

            #endregion

            #region URLs

            // All URI-valued properties are gathered into one list, with the property name as
            // purpose, before they are numbered together below.
            List<IContactHomepage> homepages = new List<IContactHomepage>();

            homepages.AddRange(GetHomepages(card, "URL"));
            homepages.AddRange(GetHomepages(card, "FBURL"));
            homepages.AddRange(GetHomepages(card, "CALADRURI"));
            homepages.AddRange(GetHomepages(card, "CALURI"));
            homepages.AddRange(GetHomepages(card, "PHOTO"));

            #endregion

            #region Members

            // Member URIs are read only for distribution lists. MEMBER and
            // X-ADDRESSBOOKSERVER-MEMBER are both given the purpose "MEMBER".
            if (type == ContactType.DistributionList)
            {
                homepages.AddRange(GetHomepages(card, "MEMBER"));
                homepages.AddRange(GetHomepages(card, "MEMBER", "X-ADDRESSBOOKSERVER-MEMBER"));

                // X-MEMBER entries keep their original property text as description, but its CN
                // parameter is renamed X-CN. UpdateCardFromContact reads X-CN back into CN when it
                // writes X-MEMBER.
                var oldMembers = new List<IContactHomepage>(GetHomepages(card, "MEMBER", "X-MEMBER"));
                foreach (IContactHomepage homepage in oldMembers)
                {
                    Property property = new Property(homepage.Description, null);
                    string displayName = property.Parameters.GetParameterValueParameter("CN");
                    if (displayName != null)
                    {
                        property.Parameters.Remove("CN");
                        property.Parameters.Add(new Parameter("X-CN", new ParameterValue(displayName)));

                        homepage.Description = property.Compose();
                    }
                }
                homepages.AddRange(oldMembers);
            }

            #endregion

            #region Logo

            // A LOGO given as a URI is kept as a homepage with purpose "LOGO"; embedded LOGO data
            // was already tried as the avatar.
            string logoURI = card.LogoUri;
            if (logoURI != null)
            {
                homepages.Add(new ContactHomepage(logoURI, "LOGO", string.Empty));
            }

            #endregion

            // Numbers every collected URI per purpose, for example "URL_1", "PHOTO_1" or
            // "MEMBER_2", with "URL" used for an empty purpose.
            Dictionary<string, int> usedPurposes1 = new Dictionary<string, int>();
            foreach (IContactHomepage homepage in homepages)
            {
                ContactHomepage url = new ContactHomepage(homepage);
                string purpose = url.Purpose.ToUpper();
                if (purpose == string.Empty)
                {
                    purpose = "URL";
                }
                int count;
                if (!usedPurposes1.TryGetValue(purpose, out count))
                {
                    count = 1;
                }

                url.Purpose = string.Format("{0}_{1}", purpose, count++);
                usedPurposes1[purpose] = count;
                newContact.URIs.Add(url);
            }

            #region Telephones and related

            // Telephones are numbered per purpose like emails, with "OTHER" as the default.
            Dictionary<string, int> usedPurposes3 = new Dictionary<string, int>();

            foreach (IContactTelephone tel in GetTelephones(card))
            {
                ContactTelephone item = new ContactTelephone(tel);
                string purpose = item.Purpose.ToUpper();
                if (purpose == string.Empty)
                {
                    purpose = "OTHER";
                }
                int count;
                if (!usedPurposes3.TryGetValue(purpose, out count))
                {
                    count = 1;
                }

                item.Purpose = string.Format("{0}_{1}", purpose, count++);
                usedPurposes3[purpose] = count;

                // Only the first manager and first assistant number become the dedicated phone
                // fields and are left out of the telephone list; "MANAGER_2" and later stay
                // ordinary telephones. UpdateCardFromContact writes these fields back as
                // "ASSISTANT_1" and "MANAGER_1".
                switch (item.Purpose)
                {
                    case @"MANAGER_1":
                        newContact.ManagersPhone = item.Telephone ?? string.Empty;
                        continue;
                    case @"ASSISTANT_1":
                        newContact.AssistantsPhone = item.Telephone ?? string.Empty;
                        continue;
                }

                newContact.Telephones.Add(item);
            }
            foreach (IAttachment attachment in card.Attachments)
            {
                newContact.Attachments.Add(attachment);
            }
            // Related names prefer the vCard 4.0 RELATED values and fall back to the X-MS-*
            // properties that UpdateCardFromContact writes for vCard 3.0.
            newContact.AssistantsName = card.RelatedAssistant ?? card.Properties.GetTextValueProperty("X-MS-ASSISTANT") ?? string.Empty;
            newContact.ManagersName = card.RelatedManager ?? card.Properties.GetTextValueProperty("X-MS-MANAGER") ?? string.Empty;
            newContact.Spouse = card.RelatedSpouse ?? card.Properties.GetTextValueProperty("X-MS-SPOUSE") ?? string.Empty;
            newContact.Children = card.RelatedChild ?? card.Properties.GetTextValueProperty("X-MS-CHILD") ?? string.Empty;
            newContact.Anniversary = card.Anniversary;
            newContact.Office = card.Office ?? string.Empty;
            newContact.ReferredBy = card.RelatedReferredBy ?? string.Empty;
            newContact.Hobbies = card.Hobbies ?? string.Empty;
            newContact.BankAccount = card.BankAccount ?? string.Empty;
            foreach (string lang in card.Langs)
            {
                newContact.LanguageList.Add(lang);
            }

            #endregion

            return newContact;
        }

		/// <summary>
		/// Returns the card object held by the contact, without any conversion.
		/// </summary>
		public static Card ToCard(IContact contact)
		{
			return contact.Card;
		}

		/// <summary>
		/// Defaults to vCard 4.0 with no options.
		/// </summary>
		public static void UpdateCardFromContact(ref Card card, IContact contact)
		{
			UpdateCardFromContact(ref card, contact, new Version(4, 0));
		}

		/// <summary>
		/// Uses no options for the given version.
		/// </summary>
		public static void UpdateCardFromContact(ref Card card, IContact contact, Version version)
		{
			UpdateCardFromContact(ref card, contact, version, ContactConvertOptions.None);
		}

		/// <summary>
		/// Writes the contact into the card, creating a new Card when the reference is null; that
		/// is why the card is passed by ref. Existing properties that the method does not manage
		/// are kept.
		/// </summary>
		public static void UpdateCardFromContact(ref Card card, IContact contact, Version version, ContactConvertOptions options)
		{
			// Only versions 3.0 and 4.0 are accepted; for example, 2.1 or 4.1 throws
			// ArgumentOutOfRangeException.
			if ((version.Major != 4 || version.Minor != 0) && (version.Major != 3 || version.Minor != 0))
			{
				throw new ArgumentOutOfRangeException("version");
			}

			if (card == null)
			{
				card = new Card();
			}

			// With PreserveOptions, a card that already carries X-KIND keeps that group style: the
			// groups flag is switched on so kind and members are again written as X-KIND and
			// X-MEMBER.
			if ((options & ContactConvertOptions.PreserveOptions) != 0 && card.Properties.Contains("X-KIND"))
			{
				options |= ContactConvertOptions.IceWarpGroups;
			}
			                                                                      
			#region UID & VERSION

			if (version.Major == 3)
			{
				card.Properties.SetTextValueProperty("VERSION", "3.0");
				// vCard 3.0 stores the bare UID: "urn:uuid:" is 9 characters long, so
				// "urn:uuid:1234" is written as "1234".
				card.Uid = contact.ComponentUid.StartsWith("urn:uuid:") ? contact.ComponentUid.Substring(9) : contact.ComponentUid;
			}
			else
			{
				card.Properties.SetTextValueProperty("VERSION", "4.0");
				card.Uid = contact.ComponentUid;
			}

			#endregion

			#region Type

			// All three kind spellings are cleared first so a type change, or a change of version,
			// leaves no stale kind behind; ordinary contacts end up with none.
			card.Properties.SetTextValueProperty("KIND", null);
			card.Properties.SetTextValueProperty("X-KIND", null);
			card.Properties.SetTextValueProperty("X-ADDRESSBOOKSERVER-KIND", null);

			if (contact.Type != ContactType.Contact)
			{
                string type = "individual";
                switch (contact.Type)
                {
                    case ContactType.DistributionList:
						type = "group";
                        break;
                    case ContactType.Organization:
						type = "org";
                        break;
                }                   

				// vCard 3.0 has no KIND, so the kind goes into X-KIND or X-ADDRESSBOOKSERVER-KIND
				// depending on the groups flag.
				if (version.Major < 4)
				{
                    if ((options & ContactConvertOptions.IceWarpGroups) != 0)
                    {
                        card.Properties.SetTextValueProperty("X-KIND", type);
                    }
                    else
                { 
						card.Properties.SetTextValueProperty("X-ADDRESSBOOKSERVER-KIND", type);
					}
				}
				else
				{
					card.Kind = type;
					card.Properties.SetTextValueProperty("X-KIND", null);
				}
			}

			#endregion

			// Only category names are written; ToContact resolves them back to shared category
			// objects.
			List<string> categories = new List<string>(contact.Categories.Count);
			foreach (ICategory cat in contact.Categories)
			{
				categories.Add(cat.Name);
			}
			card.Categories = categories.ToArray();

			// Public is the default class, so it is written as None rather than stored explicitly.
			if (contact.PrivacyClass.Class == StandardScheduleClass.Public)
			{
				card.Class = ScheduleClass.None;
			}
			else
			{
				card.Class = contact.PrivacyClass;
			}

			#region Gender

			// Each version fills exactly one gender field and resets the others to Unknown, so
			// ToContact's Sex, XWabGender, Gender order reads back what was written here.
			if (version.Major == 3)
			{
				card.Gender = Gender.Unknown;
				card.XWabGender = contact.Gender;
				card.Sex = Gender.Unknown;
			}
			else
			{
				card.Gender = Gender.Unknown;
				card.XWabGender = Gender.Unknown;
				card.Sex = contact.Gender;
			}

			#endregion

			#region Name

			// N is written as five single-valued components: last, first, middle, prefix and
			// suffix.
			card.StructuredName = new[]
			{
				new[] {contact.Name.LastName},
				new[] {contact.Name.FirstName},
				new[] {contact.Name.MiddleName},
				new[] {contact.Name.Prefix},
				new[] {contact.Name.Suffix}
			};

			// vCard 3.0 keeps FileAs as a property of its own, while 4.0 puts it in the SORT-AS
			// parameter of N and clears the property. ToContact checks SORT-AS first.
			if (version.Major == 3)
			{
				card.FileAs = contact.FileAs;
			}
			else
			{
				card.Properties.SetParameterValueParameter("N", "SORT-AS", contact.FileAs);
				card.FileAs = null;
			}
			card.Nickname = contact.Name.NickName;
			card.Salutation = contact.Name.Salutation;
			card.FormattedName = contact.Name.DisplayName;
			card.Title = contact.Title;

			#endregion

			#region EMails

			// Emails must be written after N, because SetEmails only touches EMAIL properties.
			SetEmails(card, contact.Emails, version, options);

			#endregion

			#region Members

			// All three member spellings are removed before writing, so switching style or version
			// leaves no duplicates, and a non-list contact ends up with no members.
			card.Properties.Remove("MEMBER");
			card.Properties.Remove("X-MEMBER");
			card.Properties.Remove("X-ADDRESSBOOKSERVER-MEMBER");
			if (contact.Type == ContactType.DistributionList)
			{
				if (version.Major < 4)
				{
					if ((options & ContactConvertOptions.IceWarpGroups) != 0)
					{
						// X-MEMBER values are written as mailto URIs wherever possible, and the
						// X-CN kept in the stored description becomes CN again.
						foreach (IContactHomepage url in contact.MemberURIs)
						{
							Property component = new Property(url.Description, null);
							string name = component.Parameters.GetParameterValueParameter("X-CN");
							string uri;
							// A member URI that is already mailto is kept as is; otherwise an
							// X-EMAIL parameter from the stored description supplies the address,
							// and failing that the original URI is used.
							if (url.Url.StartsWith("mailto:"))
							{
								uri = url.Url;
							}
							else
							{
								string mail = component.Parameters.GetParameterValueParameter("X-EMAIL");
								if (mail != null)
								{
									uri = "mailto:" + mail;
								}
								else
								{
									uri = url.Url;
								}
							}

							Property newProp = new Property(
								 "X-MEMBER",
								 new TextValue(uri, false));
							if (name != null)
							{
								newProp.Parameters.SetParameterValueParameter("CN", name, true);
							}
							card.Properties.Add(newProp);
						}
					}
					else
					{
						SetHomepages(card, "X-ADDRESSBOOKSERVER-MEMBER", contact.MemberURIs);
					}
				}
				else
				{
					SetHomepages(card, "MEMBER", contact.MemberURIs);
				}
			}

			#endregion

			// The contact's telephones are copied into a new list so the assistant and manager
			// numbers can be appended without changing the contact's own collection.
			List<IContactTelephone> telephones = new List<IContactTelephone>(contact.Telephones.Count);
			telephones.AddRange(contact.Telephones);
			#region AsssitantsPhone

			// Assistant and manager phones travel as telephones with fixed purposes;
			// GetStandardTelTypes maps both groups to the SECR type.
			if (contact.AssistantsPhone != string.Empty)
			{
				telephones.Add(new ContactTelephone(
					string.Empty,
					contact.AssistantsPhone,
					string.Empty,
					"ASSISTANT_1",
					string.Empty,
					false));
			}

			#endregion

			#region ManagersPhone

			if (contact.ManagersPhone != string.Empty)
			{
				telephones.Add(new ContactTelephone(
					string.Empty,
					contact.ManagersPhone,
					string.Empty,
					"MANAGER_1",
					string.Empty,
					false));
			}

			#endregion

			#region Set Telephones

			// SetTelephones removes every existing TEL before writing the combined list.
			SetTelephones(card, telephones, version, options);

			#endregion
			#region IMs

			SetInstantMessengers(card, contact.InstantMessengers, options);

			#endregion

			// SetAddresses replaces both ADR and LABEL properties.
			SetAddresses(card, contact.Addresses, version, options);

			card.Birthday = contact.Birthday;
			card.Role = contact.Profession;

			#region Organization & Department

			// ORG is written only when organisation or department has text; it then always has two
			// components, and a null department becomes empty.
			if (!string.IsNullOrEmpty(contact.Organization) || !string.IsNullOrEmpty(contact.Department))
			{
				card.Organization = new[]
				{
					new[] { contact.Organization },
					new[] { contact.Department ?? string.Empty }
				};
			}
			else
			{
				card.Organization = null;
			}

			#endregion

			card.Note = contact.Comment;

			#region CALADRURI, CALURI, FBURL, URL

			// Each URI family is written through SetHomepages, which first removes every existing
			// property of that name.
			SetHomepages(card, "CALADRURI", contact.CalendarRequestURIs);
			SetHomepages(card, "CALURI", contact.CalendarURIs);
			SetHomepages(card, "FBURL", contact.FreeBusyURIs);
			SetHomepages(card, "URL", contact.HomePageURLs);

			#endregion

			#region Photos

			// The photo URIs are materialised once, because the list is both written and counted.
			List<IContactHomepage> urls = contact.PhotoURIs.ToList();
			SetHomepages(card, "PHOTO", urls);
			// An embedded avatar is written only when no photo URI exists. PHOTO was already
			// removed by SetHomepages, so StoreImageToProperty adds the only PHOTO; without an
			// avatar the remove is repeated.
			if (urls.Count == 0)
			{
				using (Image avatar = contact.Avatar)
				{
					if (avatar != null)
					{
						StoreImageToProperty(card, "PHOTO", avatar, version);
					}
					else
					{
						card.Properties.Remove("PHOTO");
					}
				}
			}

			#endregion
			
			#region Related & Attachments

			// vCard 3.0 keeps related names in X-MS-* properties and clears the RELATED fields;
			// 4.0 does the reverse, so a version change leaves no stale copy.
			if (version.Major < 4)
			{
				card.Properties.SetTextValueProperty("X-MS-ASSISTANT", contact.AssistantsName);
				card.Properties.SetTextValueProperty("X-MS-MANAGER", contact.ManagersName);

				card.Properties.SetTextValueProperty("X-MS-SPOUSE", contact.Spouse);
				card.Properties.SetTextValueProperty("X-MS-CHILD", contact.Children);
				card.RelatedAssistant = null;
				card.RelatedManager = null;
				card.RelatedSpouse = null;
				card.RelatedChild = null;
			}
			else
			{
				card.Properties.SetTextValueProperty("X-MS-ASSISTANT", null);
				card.Properties.SetTextValueProperty("X-MS-MANAGER", null);
				card.Properties.SetTextValueProperty("X-MS-SPOUSE", null);
				card.Properties.SetTextValueProperty("X-MS-CHILD", null);
				card.RelatedAssistant = contact.AssistantsName;
				card.RelatedManager = contact.ManagersName;

				card.RelatedSpouse = contact.Spouse;
				card.RelatedChild = contact.Children;
			}
			card.Attachments = contact.Attachments;
			card.Anniversary = contact.Anniversary;
			card.Office = contact.Office;
			card.RelatedReferredBy = contact.ReferredBy;
			card.Hobbies = contact.Hobbies;
			card.BankAccount = contact.BankAccount;

			#endregion

			#region Languages

			card.Langs = contact.LanguageList;

			#endregion
		}

		#endregion

		#region Photo --> Image Conversions

		/// <summary>
		/// Returns the image embedded in the first property with the given name, or null when there
		/// is none or it is a URI that is not a data URI. Bitmap may throw on undecodable data, and
		/// that is handled by ToContact.
		/// </summary>
		private static Image ExtractImageFromProperty(Card card, string propertyName)
		{
			IProperty property = card.Properties.Find(propertyName);
			if (property != null)
			{
				// A binary value, as used by vCard 3.0 with ENCODING=b, is decoded straight from
				// its stream.
				if (property.Values.FirstOrDefault() is BinaryValue)
				{
					return new Bitmap((property.Values[0] as BinaryValue).BinaryDataStream);
				}

				if (property.Values.FirstOrDefault() is URIValue)
				{
					string uriData = (property.Values[0] as URIValue).URIData;
					if (!uriData.StartsWith("data:"))
					{
						return null;
					}

					// Drops the "data:" scheme; for "data:image/png;base64,AAAA" the rest is
					// "image/png;base64,AAAA".
					uriData = uriData.Substring(5);

					// The last comma separates metadata from payload; a missing comma or an empty
					// payload is rejected as malformed.
					int dataStart = uriData.LastIndexOf(',');
					if (dataStart == -1 || dataStart == uriData.Length - 1)
					{
						throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Malformed data URI"));
					}

					string data = uriData.Substring(dataStart + 1);

					// The last semicolon must come before that comma and be followed by "base64";
					// plain percent-encoded data URIs are not supported.
					int encodingStart = uriData.LastIndexOf(';');
					if (encodingStart == -1 || encodingStart > dataStart || !uriData.Substring(encodingStart + 1).StartsWith("base64"))
					{
						throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Unsupported data URI"));
					}

					// Only JPEG and PNG media types are accepted, matching the two formats
					// StoreImageToProperty writes.
					if (!uriData.StartsWith("image/jpeg") && !uriData.StartsWith("image/png"))
					{
						throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Unsupported data URI"));
					}

					// A payload that is not valid base64 makes Convert.FromBase64String throw
					// FormatException, which ToContact passes on unchanged.
					return new Bitmap(new ScatteredMemoryStream(Convert.FromBase64String(data)));
				}
			}
			return null;
		}

		/// <summary>
		/// Appends a new image property without removing existing ones; the caller must clear the
		/// property first.
		/// </summary>
		private static void StoreImageToProperty(Card card, string propertyName, Image image, Version version)
		{
			ScatteredMemoryStream newImage = new ScatteredMemoryStream();
            // JPEG images stay JPEG; images in any other raw format are re-encoded as PNG.
            ImageFormat format = Equals(image.RawFormat, ImageFormat.Jpeg) ? ImageFormat.Jpeg : ImageFormat.Png;

			image.Save(newImage, format);
			// Rewinds the stream after Save so the base64 encoder reads the image from its first
			// byte.
			newImage.Position = 0;

			Property newProp;
			// vCard 3.0 embeds raw bytes marked with TYPE=JPEG or PNG and ENCODING=b, while 4.0
			// uses a base64 data URI that ExtractImageFromProperty can read back.
			if (version.Major < 4)
			{
                newProp = new Property(propertyName, new BinaryValue(newImage.ToArray()));
                newProp.Parameters.SetParameterValueParameter("TYPE", format == ImageFormat.Jpeg ? "JPEG" : "PNG", false);
				newProp.Parameters.SetParameterValueParameter("ENCODING", "b", false);
			}
			else
			{
				string imageType = format == ImageFormat.Jpeg ? "image/jpeg" : "image/png";

				using (StreamReader reader = new StreamReader(new Base64EncodeStream(newImage)))
				{
                    newProp = new Property(propertyName, new URIValue("data:" + imageType + ";base64," + reader.ReadToEnd()));
                }
            }
            card.Properties.Add(newProp);
		}

        #endregion

		#region HomePage

		/// <summary>
		/// Uses the property name as the purpose.
		/// </summary>
		private static IEnumerable<IContactHomepage> GetHomepages(Card card, string name)
		{
			return GetHomepages(card, name, name);
		}

		/// <summary>
		/// Lazily yields one homepage per single-valued URI property called name, tagged with the
		/// given purpose and carrying the composed property text as description so its parameters
		/// survive a round trip. Properties with PREF come first, then the rest, each group in card
		/// order.
		/// </summary>
		private static IEnumerable<IContactHomepage> GetHomepages(Card card, string purpose, string name)
		{
			List<IProperty> props = card.Properties.FindAll(name);

			foreach (IProperty prop in props)
			{
				if (prop.Values.Count == 1 && prop.Values[0] is URIValue && prop.Parameters.Find("PREF") != null)
				{
					string uri = ((URIValue)prop.Values[0]).URIData;
					yield return new ContactHomepage(uri, purpose, prop.Compose());
				}
			}

			foreach (IProperty prop in props)
			{
				if (prop.Values.Count == 1 && prop.Values[0] is URIValue && prop.Parameters.Find("PREF") == null)
				{
					string uri = ((URIValue)prop.Values[0]).URIData;
					yield return new ContactHomepage(uri, purpose, prop.Compose());
				}
			}
		}

		/// <summary>
		/// Replaces every property called name with one property per URL; parameters are restored
		/// by re-parsing the stored description and copying all its parameters onto the new
		/// property.
		/// </summary>
		private static void SetHomepages(Card card, string name, IEnumerable<IContactHomepage> urls)
		{
			card.Properties.Remove(name);
			foreach (IContactHomepage url in urls)
			{
				Property newProp = new Property(name, new Value(url.Url));
				if (!string.IsNullOrEmpty(url.Description))
				{
					Property prop1 = new Property(url.Description, null);
					foreach (IParameter param in prop1.Parameters)
					{
						newProp.Parameters.Add(param);
					}
				}
				card.Properties.Add(newProp);
			}
		}

		#endregion


		#region EMails

		/// <summary>
		/// Reads each single-valued EMAIL property; multi-valued ones are skipped. X-CN supplies
		/// the display name, GetGroup supplies the group, and PREF in either spelling marks the
		/// primary address.
		/// </summary>
		private static IEnumerable<IContactEmail> GetEmails(Card card)
		{
			List<IProperty> props = card.Properties.FindAll("EMAIL");

			foreach (IProperty prop in props.Where(p => p.Values.Count == 1))
			{
				string mail = ((TextValue)prop.Values[0]).TextData;
				string displayName = prop.Parameters.GetParameterValueParameter("X-CN") ?? string.Empty;
				string group = GetGroup(prop.Parameters) ?? string.Empty;

				yield return new ContactEmail(new MailAddress(displayName, mail), group, string.Empty, GetPrefFromParam(prop.Parameters));
			}
		}

		/// <summary>
		/// Replaces all EMAIL properties with one per contact email, writing the group and, for the
		/// primary address, the preference marker.
		/// </summary>
		private static void SetEmails(Card card, IEnumerable<IContactEmail> emails, Version cardVersion, ContactConvertOptions options)
		{
			card.Properties.Remove("EMAIL");
			foreach (IContactEmail email in emails)
			{
				Property prop = new Property("EMAIL", new TextValue(email.Email.Address, false));
				if (!string.IsNullOrEmpty(email.Email.Name))
				{
					// Double quotes are removed from the display name before it is stored as the
					// X-CN parameter value.
					prop.Parameters.Add(new Parameter("X-CN", new ParameterValue(email.Email.Name.Replace("\"", ""))));
				}

				// Purpose "WORK_2" gives group "WORK"; the default group "EMAIL" from ToContact is
				// written as no group.
				string group = GetGroupFromPurpose(email.Purpose);
				if (group == "EMAIL")
				{
					group = string.Empty;
				}
				// SetGroup must run before SetPref, because SetGroup removes TYPE and SetPref may
				// append PREF to that very parameter.
				SetGroup(prop.Parameters, group, options);

				if (email.IsPrimary)
				{
					SetPref(prop.Parameters, cardVersion, options);
				}

				card.Properties.Add(prop);
			}
		}

		#endregion

		#region Phone

		/// <summary>
		/// Turns each single-valued TEL property into a telephone whose purpose is derived from its
		/// types. The value is read as a URI value.
		/// </summary>
		private static IEnumerable<IContactTelephone> GetTelephones(Card card)
		{
			foreach (IProperty prop in card.Properties.FindAll("TEL"))
			{
				if (prop.Values.Count == 1)
				{
					string tel = ((URIValue)prop.Values[0]).URIData;
					bool pref = false;
					List<string> groups = new List<string>();

					string group = null;

					// All values of all TYPE parameters are pooled; for example TYPE=WORK,FAX
					// gives ["WORK","FAX"] and later the purpose "FAXWORK".
					foreach (IParameter p in prop.Parameters.FindAll(p => p.CapitalizedName == "TYPE"))
					{
						foreach (IValue v in p.Values)
						{
							groups.Add(v.Data);
						}
					}
					// Without TYPE, an X-GROUP value is used verbatim as the purpose; otherwise
					// the names of bare parameters, as in "TEL;HOME;FAX:", serve as the types.
					if (groups.Count == 0)
					{
						IParameter groupParam;
						if ((groupParam = prop.Parameters.Find("X-GROUP")) != null && groupParam.Values.Count > 0)
						{
							group = groupParam.Values[0].Data;
						}
						else
						{
							foreach (IParameter p in prop.Parameters)
							{
								if (p.Values.Count == 0)
								{
									groups.Add(p.Name);
								}
							}
						}
					}

					// A PREF parameter, or PREF among the types (matched case-sensitively here),
					// marks the primary number.
					if (prop.Parameters.Find("PREF") != null || groups.Contains("PREF"))
					{
						pref = true;
					}

					yield return new ContactTelephone(
						string.Empty,
						tel,
						string.Empty,
						group ?? GetPhonePurposeFromGroups(groups),
						string.Empty,
						pref);
				}
			}
		}

		/// <summary>
		/// Maps TEL types to an internal purpose, checking them in a fixed order with case ignored:
		/// WORK with FAX gives FAXWORK, WORK with VOICE gives WORK, and WORK alone gives COMPANY;
		/// HOME checks FAX the same way. After that SECR, FAX, CAR, ISDN, CELL and PAGER are tried
		/// in turn.
		/// </summary>
		private static string GetPhonePurposeFromGroups(List<string> groups)
		{
			if (groups.Contains("WORK", StringComparer.OrdinalIgnoreCase))
			{
				if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase))
				{
					return "FAXWORK";
				}
				if (groups.Contains("VOICE", StringComparer.OrdinalIgnoreCase))
				{
					return "WORK";
				}
				return "COMPANY";
			}

			if (groups.Contains("HOME", StringComparer.OrdinalIgnoreCase))
			{
				if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase))
				{
					return "FAXHOME";
				}
				return "HOME";
			}
			if (groups.Contains("SECR", StringComparer.OrdinalIgnoreCase))
			{
				return "ASSISTANT";
			}
			if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase))
			{
				return "FAXOTHER";
			}
			if (groups.Contains("CAR", StringComparer.OrdinalIgnoreCase))
			{
				return "CAR";
			}
			if (groups.Contains("ISDN", StringComparer.OrdinalIgnoreCase))
			{
				return "ISDN";
			}
			if (groups.Contains("CELL", StringComparer.OrdinalIgnoreCase))
			{
				return "CELL";
			}
			if (groups.Contains("PAGER", StringComparer.OrdinalIgnoreCase))
			{
				return "PAGER";
			}
			// Unrecognised types: if any entry other than PREF or VOICE exists, the first entry of
			// the list is returned as the purpose; a list with only PREF and VOICE, or an empty
			// one, gives "OTHER".
			foreach (string type in groups)
			{
				if (!type.Equals("PREF", StringComparison.OrdinalIgnoreCase) && !type.Equals("VOICE", StringComparison.OrdinalIgnoreCase))
				{
					return groups[0];
				}
			}
			return "OTHER";
		}
		/// <summary>
		/// Replaces all TEL properties. Each number keeps the parameters from its stored
		/// description, except groups, and gets fresh type parameters derived from its purpose.
		/// </summary>
		private static void SetTelephones(Card card, IEnumerable<IContactTelephone> telephones, Version cardVersion, ContactConvertOptions options)
		{
			card.Properties.Remove("TEL");
			foreach (IContactTelephone tel in telephones)
			{
				Property prop = new Property("TEL", new TextValue(tel.Telephone, false));
				// The stored description is re-parsed only to recover its parameters; TYPE,
				// X-GROUP and valueless parameters are dropped because the group is written anew
				// below.
				if (!string.IsNullOrEmpty(tel.Description))
				{
					Property component = new Property(tel.Description, new IValue[0]);
					foreach (IParameter param in component.Parameters)
					{
						if (param.Name != "TYPE" && param.Name != "X-GROUP" && param.Values.Count > 0)
						{
							prop.Parameters.Add(param);
						}
					}
				}

				// "FAXWORK_1" gives the group "FAXWORK" and the standard types WORK and FAX.
				string group = GetGroupFromPurpose(tel.Purpose);
				string[] stdTypes = GetStandardTelTypes(group);
				if (stdTypes != null)
				{
					// Three spellings of standard types: bare parameters such as ";WORK;FAX" with
					// the types flag, a separate TYPE parameter per value with the repeated-TYPE
					// flag, and otherwise one TYPE parameter holding all values.
					if ((options & ContactConvertOptions.IceWarpTypes) != 0)
					{
						foreach (string stdType in stdTypes)
						{
							prop.Parameters.Add(new Parameter(stdType));
						}
					}
					else if ((options & ContactConvertOptions.ICloudTypes) != 0)
					{
						prop.Parameters.Remove("TYPE");
						foreach (string stdType in stdTypes)
						{
							prop.Parameters.Add(new Parameter("TYPE", new ParameterValue(stdType)));
						}
					}
					else
					{
						ValueCollection values = new ValueCollection();
						values.AddRange(stdTypes.Select(telType => new Value(telType)).Cast<IValue>());
						prop.Parameters.Add(new Parameter("TYPE", values));
					}
				}
				else
				{
					// A purpose with no standard TEL type is written as it stands, in X-GROUP with
					// the types flag or in TYPE otherwise.
					if ((options & ContactConvertOptions.IceWarpTypes) != 0)
					{
						prop.Parameters.SetParameterValueParameter("X-GROUP", group, true);
					}
					else
					{
						prop.Parameters.SetParameterValueParameter("TYPE", group, true);
					}
				}

				// The preference marker is added last, so in the default vCard 3.0 spelling PREF
				// joins the TYPE parameter written just above.
				if (tel.IsPrimary)
				{
					SetPref(prop.Parameters, cardVersion, options);
				}
				card.Properties.Add(prop);
			}
		}

		/// <summary>
		/// Maps an internal telephone group to standard TEL types, and returns null for groups
		/// outside this table, such as "OTHER" or custom ones.
		/// </summary>
		private static string[] GetStandardTelTypes(string group)
		{
			switch (group)
			{
				case "HOME":
					return new[] { "HOME", "VOICE" };
				case "ASSISTANT":
					return new[] { "SECR" };
				case "MANAGER":
					return new[] { "SECR" };
				case "WORK":
					return new[] { "WORK", "VOICE" };
				case "COMPANY":
					return new[] { "WORK" };
				case "FAXWORK":
					return new[] { "WORK", "FAX" };
				case "FAXHOME":
					return new[] { "HOME", "FAX" };
				case "FAXOTHER":
					return new[] { "FAX" };
				case "CAR":
					return new[] { "CAR" };
				case "ISDN":
					return new[] { "ISDN" };
				case "CELL":
					return new[] { "CELL" };
				case "PAGER":
					return new[] { "PAGER" };
				default:
					return null;
			}
		}

		#endregion

		#region InstantMessenger

		/// <summary>
		/// Lazily yields IM entries from IMPP first, then from X-JABBER, then from X-AIM, each
		/// property with exactly one value.
		/// </summary>
		private static IEnumerable<IContactIM> GetInstantMessengers(Card card)
		{
			foreach (IProperty prop in card.Properties.FindAll("IMPP"))
			{
				if (prop.Values.Count == 1)
				{
					string im = ((TextValue)prop.Values[0]).TextData;
					string group = GetGroup(prop.Parameters) ?? string.Empty;
					ContactIM contactIm;
					// IMPP values that parse as a known IM URI take the parameter group as
					// purpose; others are kept with type Unknown and the raw text as identifier
					// and URI.
					if (ContactIM.TryParseURI(im, out contactIm))
					{
						contactIm.Purpose = group;
						yield return contactIm;
					}
					else if (im != null)
					{
						yield return new ContactIM(im, IMType.Unknown, im, im, string.Empty, null, OnlineStatus.Unknown, group, string.Empty, null, string.Empty);
					}
				}
			}

			// X-JABBER values are bare addresses, so "xmpp:" is put in front to form the URI.
			List<IProperty> aims = card.Properties.FindAll("X-JABBER");
			foreach (IProperty prop in aims.Where(p => p.Values.Count == 1))
			{
				string im = ((TextValue)prop.Values[0]).TextData;
				string group = GetGroup(prop.Parameters) ?? string.Empty;
				yield return new ContactIM(im, IMType.Jabber, im, "xmpp:" + im, string.Empty, null, OnlineStatus.Unknown, group, string.Empty, null, string.Empty);
			}

			// X-AIM values likewise get an "aim:" prefix.
			List<IProperty> xmpps = card.Properties.FindAll("X-AIM");
			foreach (IProperty prop in xmpps.Where(p => p.Values.Count == 1))
			{
				string im = ((TextValue)prop.Values[0]).TextData;
				string group = GetGroup(prop.Parameters) ?? string.Empty;
				yield return new ContactIM(im, IMType.AIM, im, "aim:" + im, string.Empty, null, OnlineStatus.Unknown, group, string.Empty, null, string.Empty);
			}
		}

		/// <summary>
		/// Writes every IM as IMPP, after removing IMPP, X-AIM and X-JABBER, so entries read from
		/// the legacy properties are written back only as IMPP.
		/// </summary>
		private static void SetInstantMessengers(Card card, IEnumerable<IContactIM> ims, ContactConvertOptions options)
		{
			card.Properties.Remove("IMPP");
			card.Properties.Remove("X-AIM");
			card.Properties.Remove("X-JABBER");
			foreach (IContactIM im in ims)
			{
				string uri = im.Uri;
				if (string.IsNullOrEmpty(uri))
				{
					// Entries without a stored URI get one built from their IM type and
					// identifier.
					uri = ContactIM.GenerateURI(im.IMType, im.Uin);
				}
				Property newProp = new Property("IMPP", new TextValue(uri, false));
                SetGroup(newProp.Parameters, GetGroupFromPurpose(im.Purpose), options);
                card.Properties.Add(newProp);
			}
		}

		#endregion

		#region Address

		/// <summary>
		/// Yields addresses from ADR properties first and then from LABEL properties whose group
		/// was not already used by an ADR.
		/// </summary>
		private static IEnumerable<IContactAddress> GetAddresses(Card card)
		{
			// Records each ADR group so that a LABEL of the same group, usually a duplicate, is
			// skipped.
			SortedList<string> usedPurposes = new SortedList<string>(Comparer<string>.Default);

			foreach (IProperty prop in card.Properties.FindAll("ADR"))
			{
				if (prop.Values.Count == 1)
				{
					string[][] parts = ((StructuredTextValue)prop.Values[0]).StructuredData;
					string group = GetGroup(prop.Parameters);

					ContactAddress address;
					if (TryParseAddress(parts, out address))
					{
						usedPurposes.Add(group);
						address.Purpose = group;
						string geo = prop.Parameters.GetParameterValueParameter("GEO");
						if (!string.IsNullOrEmpty(geo) && geo.StartsWith("geo:"))
						{
							address.GEO = geo.Substring(4);
						}
						yield return address;
					}
				}
			}

			foreach (IProperty prop in card.Properties.FindAll("LABEL"))
			{
				if (prop.Values.Count == 1)
				{
					string address = ((TextValue)prop.Values[0]).TextData;
					string group;
					// A LABEL's group is the name of its first parameter, for example HOME in
					// "LABEL;HOME:", not a TYPE value.
					if (prop.Parameters.Count > 0)
					{
						group = prop.Parameters[0].Name;
					}
					else
					{
						group = string.Empty;
					}

					// A LABEL without a group is always kept; one with a group is kept only if no
					// ADR used that group.
					if (string.IsNullOrEmpty(group) || !usedPurposes.Contains(group))
					{
						ContactAddress caddr;
						if (ContactAddress.TryParse(address, out caddr))
						{
							caddr.Purpose = group;
							string geo = prop.Parameters.GetParameterValueParameter("GEO");
							if (!string.IsNullOrEmpty(geo) && geo.StartsWith("geo:"))
							{
								caddr.GEO = geo.Substring(4);
							}
							yield return caddr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces all ADR and LABEL properties with one property per address, adding GEO, the
		/// group and the preference marker.
		/// </summary>
		private static void SetAddresses(Card card, IEnumerable<IContactAddress> addresses, Version cardVersion, ContactConvertOptions options)
		{
			card.Properties.Remove("ADR");
			card.Properties.Remove("LABEL");
			foreach (IContactAddress address in addresses)
			{
				Property prop;
				// For vCard 3.0, an address whose street, city, county, zip and country are all
				// empty is written as a LABEL holding only the mailing name.
				if (cardVersion.Major < 4 && string.IsNullOrEmpty(address.City) && string.IsNullOrEmpty(address.Country) && string.IsNullOrEmpty(address.County) && string.IsNullOrEmpty(address.Zip) && string.IsNullOrEmpty(address.Street))
				{
					prop = new Property("LABEL", new TextValue(address.MailingName, false));
				}
				else
				{
					// ADR is written as seven single-valued components: an empty first part, the
					// mailing name, street, city, county, zip and country.
					prop = new Property(
						"ADR",
						new StructuredTextValue(
							new[] { string.Empty },
							new[] { address.MailingName },
							new[] { address.Street },
							new[] { address.City },
							new[] { address.County },
							new[] { address.Zip },
							new[] { address.Country }));
				}

				// GEO is stored with a "geo:" prefix, which GetAddresses strips again when
				// reading.
				if (!string.IsNullOrEmpty(address.GEO))
				{
					prop.Parameters.SetParameterValueParameter("GEO", "geo:" + address.GEO, true);
				}

				SetGroup(prop.Parameters, GetGroupFromPurpose(address.Purpose), options);
				if (address.IsPrimary)
				{
					SetPref(prop.Parameters, cardVersion, options);
				}
				card.Properties.Add(prop);
			}
		}

		/// <summary>
		/// Builds an address from ADR components, padding any missing trailing component with an
		/// empty string; only an empty component array fails.
		/// </summary>
		private static bool TryParseAddress(string[][] parts, out ContactAddress address)
		{
			if (parts.Length < 1)
			{
				address = null;
				return false;
			}

			// The values of each multi-valued component are joined with newlines.
			string[] s = new string[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				s[i] = string.Join("\n", parts[i]);
			}
			
			// The first two components are joined with a space and trimmed, so a card written by
			// SetAddresses, whose first part is empty, yields just the mailing name.
			address = new ContactAddress(
				(s[0] + " " + (s.Length > 1 ? s[1] : string.Empty)).Trim(),
				s.Length > 2 ? s[2] : string.Empty,
				s.Length > 3 ? s[3] : string.Empty,
				s.Length > 4 ? s[4] : string.Empty,
				s.Length > 6 ? s[6] : string.Empty,
				s.Length > 5 ? s[5] : string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				false);
			return true;
		}

		#endregion

		#region Utils

		/// <summary>
		/// Strips the numeric suffix that ToContact adds: "HOME_2" gives "HOME", and "A_B_3" gives
		/// "A_B". A purpose without an underscore is returned unchanged.
		/// </summary>
		private static string GetGroupFromPurpose(string purpose)
		{
			int pos = purpose.LastIndexOf('_');
			if (pos != -1)
			{
				return purpose.Substring(0, pos);
			}
			return purpose;
		}

		/// <summary>
		/// Derives a group name from parameters, or returns an empty string if none is found. Bare
		/// WORK or HOME names and an X-GROUP value set it, with later parameters overriding earlier
		/// ones; a TYPE value returns at once.
		/// </summary>
		private static string GetGroup(IEnumerable<IParameter> parameters)
		{
			string type = string.Empty;

			foreach (IParameter param in parameters)
			{
				string name = param.Name.ToUpper();
				switch (name)
				{
					case "WORK":
					case "HOME":
						type = name;
						break;
					case "X-GROUP":
						if (param.Values != null && param.Values.Count > 0)
						{
							type = ((ParameterValue)param.Values[0]).ParameterData;
						}
						break;
					// The first TYPE value other than INTERNET or PREF wins at once; for
					// EMAIL;TYPE=INTERNET,WORK the group is "WORK".
					case "TYPE":
						if (param.Values != null)
						{
							foreach (ParameterValue value in param.Values)
							{
								if (!value.ParameterData.Equals("INTERNET", StringComparison.InvariantCultureIgnoreCase) && !value.ParameterData.Equals("PREF", StringComparison.InvariantCultureIgnoreCase))
								{
									return value.ParameterData;
								}
							}
						}
						break;
				}
			}

			return type;
		}

		/// <summary>
		/// Removes every group spelling before writing exactly one: bare HOME or WORK, otherwise
		/// X-GROUP, with the types flag, or a TYPE parameter without it. An empty name leaves no
		/// group at all.
		/// </summary>
		private static void SetGroup(ParameterCollection parameters, string name, ContactConvertOptions options)
		{
			parameters.Remove("HOME");
			parameters.Remove("WORK");
			parameters.Remove("X-GROUP");
			parameters.Remove("TYPE");

			if (!string.IsNullOrEmpty(name))
			{
				if ((options & ContactConvertOptions.IceWarpTypes) != 0)
				{
					if (name.Equals("HOME", StringComparison.Ordinal) || name.Equals("WORK", StringComparison.Ordinal))
					{
						parameters.Add(new Parameter(name));
					}
					else
					{
						parameters.Add(new Parameter("X-GROUP", new ParameterValue(name)));
					}
				}
				else
				{
					parameters.Add(new Parameter("TYPE", new ParameterValue(name)));
				}
			}
		}

		/// <summary>
		/// Marks a property as preferred in the spelling of the version and options: PREF=1 for
		/// vCard 4.0; for 3.0, PREF as a TYPE value or as a bare parameter.
		/// </summary>
		private static void SetPref(ParameterCollection parameters, Version cardVersion, ContactConvertOptions options)
		{
			if (cardVersion.Major == 3)
			{
				// With the repeated-TYPE flag, PREF goes into a TYPE parameter of its own,
				// matching how SetTelephones writes one TYPE per value.
				if ((options & ContactConvertOptions.ICloudTypes) != 0)
				{
					parameters.Add(new Parameter("TYPE", new ParameterValue("PREF")));
					return;
				}

				// Without the types flag, PREF is appended to the existing TYPE parameter, or to a
				// new one, giving for example TYPE=WORK,PREF.
				if ((options & ContactConvertOptions.IceWarpTypes) == 0)
				{
					IParameter param = parameters.Find("TYPE");
					if (param == null)
					{
						param = new Parameter("TYPE");
						parameters.Add(param);
					}
					param.Values.Add(new ParameterValue("PREF"));
				}
				else
				{
					parameters.Add(new Parameter("PREF"));
				}
			}
			else
			{
				parameters.SetParameterValueParameter("PREF", "1", false);
			}
		}

		/// <summary>
		/// Treats any PREF parameter, whatever its value (so PREF=1 included), or a TYPE value of
		/// PREF in any case, as primary.
		/// </summary>
		private static bool GetPrefFromParam(ParameterCollection parameters)
		{
			foreach (IParameter param in parameters)
			{
				if (param.Name.Equals("PREF", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				if (param.Name.Equals("TYPE", StringComparison.OrdinalIgnoreCase))
				{
					if (param.Values.Exists(v => v.Data.Equals("PREF", StringComparison.OrdinalIgnoreCase)))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		#endregion

		/// <summary>
		/// Splits structured N components into name parts. It fails only when there are no
		/// components at all.
		/// </summary>
		public static bool TryParseName(string[][] parts, out ContactName name)
		{
			string surfix = string.Empty;
			string nickname = string.Empty;
			string first = string.Empty;
			string middle = string.Empty;
			string last = string.Empty;

			int pi = 0;
			if(parts.Length > pi)
				last = string.Join(" ", parts[pi++]);

			// With more than four components, the second and third give first and middle name;
			// otherwise the values of the second component are split, so [["Doe"],["Jane","Ann"]]
			// gives first "Jane" and middle "Ann".
			if(parts.Length > pi)
			{
				if(parts.Length > 4)
				{
					first = string.Join(" ", parts[pi++]);
					middle = string.Join(" ", parts[pi++]);
				}
				else
				{
					string[] s = parts[pi++];
					first = s[0];
					if(s.Length > 1)
					{
						middle = string.Join(" ", s, 1, s.Length - 1);
					}
				}
			}
			// The next two remaining components, where present, fill the suffix and nickname
			// variables in that order.
			if(parts.Length > pi)
				surfix = string.Join(" ", parts[pi++]);
			if(parts.Length > pi)
				nickname = string.Join(" ", parts[pi]);
			
			// The full name is "first last", trimmed, so a name with only a last name gives just
			// that last name.
			string fullName = first + " " + last;

			if (parts.Length > 0)
			{
				name =
					new ContactName(
						surfix,
						first,
						middle,
						last,
						nickname,
						fullName.Trim(),
						string.Empty,
						string.Empty,
						string.Empty);
				return true;
			}
			name = null;
			return false;
		}
	}
}
