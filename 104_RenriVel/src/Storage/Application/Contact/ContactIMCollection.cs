/*
 * Presents a contact's stored instant-messenger records as IContactIM wrappers. Each wrapper is
 * built the first time its record is enumerated and cached in the inherited items map, keyed by
 * the stored record, so later enumerations return the same objects.
 */
using System.Collections.Generic;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact
{
	public class ContactIMCollection : DependentItemCollection<RenriVel.Contact.IContactIM, ContactItem, IContactRepositoryItem>
	{
		public ContactIMCollection(ContactItem parentItem)
			: base(parentItem)
		{
		}
		
		public override int Count
		{
			// Count reads the stored list, so it also counts records that have not been wrapped
			// yet.
			get { return parentItem.DataObject.InstantMessengers.Count; }
		}

		public override IEnumerator<RenriVel.Contact.IContactIM> GetEnumerator()
		{
			foreach (Data.ContactIM item in parentItem.DataObject.InstantMessengers)
			{
				RenriVel.Contact.IContactIM IMItem;

				if (!items.TryGetValue(item, out IMItem))
				{
					// Building a wrapper queries the IM manager for status, so the cache keeps
					// this to once per stored record.
					IMItem = new ContactIM(item, parentItem);
					items[item] = IMItem;			
				}

				yield return IMItem;
			}
		}
		
		protected override RenriVel.Contact.IContactIM CreateApplicationItem(RenriVel.Contact.IContactIM item)
		{
			return new ContactIM(item, parentItem);
		}
	}
}
