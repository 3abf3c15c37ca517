/*
 * Specializes the folder picker button for note folders: it accepts only Note-type picks and fills
 * its popup with a note folder tree.
 */
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonNoteFolders : ControlToolStripButtonFolders
    {
        protected override FolderType FolderType
        {
            get { return FolderType.Note; }
        }

        public ControlToolStripButtonNoteFolders()
        {
        }

        protected override controlFolders getControlFolders()
        {
            // The tree is built with UseCommonSettingsForFoldersVisibility switched off before the
            // base class configures it.
            return new controlNoteFolders()
            {
                UseCommonSettingsForFoldersVisibility = false
            };
        }
    }
}
