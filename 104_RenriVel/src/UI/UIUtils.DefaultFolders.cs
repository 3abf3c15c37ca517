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
    }
}
