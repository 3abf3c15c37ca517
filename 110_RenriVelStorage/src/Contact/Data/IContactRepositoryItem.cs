using System;
using System.Collections.Generic;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.VObject;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Contact.Data
{
	/// <summary>
	/// Interface for contact items.
	/// Mutable counter-part of <see cref="T:RenriVel.Storage.Contact.Data.IImmutableContactRepositoryItem"/>.
	/// </summary>
	public interface IContactRepositoryItem : IRepositoryItemWithFolder, ISynchronizableRepositoryItem, ICategorizableRepositoryItem
	{
		#region Properties

		/// <summary>
		/// Contact type.
		/// </summary>
		ContactType							Type													{ get; }

		/// <summary>
		/// Contact class.
		/// </summary>
		ContactClass						Class													{ get; set; }

		/// <summary>
		/// Individual contact name.
		/// </summary>
		ContactName							Name													{ get; set; }

		/// <summary>
		/// Birthday.
		/// </summary>
		DateTime							Birthday												{ get; set; }

		/// <summary>
		/// Gender.
		/// </summary>
		Gender								Gender													{ get; set; }

		/// <summary>
		/// Sorting name for individual contact.
		/// Can also be company name for group contacts.
		/// </summary>
		string								FileAs													{ get; set; }

		/// <summary>
		/// Subscribes to mailing list.
		/// </summary>
		string								ListSubscribe											{ get; set; }

		/// <summary>
		/// Unsubscribes from mailing list.
		/// </summary>
		string								ListUnsubscribe											{ get; set; }

		/// <summary>
		/// Describes contact's mailing list.
		/// </summary>
		string								ListHelp												{ get; set; }

		/// <summary>
		/// Collection of e-mail addresses.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactEmail>			Emails													{ get; }

		/// <summary>
		/// Collection of homepage address.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactHomepage>		HomePages												{ get; }

		/// <summary>
		/// Collection of telephone numbers.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactTelephone>		Telephones												{ get; }

		/// <summary>
		/// Collection of street addresses.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactAddress>			Addresses												{ get; }

		/// <summary>
		/// Collection of instant messengers.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactIM>				InstantMessengers										{ get; }

		/// <summary>
		/// Collection of public keys.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<ContactKey>				Keys													{ get; }

		/// <summary>
		/// Personal comment about contact
		/// </summary>
		string								Comment													{ get; set; }

		/// <summary>
		/// Busness comment about contact
		/// </summary>
		string								Description												{ get; set; }

		/// <summary>
		/// Oraganization name
		/// </summary>
		string								Organization											{ get; set; }

		/// <summary>
		/// Person title within organization
		/// </summary>
		string								Title													{ get; set; }

		/// <summary>
		/// Collection of preferred languages for the contact.
		/// But never returns <see langword="null"/>.
		/// To set new value overwriting new values, call <see cref="M:RenriVel.Storage.Data.ImmutableValueCollection`1.Assign(System.Collections.Generic.ICollection{`0})" />.
		/// </summary>
		ICollection<string>					LanguageList											{ get; }

		/// <summary>
		/// Represents user profile image.
		/// This is <see langword="null"/>, if avatar is not set.
		/// </summary>
		byte[]								Avatar													{ get; set; }

		/// <summary>
		/// File hash of user profile image.
		/// This is <see langword="null"/>, if avatar is not set.
		/// </summary>
		string								AvatarHash												{ get; set; }

		/// <summary>
		/// Name of the individual's assistant
		/// </summary>
		string								AssistantsName											{ get; set; }

		/// <summary>
		/// Phone number of the individual's assistant
		/// </summary>
		string								AssistantsPhone											{ get; set; }

		/// <summary>
		/// Name of the individual's manager
		/// </summary>
		string								ManagersName											{ get; set; }

		/// <summary>
		/// Phone numner of the individual's manager
		/// </summary>
		string								ManagersPhone											{ get; set; }

		/// <summary>
		/// Name of the individual who referred this contact
		/// </summary>
		string								ReferredBy												{ get; set; }

		/// <summary>
		/// Name of the indivudal's spouse
		/// </summary>
		string								Spouse													{ get; set; }

		/// <summary>
		/// Names of the indivudal's children
		/// </summary>
		string								Children												{ get; set; }

		/// <summary>
		/// Wedding anniversary
		/// </summary>
		DateTime							Anniversary												{ get; set; }

		/// <summary>
		/// Hobbies for this individual
		/// </summary>
		string								Hobbies													{ get; set; }

		/// <summary>
		/// Department name where individual is employeed
		/// </summary>
		string								Department												{ get; set; }

		/// <summary>
		/// Date when contact was created
		/// </summary>
		DateTime							Created													{ get; set; }

		/// <summary>
		/// Date when contact was updated last
		/// </summary>
		DateTime							Updated													{ get; set; }

		/// <summary>
		/// Name of the individual's profession (i.e. Programmer)
		/// </summary>
		string								Profession												{ get; set; }

		/// <summary>
		/// Name of the office where indivitiual works (i.e. Button 29)
		/// </summary>
		string								Office													{ get; set; }

		/// <summary>
		/// Bank account for busness transactions
		/// </summary>
		string								BankAccount												{ get; set; }

		/// <summary>
		/// Prefered form of text only messages
		/// </summary>
		string								UserPreferenceMessage									{ get; set; }

		/// <summary>
		/// Prefered form of meassage through telephone
		/// </summary>
		string								UserPreferenceCall										{ get; set; }

		/// <summary>
		/// Prefered form of message through video messages
		/// </summary>
		string								UserPreferenceVideo										{ get; set; }

		/// <summary>
		/// Preferd form of mail messages
		/// </summary>
		string								UserPreferenceMail										{ get; set; }

		/// <summary>
		/// vCard version 3.0.
		/// But never returns <see langword="null"/>.
		/// </summary>
		Card								Card													{ get; set; }

		/// <summary>
		/// Unique identifier for importing/exporting properties
		/// </summary>
		string								ComponentUid											{ get; set; }

		/// <summary>
		/// Last time this contact was used for an outgoing message.
		/// </summary>
		DateTime							LastSend												{ get; set; }

		/// <summary>
		/// Number of times this contact was used for an outgoing message.
		/// </summary>
		int									SendCount												{ get; set; }

		#endregion
	}
}
