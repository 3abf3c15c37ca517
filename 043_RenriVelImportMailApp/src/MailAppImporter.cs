/*
 * Finds the Mail application's account database and mail data folder under the user's Library
 * folder, and turns the stored accounts into importable account objects. The Accounts property
 * reads the newest Accounts*.sqlite file on first access and caches the result. It pairs each
 * account that names a sending account with that account, so the two are offered as one entry.
 * GetMailRootFolder reads PersistenceInfo.plist to find the active versioned mail folder and its
 * directory identifier. It keeps both in static fields, which GetLastVersionFolderId and the
 * message importers then read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Foundation;
using RenriVel.Import.MailApp.Resources;
using RenriVel.Logging;
using Microsoft.Data.Sqlite;
using cancel = System.Threading.CancellationToken;

namespace RenriVel.Import.MailApp
{
    /// <summary>
    /// Reads Apple's Mail application accounts from its database.
    /// </summary>
    public class MailAppImporter : AccountImporter, IImporterWithFullDiskAccess
    {
        /// <summary>
        /// Shared by all instances and set only as a side effect of GetMailRootFolder; it stays
        /// empty if the plist or its identifier map is missing.
        /// </summary>
        static string lastVersionDirectoryId = string.Empty;

        /// <summary>
        /// Contructs the importer.
        /// </summary>
        public MailAppImporter()
        {
        }


        string accountsFile;
        /// <summary>
        /// Gets the path of the accounts database file.
        /// </summary>
        protected string AccountsFile
        {
            get
            {
                // A path is cached only once a file is found, so a null result makes the next
                // access search again.
                if (accountsFile == null)
                {
                    var libraryFolder = GetLibraryFolder();
                    var accountsDirectory = Path.Combine(libraryFolder, "Accounts");

                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Looking up for accounts database file", "MAILAPP");
                    if (Directory.Exists(accountsDirectory))
                    {
                        // Sorted by name so that the last entry can be chosen; for example
                        // Accounts3.sqlite and Accounts4.sqlite give Accounts4.sqlite.
                        var accounts = Directory.GetFiles(accountsDirectory, "Accounts*.sqlite").OrderBy(x => x).ToArray();
                        if (accounts.Length > 0)
                        {
                            var file = accounts[accounts.Length - 1];
                            accountsFile = Path.Combine(accountsDirectory, file);
                            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "accounts db found at '" + accountsFile + "'", "MAILAPP");
                        }
                    }
                }
                return accountsFile;
            }
        }

        List<IImportAccount> accounts;
        /// <summary>
        /// Gets the list of importable account describing them.
        /// </summary>
        public override IList<IImportAccount> Accounts
        {
            get
            {
                // Read once on first access and never refreshed, so later changes to the database
                // are not seen by this instance.
                return accounts ?? (accounts = ReadAccounts());
            }
        }

        /// <summary>
        /// Read the accounts and folders.
        /// </summary>
        /// <returns>A list of accounts.</returns>
        private List<IImportAccount> ReadAccounts()
        {
            var accountsData = new List<MailAppAccountData>();
            var filePath = AccountsFile;
            // With no database file, the list below still gets the smart mailboxes entry, so it is
            // never empty.
            if (filePath != null && File.Exists(filePath))
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before reading accounts", "MAILAPP");
                try
                {
                    using (var connection = new SqliteConnection("Data Source=" + filePath))
                    {
                        connection.Open();
                        var ids = new List<int>();
                        // Only top-level rows, those without a parent account, become candidates;
                        // each id is collected and the reader is closed before TryCreate is given
                        // the same connection.
                        using (var read = new SqliteCommand("SELECT z_pk FROM zaccount WHERE zparentaccount is NULL", connection))
                        {
                            using (var reader = read.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    ids.Add(reader.GetInt32(0));
                                }
                            }
                        }
                        foreach (var id in ids)
                        {
                            // TryCreate returns null for rows it cannot use, and these are
                            // skipped.
                            var accountData = MailAppAccountData.TryCreate(connection, id);
                            if (accountData != null)
                            {
                                accountsData.Add(accountData);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is only traced; accounts read before the failure are kept and
                    // processed below.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
                }
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After reading accounts", "MAILAPP");
            }

            var processed = new List<MailAppAccountData>();
            var accounts = new List<IImportAccount>();

            // An account whose SendingAccountId matches another account's Id is merged with it
            // into a new combined account. That account copies the names and email of the current
            // one and lists both as subaccounts.
            foreach (var accData in accountsData)
            {
                if (!string.IsNullOrEmpty(accData.SendingAccountId))
                {
                    var other = accountsData.FirstOrDefault(a => a.Id == accData.SendingAccountId);
                    if (other != null)
                    {
                        var incoming = new MailAppAccountData();
                        incoming.AccountName = accData.AccountName;
                        incoming.UserName = accData.UserName;
                        incoming.UserDisplayName = accData.UserDisplayName;
                        incoming.EmailId = accData.EmailId;

                        incoming.SubaccountsData.AddRange(new[] { accData, other });
                        accounts.Add(new MailAppImportAccount(incoming));
                        processed.Add(other);
                    }
                    else
                    {
                        // A sending account id with no matching account gives a plain single
                        // account.
                        accounts.Add(new MailAppImportAccount(accData));
                    }
                }
                else if (accData.AccountType != MailAppAccountType.SMTP)
                {
                    accounts.Add(new MailAppImportAccount(accData));
                }
                processed.Add(accData);
            }

            var standAlone = accountsData.Except(processed).ToArray();
            foreach (var accData in standAlone)
            {
                accounts.Add(new MailAppImportAccount(accData));
            }

            // Add smart mailboxes to the list after all other regular accounts.
            accounts.Add(new MailAppSmartFoldersImportAccount());
            return accounts;
        }

        /// <summary>
        /// Returns path to the '~/Library' path.
        /// </summary>
        public static string GetLibraryFolder()
        {
            // Asks Foundation for the user-domain Library directory with the tilde expanded; First
            // throws if the list is empty.
            var libraryFolder = NSSearchPath.GetDirectories(NSSearchPathDirectory.LibraryDirectory,
                NSSearchPathDomain.User, true).First();
            return libraryFolder;
        }

        #region IImporterWithFullDiskAccess implementation

        /// <summary>
        /// Returns the directory paths to test for full disk access.
        /// </summary>
        public virtual IEnumerable<string> GetDirectoryPathsForTestingAccessRights()
        {
            var root = GetLibraryFolder();
            // These are the two folders read by GetMailRootFolder and AccountsFile.
            return new[] { Path.Combine(root, "Mail"), Path.Combine(root, "Accounts") };
        }

        #endregion

        static string mailRoot;
        /// <summary>
        /// Returns the root folder for emails, which is '~/Library/Mail/V#####/'.
        /// </summary>
        public static string GetMailRootFolder()
        {
            // A null result is stored as null as well, so lookups that find nothing are repeated
            // on the next call.
            if (mailRoot == null)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Getting mail root folder", "MAILAPP");
                var rootFolder = Path.Combine(GetLibraryFolder(), "Mail");

                string mailDataFolder = null;
                if (Directory.Exists(rootFolder))
                {
                    var filePath = Path.Combine(rootFolder, "PersistenceInfo.plist");
                    if (File.Exists(filePath))
                    {
                        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "PersistenceInfo.plist found", "MAILAPP");
                        try
                        {
                            var persistenceDict = NSMutableDictionary.FromFile(filePath);
                            // LastUsedVersionDirectoryName is the name of the versioned folder
                            // under Mail that becomes the root.
                            var lastVersion = persistenceDict["LastUsedVersionDirectoryName"].ToString();
                            mailDataFolder = Path.Combine(rootFolder, lastVersion);
                            var dict = persistenceDict["VersionDirectoryIdentifiers"] as NSDictionary;
                            if (dict != null)
                            {
                                // The identifier for that folder name is kept in the static field,
                                // to be used as a subfolder name inside each mailbox folder.
                                lastVersionDirectoryId = dict[lastVersion].ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the failure comes after the root path is set, the root is still
                            // returned but the identifier stays empty.
                            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
                        }
                    }
                }
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Mail root folder found at '" + mailDataFolder + "'", "MAILAPP");
                mailRoot = mailDataFolder;
            }
            return mailRoot;
        }

        public static string GetLastVersionFolderId()
        {
            if (mailRoot == null)
            {
                // Reading the plist is what fills the identifier, so it must run before the field
                // is returned.
                GetMailRootFolder();
            }
            return lastVersionDirectoryId;
        }
    }
}
