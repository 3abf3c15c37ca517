using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    /// <summary>Dialogs shared by the views.</summary>
    public static class DialogUtils
    {
        /// <summary>
        /// Stores new contacts in a contacts folder the user picks (the default contacts folder is
        /// offered, as in the IM contact import).
        /// </summary>
        public static void ShowContactsDialog(List<ContactItem> contacts, IWin32Window owner)
        {
            Folder folder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultContacts, true);
            using (var form = new formSelectFolder(folder, FolderType.Contact, false, false))
            {
                if (form.ShowDialog(owner) != DialogResult.OK || form.SelectedFolder == null)
                    return;
                folder = form.SelectedFolder;
            }

            foreach (ContactItem contact in contacts)
                folder.ContactItems.Add(contact);
        }
    }
}
