using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The default contacts folder of the default account, or null when it has none.
        /// </summary>
        public static Folder GetDefaultFolderContact()
        {
            return GetDefaultFolderContact(Program.AccountManager.DefaultLocalAccount);
        }

        /// <summary>
        /// The account's default contacts folder (the one its configuration names, else its
        /// contacts folder), or null when the account has none or there is no account.
        /// </summary>
        public static Folder GetDefaultFolderContact(MailAccount account)
        {
            return account?.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);
        }

        /// <summary>
        /// The default calendar of the default account, or null when it has none.
        /// </summary>
        public static Folder GetDefaultFolderCalendar()
        {
            return GetDefaultFolderCalendar(Program.AccountManager.DefaultLocalAccount);
        }

        /// <summary>
        /// The account's default calendar, or null when the account has none or there is no account.
        /// </summary>
        public static Folder GetDefaultFolderCalendar(MailAccount account)
        {
            return account?.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
        }

        /// <summary>
        /// The default tasks folder of the default account, or null when it has none.
        /// </summary>
        public static Folder GetDefaultFolderTask()
        {
            return GetDefaultFolderTask(Program.AccountManager.DefaultLocalAccount);
        }

        /// <summary>
        /// The account's default tasks folder, or null when the account has none or there is no account.
        /// </summary>
        public static Folder GetDefaultFolderTask(MailAccount account)
        {
            return account?.GetSpecialFolder(SpecialFolderType.DefaultTasks, false);
        }

        /// <summary>
        /// The default tasks folder of the default account, made when it is missing, for a new task.
        /// </summary>
        public static Folder GetDefaultFolderTaskCreate()
        {
            return Program.AccountManager.DefaultLocalAccount?.GetSpecialFolder(SpecialFolderType.DefaultTasks, true);
        }

        /// <summary>
        /// The account's special folder of the type; when the account has none, the fallback
        /// (local) account's, made when missing.
        /// </summary>
        public static Folder GetDefaultFolderWithFallback(MailAccount account, SpecialFolderType type)
        {
            return account?.GetSpecialFolder(type, false) ?? Program.AccountManager.FallbackMailAccount.GetSpecialFolder(type, true);
        }

        /// <summary>
        /// The special folder of the type in the mail account selected in the main window of the
        /// owner (else the fallback account's). No folder is asked for, so the choice is never
        /// cancelled.
        /// </summary>
        public static Folder GetDefaultFolderForSelectedAccount(System.Windows.Forms.IWin32Window owner, ItemType itemType, SpecialFolderType type, out bool isCanceled)
        {
            isCanceled = false;
            MailAccount account = FindMainForm(owner as System.Windows.Forms.Control)?.GetCurrentlySelectedMailAccount();
            return GetDefaultFolderWithFallback(account, type);
        }

        /// <summary>
        /// The account's special folder of the type for a new item of the item type; when the
        /// account has none, the fallback account's.
        /// </summary>
        public static Folder GetDefaultFolder(System.Windows.Forms.IWin32Window owner, MailAccount account, ItemType itemType, SpecialFolderType type)
        {
            return GetDefaultFolderWithFallback(account ?? FindMainForm(owner as System.Windows.Forms.Control)?.GetCurrentlySelectedMailAccount(), type);
        }

        /// <summary>
        /// Saves the search (query and folders) as a new search folder named after the query text;
        /// tells the user and gives null when the folder cannot be made.
        /// </summary>
        public static Folder CreateFilteredFolder(System.Windows.Forms.IWin32Window owner, ItemType itemType, QueryTextAndFolders data)
        {
            string name = data?.Text?.Trim();
            Folder folder = string.IsNullOrEmpty(name) ? null : Program.AccountManager.CreateSearchFolder(itemType, name, data);
            if (folder == null)
                Common.UI.MessageBox.Show(owner, Resources.UI.Forms.CannotCreateSearchFolderFromFilterMessage, Resources.UI.Forms.CannotCreateSearchFolderCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return folder;
        }
    }
}
