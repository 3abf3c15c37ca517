/*
 * Builds the display and merge logic behind the contact views: composing a contact's "file as"
 * alias, merging several contacts or distribution lists into one new composer, and resolving,
 * saving and emailing distribution-list members. Merging is first-non-empty-wins. Every scalar
 * field takes the first value found across the merged items, and the collection helpers skip
 * entries that already exist and renumber purposes so added entries get unique suffixes. Type-name
 * helpers turn stored purpose strings such as "WORK_2" into localized labels through an IResources
 * implementation supplied by the caller. All members are static and keep no state beyond one field
 * computed once at type load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Utils;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using System.Threading.Tasks;

namespace RenriVel.UI.Contacts
{
	/// <summary>
	/// Static helpers only; the one piece of shared state is UriKindRelativeOrAbsolute, read when
	/// member URIs are built in SaveMembersToDistributionList.
	/// </summary>
	public static class BaseCommonOperations
	{
		/// <summary>
		/// Evaluated once at type load: RelativeOrAbsolute unless the Mono.Runtime type can be
		/// found, in which case the cast value is used instead; both Uri constructions in
		/// SaveMembersToDistributionList pass this value.
		/// </summary>
		public static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300;

		/// <summary>
		/// Provides texts for specific purpose.
		/// </summary>
		public interface IResources
		{
			/// <summary>
			/// Each type-name text here is passed as a composite format to String.Format, with {0}
			/// receiving the purpose's number suffix, or an empty string when the suffix is "1".
			/// </summary>
			string Email { get; }
			string EmailHome { get; }
			string EmailWork { get; }

			/// <summary>
			/// Formatted first with the prettified purpose as {0}, and the result is then formatted
			/// again with the number, so it is used for any purpose no switch case recognizes.
			/// </summary>
			string FormatGeneral { get; }

			string URLWebPage { get; }

			string URLFreeBusy { get; }

			string URICalendar { get; }

			string URICalendarRequest { get; }

			string UriHomepage { get; }

			string UriWork { get; }

			string UriProfile { get; }

			string UriOther { get; }

			string PhoneWork { get; }

			string PhoneFaxWork { get; }

			string PhoneCar { get; }

			string PhoneCompany { get; }

			string PhoneHome { get; }

			string PhoneFaxHome { get; }

			string PhoneFaxOther { get; }

			string PhoneOther { get; }

			string PhonePrimary { get; }

			string PhoneCell { get; }

			string PhoneAssistant { get; }

			string PhoneISDN { get; }

			string AddressHome { get; }

			string AddressWork { get; }

			string AddressDefault { get; }
		}

		/// <summary>
		/// Orders name parts by the ContactFileAsType setting. With "Surname,Name", LastName "Doe",
		/// FirstName "Jane" and empty MiddleName, the result is "Doe, Jane". With "Name Surname",
		/// FirstName "Jane" and LastName "Doe", the "first" slot holds the empty middle name, so
		/// the result is "Jane Doe". Any other setting value leaves all three parts empty and
		/// returns the company name.
		/// </summary>
		public static string ComposeAlias(RenriVel.Contact.ContactName name, string companyName, Settings.Settings settings)
		{
			var fileAs = settings.ContactFileAsType;

			String surname = String.Empty;
			String first = String.Empty;
			String middle = String.Empty;

			switch (fileAs)
			{
				// The slot variables are positional, not semantic: in the "Name ..." cases
				// "surname" holds the first name and "middle" holds the last name, so the output
				// order comes out first-middle-last.
				case "Surname Name":
				case "Surname,Name":
					surname = name.LastName ?? string.Empty;
					first = name.FirstName ?? string.Empty;
					middle = name.MiddleName ?? string.Empty;
					break;
				case "Name Surname":
				case "Name,Surname":
					surname = name.FirstName ?? string.Empty;
					first = name.MiddleName ?? string.Empty;
					middle = name.LastName ?? string.Empty;
					break;
			}

			// Reached when the setting matched no case or the contact has no name parts; a null
			// company name becomes an empty string.
			if (string.IsNullOrEmpty(surname) && string.IsNullOrEmpty(first) && string.IsNullOrEmpty(middle))
				return companyName ?? string.Empty;

			//there is comma after surname
			String csurname = ((surname != "") && ((first != "") || (middle != "")) && ((fileAs == "Surname,Name") || (fileAs == "Name,Surname"))) ? "," : "";

			// Skipping the empty part avoids a double space in the middle; Trim removes the
			// leading or trailing spaces left when surname or middle is empty.
			if (string.IsNullOrEmpty(first))
				return (surname + csurname + " " + middle).Trim();
			return (surname + csurname + " " + first + " " + middle).Trim();
		}

		#region Create merged contact

		/// <summary>
		/// Starts from an empty composer of mainItem's Type, so mainItem contributes only its type:
		/// its values reach the result only if it is also in toMerge. For each field, the first
		/// item in toMerge order with a non-empty value wins. toMerge is enumerated more than once,
		/// so it must yield the same items each time.
		/// </summary>
		public static ContactComposer CreateMergedContact(ContactItem mainItem, IEnumerable<ContactItem> toMerge)
		{
			var merged = new ContactComposer(mainItem.Type);
			foreach (var item in toMerge)
			{
				// A new ContactName is built on every pass because each name part is filled
				// independently from the first item that has it.
				merged.Name = new ContactName(
					String.IsNullOrEmpty(merged.Name.Prefix) ? item.Name.Prefix : merged.Name.Prefix,
					String.IsNullOrEmpty(merged.Name.FirstName) ? item.Name.FirstName : merged.Name.FirstName,
					String.IsNullOrEmpty(merged.Name.MiddleName) ? item.Name.MiddleName : merged.Name.MiddleName,
					String.IsNullOrEmpty(merged.Name.LastName) ? item.Name.LastName : merged.Name.LastName,
					String.IsNullOrEmpty(merged.Name.Suffix) ? item.Name.Suffix : merged.Name.Suffix,
					String.IsNullOrEmpty(merged.Name.DisplayName) ? item.Name.DisplayName : merged.Name.DisplayName,
					String.IsNullOrEmpty(merged.Name.NickName) ? item.Name.NickName : merged.Name.NickName,
					String.IsNullOrEmpty(merged.Name.Initials) ? item.Name.Initials : merged.Name.Initials,
					String.IsNullOrEmpty(merged.Name.Salutation) ? item.Name.Salutation : merged.Name.Salutation);

				if (String.IsNullOrEmpty(merged.FileAs))
					merged.FileAs = item.FileAs;
				// Categories are a set union, so duplicates across items collapse.
				merged.CategoryNames.UnionWith(item.CategoryNames);
			}

			switch (mainItem.Type)
			{
				case ContactType.Contact:
					foreach (var item in toMerge)
					{
						if (merged.Gender == Gender.Unknown)
							merged.Gender = item.Gender;
						// Both DateTime.MinValue and DateTime.MaxValue count as "no date", and
						// either is replaced by the next item's value.
						if (merged.Birthday == DateTime.MinValue || merged.Birthday == DateTime.MaxValue)
							merged.Birthday = item.Birthday;
						if (String.IsNullOrEmpty(merged.ListSubscribe))
							merged.ListSubscribe = item.ListSubscribe;
						if (String.IsNullOrEmpty(merged.ListUnsubscribe))
							merged.ListUnsubscribe = item.ListUnsubscribe;
						if (String.IsNullOrEmpty(merged.ListHelp))
							merged.ListHelp = item.ListHelp;
						mergeEmails(merged.Emails, item.Emails);
						mergeTelephones(merged.Telephones, item.Telephones);
						mergeAddresses(merged.Addresses, item.Addresses);
						mergeIms(merged.InstantMessengers, item.InstantMessengers);
						mergeHomepages(merged, item.HomePageURLs);
						if (String.IsNullOrEmpty(merged.Comment))
							merged.Comment = item.Comment;
						if (String.IsNullOrEmpty(merged.Description))
							merged.Description = item.Description;
						if (String.IsNullOrEmpty(merged.Organization))
							merged.Organization = item.Organization;
						if (String.IsNullOrEmpty(merged.Title))
							merged.Title = item.Title;
						mergeStringLists(merged.LanguageList, item.LanguageList);
						if (merged.Avatar == null)
							merged.Avatar = item.Avatar;
						if (String.IsNullOrEmpty(merged.AssistantsName))
							merged.AssistantsName = item.AssistantsName;
						if (String.IsNullOrEmpty(merged.AssistantsPhone))
							merged.AssistantsPhone = item.AssistantsPhone;
						if (String.IsNullOrEmpty(merged.ManagersName))
							merged.ManagersName = item.ManagersName;
						if (String.IsNullOrEmpty(merged.ManagersPhone))
							merged.ManagersPhone = item.ManagersPhone;
						if (String.IsNullOrEmpty(merged.ReferredBy))
							merged.ReferredBy = item.ReferredBy;
						if (String.IsNullOrEmpty(merged.Spouse))
							merged.Spouse = item.Spouse;
						if (String.IsNullOrEmpty(merged.Children))
							merged.Children = item.Children;
						if (merged.Anniversary == DateTime.MinValue || merged.Anniversary == DateTime.MaxValue)
							merged.Anniversary = item.Anniversary;
						if (String.IsNullOrEmpty(merged.Hobbies))
							merged.Hobbies = item.Hobbies;
						if (String.IsNullOrEmpty(merged.Department))
							merged.Department = item.Department;
						if (String.IsNullOrEmpty(merged.Profession))
							merged.Profession = item.Profession;
						if (String.IsNullOrEmpty(merged.Office))
							merged.Office = item.Office;
						if (String.IsNullOrEmpty(merged.BankAccount))
							merged.BankAccount = item.BankAccount;
					}
					break;
				case ContactType.DistributionList:
					// Members are deduplicated by the original string of their address URI; the
					// first occurrence across all items is kept.
					List<String> uiduris = new List<String>();
					foreach (var item in toMerge)
						foreach (var member in item.Members)
							if (!uiduris.Contains(member.Address.OriginalString))
							{
								merged.Members.Add(member);
								uiduris.Add(member.Address.OriginalString);
							}
					break;
			}

			return merged;
		}

		/// <summary>
		/// Adds each mail from secondMails unless an equal address is already present. A match with
		/// no display name is removed and replaced by the incoming mail when the incoming one has a
		/// name. An added mail gets a renumbered purpose and becomes preference 1 when no existing
		/// entry had preference 1.
		/// </summary>
		private static void mergeEmails(ICollection<ContactEmail> mergedMails, ICollection<ContactEmail> secondMails)
		{
			foreach (var mail in secondMails)
			{
				var purposes = new List<String>();
				bool exists = false;
				bool primariesExist = false;

				foreach (var item in mergedMails)
				{
					purposes.Add(item.Purpose);
					if (item.Preference == 1) primariesExist = true;

					if (item.Email.EqualAddress(mail.Email))
					{
						//first contact has mail.address without name displayname
						if (String.IsNullOrEmpty(item.Email.Name) && !String.IsNullOrEmpty(mail.Email.Name))
						{
							// The break right after Remove stops enumerating the modified
							// collection; exists stays false, so the incoming named mail is added
							// below in place of the removed one.
							mergedMails.Remove(item);
							break;
						}
						exists = true;
						break;
					}
				}

				if (!exists)
					mergedMails.Add(
						mail.WithPurpose(getPurpose(mail.Purpose, purposes.ToArray()))
						.WithPreference(primariesExist ? mail.Preference : 1));
			}
		}

		/// <summary>
		/// Same scheme as mergeEmails, but without the name-based replacement: a telephone equal by
		/// Equals is simply skipped.
		/// </summary>
		private static void mergeTelephones(ICollection<ContactTelephone> mergedPhones, ICollection<ContactTelephone> secondPhones)
		{
			foreach (var phone in secondPhones)
			{
				var purposes = new List<String>();
				bool exists = false;
				bool primariesExist = false;

				foreach (var item in mergedPhones)
				{
					purposes.Add(item.Purpose);
					if (item.Preference == 1) primariesExist = true;
					if (item.Telephone.Equals(phone.Telephone))
					{
						exists = true;
						break;
					}
				}

				if (!exists)
					mergedPhones.Add(phone
						.WithPurpose(getPurpose(phone.Purpose, purposes.ToArray()))
						.WithPreference(primariesExist ? phone.Preference : 1));
			}
		}

		/// <summary>
		/// Addresses match on equal City and Street. A match is replaced by a combined address that
		/// keeps the existing entry's non-empty fields, fills its gaps from the incoming one, and
		/// takes the lower of the two preferences.
		/// </summary>
		private static void mergeAddresses(ICollection<ContactAddress> mergedAddresses, ICollection<ContactAddress> secondAddresses)
		{
			foreach (var address in secondAddresses)
			{
				var purposes = new List<String>();
				bool exists = false;
				bool primariesExist = false;

				foreach (var item in mergedAddresses)
				{
					purposes.Add(item.Purpose);
					if (item.Preference == 1) primariesExist = true;
					if (item.City.Equals(address.City) && item.Street.Equals(address.Street))
					{
						//overwrite
						var full = new ContactAddress(
							String.IsNullOrEmpty(item.MailingName) ? address.MailingName : item.MailingName,
							String.IsNullOrEmpty(item.Street) ? address.Street : item.Street,
							String.IsNullOrEmpty(item.City) ? address.City : item.City,
							String.IsNullOrEmpty(item.County) ? address.County : item.County,
							String.IsNullOrEmpty(item.Country) ? address.Country : item.Country,
							String.IsNullOrEmpty(item.Zip) ? address.Zip : item.Zip,
							String.IsNullOrEmpty(item.Purpose) ? address.Purpose : item.Purpose,
							String.IsNullOrEmpty(item.Description) ? address.Description : item.Description,
							String.IsNullOrEmpty(item.GEO) ? address.GEO : item.GEO,
							Math.Min(address.Preference, item.Preference));

						// Remove then Add moves the combined address to the end of the collection;
						// the break that follows leaves the loop before the changed collection is
						// enumerated again.
						mergedAddresses.Remove(item);
						mergedAddresses.Add(full);

						exists = true;
						break;
					}
				}

				if (!exists)
					mergedAddresses.Add(
						address.WithPurpose(getPurpose(address.Purpose, purposes.ToArray()))
						.WithPreference(primariesExist ? address.Preference : 1));
			}
		}

		/// <summary>
		/// IMs match on both IMType and SpecificUin; unlike the other merges, no preference is
		/// assigned to added entries.
		/// </summary>
		private static void mergeIms(ICollection<ContactIM> mergedIMs, ICollection<ContactIM> secondIMs)
		{
			foreach (var im in secondIMs)
			{
				var purposes = new List<String>();
				bool exists = false;

				foreach (var item in mergedIMs)
				{
					purposes.Add(item.Purpose);
					if (item.IMType == im.IMType && item.SpecificUin == im.SpecificUin)
					{
						exists = true;
						break;
					}
				}

				if (!exists)
					mergedIMs.Add(im.WithPurpose(getPurpose(im.Purpose, purposes.ToArray())));
			}
		}

		/// <summary>
		/// Homepages are compared case-insensitively by URL against the merged HomePageURLs, and
		/// new ones are added to the composer's URIs collection.
		/// </summary>
		private static void mergeHomepages(ContactComposer mergedcontact, IEnumerable<ContactHomepage> secondHomepage)
		{
			foreach (var item in secondHomepage)
			{
				bool exists = false;
				foreach (var contact in mergedcontact.HomePageURLs)
				{
					if (contact.Url.Equals(item.Url, StringComparison.OrdinalIgnoreCase))
					{
						exists = true;
						break;
					}
				}
				if (!exists)
					mergedcontact.URIs.Add(item);

			}
		}

		/// <summary>
		/// Keeps the first spelling seen; later strings that differ only in case under the current
		/// culture are dropped.
		/// </summary>
		private static void mergeStringLists(ICollection<String> merged, ICollection<String> second)
		{
			foreach (var item in second)
			{
				bool exists = false;
				foreach (var str in merged)
				{
					if (item.Equals(str, StringComparison.CurrentCultureIgnoreCase))
					{
						exists = true;
						break;
					}
				}
				if (!exists)
					merged.Add(item);
			}
		}

		/// <summary>
		/// Returns the upper-cased purpose base with a suffix one higher than the number of
		/// existing purposes sharing that base. For example, "work_1" against ["WORK_1", "home_1"]
		/// strips to "WORK", counts 1 match and returns "WORK_2". Null or empty purposes are
		/// returned unchanged.
		/// </summary>
		private static String getPurpose(String purpose, String[] allPurposes)
		{
			if (String.IsNullOrEmpty(purpose)) return purpose;

			//remove numbers from url, if some
			int indexofNumber = purpose.LastIndexOf('_');
			// Only the text after the last underscore is dropped, so "FAX_WORK_3" compares as
			// "FAX_WORK", and a purpose with no underscore is compared whole.
			if (indexofNumber != -1)
				purpose = purpose.Substring(0, indexofNumber);
			purpose = purpose.ToUpper();
			int count = 0;
			foreach (var temp in allPurposes)
			{
				String pur = temp;
				indexofNumber = pur.LastIndexOf('_');
				if (indexofNumber != -1)
					pur = pur.Substring(0, indexofNumber);

				if (pur.ToUpper() == purpose)
					count++;
			}

			return String.Format("{0}_{1}", purpose, (count + 1));
		}
		#endregion

		#region Distribution List

		/// <summary>
		/// Collects one address per member: the member's own email, or, when that is null, the
		/// primary email of the contact found by the member's address string as a component UID.
		/// Empty results are skipped. If nothing is found, the list's own Email1Address is used as
		/// the single entry.
		/// </summary>
		public static List<String> GetEmailsFromDistributionList(ContactItem contact, Func<Folder> getDefaultFolderContact)
		{
			List<String> emailsInDistributionList = new List<string>();
			foreach (ContactMember member in contact.Members)
			{
				string email = member.Email;

				if (email is null)
				{
					// Physical folders are mapped to their contact substitute folder; otherwise
					// the caller's default-folder callback decides where to look, and a null
					// callback or folder skips the lookup.
					var containsFolder = contact.Folder.IsPhysical ? AccountUtils.GetSubstituteFolder(contact.Folder, FolderType.Contact) : getDefaultFolderContact?.Invoke();
					var contactRecipient = containsFolder?.ContactItems.FindItemByComponentUid(member.Address.OriginalString);
					if (contactRecipient != null)
					{
						email = contactRecipient.PrimaryEmailAddress;
					}
				}

				if (!string.IsNullOrEmpty(email))
				{
					emailsInDistributionList.Add(email);
				}
			}

			if (emailsInDistributionList.Count == 0 && !string.IsNullOrEmpty(contact.Email1Address))
			{
				emailsInDistributionList.Add(contact.Email1Address);
			}

			return emailsInDistributionList;
		}

		/// <summary>
		/// Synchronous wrapper: the default folder is fetched synchronously, wrapped in a completed
		/// task, and the async version is waited on for its result.
		/// </summary>
		public static IEnumerable<DistributionMember> GetDistributionMembers(IContact contact, AccountManager accountManager, Func<Folder> getDefaultFolderContact, int maxCount = -1)
		{
			return GetDistributionMembersAsync(contact, accountManager, () =>
			{
				var folder = getDefaultFolderContact?.Invoke();
				return Task.FromResult(folder);
			}, maxCount).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Resolves each list member into a DistributionMember, linked to a stored contact where
		/// one can be found and otherwise built from name and email. Entries that Contains already
		/// reports as present are not added again. A negative maxCount means no limit.
		/// </summary>
		public static async Task<IEnumerable<DistributionMember>> GetDistributionMembersAsync(IContact contact, AccountManager accountManager, Func<Task<Folder>> getDefaultFolderContactAsync, int maxCount = -1)
		{
			List<DistributionMember> members = new List<DistributionMember>();
			foreach (ContactMember member in contact.Members)
			{
				// Members addressed by an absolute mailto URI are looked up by email across the
				// account manager; other addresses are treated as component UIDs of a stored
				// contact.
				if (member.Address.IsAbsoluteUri && member.Address.Scheme == "mailto")
				{
					string email = member.Email;
					if (!string.IsNullOrWhiteSpace(email))
					{
						bool added = false;

						// find in all folders on mail name
						var contactRecipientItems = new List<ContactItem>(accountManager.FindContactByEmail(email));
						foreach (var contactRecipient in contactRecipientItems)
						{
							// Only the first match of type Contact is used, so a distribution list
							// sharing the same email is never taken as the recipient.
							if (contactRecipient.Type == ContactType.Contact)
							{
								DistributionMember memberToAdd = new(contactRecipient, email);

								if (!members.Contains(memberToAdd))
								{
									members.Add(memberToAdd);
								}

								added = true;
								break;
							}
						}

						// not found in folders, just we know email address & display name
						if (!added)
						{
							// Fallback when no stored contact has this email: a null common name
							// becomes an empty string so the member still has a display name.
							DistributionMember member2Add = new(member.CommonName ?? string.Empty, email);

							if (!members.Contains(member2Add))
							{
								members.Add(member2Add);
							}
						}
					}
				}
				else
				{
					//try to get contact
					try
					{
						string commonName = member.CommonName;

						bool added = false;
						if (contact is ContactItem item)
						{
							// The folder choice matches GetEmailsFromDistributionList; the async
							// callback is awaited only for non-physical folders.
							var containsFolder = item.Folder.IsPhysical ? AccountUtils.GetSubstituteFolder(item.Folder, FolderType.Contact) : (getDefaultFolderContactAsync != null ? await getDefaultFolderContactAsync.Invoke() : null);
							var contactRecipient = containsFolder?.ContactItems.FindItemByComponentUid(member.Address.OriginalString);
							if (contactRecipient != null)
							{
								// The member's own email is preferred when present; otherwise the
								// constructor without an email is used.
								DistributionMember memberToAdd = (member.Email is not null)? new(contactRecipient, member.Email): new(contactRecipient);

								if (!members.Contains(memberToAdd))
								{
									members.Add(memberToAdd);
								}

								added = true;
							}
						}

						// Also reached when contact is not a ContactItem, since only ContactItem
						// exposes a folder to search.
						if (!added)
						{
							DistributionMember memberToAdd = new(commonName ?? string.Empty, member.Email ?? string.Empty);

							if (!members.Contains(memberToAdd))
							{
								members.Add(memberToAdd);
							}
						}
					}
					catch(FormatException)
					{
						//cant parse
					}
				}

				// The check runs after each member, so with maxCount 0 the first member is still
				// processed before the loop stops.
				if (maxCount >= 0 && members.Count >= maxCount)
				{
					break;
				}
			}

			return members;
		}

		/// <summary>
		/// Replaces the list's members entirely: Emails and Members are cleared first, then rebuilt
		/// from members. Only distribution lists are accepted; any other type throws
		/// NotSupportedException.
		/// </summary>
		public static void SaveMembersToDistributionList(IContact distributionList, ICollection<DistributionMember> members, Folder listFolder)
		{
			if (distributionList.Type != ContactType.DistributionList)
				throw new NotSupportedException();

			// Speed up recursive updates of the AllItems.
			var listFolderContactsItem = distributionList as ContactItem;
			listFolderContactsItem?.BeginUpdate();

			distributionList.Emails.Clear();
			distributionList.Members.Clear();
			foreach (var member in members)
			{
				// Contacts stored in the list's own folder with a component UID are saved as a UID
				// reference. Everyone else is saved as a mailto URI built from the member's email.
				if (member.Contact is not null && member.Contact.Folder == listFolder && !string.IsNullOrEmpty(member.Contact.ComponentUid))
				{
					distributionList.Members.Add(
						new ContactMember(
							new Uri(member.Contact.ComponentUid, UriKindRelativeOrAbsolute),
							member.Email,
							member.DisplayName ?? string.Empty));
				}
				else
				{
					// If the mailto URI cannot be created, the member is dropped silently; only
					// this branch checks for duplicates before adding.
					if (Uri.TryCreate("mailto:" + member.Email, UriKindRelativeOrAbsolute, out var uri))
					{
						ContactMember memberToAdd = new(
						uri,
						member.Email,
						member.DisplayName ?? string.Empty);

						if (!distributionList.Members.Contains(memberToAdd))
						{
							distributionList.Members.Add(memberToAdd);
						}
					}
				}
			}

			// Pairs with BeginUpdate above; both calls are skipped when the list is not a
			// ContactItem.
			listFolderContactsItem?.EndUpdate();
		}
		#endregion

		#region Send emails

		/// <summary>
		/// Synchronous entry point: checks the contacts and calls confirmNoEmail with the names of
		/// those without email, and returns true when none lack one.
		/// </summary>
		public static bool SendEmail(
			IEnumerable<ContactItem> contacts,
			ContactItem focused,
			ContactEmail selectedEmail,
			Func<String, bool> confirmNoEmail)
		{
			return SendEmail(contacts, focused, selectedEmail, true, confirmNoEmail);
		}

		/// <summary>
		/// Async counterpart: the same shared check, with a completed true task as the result when
		/// every contact has an address.
		/// </summary>
		public static Task<bool> SendEmailAsync(
			IEnumerable<ContactItem> contacts,
			ContactItem focused,
			ContactEmail selectedEmail,
			Func<String, Task<bool>> confirmNoEmail)
		{
			return SendEmail(contacts, focused, selectedEmail, Task.FromResult(true), confirmNoEmail);
		}

		/// <summary>
		/// Generic over the result type so the sync and async entry points share one body. Display
		/// names of contacts without email are joined as "\"A\", \"B\"" within 300 characters. If
		/// any are missing, confirmNoEmail's result is returned; otherwise validResult is.
		/// </summary>
		private static T SendEmail<T>(
			IEnumerable<ContactItem> contacts,
			ContactItem focused,
			ContactEmail selectedEmail,
			T validResult,
			Func<String, T> confirmNoEmail)
		{
			List<String> contactsWithNoEmail = new List<String>();
			foreach (var contact in contacts)
				if (!HasMailAddress(contact))
					contactsWithNoEmail.Add(contact.Name.DisplayName);

			if (contactsWithNoEmail.Count > 0)
			{
				//ask user
				StringBuilder contactsStr = new StringBuilder();
				int i;
				for (i = 0; i < contactsWithNoEmail.Count; i++)
				{
					string full;

					// Maximum email.Subject.Length is 300
					int maxLen = 300 - contactsStr.Length - ((i > 0) ? 4 : 2);

					if (maxLen >= contactsWithNoEmail[i].Length)
					{
						full = contactsWithNoEmail[i];
					}
					else if (maxLen > 3)
					{
						full = $"{contactsWithNoEmail[i][..(maxLen - 1)]}…";
					}
					else
					{
						// Too little room for a useful truncation; the remaining names are
						// represented by the trailing ", …" appended below.
						break;
					}

					if (i > 0)
						contactsStr.Append(", ");
					contactsStr.AppendFormat("\"{0}\"", full);
				}

				if (i < contactsWithNoEmail.Count)
					contactsStr.Append(", …");

				return confirmNoEmail(contactsStr.ToString());
			}

			return validResult;
		}

		/// <summary>
		/// A distribution list with at least one member counts as having an address; a list with no
		/// members, like any contact, falls back to whether it has any Emails entries.
		/// </summary>
		public static bool HasMailAddress(IContact item)
		{
			if (item.Type == ContactType.DistributionList)
				if (item.Members.Any())
					return true;
			return item.Emails.Any();
		}
		#endregion

		#region EmailType,URLType,PhoneType,AddressType Name


		/// <summary>
		/// Splits a purpose such as "WORK_2" into base "WORK" and number "2". The base selects a
		/// localized format and the number fills its {0}. A number of "1" is blanked, so "HOME_1"
		/// yields just the home label, trimmed.
		/// </summary>
		public static string GetEmailTypeNameFromPurpose(string purpose, IResources resources)
		{
			int indexofNumber = purpose.LastIndexOf('_');
			string number = string.Empty;
			if (indexofNumber != -1)
			{
				number = purpose[(indexofNumber + 1)..];
				purpose = purpose[..indexofNumber];
			}
			if (number == "1")
				number = string.Empty;

			string format;
			switch (purpose.ToUpper())
			{
				case "EMAIL":
					format = resources.Email.RemoveMnemonic();
					break;

				case "WORK":
					format = resources.EmailWork.RemoveMnemonic();
					break;

				case "HOME":
					format = resources.EmailHome.RemoveMnemonic();
					break;

				default:
					// Braces in the purpose are doubled because this result is used as a format
					// string again below; the second Format turns them back into single braces.
					format = String.Format(resources.FormatGeneral, purpose.Replace('_', ' ').Replace("{", "{{").Replace("}", "}}").FirstLetterUpper());
					break;
			}
			return String.Format(format, number).Trim();
		}

		/// <summary>
		/// Same split-and-format scheme as GetEmailTypeNameFromPurpose, with URL purposes;
		/// "WEBPAGE"/"URL" and "HOMEPAGE"/"HOME" share labels.
		/// </summary>
		public static string GetURLTypeNameFromPurpose(string purpose, IResources resources)
		{
			//remove numbers from url, if some
			int indexofNumber = purpose.LastIndexOf('_');
			string number = string.Empty;
			if (indexofNumber != -1)
			{
				number = purpose[(indexofNumber + 1)..];
				purpose = purpose[..indexofNumber];
			}
			if (number == "1")
				number = string.Empty;

			string format;
			switch (purpose.ToUpper())
			{
				case "WEBPAGE":
				case "URL":
					format = resources.URLWebPage.RemoveMnemonic();
					break;

				case "FBURL":
					format = resources.URLFreeBusy.RemoveMnemonic();
					break;

				case "CALURI":
					format = resources.URICalendar.RemoveMnemonic();
					break;

				case "CALDRURI":
					format = resources.URICalendarRequest.RemoveMnemonic();
					break;

				case "WORK":
					format = resources.UriWork.RemoveMnemonic();
					break;

				case "PROFILE":
					format = resources.UriProfile.RemoveMnemonic();
					break;

				case "HOMEPAGE":
				case "HOME":
					format = resources.UriHomepage.RemoveMnemonic();
					break;

				case "OTHER":
					format = resources.UriOther.RemoveMnemonic();
					break;

				default:
					format = String.Format(resources.FormatGeneral, purpose.Replace('_', ' ').Replace("{", "{{").Replace("}", "}}").FirstLetterUpper());
					break;
			}
			return String.Format(format, number).Trim();
		}

		/// <summary>
		/// Same split-and-format scheme, with telephone purposes; combined purposes such as
		/// "FAXWORK" have their own labels.
		/// </summary>
		public static string GetPhoneTypeNameFromPurpose(string purpose, IResources resources)
		{
			//remove numbers from url, if some
			int indexofNumber = purpose.LastIndexOf('_');
			string number = string.Empty;
			if (indexofNumber != -1)
			{
				number = purpose[(indexofNumber + 1)..];
				purpose = purpose[..indexofNumber];
			}
			if (number == "1")
				number = string.Empty;


			string format;
			switch (purpose.ToUpper())
			{
				/*
                 * "VOICE" - Indicates a voice telephone number.
                 * "FAX" - Indicates a facsimile telephone number.
                 * "MSG" - Indicates a messaging telephone number.
                 * "CELL" - Indicates a mobile telephone number.
                 * "PAGER" - Indicates a paging device telephone number.
                 * "BBS" - Indicates a bulletin board system telephone number.
                 * "CAR" - Indicates a car-phone telephone number.
                 * "ISDN" - Indicates an ISDN service telephone number.
                 * "VIDEO" - Indicates a video conferencing telephone number.
                 * "WORK" - Indicates a work telephone number.
                 * "HOME" - Indicates a home telephone number.
                 * "dom1" - Domestic. The destination country is the same as the originating country.
                 * */
				case "WORK":
					format = resources.PhoneWork.RemoveMnemonic();
					break;

				case "FAXWORK":
					format = resources.PhoneFaxWork.RemoveMnemonic();
					break;

				case "CAR":
					format = resources.PhoneCar.RemoveMnemonic();
					break;

				case "COMPANY":
					format = resources.PhoneCompany.RemoveMnemonic();
					break;

				case "HOME":
					format = resources.PhoneHome.RemoveMnemonic();
					break;

				case "FAXHOME":
					format = resources.PhoneFaxHome.RemoveMnemonic();
					break;

				case "FAXOTHER":
					format = resources.PhoneFaxOther.RemoveMnemonic();
					break;

				case "OTHER":
					format = resources.PhoneOther.RemoveMnemonic();
					break;

				case "PRIMARY":
					format = resources.PhonePrimary.RemoveMnemonic();
					break;

				case "CELL":
					format = resources.PhoneCell.RemoveMnemonic();
					break;

				case "ASSISTANT":
					format = resources.PhoneAssistant.RemoveMnemonic();
					break;

				case "ISDN":
					format = resources.PhoneISDN.RemoveMnemonic();
					break;

				default:
					format = String.Format(resources.FormatGeneral, purpose.Replace('_', ' ').Replace("{", "{{").Replace("}", "}}").FirstLetterUpper());
					break;
			}
			return String.Format(format, number).Trim();
		}

		/// <summary>
		/// Same split-and-format scheme for addresses, where "OTHER" maps to the default address
		/// label.
		/// </summary>
		public static string GetAddressTypeNameFromPurpose(string purpose, IResources resources)
		{
			//remove numbers from url, if some
			int indexofNumber = purpose.LastIndexOf('_');
			string number = string.Empty;
			if (indexofNumber != -1)
			{
				number = purpose[(indexofNumber + 1)..];
				purpose = purpose[..indexofNumber];
			}
			if (number == "1")
				number = string.Empty;

			string format;
			switch (purpose.ToUpper())
			{
				case "HOME":
					format = resources.AddressHome.RemoveMnemonic();
					break;

				case "WORK":
					format = resources.AddressWork.RemoveMnemonic();
					break;

				case "OTHER":
					format = resources.AddressDefault.RemoveMnemonic();
					break;

				default:
					format = string.Format(resources.FormatGeneral, purpose.Replace('_', ' ').Replace("{", "{{").Replace("}", "}}").FirstLetterUpper());
					break;
			}
			return string.Format(format, number).Trim();
		}
		#endregion

		#region Is-check functions

		/// <summary>
		/// True only for contacts in a contact-type folder whose account is an IIMAccount; a null
		/// folder gives false.
		/// </summary>
		public static bool IsIMContact(ContactItem contact)
		{
			if (contact.Folder != null && contact.Folder.Type == FolderType.Contact && contact.Folder.Account is IIMAccount)
				return true;
			return false;
		}

		/// <summary>
		/// Compared by reference with the account manager's recipients-history folder.
		/// </summary>
		public static bool IsRecipientsHistoryContact(ContactItem contact, AccountManager accountManager)
		{
			return contact.Folder == accountManager.RecipientsHistoryFolder;
		}

		/// <summary>
		/// True when at least one changed property is outside the six internal bookkeeping names;
		/// an empty list or a list of only those names gives false.
		/// </summary>
		public static bool IsRelevantContactChange(IReadOnlyList<string> propertyNames)
		{
			var isRelevantChange = false;

			// Ignore internal DB changes.
			foreach (var propertyName in propertyNames)
			{
				if (propertyName == "uniqueId" || propertyName == "versionId" ||
					propertyName == "syncFlags" || propertyName == "componentUid" ||
					propertyName == "componentSequence" || propertyName == "componentDtStamp")
				{
					continue;
				}

				isRelevantChange = true;
			}

			return isRelevantChange;
		}
		#endregion
	}
}
