/*
 * Specializes the folder picker button for mail folders: it accepts only Mail-type picks and fills
 * its popup with a mail folder tree.
 */
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonMailFolders : ControlToolStripButtonFolders
    {
        protected override FolderType FolderType
        {
            get { return FolderType.Mail; }
        }

        public ControlToolStripButtonMailFolders()
        {
        }

        /// <summary>
        /// Called from the base CreateDropDown, which configures the returned tree.
        /// </summary>
        protected override controlFolders getControlFolders()
        {
            return new controlMailFolders();
        }
    }
}
