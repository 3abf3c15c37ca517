/*
 * A toolbar or status-bar button that expands into a controlMailCompositePanel. Both its
 * mail-folder list and its user-folder list get a context menu and their own settings key.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenriVel.UI.Controls.ToolStripControls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    [DesignerCategory("code")]
    public class ToolStripMailFolders : ToolStripExpandableButton
    {
        /// <summary>
        /// Unlike the contact and event buttons, this one turns on no checkboxes and sets no
        /// checked-state key for either list.
        /// </summary>
        public ToolStripMailFolders() : base(new controlMailCompositePanel())
        {
            (Control as controlMailCompositePanel).MailFolders.ShowContextMenu = true;
            (Control as controlMailCompositePanel).MailFolders.SettingsKey = "LeftSpineMailFolders";
            (Control as controlMailCompositePanel).UserFolders.ShowContextMenu = true;
            (Control as controlMailCompositePanel).UserFolders.SettingsKey = "LeftSpineUserFolders";
        }
    }
}
