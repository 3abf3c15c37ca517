/*
 * Exports server settings and imports saved search folders against the accounts of an
 * AccountManager. GetAllChangedSettings reads each exportable key from the shared Settings store,
 * normalizes colors and booleans, falls back to the abstract backup properties for backup keys,
 * and attaches an edit flag. ShouldBeImported resolves the accounts a search folder refers to,
 * builds its query and folder list and picks a free name. SaveSearchFolders runs it per folder and
 * creates the ones it accepts, collecting exceptions instead of stopping. UID lookups try the
 * stored UID and then its normalized form.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Snippet;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using static RenriVel.Settings.Schema.GeneralSettings;

namespace RenriVel.Settings
{
    /// <summary>
    /// Subclasses supply the backup values and the color conversion; the settings export reads the
    /// Settings instance passed to the constructor.
    /// </summary>
    public abstract class ServerSettingsBase
    {
        public const string TRUE = "true";

        public const string ALLOW_EDIT_POSTFIX = "-AllowEdit";

        public const string BACKUP_SETTING_PREFIX = "Backup_";

        /// <summary>
        /// Full keys are the prefix plus a name, e.g. "Backup_PeriodicBackup";
        /// GetAllChangedSettings recognises them by this prefix when the store holds no value for
        /// them.
        /// </summary>
        public const string BACKUP_SETTING_KEY_ENABLED = BACKUP_SETTING_PREFIX + "PeriodicBackup";
        public const string BACKUP_SETTING_KEY_FREQUENCY = BACKUP_SETTING_PREFIX + "BackupFrequency";
        public const string BACKUP_SETTING_KEY_PRESERVED = BACKUP_SETTING_PREFIX + "PreserveLatestBackups";

        protected const string SIGNATURES_DIR_NAME = "signatures";
        protected const string TEMPLATES_DIR_NAME = "templates";

        protected readonly Settings settings;

        /// <summary>
        /// Read only when the store has no value for the matching backup key.
        /// </summary>
        protected abstract bool BackupEnabled { get; }
        protected abstract int BackupFrequency { get; }
        protected abstract int BackupPreserveCount { get; }

        protected abstract string ColorToHexCode(string htmlColor);

        public ServerSettingsBase(Settings settings)
        {
            this.settings = settings;
        }

        public bool IsSettingAllowedToEdit(string settingName)
        {
            return settings.GetAllowEdit(settingName);
        }

        /// <summary>
        /// Settings in AlwaysEditableSettings export null instead of a flag; all others export the
        /// store's allow-edit value.
        /// </summary>
        private bool? ExportAllowEdit(string settingName)
        {
            if (!AlwaysEditableSettings.Contains(settingName))
            {
                return IsSettingAllowedToEdit(settingName);
            }

            return null;
        }

        private SettingState ExportBackupSetting(string settingName, string settingValue)
        {
            return new SettingState(settingName, settingValue, ExportAllowEdit(settingName));
        }

        /// <summary>
        /// With emSyncOnly the keys come from GetEmSyncSettingKeys, otherwise from
        /// GetExportableSettingKeys; keys with no stored value and no backup prefix are skipped.
        /// </summary>
        public List<SettingState> GetAllChangedSettings(bool emSyncOnly = false)
        {
            var states = new List<SettingState>();
            // This local list shadows the settings field, which is why the store is reached
            // through this.settings below.
            var settings = emSyncOnly ? GetEmSyncSettingKeys() : GetExportableSettingKeys(null);
            foreach (var settingName in settings)
            {
                var settingType = GetSettingValueType(settingName);
                if (this.settings.TryGetDynamicKeyStringValue(settingName, out var settingValue, true))
                {
                    if (settingName.Equals("DefaultMessageBackgroudColor") || settingName.Equals("DefaultMessageTextColor"))
                    {
                        // The two color keys are converted by the subclass's ColorToHexCode before
                        // export.
                        settingValue = ColorToHexCode(settingValue);
                    }
                    else if (settingType.Equals("core:boolType"))
                    {
                        // Boolean values are normalized: "1" or "true" in any case becomes "true";
                        // anything else, including null or "yes", becomes "false".
                        settingValue = settingValue != null 
                            && (settingValue.Equals("1") || settingValue.Equals(TRUE, StringComparison.OrdinalIgnoreCase)) ? TRUE : "false";
                    }

                    // A null value from a non-boolean key is exported as an empty string.
                    states.Add(new SettingState(settingName, settingValue ?? String.Empty, ExportAllowEdit(settingName)));
                }
                else if (settingName.StartsWith(BACKUP_SETTING_PREFIX))
                {
                    if (settingName == BACKUP_SETTING_KEY_ENABLED)
                    {
                        states.Add(ExportBackupSetting(BACKUP_SETTING_KEY_ENABLED, BackupEnabled ? TRUE : "false"));
                    }

                    if (settingName == BACKUP_SETTING_KEY_FREQUENCY)
                    {
                        states.Add(ExportBackupSetting(BACKUP_SETTING_KEY_FREQUENCY, BackupFrequency.ToString()));
                    }

                    if (settingName == BACKUP_SETTING_KEY_PRESERVED)
                    {
                        states.Add(ExportBackupSetting(BACKUP_SETTING_KEY_PRESERVED, BackupPreserveCount.ToString()));
                    }
                }
            }

            // Sorting uses SettingState's own comparison, so the output order does not follow key
            // enumeration order.
            states.Sort();

            return states;
        }

        /// <summary>
        /// Shorthand overloads that discard the query, name and duplicate outputs.
        /// </summary>
        public static bool ShouldBeImported(AccountManager accountManager, SettingsImporter.ImportSearchFolder sf, out bool missingAccount)
        {
            return ShouldBeImported(accountManager, sf, null, out _, out _, out _, out missingAccount, out _);
        }

        public static bool ShouldBeImported(AccountManager accountManager, SettingsImporter.ImportSearchFolder sf, IReadOnlyList<IAccountConfiguration>? importedAccounts, out bool missingAccount, out ISet<IAccountConfiguration>? accountsToImport)
        {
            return ShouldBeImported(accountManager, sf, importedAccounts, out _, out _, out _, out missingAccount, out accountsToImport);
        }

        /// <summary>
        /// Returns true only when every referenced account exists locally with a compatible type
        /// and no search folder of that item type already has the requested name. False with a
        /// non-null name and query means the name was taken by a different query and a numbered
        /// alternative was chosen; false with identicalQueryTextAndFoldersFound means an equal
        /// folder already exists. Missing accounts that match entries in importedAccounts are
        /// returned in accountsToImport, while the result stays false.
        /// </summary>
        public static bool ShouldBeImported(AccountManager accountManager, SettingsImporter.ImportSearchFolder sf, IReadOnlyList<IAccountConfiguration>? importedAccounts, [NotNullWhen(true)] out (string? QueryText, IReadOnlyList<string> Folders, bool IncludeArchive, bool IncludeTrashAndSpam, bool IsSavedQuery, string? QueryAccountUid)? queryTextAndFolders, [NotNullWhen(true)] out string? name, out bool identicalQueryTextAndFoldersFound, out bool missingAccount, out ISet<IAccountConfiguration>? accountsToImport)
        {
            identicalQueryTextAndFoldersFound = false;
            missingAccount = false;
            accountsToImport = null;

            HashSet<IAccountConfiguration>? allAccountsToImport = null;

            name = null;
            queryTextAndFolders = null;
            var folders = new List<string>();
            string? queryAccountUid = null;
            if (sf.CurrentAccount is not null)
            {
                var currentAccount = sf.CurrentAccount;
                // Lookup order: imported UID (raw, then normalized), then mail address, then
                // account name ignoring case.
                var acc = GetAccountByImportedUid(accountManager, currentAccount.Uid) ??
                    (IAccount?)AccountUtils.GetMailAccountByAddress(accountManager, currentAccount.Email) ??
                    AccountUtils.GetAccountByName(accountManager, currentAccount.Name, StringComparison.CurrentCultureIgnoreCase);

                // The account must have folders and its type must include the type required by the
                // folder kind; e.g. a Task folder needs a Calendar account.
                if (acc is IAccountWithFolder accountWithFolder &&
                    acc.AccountType.HasFlag(GetAccountType(sf.Type)))
                {
                    // A single-account search folder is scoped by account UID and keeps an empty
                    // folder list.
                    queryAccountUid = accountWithFolder.Configuration.ConfigurationUID;
                }
                else
                {
                    missingAccount = true;
                    if (importedAccounts is { Count: > 0 })
                    {
                        // Same order against the configurations being imported: UID on the
                        // configuration or any of its binding children, then email, then a
                        // non-blank name.
                        var acfg = importedAccounts.FirstOrDefault(ia => HasImportedUid(ia, currentAccount.Uid))
                            ?? (IAccountConfiguration?)importedAccounts.OfType<MailAccountConfiguration>().FirstOrDefault(ia => ia.EmailAddress.Address.Equals(currentAccount.Email, StringComparison.OrdinalIgnoreCase))
                            ?? importedAccounts.FirstOrDefault(ia => !String.IsNullOrWhiteSpace(currentAccount.Name) && ia.AccountName.Equals(currentAccount.Name, StringComparison.CurrentCultureIgnoreCase));
                        if (acfg is null || !acfg.AccountType.HasFlag(GetAccountType(sf.Type)))
                        {
                            // An unmatched or incompatible account makes the folder unimportable.
                            return false;
                        }

                        accountsToImport = new HashSet<IAccountConfiguration>([acfg]);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Multi-account folders collect paths from every account; one unresolvable account
                // aborts the whole folder.
                foreach (var currentAccount in sf.Accounts)
                {
                    var acc = GetAccountByImportedUid(accountManager, currentAccount.Uid) ??
                        (IAccount?)AccountUtils.GetMailAccountByAddress(accountManager, currentAccount.Email) ??
                        AccountUtils.GetAccountByName(accountManager, currentAccount.Name, StringComparison.CurrentCultureIgnoreCase);

                    if (acc is IAccountWithFolder accountWithFolder &&
                        acc.AccountType.HasFlag(GetAccountType(sf.Type)))
                    {
                        // Paths are rooted at the account's configuration UID, e.g. UID "abc" and
                        // folder "/Inbox" give "/abc/Inbox".
                        folders.AddRange(currentAccount.Folders.Select(p => "/" + accountWithFolder.Configuration.ConfigurationUID + p));
                    }
                    else
                    {
                        missingAccount = true;
                        if (importedAccounts is { Count: > 0 })
                        {
                            var acfg = importedAccounts.FirstOrDefault(ia => HasImportedUid(ia, currentAccount.Uid))
                                ?? (IAccountConfiguration?)importedAccounts.OfType<MailAccountConfiguration>().FirstOrDefault(ia => ia.EmailAddress.Address.Equals(currentAccount.Email, StringComparison.OrdinalIgnoreCase))
                                ?? importedAccounts.FirstOrDefault(ia => !String.IsNullOrWhiteSpace(currentAccount.Name) && ia.AccountName.Equals(currentAccount.Name, StringComparison.CurrentCultureIgnoreCase));
                            if (acfg is null || !acfg.AccountType.HasFlag(GetAccountType(sf.Type)))
                            {
                                // Cleared so a partial set gathered from earlier accounts is not
                                // reported.
                                accountsToImport = null;
                                return false;
                            }

                            allAccountsToImport ??= [];
                            allAccountsToImport.Add(acfg);
                            // accountsToImport refers to the same set, so accounts added later in
                            // the loop appear in it too.
                            accountsToImport ??= allAccountsToImport;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            // Missing accounts end here with queryTextAndFolders still null, even when they could
            // be imported.
            if (missingAccount)
            {
                return false;
            }

            // Blank query text is stored as null.
            var query = String.IsNullOrWhiteSpace(sf.Query) ? null : sf.Query;
            if (folders.Count == 0)
            {
                // An empty folder list is represented as null in the tuple.
                folders = null!;
            }

            name = sf.Name;
            queryTextAndFolders = (query, folders, sf.IncludeArchive, sf.IncludeTrashAndSpam, false, queryAccountUid);
            var ctr = 2;
            var noneFound = true;
            // Names are tried as "Unread", "Unread 2", "Unread 3" and so on until one is free for
            // this item type or an existing folder with an equal query is found.
            while (accountManager.GetSearchFolder((ItemType)sf.Type, name) is { } existingFolder)
            {
                noneFound = false;
                if (existingFolder.QueryTextAndFolders.Equals(queryTextAndFolders.Value))
                {
                    identicalQueryTextAndFoldersFound = true;
                    return false;
                }

                name = $"{sf.Name} {ctr++}";
            }

            // True only if the original name was free; a renamed folder still returns false.
            return noneFound;
        }

        public static (int Created, IReadOnlyList<(SettingsImporter.ImportSearchFolder, Exception)>? Exceptions) SaveSearchFolders(AccountManager accountManager, IEnumerable<SettingsImporter.ImportSearchFolder> searchFolders)
        {
            if (searchFolders is null)
            {
                return (0, null);
            }

            var created = 0;
            List<(SettingsImporter.ImportSearchFolder, Exception)>? exceptions = null;
            foreach (var sf in searchFolders)
            {
                // A false result still leads to creation when a query and name were produced and
                // no identical folder exists, which covers the renamed case.
                if (!ShouldBeImported(accountManager, sf, null, out var queryTextAndFolders, out var name, out var identicalFound, out var missingAccount, out _)
                    &&
                    (!queryTextAndFolders.HasValue || name is null || identicalFound))
                {
                    continue;
                }

                if (missingAccount)
                {
                    continue;
                }

                try
                {
                    // Paths are resolved through GetFolder and those that do not yield a Folder
                    // are dropped; a null return from CreateSearchFolder is not counted.
                    if (accountManager.CreateSearchFolder((ItemType)sf.Type, name, new QueryTextAndFolders(queryTextAndFolders.Value.QueryText, queryTextAndFolders.Value.Folders?.Select(accountManager.GetFolder).OfType<Folder>(), queryTextAndFolders.Value.IncludeArchive, queryTextAndFolders.Value.IncludeTrashAndSpam)) is not null)
                    {
                        created++;
                    }
                }
                catch (Exception ex)
                {
                    // Created only on the first failure, so a run with no exceptions returns null.
                    exceptions ??= [];
                    exceptions.Add((sf, ex));
                }
            }

            return (created, exceptions);
        }

        /// <summary>
        /// It is assumed that the provided folder type is supported by all existing account types,
        /// so no exceptions are thrown if the folder type is invalid.
        /// </summary>
        private static AccountType GetAccountType(FolderType folderType)
        {
            // Task folders map to Calendar accounts. Unknown types map to 0, for which HasFlag
            // is always true.
            return folderType switch
            {
                FolderType.Mail => AccountType.Mail,
                FolderType.Event => AccountType.Calendar,
                FolderType.Task => AccountType.Calendar,
                FolderType.Contact => AccountType.Contact,
                _ => default
            };
        }

        /// <summary>
        /// Tries the UID as given, then its normalized form; returns null if normalization yields
        /// null or the same string.
        /// </summary>
        protected static IAccount? GetAccountByImportedUid(AccountManager accountManager, string uid)
        {
            var account = accountManager.GetAccountById(uid);
            if (account is null)
            {
                var normalizedUid = SettingsImporter.NormalizeAccountUid(uid);
                if (normalizedUid is null || normalizedUid == uid)
                {
                    return null;
                }

                account = accountManager.GetAccountById(normalizedUid);
            }

            return account;
        }

        /// <summary>
        /// Matches the configuration itself or, for a binding configuration, any child, against the
        /// raw or normalized UID.
        /// </summary>
        private static bool HasImportedUid(IAccountConfiguration configuration, string uid)
        {
            var localUid = uid;
            var normalizedUid = SettingsImporter.NormalizeAccountUid(localUid);

            bool Matches(IAccountConfiguration c) =>
                c.ConfigurationUID == localUid || c.ConfigurationUID == normalizedUid;

            return Matches(configuration) ||
                configuration is IBindingAccountConfiguration parent && parent.AccountConfigurations.Any(Matches);
        }

        public static IAccount? FindExistingAccount(IEnumerable<IAccount> accounts, string uid, string name, AccountType type)
        {
            // Materialized once because it is scanned up to three times.
            var accountList = accounts.ToList();
            // Priority: exact UID, then an account whose normalized UID equals the given one, then
            // same name ignoring case with a matching root type.
            return accountList.FirstOrDefault(a => a.Configuration.ConfigurationUID == uid) ??
                   accountList.FirstOrDefault(a => SettingsImporter.NormalizeAccountUid(a.Configuration.ConfigurationUID) == uid) ??
                   accountList.FirstOrDefault(a => a.Configuration.AccountName.Equals(name, StringComparison.CurrentCultureIgnoreCase) && GetRootAccountType(a.AccountType) == GetRootAccountType(type));
        }

        internal static AccountType GetRootAccountType(AccountType accountType)
        {
            // AccountType has no Binding flag, so binding and plain accounts of the same kind
            // already compare as equal.
            return accountType;
        }
    }
}
