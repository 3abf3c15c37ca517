using System.Collections.Generic;

using RenriVel.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact {
	/// <summary>Represents a collection of contact address objects.</summary>
	public class ContactAddressCollection : DependentItemCollection<IContactAddress, ContactItem, IContactRepositoryItem> {
		/// <summary>Initializes a new instance of the ContactAddressCollection class.</summary>
		/// <param name="parentItem">The parent contact item of this collection.</param>
		public ContactAddressCollection(ContactItem parentItem) : base(parentItem) { }

		/// <summary>Gets the number of elements contained in the collection.</summary>
		/// <value>The number of elements contained in the collection.</value>
		public override int Count {
			// The count comes straight from the parent's storage list, so it includes entries the
			// enumerator has not wrapped yet.
			get { return this.parentItem.DataObject.Addresses.Count; }
		}

		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		public override IEnumerator<IContactAddress> GetEnumerator() {
			foreach(RenriVel.Storage.Data.ContactAddress item in this.parentItem.DataObject.Addresses) {
				IContactAddress addressItem;
				// Each storage object is wrapped at most once and the wrapper is reused, so
				// repeated enumerations return the same wrapper objects. Wrappers are never
				// removed from the map when their storage entry goes away.
				if(!this.items.TryGetValue(item, out addressItem)) {
					addressItem = new Application.Contact.ContactAddress(item, this.parentItem);
					this.items[item] = addressItem;
				}
				yield return addressItem;
			}
		}

		/// <summary>Creates a contact address of this collection from the specified address.</summary>
		/// <param name="item">The address to create the contact address from.</param>
		/// <returns>The new contact address.</returns>
		protected override IContactAddress CreateApplicationItem(IContactAddress item) {
			// Builds a fresh storage copy; it is not added to the parent's address list here.
			return new Application.Contact.ContactAddress(item, this.parentItem);
		}
	}
}
