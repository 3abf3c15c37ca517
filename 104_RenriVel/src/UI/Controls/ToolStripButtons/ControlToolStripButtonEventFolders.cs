/*
 * Folder picker toolbar button for event folders. The shared base filters picks by
 * FolderType.Event and fills its popup tree from controlEventFolders.
 */
using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonEventFolders : ControlToolStripButtonFolders
	{
		protected override FolderType FolderType
		{
			get { return FolderType.Event; }
		}

		public ControlToolStripButtonEventFolders() : base()
		{
		}

		protected override controlFolders getControlFolders()
		{
			return new controlEventFolders(); 
		}
	}
}
