using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;

namespace RenriVel.Storage.Application.PrivacyList
{
	/// <summary>
	/// Wraps a stored privacy entry. Flag changes are written to the repository at once and
	/// reported to the parent list.
	/// </summary>
	public class PrivacyItem : IPrivacyItem
	{
		internal PrivacyList parentPrivacyList;
		internal PrivacyItemRepositoryItem dataObject;

		public PrivacyItem(PrivacyItemRepositoryItem storageItem, PrivacyList parentPrivacyList)
		{
			dataObject = storageItem;
			this.parentPrivacyList = parentPrivacyList;
		}

		public PrivacyItem(IPrivacyItem item, PrivacyList parentPrivacyList)
		{
			this.parentPrivacyList = parentPrivacyList;
			// Oid 0 means this item has no stored record yet.
			dataObject = new PrivacyItemRepositoryItem(0UL, item);
		}

		#region IPrivacyItem Members

		public IPrivacyList ParentPrivacyList
		{
			get { return parentPrivacyList; }
		}

		public string ResourceIdentifier
		{
			get { return dataObject.ResourceIdentifier; }
		}

		public PrivacyItemType Type
		{
			get { return dataObject.Type; }
		}

		public PrivacyItemFlags Flags
		{
			get { return dataObject.Flags; }
			set
			{
				// Writing the same flags again is a no-op, so there is no repository write and no
				// event.
				if (this.Flags != value)
				{
					dataObject.Flags = value;

					RepositoryFactory.PrivacyListRepository.UpdateField(this, "flags");

					if (this.parentPrivacyList != null)
					{
						this.parentPrivacyList.privacyItemModified(this);
					}
				}
			}
		}

		public static string PrivacyItemTypeToString(PrivacyItemType type)
		{
			switch (type)
			{
				case PrivacyItemType.UIN:
					return "uin";
				case PrivacyItemType.Group:
					return "group";
				default:
					// Any unrecognised type maps to subscription, and parsing maps unknown strings
					// back to Subscription, so the round trip is stable only for these three
					// values.
					return "subscription";
			}
		}

		public static PrivacyItemType ParsePrivacyItemType(string type)
		{
			switch (type)
			{
				case "uin":
					return PrivacyItemType.UIN;
				case "group":
					return PrivacyItemType.Group;
				default:
					return PrivacyItemType.Subscription;
			}
		}

		#endregion
	}

	/// <summary>
	/// Privacy list of an IM account. Change events can be batched with BeginUpdate/EndUpdate
	/// calls, which must be paired.
	/// </summary>
	public class PrivacyList : IPrivacyList
	{
		public event EventHandler<EventArgs> PrivacyListModified;

		internal IPrivacyListRepositoryItem privacyListRepositoryItem;

		private int beginUpdateCounter = 0;
		private bool anythingUpdated = false;

		#region IPrivacyList Members

		public string Name
		{
			get { return privacyListRepositoryItem.Name; }
		}

		public PrivacyListFlags Flags
		{
			get { return privacyListRepositoryItem.Flags; }
			// The setter is empty, so assignments to Flags are ignored.
			set { }
		}

		public IIMAccount Account
		{
			get { return (IIMAccount)AccountManager.Instance.LocalAccounts.GetAccountById(privacyListRepositoryItem.AccountId); }
		}

		public IEnumerable<IPrivacyItem> Items
		{
			get
			{
				foreach (PrivacyItemRepositoryItem item in privacyListRepositoryItem.Items)
				{
					// Each enumeration creates new wrapper objects, so identity comparison between
					// runs does not hold.
					yield return new PrivacyItem(item, this);
				}
			}
		}

		public IPrivacyItem FindPrivacyItem(string resourceIdentifier)
		{
			foreach (IPrivacyItem privacyItem in this.Items)
			{
				if (privacyItem.ResourceIdentifier == resourceIdentifier)
					return privacyItem;
			}

			return null;
		}

