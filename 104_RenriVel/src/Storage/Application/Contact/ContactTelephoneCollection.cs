/*
 * Maps a contact's stored telephone records to ContactTelephone wrappers. Each wrapper is built on
 * first enumeration and cached in the inherited items map, keyed by the stored record, so the same
 * record always yields the same wrapper.
 */
using System.Collections.Generic;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact
{
	public class ContactTelephoneCollection : DependentItemCollection<RenriVel.Contact.IContactTelephone, ContactItem, IContactRepositoryItem>
	{
		public ContactTelephoneCollection(ContactItem parentItem)
			: base(parentItem)
		{
		}
		
		public override int Count
		{
			// Count reads the stored list directly, so records not yet enumerated are included.
			get { return parentItem.DataObject.Telephones.Count; }
		}

		public override IEnumerator<RenriVel.Contact.IContactTelephone> GetEnumerator()
		{
			foreach (Data.ContactTelephone item in parentItem.DataObject.Telephones)
			{
				RenriVel.Contact.IContactTelephone telephoneItem;

				if (!items.TryGetValue(item, out telephoneItem))
				{
					telephoneItem = new ContactTelephone(item, parentItem);
					items[item] = telephoneItem;
				}

				yield return telephoneItem;
			}
		}
		
		/// <summary>
		/// Wraps a telephone handed in through the base class in a new ContactTelephone backed by a
		/// fresh storage record, outside the cache.
		/// </summary>
		protected override RenriVel.Contact.IContactTelephone CreateApplicationItem(RenriVel.Contact.IContactTelephone item)
		{
			return new ContactTelephone(item, parentItem);
		}
	}
}
