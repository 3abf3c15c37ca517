/*
 * A toolbar or status-bar button that expands into a ContactsCompositePanel. Its contact-folder
 * list is set to show checkboxes and a context menu, and to keep its state under two fixed
 * settings keys.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace RenriVel.UI.Controls.ToolStripControls {
    /// <summary>
    /// The designer offers this item only on a ToolStrip or StatusStrip, and DesignerCategory code
    /// opens the class in code view rather than on a design surface.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    [DesignerCategory("code")]
    public class ToolStripContacts : ToolStripExpandableButton {

        public ToolStripContacts()
            : base(new ContactsCompositePanel()) {

            ContainedContacts.ControlContactFolders.ShowCheckboxes = true;
            (Control as ContactsCompositePanel).ControlContactFolders.ShowContextMenu = true;
            (Control as ContactsCompositePanel).ControlContactFolders.SettingsKey = "LeftSpineContactFolders";
            (Control as ContactsCompositePanel).ControlContactFolders.SettingsKeyChecked= "LeftSpineContactFoldersChecked";
        }

        public ContactsCompositePanel ContainedContacts {
            get { return Control as ContactsCompositePanel; }
        }
    }
}
