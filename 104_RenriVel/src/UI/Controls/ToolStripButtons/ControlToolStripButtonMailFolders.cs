/*
 * Folder picker toolbar button for mail folders. The shared base filters picks by FolderType.Mail
 * and fills its popup tree from controlMailFolders.
 */
using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonMailFolders : ControlToolStripButtonFolders
	{
		protected override FolderType FolderType
		{
			get { return FolderType.Mail; }
		}

		public ControlToolStripButtonMailFolders() : base()
		{
		}

		protected override controlFolders getControlFolders()
		{
			return new controlMailFolders(); 
		}
	}
}
