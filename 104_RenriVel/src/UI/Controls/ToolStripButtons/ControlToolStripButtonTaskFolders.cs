/*
 * Folder picker toolbar button for task folders. The shared base filters picks by FolderType.Task
 * and fills its popup tree from controlTaskFolders.
 */
using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonTaskFolders : ControlToolStripButtonFolders
	{
		protected override FolderType FolderType
		{
			get { return FolderType.Task; }
		}

		public ControlToolStripButtonTaskFolders() : base()
		{
		}

		protected override controlFolders getControlFolders()
		{
			return new controlTaskFolders(); 
		}
	}
}
