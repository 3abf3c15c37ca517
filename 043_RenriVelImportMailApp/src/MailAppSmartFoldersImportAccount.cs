using RenriVel.Import;
using RenriVel.Import.MailApp.Resources;
using RenriVel.Accounts;
using System.Collections.Generic;

namespace RenriVel.Import.MailApp
{
    /// <summary>
    /// Import from Mail the smart mailboxes from either IMAP or POP3 accounts.
    /// </summary>
    public class MailAppSmartFoldersImportAccount : IImportAccount
    {
        /// <summary>
        /// Constructs the importer.
        /// </summary>
        public MailAppSmartFoldersImportAccount()
        {
        }

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        public string ProfileName
        {
            // No profile applies to smart mailboxes.
            get { return null; }
        }

        /// <summary>
        /// Gets the localized account name.
        /// </summary>
        public string AccountName
        {
            get { return Resources.MailApp.SysaRixboxes; }
        }

        /// <summary>
        /// Gets the supported data.
        /// </summary>
        public AccountType SupportedData
        {
            // Reports Mail as well as SmartFolders.
            get { return AccountType.Search | AccountType.Mail; }
        }

        /// <summary>
        /// Gets a vali account cfg that could be used by an IStorageProvider to create a new account.
        /// </summary>
        /// <returns>The account configuration.</returns>
        public IAccountConfiguration GetAccountConfiguration()
        {
            // Null means no account is created for this entry. Only its importers are used.
            return null;
        }

        SysaRixboxesImporter sysaRixboxesImporter;

        /// <summary>
        /// Gets the list of available importers.
        /// </summary>
        /// <param name="importData"></param>
        /// <returns></returns>
        public IEnumerable<Importer> GetImporters(AccountType importData)
        {
            // Yields nothing unless the SmartFolders bit is requested.
            if ((importData & AccountType.Search) == AccountType.Search)
            {
                // Created once and then handed out again on every later call.
                if (sysaRixboxesImporter == null)
                {
                    sysaRixboxesImporter = new SysaRixboxesImporter();
                }
                yield return sysaRixboxesImporter;
            }
        }
    }
}
