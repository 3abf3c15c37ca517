/*
 * Shows one account in the indexed-attachment tree, with the account's localized name and its
 * avatar. The avatar is loaded in the constructor and again on each appearance reset. Priority
 * follows the account's configuration, except for two fixed configurations.
 */
using System;
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Common.UI.ImageList;

namespace RenriVel.UI.Controls.Folders
{
	public class IndexedAttachmentAccountTreeNode : IndexedAttachmentTreeNode, IAccountTreeNode
	{
		public IAccount Account { get; private set; }

		public IndexedAttachmentAccountTreeNode(ControlFoldersBase control, Folder folder, IAccount account)
			: base(control, folder, SpecialFolderType.IndexedAttachments, "IndexedAttachment_",
				AccountUtils.GetLocalizedAccountName(account.Configuration))
		{
			Account = account;

			setAvatar();
		}

		public override string DisplayName
		{
			get { return AccountUtils.GetLocalizedAccountName(Account.Configuration); }
		}

		public override void ResetAppearance()
		{
			// While Account is still unassigned, the avatar is skipped; the constructor loads it
			// once Account is set.
			if (Account != null) setAvatar();
		}

		public override int Priority
		{
			get
			{
				// The "Local Folders" and "Archive" configurations get Int32.MaxValue, the highest
				// possible priority.
				return Account.Configuration.ConfigurationUID == "Local Folders" ||
						Account.Configuration.ConfigurationUID == "Archive" ? Int32.MaxValue : Account.Configuration.Priority;
			}
		}

		private void setAvatar()
		{
			ImageList = new RenriVel.Common.UI.ImageList.ImageList();
			ImageList.AddImage(AccountAvatarCache.GetAccountImage(Account, new Size(128, 128)), ImageListSize.Size128x128);

			AllowImageInvert = false; // Avatar image should be displayed in its original colors.
		}
	}
}
