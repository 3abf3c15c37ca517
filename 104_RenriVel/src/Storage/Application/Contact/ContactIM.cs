/*
 * Wraps one stored instant-messenger record of a contact, so that property changes are written to
 * that record and reported to the owning contact. Most setters first compare with the current
 * value, and only when it differs do they wrap the assignment in the parent's BeginUpdate and
 * EndUpdate and name the changed field through UpdateField. Status takes a shorter path when the
 * parent has no open update. The avatar image is cloned on both read and write, so callers do not
 * share the stored Image object.
 */
using System;
using System.Drawing;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Contact
{
	public class ContactIM : RenriVel.Contact.IContactIM
	{ 
		internal ContactItem parentItem;
		internal Data.ContactIM dataObject;

		/// <summary>
		/// Wraps an existing storage record, and at once overwrites its Status with the status the
		/// IM manager reports for this wrapper and its parent, so a saved status is replaced by the
		/// current one.
		/// </summary>
		public ContactIM(Data.ContactIM storageItem, ContactItem parentItem)
		{
			dataObject = storageItem;
			this.parentItem = parentItem;
			dataObject.Status = RenriVel.IM.IMManager.Instance.GetItemStatus(this, parentItem).Status;
		}

		/// <summary>
		/// Backs the wrapper with a new Data.ContactIM built from the given IM values; unlike the
		/// other constructor, it does not query the IM manager for status.
		/// </summary>
		public ContactIM(RenriVel.Contact.IContactIM IM, ContactItem parentItem)
		{
			this.parentItem = parentItem;
			this.dataObject = new Data.ContactIM(0, IM);
		}

		#region IMContactItem Members

		public string DisplayName
		{
			get { return dataObject.DisplayName; }
			set
			{
				// Because of this check, assigning an equal value raises no UpdateField call and
				// opens no update on the parent.
				if (DisplayName != value)
				{
					parentItem.BeginUpdate();
					dataObject.DisplayName = value;
					parentItem.UpdateField(this, "displayName");
					parentItem.EndUpdate();
				}
			}
		}

		public RenriVel.Contact.IMType IMType
		{
			get { return dataObject.IMType; }
			set
			{
				if (IMType != value)
				{
					parentItem.BeginUpdate();
					dataObject.IMType = value;
					parentItem.UpdateField(this, "imType");
					parentItem.EndUpdate();
				}
			}
		}

		public string Uin
		{
			get { return dataObject.Uin; }
			set
			{
				if (Uin != value)
				{
					parentItem.BeginUpdate();
					dataObject.Uin = value;
					parentItem.UpdateField(this, "uin");
					parentItem.EndUpdate();
				}
			}
		}

		public string Uri
		{
			get { return dataObject.Uri; }
			set
			{
				if (Uri != value)
				{
					parentItem.BeginUpdate();
					dataObject.Uri = value;
					parentItem.UpdateField(this, "uri");
					parentItem.EndUpdate();
				}
			}
		}

		public string SpecificUin
		{
			get { return dataObject.SpecificUin; }
			set
			{
				if (SpecificUin != value)
				{
					parentItem.BeginUpdate();
					dataObject.SpecificUin = value;
					parentItem.UpdateField(this, "specificUin");
					parentItem.EndUpdate();
				}
			}
		}

		public Accounts.IIMAccount BoundAccount
		{
			// The as-cast yields null when the account found for the stored id is not an
			// IIMAccount.
			get { return Accounts.AccountManager.Instance.LocalAccounts.GetAccountById(dataObject.BoundAccountId) as Accounts.IIMAccount; }
			set
			{
				if (BoundAccount != value)
				{
					parentItem.BeginUpdate();
					// The value's Configuration is read here, so a non-null account must be passed
					// whenever the comparison lets the assignment through.
					dataObject.BoundAccountId = value.Configuration.ConfigurationUID;
					parentItem.UpdateField(this, "boundAccount");
					parentItem.EndUpdate();
				}
			}
		}

		public RenriVel.IM.OnlineStatus Status
		{
			get { return dataObject.Status; }
			set
			{
				if (Status != value)
				{
					// Inside an update the parent already has open, the change goes through
					// UpdateField like any other field.
					if (parentItem.InUpdate)
					{
						parentItem.BeginUpdate();
						dataObject.Status = value;
						parentItem.UpdateField(this, "status");
						parentItem.EndUpdate();
					}
					else
					{
						//No need to update all IM in this case, if we are not in update mode, so update only the IM associated with this instance
						dataObject.Status = value;
						// This path raises no UpdateField notification; ModifyIM gets a
						// one-element array and the field name "status".
						parentItem.ContactRepository.ModifyIM(parentItem.DataObject, new Data.ContactIM[] { dataObject }, "status");
					}
				}
			}
		}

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

		public Image Avatar
		{
			get
			{
				// Reading into a local first means a concurrent setter that replaces the stored
				// image cannot turn it null between the check and Clone.
				Image temp = dataObject.Avatar;

				if (temp != null)
				{
					// Locking on the stored Image serialises clones of the same image across
					// threads.
					lock (temp)
					{
						return (Image)temp.Clone();
					}
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Unlike the other setters, this neither compares values nor calls the parent's
				// update methods, so no field change is reported.
				dataObject.Avatar = value == null ? null : (Image)value.Clone();
			}
		}

		public string AvatarHash
		{
			get { return dataObject.AvatarHash; }
			set
			{
				if (AvatarHash != value)
				{
					parentItem.BeginUpdate();
					dataObject.AvatarHash = value;
					parentItem.UpdateField(this, "avatarHash");
					parentItem.EndUpdate();
				}
			}
		}

		public bool AvatarRetrieved
		{
			get { return dataObject.AvatarRetrieved; }
			set
			{
				if (AvatarRetrieved != value)
				{
					parentItem.BeginUpdate();
					dataObject.AvatarRetrieved = value;
					parentItem.UpdateField(this, "avatarRetrieved");
					parentItem.EndUpdate();
				}
			}
		}

		public string Group
		{
			get { return dataObject.Group; }
			set
			{
				if (Group != value)
				{
					parentItem.BeginUpdate();
					dataObject.Group = value;
					parentItem.UpdateField(this, "group");
					parentItem.EndUpdate();
				}
			}
		}
		#endregion
	}
}
