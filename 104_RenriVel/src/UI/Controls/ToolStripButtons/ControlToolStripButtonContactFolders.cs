/*
 * Folder picker toolbar button for contact folders. The shared base uses FolderType.Contact to
 * filter picks and builds its popup tree from controlContactFolders.
 */
using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonContactFolders : ControlToolStripButtonFolders
	{
		protected override FolderType FolderType
		{
			get { return FolderType.Contact; }
		}

		public ControlToolStripButtonContactFolders() : base()
		{
		}

		protected override controlFolders getControlFolders()
		{
			return new controlContactFolders(); 
		}
	}
}
