using System.Collections.Generic;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.iCalendar;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Provides a storage repository for <see cref="ContactItem"/> objects.
	/// </summary>
	public interface IContactRepository : IRepository<IContactRepositoryItem>, ICategoriesItemRepository<IContactRepositoryItem>
	{
		#region Hierarchy

		/// <summary>
		/// Adds an email-address assigned to the contact to the storage.
		/// </summary>
		/// <param name="parentItem">The instance to add the item for.</param>
		/// <param name="items">The email-address to add.</param>
		/// <param name="targetList">The target <see cref="List{T}"/> to receive the data.</param>
		/// <returns>The added email entries.</returns>
		IEnumerable<ContactEmail> AddEmail(IContactRepositoryItem parentItem, IEnumerable<ContactEmail> items, List<ContactEmail> targetList);

		/// <summary>
		/// Same pattern as AddEmail for the other contact detail lists: stores the details and
		/// appends them to the parent's list.
		/// </summary>
		IEnumerable<ContactHomepage> AddHomepage(IContactRepositoryItem parentItem, IEnumerable<ContactHomepage> items, List<ContactHomepage> targetList);
		IEnumerable<ContactTelephone> AddTelephone(IContactRepositoryItem parentItem, IEnumerable<ContactTelephone> items, List<ContactTelephone> targetList);
		IEnumerable<ContactAddress> AddAddress(IContactRepositoryItem parentItem, IEnumerable<ContactAddress> items, List<ContactAddress> targetList);
		IEnumerable<ContactIM> AddIM(IContactRepositoryItem parentItem, IEnumerable<ContactIM> items, List<ContactIM> targetList);

		/// <summary>
		/// Loaders that fill the contact's detail collections from storage.
		/// </summary>
		List<ContactEmail> LoadEmails(IContactRepositoryItem parentItem);
		List<ContactHomepage> LoadHomePages(IContactRepositoryItem parentItem);
		List<ContactTelephone> LoadTelephones(IContactRepositoryItem parentItem);
		List<ContactAddress> LoadAddresses(IContactRepositoryItem parentItem);
		List<ContactIM> LoadIM(IContactRepositoryItem parentItem);

		/// <summary>
		/// Writes only the named properties of each detail entry back to storage.
		/// </summary>
		void ModifyEmail(IContactRepositoryItem parentItem, IEnumerable<ContactEmail> items, IEnumerable<string> propertyNames);
		void ModifyHomepage(IContactRepositoryItem parentItem, IEnumerable<ContactHomepage> items, IEnumerable<string> propertyNames);
		void ModifyTelephone(IContactRepositoryItem parentItem, IEnumerable<ContactTelephone> items, IEnumerable<string> propertyNames);
		void ModifyAddress(IContactRepositoryItem parentItem, IEnumerable<ContactAddress> items, IEnumerable<string> propertyNames);
		void ModifyIM(IContactRepositoryItem parentItem, IEnumerable<ContactIM> items, IEnumerable<string> propertyNames);

		#endregion

		#region Properties

		/// <summary>
		/// Raw property blob keyed by item oid, property name and property id; the caller
		/// serializes it.
		/// </summary>
		byte[] LoadProperty(ulong itemId, string propertyName, string propertyId);
		/// <summary>
		/// Stores a raw property blob under the same three-part key that LoadProperty reads.
		/// </summary>
		void StoreProperty(ulong itemId, string propertyName, string propertyId, byte[] propertyData);
		
		#endregion

		#region Search methods

		/// <summary>
		/// Finds the first Comtact associated with the specified IM identifier.
		/// </summary>
		/// <param name="id">The identifier to find contact for.</param>
		/// <returns>An associated <see cref="IContactRepositoryItem"/> instance if found; otherwise <c>null</c>.</returns>
		IContactRepositoryItem FindContactByIMId(ulong id);
		/// <summary>
		/// Returns every contact that holds the given IM identifier, not only the first.
		/// </summary>
		IEnumerable<IContactRepositoryItem> FindContactBySpecificUin(string uin);

		#endregion
	}
}
