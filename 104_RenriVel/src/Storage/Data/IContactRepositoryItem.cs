using System;
using System.Drawing;
using System.Collections.Generic;
using RenriVel.Storage.Application.Contact;
using RenriVel.Contact;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.iCalendar;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represent a contact item stored in the storage.
	/// </summary>
	public interface IContactRepositoryItem : IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem, ICategorizableRepositoryItemInternal
	{
		/// <summary>
		/// Gets or sets the item flags determining specific state for this item.
		/// </summary>
		ContactObjectFlags Flags { get; set;}
		
		/// <summary>
		/// Gets the type of <see cref="IContactRepositoryItem"/> instance.
		/// </summary>
		ContactType Type { get;}
		
		/// <summary>
		/// Sensitivity of the contact.
		/// </summary>
		ScheduleClass Class { get;set;}
		
		/// <summary>
		/// Structured name parts of the contact.
		/// </summary>
		ContactName Name { get;}
		
		/// <summary>
		/// Gets or sets the birth date of the contact.
		/// </summary>
		DateTime Birthday { get; set; }

		/// <summary>
		/// Gender of the contact.
		/// </summary>
		Gender Gender { get; set; }
		
		/// <summary>
		/// Gets or sets a string that determines how a contact is stored in book sorting order 
		/// such as the alias such as "John, Doe" vs "Doe, John"
		/// </summary>
		string FileAs { get; set; }

		/// <summary>
		/// Mailing list subscribe, unsubscribe and help addresses for a contact that stands for a
		/// list.
		/// </summary>
		string ListSubscribe { get; set; }
		string ListUnsubscribe { get; set; }
		string ListHelp { get; set; }

		/// <summary>
		/// Detail collections; change them through the Add and Remove methods below so the
		/// repository stays in step.
		/// </summary>
		ICollection<ContactEmail> Emails { get; }
		ICollection<ContactHomepage> HomePages { get; }
		ICollection<ContactTelephone> Telephones { get; }
		ICollection<ContactAddress> Addresses { get; }
		ICollection<ContactIM> InstantMessengers { get; }

		/// <summary>
		/// Gets or sets any comment associated with the specified instance.
		/// </summary>
		string Comment { get;set;}

		/// <summary>
		/// Gets or sets a description of the instance.
		/// </summary>
		string Description { get; set; }
		
		/// <summary>
		/// Gets or sets the organization name.
		/// </summary>
		string Organization { get;set;}
		
		/// <summary>
		/// Gets or sets the title of the contact.
		/// </summary>
		string Title { get;set;}

		/// <summary>
		/// Gets the collection of languages associated with the contact.
		/// </summary>
		IList<string> LanguageList { get;}

		/// <summary>
		/// Gets or sets a <see cref="Image"/> avatar.
		/// </summary>
		Image Avatar { get;set;}

		/// <summary>
		/// Gets or sets the name of the contact's assistant. 
		/// </summary>
		string AssistantsName { get;set;}

		/// <summary>
		/// Gets or sets the phone number of the contact's assistant. 
		/// </summary>
		string AssistantsPhone { get;set;}

		/// <summary>
		/// Gets or sets the name of the contact's manager. 
		/// </summary>
		string ManagersName { get;set;}

		/// <summary>
		/// Gets or sets the contact's manager's phone number. 
		/// </summary>
		string ManagersPhone { get;set;}

		/// <summary>
		/// Gets or sets the name of individual from whom this contactwas referred. 
		/// </summary>
		string ReferredBy { get;set;}

		/// <summary>
		/// Gets or sets the name(s) of the contact's spouse.
		/// </summary>
		string Spouse { get;set;}

		/// <summary>
		/// Gets or sets the names of sons and daughters of the contact.
		/// </summary>
		string Children { get;set;}

		/// <summary>
		/// Gets or sets the anniversary date of the contact.
		/// </summary>
		DateTime Anniversary { get;set;}

		/// <summary>
		/// Free-text hobbies.
		/// </summary>
		string Hobbies { get; set;}

		/// <summary>
		/// Department within the organization.
		/// </summary>
		string Department { get; set;}

		/// <summary>
		/// Creation and last update times of the contact.
		/// </summary>
		DateTime Created { get; set;}
		DateTime Updated { get; set;}
		
		/// <summary>
		/// Gets or sets the profession of the contact.
		/// </summary>
		string Profession { get; set;}

		/// <summary>
		/// Gets or sets the office location of the contact.
		/// </summary>
		string Office { get; set;}

		/// <summary>
		/// Gets or sets a string that contains a bank account number for the contact.
		/// </summary>
		string BankAccount { get; set;}

		/// <summary>
		/// Each Add stores the entries through the repository and returns the ones it added.
		/// </summary>
		IEnumerable<ContactEmail> AddEmail(IEnumerable<ContactEmail> items);
		IEnumerable<ContactHomepage> AddHomepage(IEnumerable<ContactHomepage> items);
		IEnumerable<ContactTelephone> AddTelephone(IEnumerable<ContactTelephone> items);
		IEnumerable<ContactAddress> AddAddress(IEnumerable<ContactAddress> items);
		IEnumerable<ContactIM> AddIM(IEnumerable<ContactIM> items);
		
		/// <summary>
		/// Each Remove returns whether it removed the entries.
		/// </summary>
		bool RemoveEmail(IEnumerable<ContactEmail> items);
		bool RemoveHomepage(IEnumerable<ContactHomepage> items);
		bool RemoveTelephone(IEnumerable<ContactTelephone> items);
		bool RemoveAddress(IEnumerable<ContactAddress> items);
		bool RemoveIM(IEnumerable<ContactIM> items);

		/// <summary>
		/// Card form of the contact.
		/// </summary>
		Card Card { get;set;}

		/// <summary>
		/// Component uid that ties the contact to its card or remote copy.
		/// </summary>
		string ComponentUid { get;set;}
	}
}
