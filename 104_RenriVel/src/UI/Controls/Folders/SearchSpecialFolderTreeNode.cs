/*
 * Wraps a source folder as a special-folder node with a null column prefix, so activation does
 * nothing. Its name and special type come from the source folder. Unread counts are hidden, and
 * the check color follows the folder's color.
 */
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.Folders
{
	public class SearchSpecialFolderTreeNode : SpecialFolderTreeNode
	{
		private Folder sourceFolder;

		public SearchSpecialFolderTreeNode(controlFolders control, Folder sourceFolder) :
			base(control, sourceFolder, SpecialFolderType.IndexedAttachments, null)
		{
			this.sourceFolder = sourceFolder;
		}

		public Folder SourceFolder
		{
			get { return sourceFolder; }
		}

		#region FolderTreeNode Members

		public override string DisplayName
		{
			get { return sourceFolder.DisplayName; }
		}

		public override SpecialFolderType SpecialType
		{
			// Falls back to IndexedAttachments when there is no source folder.
			get { return SourceFolder == null ? SpecialFolderType.IndexedAttachments : SourceFolder.SpecialType; }
		}

		public override bool ShowUnreadCounts => false;

		#endregion

		public override void ResetAppearance()
		{
			base.ResetAppearance();

			CheckColor = UIUtils.GetFolderColor(Folder, true);
		}
	}
}
