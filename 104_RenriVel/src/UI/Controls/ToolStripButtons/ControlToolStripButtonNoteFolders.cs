using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	/// <summary>
	/// Folder picker limited to note folders.
	/// </summary>
	public class ControlToolStripButtonNoteFolders : ControlToolStripButtonFolders
	{
		protected override FolderType FolderType
		{
			get { return FolderType.Note; }
		}

		public ControlToolStripButtonNoteFolders() : base()
		{
		}

		protected override controlFolders getControlFolders()
		{
			// Control does not respect those setting and we cannot set it to static because is not serializable
			return new controlNoteFolders() { UseCommonSettingsForFoldersVisibility = false }; 
		}
	}
}
