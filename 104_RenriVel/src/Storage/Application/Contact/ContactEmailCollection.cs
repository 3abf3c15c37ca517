using System.Collections.Generic;

using RenriVel.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact {
	/// <summary>Represents a collection of contact email objects.</summary>
	public class ContactEmailCollection : DependentItemCollection<IContactEmail, ContactItem, IContactRepositoryItem> {
		/// <summary>Initializes a new instance of the ContactEmailCollection class.</summary>
		/// <param name="parentItem">The parent contact item of this collection.</param>
		public ContactEmailCollection(ContactItem parentItem) : base(parentItem) { }

		/// <summary>Gets the number of elements contained in the collection.</summary>
		/// <value>The number of elements contained in the collection.</value>
		public override int Count {
			// The count comes straight from the parent's e-mail list, so it includes entries that
			// have not been wrapped yet.
			get { return this.parentItem.DataObject.Emails.Count; }
		}

		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		public override IEnumerator<IContactEmail> GetEnumerator() {
			foreach(RenriVel.Storage.Data.ContactEmail item in this.parentItem.DataObject.Emails) {
				IContactEmail emailItem;
				// Each storage object gets one wrapper, which is cached and reused on later
				// enumerations. Wrappers for removed entries stay in the map.
				if(!this.items.TryGetValue(item, out emailItem)) {
					emailItem = new Application.Contact.ContactEmail(item, this.parentItem);
					this.items[item] = emailItem;
				}
				yield return emailItem;
			}
		}

		/// <summary>Creates a contact email of this collection from the specified email.</summary>
		/// <param name="item">The email to create the contact email from.</param>
		/// <returns>The new contact email.</returns>
		protected override IContactEmail CreateApplicationItem(IContactEmail item) {
			// The new wrapper holds a separate storage copy and is not added to the parent's list
			// here.
			return new Application.Contact.ContactEmail(item, this.parentItem);
		}
	}
}
