/*
 * Builds nodes that list indexed attachments filtered by the type of item they were attached to,
 * optionally for one account and one mail direction. Each constructor gets its folder from a
 * static CreateBaseFolder overload, so the filtered folder exists before the base constructor
 * runs. The constructor then records the type and direction, sets a virtual path and picks an
 * icon. Priority is fixed by item type, which gives sibling type nodes a set order.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Common.UI.ImageList;
using RenriVel.Storage.Application;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls.Folders
{
	public class IndexedAttachmentTypeTreeNode : IndexedAttachmentTreeNode
	{
		public enum Direction
		{
			Incoming,
			Outgoing
		}

		public ItemType ParentItemType { get; private set; }

		public Direction? ItemDirection { get; private set; }

		public IndexedAttachmentTypeTreeNode(ControlFoldersBase control, ItemType parentType, string displayName)
			: base(control, CreateBaseFolder(parentType),
				SpecialFolderType.IndexedAttachments, "IndexedAttachment_",
				displayName)
		{
			// For ItemType.Mail this gives "IndexedAttachment/Mail".
			VirtualPath = "IndexedAttachment" + "/" + parentType;

			ParentItemType = parentType;

			ResetAppearance();
		}

		public IndexedAttachmentTypeTreeNode(ControlFoldersBase control, IAccountWithFolder account, ItemType parentType, string displayName,
		                                     Direction? direction= null)
			: base(control, CreateBaseFolder(account, parentType, direction),
				SpecialFolderType.IndexedAttachments, "IndexedAttachment_",
				displayName)
		{
			ParentItemType = parentType;
			ItemDirection = direction;

			// The direction is appended with no separator, so the path ends in "MailOutgoing" or
			// "MailIncoming". Without a direction, the path ends at the type name.
			VirtualPath = "IndexedAttachment" + "/" + account.Configuration.ConfigurationUID + "/" + parentType + (direction.HasValue ? direction.Value.ToString() : String.Empty);

			ResetAppearance();
		}

		private static Folder CreateBaseFolder(IAccountWithFolder account, ItemType parentType, Direction? direction)
		{
			Folder folder;

			if (direction.HasValue)
			{
				// The account's attachment folder is filtered to non-deleted items of this parent
				// type whose outgoing flag is 1 for Outgoing and 0 for Incoming.
				folder = Program.AccountManager.GlobalFolders.AllIndexedAttachmentsFolder(account).CreateFilteredFolder(
								BooleanQuery.MatchAll(new NotDeletedQuery(),
								                      new ParentItemTypeQuery((ulong) parentType),
								                      new OutgoingQuery((ulong) (direction.Value == Direction.Outgoing ? 1 : 0))), true);
			}
			else
			{
				folder = Program.AccountManager.GlobalFolders.AllIndexedAttachmentsFolder(account).CreateFilteredFolder(
								BooleanQuery.MatchAll(new NotDeletedQuery(),
								                      new ParentItemTypeQuery((ulong)parentType)), true);
			}

			return folder;
		}

		private static Folder CreateBaseFolder(ItemType parentType)
		{
			// For ItemType.All the global attachment folder is returned unfiltered. Any other type
			// gets only the non-deleted items of that parent type.
			var folder = Program.AccountManager.GlobalFolders[ItemType.IndexedAttachment];

			if (parentType != ItemType.All)
			{
				folder = folder.CreateFilteredFolder(BooleanQuery.MatchAll(new NotDeletedQuery(),
				                             new ParentItemTypeQuery((ulong) parentType)), true);
			}

			return folder;
		}

		public override int Priority
		{
			get
			{
				// Mail through Note map to 0 through 4. Any other type, including All, gets -1.
				switch (ParentItemType)
				{
					case ItemType.Mail    : return 0;
					case ItemType.Event : return 1;
					case ItemType.Task    : return 2;
					case ItemType.Contact   : return 3;
					case ItemType.Note    : return 4;
				}

				return -1;
			}
			// Assigned values are ignored, so the order stays tied to the item type.
			set
			{
				// Empty.
			}
		}

		public void Reload()
		{
		}

		public override void ResetAppearance()
		{
			switch (ParentItemType)
			{
				case ItemType.Mail:
				    // Mail gets an outgoing or incoming icon when a direction is set, otherwise
				    // the plain mail icon. Types not listed keep their current image list.
				    if (ItemDirection.HasValue)
				    {
				        if (ItemDirection.Value == Direction.Outgoing) ImageList = MultiResImageResources.MailOutgoing;
				        else ImageList = MultiResImageResources.MailIncoming;
				    } else ImageList = MultiResImageResources.Mail;

					break;

				case ItemType.Event  : ImageList = MultiResImageResources.Month; break;
				case ItemType.Task   : ImageList = MultiResImageResources.Task; break;
				case ItemType.Contact: ImageList = MultiResImageResources.UserOutline; break;
				case ItemType.Note   : ImageList = MultiResImageResources.Note; break;
				case ItemType.All: ImageList = MultiResImageResources.Attachment; break;
			}
		}
	}
}
