/*
 * Wraps a stored privacy-list entry as an IPrivacyItem, reading its resource identifier, type and
 * flags from the PrivacyItemRepositoryItem it holds and linking it to an owning PrivacyList. Flags
 * are the only settable value, and a change is written to the repository and reported to the
 * parent list.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;

namespace RenriVel.Storage.Application.PrivacyList
{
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
				// Assigning an equal value does nothing, so there is no repository write and no
				// parent notification.
				if (this.Flags != value)
				{
					dataObject.Flags = value;

					RepositoryFactory.PrivacyListRepository.UpdateField(this, "flags");

					if (this.parentPrivacyList != null)
					{
						// A null parent skips the notification, but the repository update above
						// still happens.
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
					return "subscription";
			}
		}

		public static PrivacyItemType ParsePrivacyItemType(string type)
		{
			// Matching is case-sensitive, so any other text, "UIN" included, yields Subscription;
			// every string from PrivacyItemTypeToString maps back to its original type.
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

}
