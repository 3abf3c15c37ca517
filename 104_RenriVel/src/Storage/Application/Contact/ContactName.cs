/*
 * Presents the name parts held in the parent contact's stored Name object through IContactName,
 * and keeps no state besides the parent reference. Each getter reads straight from
 * parentItem.DataObject.Name, so it always reflects whatever name object the parent currently
 * holds. Each setter assigns only when the value differs, wrapping the assignment in the parent's
 * BeginUpdate and EndUpdate with an UpdateField call that names the changed field.
 */
namespace RenriVel.Storage.Application.Contact
{
	public class ContactName : RenriVel.Contact.IContactName
	{
		private ContactItem parentItem;
		
		/// <summary>
		/// Internal, so only code in this assembly can attach a name view to a contact.
		/// </summary>
		internal ContactName(ContactItem parentItem)
		{
			this.parentItem = parentItem;
		}
		
		#region IContactName Members

		public string DisplayName
		{
			get { return parentItem.DataObject.Name.DisplayName;}
			set 
			{
				// String inequality compares contents, so setting "Ann" over "Ann" does nothing,
				// while null against an empty string counts as a change and is reported.
				if (parentItem.DataObject.Name.DisplayName != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.DisplayName = value;
					// UpdateField runs before EndUpdate, so the parent records the change while
					// its update is still open.
					parentItem.UpdateField(this, "displayName");
					parentItem.EndUpdate();
				}
			}
		}
		
		public string FirstName
		{
			get { return parentItem.DataObject.Name.FirstName;}
			set
			{
				if (parentItem.DataObject.Name.FirstName != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.FirstName = value;
					parentItem.UpdateField(this, "firstName");
					parentItem.EndUpdate();
				}
			}
		}

		public string Initials
		{
			get { return parentItem.DataObject.Name.Initials;}
			set 
			{
				if (parentItem.DataObject.Name.Initials != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.Initials = value;
					parentItem.UpdateField(this, "initials");
					parentItem.EndUpdate();
				}
			}
		}

		public string LastName
		{
			get { return parentItem.DataObject.Name.LastName;}
			set
			{
				if (parentItem.DataObject.Name.LastName != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.LastName = value;
					parentItem.UpdateField(this, "lastName");
					parentItem.EndUpdate();
				}
			}
		}
		
		public string MiddleName
		{
			get { return parentItem.DataObject.Name.MiddleName;}
			set
			{
				if (parentItem.DataObject.Name.MiddleName != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.MiddleName = value;
					parentItem.UpdateField(this, "middleName");
					parentItem.EndUpdate();
				}
			}
		}
		
		public string NickName
		{
			get { return parentItem.DataObject.Name.NickName;}
			set
			{
				if (parentItem.DataObject.Name.NickName != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.NickName = value;
					parentItem.UpdateField(this, "nickName");
					parentItem.EndUpdate();
				}
			}
		}
		
		public string Prefix
		{
			get { return parentItem.DataObject.Name.Prefix;}
			set
			{
				if (parentItem.DataObject.Name.Prefix != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.Prefix = value;
					parentItem.UpdateField(this, "prefix");
					parentItem.EndUpdate();
				}
			}
		}
		
		public string Suffix
		{
			get { return parentItem.DataObject.Name.Suffix;}
			set
			{
				if (parentItem.DataObject.Name.Suffix != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.Suffix = value;
					parentItem.UpdateField(this, "suffix");
					parentItem.EndUpdate();
				}
			}
		}
		
		/// <summary>
		/// Salutation follows the same compare, assign and report sequence as the name parts above
		/// it.
		/// </summary>
		public string Salutation
		{
			get { return parentItem.DataObject.Name.Salutation;}
			set
			{
				if (parentItem.DataObject.Name.Salutation != value)
				{
					parentItem.BeginUpdate();
					parentItem.DataObject.Name.Salutation = value;
					parentItem.UpdateField(this, "salutation");
					parentItem.EndUpdate();
				}
			}
		}

		#endregion
	}
}
