/*
 * A toolbar or status-bar button that expands into a CalendarCompositePanel. Its event-folder list
 * gets checkboxes, a context menu and its own settings keys, which differ from the contact and
 * mail keys.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenriVel.UI.Controls.ToolStripControls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    [DesignerCategory("code")]
    public class ToolStripEventFolders : ToolStripExpandableButton
    {
        /// <summary>
        /// The panel is passed to the base constructor first, so Control already holds that panel
        /// when it is cast below.
        /// </summary>
        public ToolStripEventFolders() : base(new CalendarCompositePanel())
        {
            (Control as CalendarCompositePanel).EventFolders.ShowCheckboxes = true;
            (Control as CalendarCompositePanel).EventFolders.ShowContextMenu = true;
            (Control as CalendarCompositePanel).EventFolders.SettingsKey = "LeftSpineEventFolders";
            (Control as CalendarCompositePanel).EventFolders.SettingsKeyChecked = "LeftSpineEventFoldersChecked";
        }
    }
}
