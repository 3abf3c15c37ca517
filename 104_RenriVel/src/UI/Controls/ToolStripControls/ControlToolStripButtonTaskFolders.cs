/*
 * Specializes the folder picker button for task folders: it accepts only Task-type picks and fills
 * its popup with a task folder tree.
 */
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonTaskFolders : ControlToolStripButtonFolders
    {
        protected override FolderType FolderType
        {
            get { return FolderType.Task; }
        }

        public ControlToolStripButtonTaskFolders()
        {
        }

        /// <summary>
        /// Called from the base CreateDropDown, which configures the returned tree.
        /// </summary>
        protected override controlFolders getControlFolders()
        {
            return new controlTaskFolders();
        }
    }
}
