/*
 * Wraps one telephone record of a contact, either an existing storage object or a new one built
 * from another IContactTelephone. Setters change the record only when the value differs, inside
 * the parent's BeginUpdate and EndUpdate pair, and report the field name through UpdateField.
 * IsEmpty answers from the stored record.
 */
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact
{
	public class ContactTelephone : RenriVel.Contact.IContactTelephone
	{
		/// <summary>
		/// Internal, so other code in the assembly can reach the parent and the stored record
		/// behind this wrapper.
		/// </summary>
		internal ContactItem parentItem;
		internal Data.ContactTelephone dataObject;
		
		public ContactTelephone(Data.ContactTelephone storageItem, ContactItem parentItem)
		{
			this.dataObject = storageItem;
			this.parentItem = parentItem;
		}
		
		/// <summary>
		/// Backs the wrapper with a new Data.ContactTelephone built from the passed telephone, not
		/// with the passed object itself.
		/// </summary>
		public ContactTelephone(RenriVel.Contact.IContactTelephone telephone, ContactItem parentItem)
		{
			this.parentItem = parentItem;
			this.dataObject = new Data.ContactTelephone(0, telephone);
		}

		#region IContactTelephone Members

	
		public string Description
		{
			get { return dataObject.Description; }
			set
			{
				if (Description != value)
				{
					parentItem.BeginUpdate();
					dataObject.Description = value;
					parentItem.UpdateField(this, "description");
					parentItem.EndUpdate();
				}
			}
		}

		public string Prefix
		{
			get { return dataObject.Prefix; }
			set
			{
				if (Prefix != value)
				{
					parentItem.BeginUpdate();
					dataObject.Prefix = value;
					parentItem.UpdateField(this, "prefix");
					parentItem.EndUpdate();
				}
			}
		}

		public string Purpose
		{
			get { return dataObject.Purpose; }
			set
			{
				if (Purpose != value)
				{
					parentItem.BeginUpdate();
					dataObject.Purpose = value;
					parentItem.UpdateField(this, "purpose");
					parentItem.EndUpdate();
				}
			}
		}

		public string Suffix
		{
			get { return dataObject.Suffix; }
			set
			{
				if (Suffix != value)
				{
					parentItem.BeginUpdate();
					dataObject.Suffix = value;
					parentItem.UpdateField(this, "suffix");
					parentItem.EndUpdate();
				}
			}
		}

		public string Telephone
		{
			get { return dataObject.Telephone; }
			set
			{
				if (Telephone != value)
				{
					parentItem.BeginUpdate();
					dataObject.Telephone = value;
					parentItem.UpdateField(this, "telephone");
					parentItem.EndUpdate();
				}
			}
		}

		public bool IsPrimary
		{
			get { return dataObject.IsPrimary; }
			set
			{
				// Only this record's flag changes here; the contact's other telephones are left as
				// they are.
				if (IsPrimary != value)
				{
					parentItem.BeginUpdate();
					dataObject.IsPrimary = value;
					parentItem.UpdateField(this, "isPrimary");
					parentItem.EndUpdate();
				}
			}
		}

		#endregion

		/// <summary>
		/// Virtual so subclasses can redefine emptiness; by default the stored record decides.
		/// </summary>
		public virtual bool IsEmpty()
		{
			return dataObject.IsEmpty();
		}
	}
}
