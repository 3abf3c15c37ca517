/*
 * Base for indexed-attachment nodes. Unread counts are hidden. On first activation, the
 * column-settings prefix is rebuilt from the key the owning control gives this node, and then base
 * activation loads the columns.
 */
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.Folders
{
	public abstract class IndexedAttachmentTreeNode : SpecialFolderTreeNode
	{
		protected IndexedAttachmentTreeNode(ControlFoldersBase control, Folder folder,
			SpecialFolderType specialType, string columnsPropertyPrefix)
			: base(control, folder, specialType, columnsPropertyPrefix)
		{
		}

		public IndexedAttachmentTreeNode(ControlFoldersBase control, Folder folder,
			SpecialFolderType specialType, string columnsPropertyPrefix, string displayName)
			: base(control, folder, specialType, columnsPropertyPrefix, displayName)
		{
		}

		public override void Activate()
		{
			if (!Activated)
			{
				// If the parent is not that control type, settingsKey is null and the prefix
				// becomes "IndexedAttachment__".
				string settingsKey = (parentControl as controlIndexedAttachmentFolders)?.NodeSettingsKey(this);
				columnsPropertyPrefix = "IndexedAttachment_" + settingsKey + "_";

				base.Activate();
			}
		}

		public override bool ShowUnreadCounts => false;
	}
}
