/*
 * Specializes the folder picker button for contact folders: it accepts only Contact-type picks and
 * fills its popup with a contact folder tree.
 */
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonContactFolders : ControlToolStripButtonFolders
    {
        protected override FolderType FolderType
        {
            get { return FolderType.Contact; }

        }

        public ControlToolStripButtonContactFolders()
        {
        }

        /// <summary>
        /// Called from the base CreateDropDown, which configures and wraps the returned tree.
        /// </summary>
        protected override controlFolders getControlFolders()
        {
            return new controlContactFolders();
        }
    }
}
