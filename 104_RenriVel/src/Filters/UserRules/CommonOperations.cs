using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Helpers that convert rule folder references between the stored folder path and an export
    /// form of "address/remaining path", and that look up accounts and folders for rules.
    /// </summary>
    public static class CommonOperations
    {
        /// <summary>
        /// Creates a unified path for rules to accommodate online- and offline-accounts both.
        /// </summary>
        public static string GetRuleFolderExportString(Folder folder)
        {
            if (folder.Account is IBindableAccount bindableFolderAccount)
            {
                // We cannot check here if the inner account is indeed the default account.
                // Because before we could check for rules, we need to check for filters.
                // We can only know if the account is the default account after testing the filters.
                // Therefore we have to postpone the decision about the default account to the import.
                var boundAccount = bindableFolderAccount.BindingAccount as MailAccount;
                if (boundAccount != null)
                {
                    var cleanedRemotePath = folder.Path;
                    // The search starts at index 1, so a leading '/' is never taken as the
                    // delimiter. For "/Home/Inbox/Work" the first segment is dropped and
                    // "Inbox/Work" is kept.
                    var firstDelimIndex = cleanedRemotePath.IndexOf('/', 1);
                    // If the path has no '/' after its first character, the whole path is kept,
                    // including any leading '/'.
                    if (firstDelimIndex > 0) cleanedRemotePath = cleanedRemotePath.Substring(firstDelimIndex + 1);
                    return boundAccount.MailConfiguration.EmailAddress.Address + "/" + cleanedRemotePath;
                }

                // GetFolderExportString bei einem NullAccount
                return folder.Path ?? string.Empty;
            }

            // Ordner sind im Normalfall immer durch ihren eigenen Account gebunden. Wenn doch
            // nicht, aber der Ordner auch nicht vom Standard-Online-Account stammt, muss dieser Ordner
            // remote genauso behandelt werden.
            // GetFolderExportString beim Standard-Account
            return folder.Path ?? string.Empty;
        }

        /// <summary>
        /// Creates a unified path for rules to accommodate online- and offline-accounts both.
        /// </summary>
        public static string GetRuleFolderStringFromExportString(string path)
        {
            // Paths starting with "special" (in any case) are returned unchanged and are never
            // resolved against an account.
            if (path.StartsWith("special", StringComparison.InvariantCultureIgnoreCase))
            {
                return path;
            }

            var firstDelimIndex = path.IndexOf('/', 0);
            // A '/' at index 0 gives no address part, so such a path is returned unchanged.
            if (firstDelimIndex > 0)
            {
                var address = path.Substring(0, firstDelimIndex);
                var remPath = path.Substring(firstDelimIndex + 1);
                // This never returns null for an unknown address, because an unmatched or blank
                // address falls back to FallbackMailAccount. The path is then rebuilt under that
                // account.
                var account = GetAccountByMailAddress(address);
                if (account != null)
                {
                    // First() throws if the account's home set is empty.
                    var accountFolder = account.GetHomeSet(FolderType.Mail).First();
                    // This rejoins the remainder with the account folder's own delimiter. For
                    // example, root "INBOX" with '.' and "Work/2021" gives "INBOX.Work/2021". Only
                    // the first '/' is replaced.
                    var expectedFolderName = $"{accountFolder.Path}{accountFolder.Delimiter}{remPath}";
                    var folder = Program.AccountManager.GetFolder(expectedFolderName);
                    if (folder != null)
                    {
                        return GetRuleFolderString(folder);
                    }

                    // If no folder exists yet, the expected path is still returned so that the
                    // rule keeps a target that can resolve later.
                    return expectedFolderName;
                }
            }

            return path;
        }

        /// <summary>
        /// Gibt ein MailAccount anhand einer entsprechenden Emailadresse zurck.
        /// </summary>
        /// <param name="address">Die Emailadresse.</param>
        /// <returns>Das MailAccount.</returns>
        public static MailAccount GetAccountByMailAddress(string address)
        {
            // Trim() throws on a null address. A blank address selects the fallback account.
            if (string.IsNullOrEmpty(address.Trim()))
            {
                return Program.AccountManager.FallbackMailAccount;
            }

            foreach (var account in Program.AccountManager.Accounts)
            {
                // The address is matched against the configured account name, not the email
                // address, ignoring case and surrounding whitespace. The first match wins.
                if (account is MailAccount && account.Configuration.AccountName.Equals(address.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    return account as MailAccount;
                }
            }

            return Program.AccountManager.FallbackMailAccount;
        }

        public static string GetRuleFolderString(Folder folder) => folder.Path;

        public static Folder GetFolderFromRuleString(string folder) => Program.AccountManager.GetFolder(folder);
    }
}
