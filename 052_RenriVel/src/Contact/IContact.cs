/*
 * Describes a contact for the rest of the program: its kind and name, personal and business
 * details, and collections of telephones, addresses, emails, messengers, members, keys and URIs.
 * It also holds an avatar with its hash and card representations, and extends the attachments-item
 * contract. Collection properties have only getters, so callers change the returned collections
 * instead of replacing them; most scalar details are read-write.
 */
using System;
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.VObject;

namespace RenriVel.Contact
{
	public interface IContact : IAttachmentsItem
	{
		ContactType Type { get; }

		ContactClass PrivacyClass { get; set; }

		Gender Gender { get; set; }

		DateTime Birthday { get; set; }

		ContactName Name { get; set; }

		string FileAs { get; set; }

		string ListSubscribe { get; set; }

		string ListUnsubscribe { get; set; }

		string ListHelp { get; set; }

		ICollection<ContactHomepage> URIs { get; }

		IEnumerable<ContactHomepage> HomePageURLs { get; }

		IEnumerable<ContactHomepage> FreeBusyURIs { get; }

		IEnumerable<ContactHomepage> CalendarRequestURIs { get; }

		IEnumerable<ContactHomepage> CalendarURIs { get; }

		IEnumerable<ContactHomepage> PhotoURIs { get; }

		ICollection<ContactTelephone> Telephones { get; }

		ICollection<ContactAddress> Addresses { get; }

		ICollection<ContactEmail> Emails { get; }

		ICollection<ContactIM> InstantMessengers { get; }

		ICollection<ContactMember> Members { get; }

		ICollection<ContactKey> Keys { get; }

		string Comment { get; set; }

		string Description { get; set; }

		string Organization { get; set; }

		string Title { get; set; }

		ICollection<string> LanguageList { get; }

		byte[] Avatar { get; set; }

		/// <summary>
		/// ContactWithAddressAndAvatar reads this at construction to decide equality between its
		/// instances.
		/// </summary>
		string AvatarHash { get; set; }

		string BaseCaption { get; }

		string Caption { get; }

		string ComponentUid { get; }

		Card OriginalCard { get; }

		Card Card { get; }

		Card GetCard(Version version);

		string AssistantsName { get; set; }

		string AssistantsPhone { get; set; }

		string ManagersName { get; set; }

		string ManagersPhone { get; set; }

		string ReferredBy { get; set; }

		string Spouse { get; set; }

		string Children { get; set; }

		DateTime Anniversary { get; set; }

		string Hobbies { get; set; }

		string Department { get; set; }

		DateTime Created { get; set; }

		/// <summary>
		/// Unlike Created, this contract gives the update time no setter.
		/// </summary>
		DateTime Updated { get; }

		string Profession { get; set; }

		string Office { get; set; }

		string BankAccount { get; set; }

		string UserPreferenceMessage { get; set; }

		string UserPreferenceCall { get; set; }

		string UserPreferenceVideo { get; set; }

		string UserPreferenceMail { get; set; }

		bool HasAttachments { get; }

		/// <summary>
		/// Being an ISet, adding a name already present has no effect.
		/// </summary>
		ISet<string> CategoryNames { get; }

		ContactIM PrimaryIM { get; }
	}
}
