using System;

using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact {
	/// <summary>Represents a contact email.</summary>
	public class ContactEmail : IContactEmail {
		/// <summary>The parent contact item.</summary>
		internal ContactItem parentItem;

		/// <summary>Initializes a new instance of the ContactEmail class.</summary>
		/// <param name="storageItem">The email object from the data object that should be reference in the new item.</param>
		/// <param name="parentItem">The parent contact item of this email.</param>
		public ContactEmail(Data.ContactEmail storageItem, ContactItem parentItem) {
			this.dataObject = storageItem;
			this.parentItem = parentItem;
		}

		#region IEmail Members
		/// <summary>Initializes a new instance of the ContactEmail class.</summary>
		/// <param name="email">The email the new contact email should be created from.</param>
		/// <param name="parentItem">The parent contact item of this email.</param>
		public ContactEmail(IContactEmail email, ContactItem parentItem) {
			this.parentItem = parentItem;
			// A new storage object is built from the given e-mail with zero for the first and
			// third arguments and DateTime.MinValue for the fourth argument.
			this.dataObject = new Data.ContactEmail(0, email, 0, DateTime.MinValue);
		}

		/// <summary>The underlying storage object.</summary>
		internal RenriVel.Storage.Data.ContactEmail dataObject;

		/// <summary>Gets or sets the description.</summary>
		public string Description {
			get { return this.dataObject.Description; }
			set {
				// An unchanged value returns early. Otherwise BeginUpdate and EndUpdate enclose
				// the write and the field report; EndUpdate is skipped if UpdateField throws.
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

		/// <summary>Gets or sets the email address.</summary>
		public MailAddress Email {
			get { return this.dataObject.Email; }
			set {
				// != on MailAddress compares as the operator defines it for that type, or by
				// reference if it defines none.
				if(this.Email != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.Email = value;
					// Changing the address also reports displayName as changed, so anything that
					// shows the display name is refreshed.
					this.parentItem.UpdateField(
						this,
						"email",
						"displayName");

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

		/// <summary>Gets or sets whether this is the primary email.</summary>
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

		/// <summary>Gets or sets the number of messages sent to this email.</summary>
		public int SendCount {
			get { return this.dataObject.SendCount; }
			set {
				if(this.SendCount != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.SendCount = value;
					this.parentItem.UpdateField(
						this,
						"sendCount");

					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>Gets or sets when a message was last sent to this email.</summary>
		public DateTime LastSend {
			get { return this.dataObject.LastSend; }
			set {
				if(this.LastSend != value) {
					this.parentItem.BeginUpdate();
					this.dataObject.LastSend = value;
					this.parentItem.UpdateField(
						this,
						"lastSend");

					this.parentItem.EndUpdate();
				}
			}
		}
		#endregion
	}
}
