/*
 * Specializes the folder picker button for event folders: it accepts only Event-type picks and
 * fills its popup with an event folder tree.
 */
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonEventFolders : ControlToolStripButtonFolders
    {
        protected override FolderType FolderType
        {
            get { return FolderType.Event; }
        }

        public ControlToolStripButtonEventFolders()
        {
        }

        /// <summary>
        /// Called from the base CreateDropDown, which configures the returned tree.
        /// </summary>
        protected override controlFolders getControlFolders()
        {
            return new controlEventFolders();
        }
    }
}
