/*
 * Hosts a contact-folder tree in a left-spine sidebar box with checkboxes, a context menu and
 * search folders. The tree's expanded and checked paths are loaded from application settings when
 * the box is built and saved back under the same two keys on disposal. Mails dropped on the box
 * header open contact forms.
 */
using RenriVel.Mail;
namespace RenriVel.UI.Controls.ControlSidebar
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Accounts;
    using Forms;
    using Mail;
    using RenriVel.UI.Controls.Folders;
    using Storage.Application;

    public class ControlSidebarBoxContactsPanel : LeftSpineSidebarBox
    {

        public ControlSidebarBoxContactsPanel()
            : base(new controlContactFolders())
        {
            AllowDrop = true;
            // Settings are read only outside design mode. An empty string is used when nothing is
            // stored yet.
            if (!UIUtils.DesignMode)
            {
                var innerControl = (controlContactFolders)this.ContainedControl;
                innerControl.Padding = new Padding(0,6,0,0);
                innerControl.ShowCheckboxes = true;
                innerControl.ShowContextMenu = true;
                innerControl.ShowSearchFolders = true;
                innerControl.ExpandedPathsSerialization = Program.Settings.GetValue("LeftSpineContactFolders", string.Empty);
                innerControl.CheckedPathsSerialization = Program.Settings.GetValue("LeftSpineContactFoldersChecked", string.Empty);
                innerControl.HideCheckboxIfOneNodePresent = true;
                innerControl.TabStop = false;
                innerControl.TreeView.Padding = new Padding(4,0,4,0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The paths are saved before base.Dispose runs, while the inner control still holds
            // its state.
            if (disposing && this.Controls != null) {
                var innerControl = (controlContactFolders)this.ContainedControl;
                Program.Settings.SetValue("LeftSpineContactFolders", innerControl.ExpandedPathsSerialization);
                Program.Settings.SetValue("LeftSpineContactFoldersChecked", innerControl.CheckedPathsSerialization);
            }

            base.Dispose(disposing);
        }

        protected override void OnDropMailOnHeader(IEnumerable<IMail> mails)
        {

            foreach(var mail in mails) {
                // Each mail is handled on its own. A mail whose account has no default contact
                // folder is skipped, so dropping three mails opens at most three forms.
                var folder = UIUtils.GetDefaultFolderContact(AccountUtils.GetMailAccount(mail));
                if (folder != null) {
                    formContact.ShowContactForm(folder, mail);
                }
            }
        }
    }
}