		public IPrivacyItem FindPrivacyItem(string resourceIdentifier, bool createWhenMissing)
		{
			IPrivacyItem privacyItem = this.FindPrivacyItem(resourceIdentifier);

			if (privacyItem == null)
			{
				if (createWhenMissing)
				{
					bool allowPresenceIn = (this.Flags & PrivacyListFlags.AllowPresenceInAsDefaultAction) != 0;
					bool allowPresenceOut = (this.Flags & PrivacyListFlags.AllowPresenceOutAsDefaultAction) != 0;
					bool allowMessages = (this.Flags & PrivacyListFlags.AllowMessagesAsDefaultAction) != 0;
					
					PrivacyItemFlags itemFlags = (allowPresenceIn ? PrivacyItemFlags.AllowPresenceIn : 0) |
												(allowPresenceOut ? PrivacyItemFlags.AllowPresenceOut : 0) |
												(allowMessages ? PrivacyItemFlags.AllowMessages : 0);
					// The created item is not stored in the list; callers must add it themselves,
					// for example through SetPrivacyItem.
					privacyItem = new PrivacyItemComposer(PrivacyItemType.UIN, resourceIdentifier, itemFlags);
				}
			}

			return privacyItem;
		}
		#endregion

		internal PrivacyList(IPrivacyListRepositoryItem privacyListRepositoryItem)
		{
			this.privacyListRepositoryItem = privacyListRepositoryItem;
		}

		internal void privacyItemModified(IPrivacyItem item)
		{
			// While an update batch is open, the event is deferred and raised once at the
			// outermost EndUpdate.
			if (this.beginUpdateCounter > 0)
			{
				this.anythingUpdated = true;
			}
			else
			{
				if (this.PrivacyListModified != null)
				{
					this.PrivacyListModified(this, EventArgs.Empty);
				}
			}
		}

		public override string ToString()
		{
			return privacyListRepositoryItem.Oid.ToString();
		}

		public override bool Equals(object obj)
		{
			// Equality and the hash are based on the stored Oid, so two wrappers around the same
			// record are equal.
			if (obj is PrivacyList && ((PrivacyList)obj).ToString() == this.ToString())
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		public IPrivacyItem AddPrivacyItem(IPrivacyItem privacyItem)
		{
			List<IPrivacyItem> itemsToAdd = new List<IPrivacyItem>();
			itemsToAdd.Add(privacyItem);

			// Only the first returned record is wrapped and returned. Null means the repository
			// returned nothing.
			foreach (PrivacyItemRepositoryItem item in this.privacyListRepositoryItem.AddPrivacyItem(this.privacyListRepositoryItem, itemsToAdd))
			{
				if (this.beginUpdateCounter == 0)
				{
					if (this.PrivacyListModified != null)
					{
						this.PrivacyListModified(this, EventArgs.Empty);
					}
					this.anythingUpdated = false;
				}
				else
				{
					this.anythingUpdated = true;
				}

				return new PrivacyItem(item, this);
			}
			return null;
		}

		public void SetPrivacyItem(IPrivacyItem privacyItem)
		{
			IPrivacyItem presenceInItem = this.FindPrivacyItem(privacyItem.ResourceIdentifier);

			if (presenceInItem != null)
			{
				presenceInItem.Flags = privacyItem.Flags;
			}
			else
			{
				this.AddPrivacyItem(privacyItem);
			}
		}

		public PrivacyItemFlags DefaultPrivacyItemFlags
		{
			get
			{
				bool defaultAllowPresenceIn = (this.Flags & PrivacyListFlags.AllowPresenceInAsDefaultAction) != 0;
				bool defaultAllowPresenceOut = (this.Flags & PrivacyListFlags.AllowPresenceOutAsDefaultAction) != 0;
				bool defaultAllowMessages = (this.Flags & PrivacyListFlags.AllowMessagesAsDefaultAction) != 0;

				PrivacyItemFlags defaultFlags = (defaultAllowPresenceIn ? PrivacyItemFlags.AllowPresenceIn : 0) |
												(defaultAllowPresenceOut ? PrivacyItemFlags.AllowPresenceOut : 0) |
												(defaultAllowMessages ? PrivacyItemFlags.AllowMessages : 0);

				return defaultFlags;
			}
		}

		public void BeginUpdate()
		{
			this.beginUpdateCounter++;
		}

		public void EndUpdate()
		{
			// Each EndUpdate needs an earlier BeginUpdate; an extra call makes the counter
			// negative, and change events are then raised immediately again only once it returns
			// to zero.
			this.beginUpdateCounter--;

			if (this.beginUpdateCounter == 0)
			{
				if (this.anythingUpdated && this.PrivacyListModified != null)
				{
					this.PrivacyListModified(this, EventArgs.Empty);
				}

				this.anythingUpdated = false;
			}
		}
	}
}
