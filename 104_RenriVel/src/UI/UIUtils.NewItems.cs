using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using RenriVel.Accounts;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The folder of the type selected in the main window given, else in any main window; null
        /// when none shows one.
        /// </summary>
        public static Folder GetSelectedFolderAmongAllMainForms(FolderType type, formMain owner)
        {
            return owner?.GetCurrentlySelectedFolderOfType(type)
                ?? FindMainForms().Select(mainForm => mainForm.GetCurrentlySelectedFolderOfType(type)).FirstOrDefault(folder => folder != null);
        }

        /// <summary>A new event starting now, in the selected calendar or else the default one.</summary>
        public static void ShowNewEvent(IWin32Window owner, bool allDay)
        {
            var folder = GetSelectedFolderAmongAllMainForms(FolderType.Event, FindMainForm()) ?? GetDefaultFolderCalendar();
            formEvent.ShowEventForm(owner, folder, DateTime.Now, allDay);
        }

        /// <summary>A new task in the folder given, else in the default tasks folder.</summary>
        public static void ShowNewTask(IWin32Window owner, Folder folder = null)
        {
            formTask.ShowTaskForm(folder ?? GetDefaultFolderTaskCreate());
        }

        /// <summary>A new note, in the notes view of the main window.</summary>
        public static void ShowNewNote(IWin32Window owner)
        {
            (FindMainForm(owner as Control) ?? FindMainForm())?.NewNote();
        }

        /// <summary>A new contact in the folder given, else in the default contacts folder.</summary>
        public static void ShowNewContact(IWin32Window owner, Folder folder = null)
        {
            RenriVel.UI.Contacts.CommonOperations.ShowNewContact(owner, folder ?? GetDefaultFolderContact());
        }

        /// <summary>
        /// Starts a chat with a contact the user picks (from the account's contacts when an account
        /// is given) in the chat window.
        /// </summary>
        public static void ShowNewChatMessage(IWin32Window owner, IIMAccount account = null)
        {
            var folder = (account as IAccountWithFolder)?.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);
            using (var dialog = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false, folder))
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK || dialog.SelectedContact == null)
                    return;

                var contact = dialog.SelectedContact;
                var chatAccount = account ?? contact.Folder?.Account as IIMAccount;
                if (chatAccount == null || contact.PrimaryIM == null)
                    return;

                RenriVel.IM.IMManager.Instance.StartChat(owner, chatAccount, contact, null, false);
            }
        }

        /// <summary>
        /// Opens the window that creates a chat channel in the account given, else in the first
        /// connected chat account.
        /// </summary>
        public static void ShowNewChannel(IWin32Window owner, IIMAccount account, string remoteMemberUin, bool isPrivate)
        {
            account ??= Program.AccountManager.Accounts.OfType<IIMAccount>().FirstOrDefault(a => a.IsConnected());
            if (account == null)
                return;

            using (var form = new FormChatProperties(account, false, isPrivate, null))
            {
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog(owner);
            }
        }
    }
}
