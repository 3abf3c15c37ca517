using RenriVel.Contact;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact {
	/// <summary>Represents a contact address.</summary>
	public class ContactAddress : IContactAddress {
		/// <summary>The parent contact item.</summary>
		internal ContactItem parentItem;

		/// <summary>Initializes a new instance of the ContactAddress class.</summary>
		/// <param name="storageItem">The address object from the data object that should be referenced in the new item.</param>
		/// <param name="parentItem">The parent contact item of this address.</param>
		public ContactAddress(Data.ContactAddress storageItem, ContactItem parentItem) {
			// The wrapper shares the storage object, so edits land directly in the parent
			// contact's data.
			this.dataObject = storageItem;
			this.parentItem = parentItem;
		}

		/// <summary>Initializes a new instance of the ContactAddress class.</summary>
		/// <param name="address">The address the new contact address should be created from.</param>
		/// <param name="parentItem">The parent contact item of this address.</param>
		public ContactAddress(IContactAddress address, ContactItem parentItem) {
			this.parentItem = parentItem;
			// The storage object is a new one built from the given address with a zero first
			// argument, so it is not yet the parent's stored row.
			this.dataObject = new Data.ContactAddress(0, address);
		}

		/// <summary>The underlying storage object.</summary>
		internal RenriVel.Storage.Data.ContactAddress dataObject;

		/// <summary>Gets or sets the city.</summary>
		public string City {
			get { return this.dataObject.City; }
			set {
				// An unchanged value returns early, so the parent gets no update and no field
				// notification.
				if(this.City != value) {
					// The parent's BeginUpdate and EndUpdate enclose the write and the field
					// report, so they end up as one update. If UpdateField throws, EndUpdate is
					// not reached.
					this.parentItem.BeginUpdate();
					this.dataObject.City = value;
					this.parentItem.UpdateField(
						this,
						"city");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the country.</summary>
		public string Country {
			get { return this.dataObject.Country; }
			set {
				if(this.Country != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Country = value;
					this.parentItem.UpdateField(
						this,
						"country");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the county.</summary>
		public string County {
			get { return this.dataObject.County; }
			set {
				if(this.County != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.County = value;
					this.parentItem.UpdateField(
						this,
						"county");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the description.</summary>
		public string Description {
			get { return this.dataObject.Description; }
			set {
				if(this.Description != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Description = value;
					this.parentItem.UpdateField(
						this,
						"description");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the mailing name.</summary>
		public string MailingName {
			get { return this.dataObject.MailingName; }
			set {
				if(this.MailingName != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.MailingName = value;
					this.parentItem.UpdateField(
						this,
						"mailingName");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the purpose.</summary>
		public string Purpose {
			get { return this.dataObject.Purpose; }
			set {
				if(this.Purpose != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Purpose = value;
					this.parentItem.UpdateField(
						this,
						"purpose");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the street.</summary>
		public string Street {
			get { return this.dataObject.Street; }
			set {
				if(this.Street != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Street = value;
					this.parentItem.UpdateField(
						this,
						"street");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the zip code.</summary>
		public string Zip {
			get { return this.dataObject.Zip; }
			set {
				if(this.Zip != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Zip = value;
					this.parentItem.UpdateField(
						this,
						"zip");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets the geographic position.</summary>
		public string GEO {
			get { return this.dataObject.GEO; }
			set {
				if(this.GEO != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.GEO = value;
					this.parentItem.UpdateField(
						this,
						"geo");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets whether this is the primary address.</summary>
		public bool IsPrimary {
			get { return this.dataObject.IsPrimary; }
			set {
				if(this.IsPrimary != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.IsPrimary = value;
					this.parentItem.UpdateField(
						this,
						"isPrimary");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Determines whether all the properties of the address are empty.</summary>
		/// <returns>True if all properties are empty; false otherwise.</returns>
		public bool IsEmpty() {
			// Empty means null or "". IsPrimary is not checked, so an address with only the
			// primary flag set still counts as empty.
			return
				string.IsNullOrEmpty(this.MailingName) &&
				string.IsNullOrEmpty(this.Street) &&
				string.IsNullOrEmpty(this.City) &&
				string.IsNullOrEmpty(this.County) &&
				string.IsNullOrEmpty(this.Country) &&
				string.IsNullOrEmpty(this.Zip) &&
				string.IsNullOrEmpty(this.Purpose) &&
				string.IsNullOrEmpty(this.Description) &&
				string.IsNullOrEmpty(this.GEO);
		}
	}
}
