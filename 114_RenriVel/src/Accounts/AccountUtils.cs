using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Accounts.Mail;

namespace RenriVel.Accounts
{
    public static class AccountUtils
    {
        /// <summary>
        /// Whether the account signs in with the Windows session's own credentials (SSO), as its
        /// mail account configuration says.
        /// </summary>
        public static bool IsSingleSignOnAccount(RenriVel.Protocols.Common.AccountBase account)
        {
            return account.Credentials.AccountConfiguration is MailAccountConfiguration mail && mail.Authentication == AuthenticationSource.SSO;
        }

        /// <summary>
        /// The credentials of the signed-in Windows session, used by single sign-on accounts.
        /// </summary>
        public static System.Net.ICredentials GetSingleSignOnCredentials()
        {
            return System.Net.CredentialCache.DefaultNetworkCredentials;
        }

        /// <summary>
        /// What removing a folder from the local store also removes or skips: the folder itself,
        /// its items and subfolders, its synchronization state, and who is told.
        /// </summary>
        [Flags]
        public enum RemoveFolderFlags
        {
            None = 0,
            IgnoreActions = 1 << 0,
            IgnoreCopies = 1 << 1,
            RemoveTopFolder = 1 << 2,
            RemoveTopItems = 1 << 3,
            RemoveLocal = 1 << 4,
            Silent = 1 << 5,
            NotifyApplication = 1 << 6,
            PreferOverwriteAddin = 1 << 7,
            RemoveFromDB = 1 << 8,
            RemoveFromFolderManager = 1 << 9,
            DeleteSubfolders = 1 << 10,
            AllowDeletedRelatedItem = 1 << 11,
            RemoveFromServerFetchCache = 1 << 12,
            RemoveFromServerSynchronize = 1 << 13,
            RemoveSubfolders = 1 << 14,
            RemoveSynchronizationSettings = 1 << 15,
        }

        /// <summary>
        /// Removes the stored items (mails, events, tasks, contacts, notes, chat messages) that match the condition,
        /// e.g. those of one folder; the folders themselves stay.
        /// </summary>
        public static void RemoveFolderData(IItemRepositories repositories, Storage.Query.QueryCondition condition)
        {
            RemoveItems(repositories.MailRepository, condition);
            RemoveItems(repositories.EventRepository, condition);
            RemoveItems(repositories.TaskRepository, condition);
            RemoveItems(repositories.ContactRepository, condition);
            RemoveItems(repositories.NoteRepository, condition);
            RemoveItems(repositories.IMMessageRepository, condition);
        }

        /// <summary>
        /// Removes a folder of the local store with its items and subfolders, children first. A
        /// folder that keepFolder accepts (asked unless flags has IgnoreActions), or that holds a
        /// kept subfolder, stays and is handed to keptFolder; every removed folder's id is handed to
        /// removedFolder.
        /// </summary>
        public static void RemoveFolderFromDb(Storage.Data.IFolder folder, Func<Storage.Data.IFolder, bool> keepFolder, Action<Storage.Data.IFolder> keptFolder, Action<ulong> removedFolder, RemoveFolderFlags flags)
        {
            var repositories = Folder.GetFolderObjectByOid(folder.Oid)?.ItemRepositories;
            if (repositories != null) RemoveFolderFromDb(repositories, folder, keepFolder, keptFolder, removedFolder, flags);
        }

        public static bool RemoveFolderFromDb(IItemRepositories repositories, Storage.Data.IFolder folder, Func<Storage.Data.IFolder, bool> keepFolder, Action<Storage.Data.IFolder> keptFolder, Action<ulong> removedFolder, RemoveFolderFlags flags)
        {
            bool keep = false;
            foreach (var subfolder in repositories.FolderRepository.Find(new Storage.Query.FieldQuery<ulong>("parentFolderId", folder.Oid)).ToList())
                keep |= RemoveFolderFromDb(repositories, subfolder, keepFolder, keptFolder, removedFolder, flags);

            if (keep || ((flags & RemoveFolderFlags.IgnoreActions) == 0 && keepFolder(folder)))
            {
                keptFolder(folder);
                return true;
            }

            var inFolder = new Storage.Query.FieldQuery<ulong>("folder", folder.Oid);
            RemoveItems(repositories.MailRepository, inFolder);
            RemoveItems(repositories.EventRepository, inFolder);
            RemoveItems(repositories.TaskRepository, inFolder);
            RemoveItems(repositories.ContactRepository, inFolder);
            RemoveItems(repositories.NoteRepository, inFolder);
            RemoveItems(repositories.IMMessageRepository, inFolder);
            repositories.FolderRepository.Remove(null, new[] { folder });
            removedFolder(folder.Oid);
            return false;
        }

        /// <summary>
        /// Removes the account's local data under a folder (e.g. on a remote wipe): its items and
        /// subfolders; the folder itself only when removeTopFolder is set.
        /// </summary>
        public static void DeleteAccountData(Folder folder, bool removeTopFolder = true)
        {
            var repositories = folder.ItemRepositories;
            RemoveFolderData(repositories, new Storage.Query.FieldQuery<ulong>("folder", folder.Oid));
            RemoveFolderFromDb(repositories, folder.dataObject, f => !removeTopFolder && f.Oid == folder.Oid, _ => { }, _ => { }, RemoveFolderFlags.None);
        }

        private static void RemoveItems<T>(Storage.Data.IRepository<T>? repository, Storage.Query.QueryCondition inFolder)
        {
            if (repository != null) repository.Remove(null, repository.Find(inFolder).ToList());
        }

        /// <summary>
        /// Climbs the binding chain from the account until it reaches one of type T. The chain
        /// stops at an account that cannot be bound further, and the result is then null.
        /// </summary>
        public static T GetBindingAccount<T>(this IAccount account) where T : class
        {
            T accountAsInstance;
            while ((accountAsInstance = account as T) == null && account is IBindableAccount bindableAccount)
            {
                account = bindableAccount.BindingAccount;
            }

            // The account manager acting as a binding account is never returned as a binding
            // account, even when it matches T.
            if (accountAsInstance is IAccountManagerAsBindingAccount) // hack!
                return default;

            return accountAsInstance;
        }

        /// <summary>
        /// Follows the binding chain to its top. This gives null when the top of the chain is not
        /// an AccountManager.
        /// </summary>
        private static AccountManager GetAccountManager(this IItemWithFolder item)
        {
            IAccount account = item.Folder.Account;
            while (account is IBindableAccount bindableAccount)
            {
                account = bindableAccount.BindingAccount;
            }

            return account as AccountManager;
        }

        public static MailAccount GetMailAccount(this MailItem mailItem)
        {
            MailAccount account = null;

            if (mailItem != null)
            {
                account = GetBindingAccount<MailAccount>(mailItem.Account);
                // Falls back to the folder's account when the item's own account has no mail
                // account in its binding chain.
                if (account == null)
                    account = mailItem.Folder.Account as MailAccount;
            }

            return account;
        }

        public static MailAccount GetMailAccount(this RenriVel.Mail.IMail mail) => GetMailAccount(mail as MailItem);

        public static MailAccount GetMailAccount(this RenriVel.Storage.Application.Conversation.ConversationItem conversation) => conversation?.Folder?.Account?.GetBindingAccount<MailAccount>();

        public static MailAccount GetMailAccount(this ContactItem contact)
        {
            MailAccount account = null;

            if (contact != null)
                account = GetBindingAccount<MailAccount>(contact.Folder.Account);

            return account;
        }

        public static MailAccount GetMailAccount(this NoteItem note)
        {
            MailAccount account = null;

            if (note != null)
                account = GetBindingAccount<MailAccount>(note.Folder.Account);

            return account;
        }

        public static MailAccount GetMailAccount(this EventItem eventitem)
        {
            MailAccount account = null;

            if (eventitem != null)
                account = GetBindingAccount<MailAccount>(eventitem.Folder.Account);

            return account;
        }

        public static MailAccount GetMailAccount(this TaskItem task)
        {
            MailAccount account = null;

            if (task != null)
                account = GetBindingAccount<MailAccount>(task.Folder.Account);

            return account;
        }

        public static string GetAccountName<TItem, TStorageItem>(this Item<TItem, TStorageItem> item)
            where TItem : Item<TItem, TStorageItem>, new()
            where TStorageItem : class, Storage.Data.IRepositoryItemWithFolder, Storage.Data.ICategorizableRepositoryItem
        {
            // Items that belong to a DummyAccount have no account name and give an empty string.
            if (item.Folder?.Account is DummyAccount)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(item.AccountId))
            {
                return string.Empty;
            }

            IAccount account = GetAccountManager(item)?.GetAccountById(item.AccountId);
            if (account == null)
            {
                return "";
            }

            return account.Configuration.AccountName;
        }

        /// <summary>The name of the account of the conversation's folder; empty for none.</summary>
        public static string GetAccountName(this RenriVel.Storage.Application.Conversation.ConversationItem conversation)
        {
            if (conversation.Folder?.Account is DummyAccount)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(conversation.AccountId))
            {
                return string.Empty;
            }

            IAccount account = GetAccountManager(conversation)?.GetAccountById(conversation.AccountId);
            return account == null ? "" : account.Configuration.AccountName;
        }

        public static ISchedulingAccount GetSchedulingAccount<TItem, TStorageItem>(this Item<TItem, TStorageItem> item)
            where TItem : Item<TItem, TStorageItem>, new()
            where TStorageItem : class, Storage.Data.IRepositoryItemWithFolder, Storage.Data.ICategorizableRepositoryItem
        {
            if (string.IsNullOrEmpty(item.AccountId))
            {
                return null;
            }

            IAccount account = GetAccountManager(item)?.GetAccountById(item.AccountId);
            // Returns the first scheduling account found on the way from the item's account up the
            // binding chain, or null if the chain ends without one.
            while (account != null)
            {
                if (account is ISchedulingAccount schedulingAccount)
                {
                    return schedulingAccount;
                }

                if (account is IBindableAccount bindableAccount)
                {
                    account = bindableAccount.BindingAccount;
                }
                else
                {
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// The mail account with the given address, sending or not; null when the text is no
        /// address or no account has it.
        /// </summary>
        public static MailAccount GetMailAccountByAddress(this AccountManager accountManager, string address)
        {
            return RenriVel.Mail.MailAddress.TryCreate(address, out var mailAddress) ? GetMailAccountByAddress(accountManager, new[] { mailAddress }, 0) : null;
        }

        /// <summary>
        /// The first account whose name equals the given one under the comparison.
        /// </summary>
        public static IAccount GetAccountByName(this AccountManager accountManager, string name, StringComparison comparison)
        {
            return accountManager.Accounts.FirstOrDefault(account => string.Equals(account.Configuration.AccountName, name, comparison));
        }

        public static MailAccount GetMailAccountByAddress(this AccountManager accountManager, IEnumerable<RenriVel.Mail.MailAddress> addresses, AccountFilter filter)
        {
            foreach (IAccount account in accountManager.Accounts)
            {
                if (account is MailAccount mailAccount)
                {
                    // With no CanSend flag in the filter, accounts are matched by address alone.
                    // Otherwise only accounts that can send are considered. The first match in
                    // collection order wins.
                    if ((filter & AccountFilter.CanSend) == 0 || mailAccount.CanSend)
                    {
                        if (mailAccount.MailAddresses.Any(accountAddress => addresses.Any(lookupAddress => lookupAddress.EqualAddress(accountAddress))))
                        {
                            return mailAccount;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the nearest binding account above the given account. If the walk is stopped
        /// first by a null parent, the manager, or a parent without a configuration, the original
        /// account is returned rather than the last one reached.
        /// </summary>
        /// <summary>
        /// Gets the configuration that decides whether the account is included in filtered global
        /// folders: the nearest one up the binding chain that carries the choice, or the Local
        /// Folders setting for the built-in local account.
        /// </summary>
        public static IAccountConfigurationWithFilteredGlobalFolders? GetFilteredGlobalFoldersConfiguration(IAccount account)
        {
            for (IAccount? current = account; current is not null and not AccountManager; current = (current as IBindableAccount)?.BindingAccount)
            {
                if (current.Configuration is IAccountConfigurationWithFilteredGlobalFolders configuration)
                    return configuration;
                if (current is IBindableAccount { BindingAccount: AccountManager accountManager } && ReferenceEquals(current, accountManager.FallbackMailAccount))
                    return accountManager.LocalFoldersFilteredGlobalFoldersConfiguration;
            }

            return null;
        }

        /// <summary>
        /// Whether the account's folders take part in the filtered global folders; an account
        /// whose binding chain carries no choice takes part, as the choice does by default.
        /// </summary>
        public static bool IncludeInFilteredGlobalFolders(IAccount account)
        {
            return GetFilteredGlobalFoldersConfiguration(account)?.IncludeInFilteredGlobalFolders ?? true;
        }

        /// <summary>
        /// The name an account is shown under: its own name; the built-in Local Folders account
        /// under its name in the language of the user interface.
        /// </summary>
        public static string GetLocalizedAccountName(this IAccountConfiguration configuration)
        {
            if (configuration.ConfigurationUID == "Local Folders")
                return Resources.UI.Forms.LocalFolders ?? configuration.AccountName;
            return configuration.AccountName;
        }

        /// <summary>
        /// The account whose credentials the account signs in with: up the binding chain while
        /// the configuration says to use the binding account's credentials.
        /// </summary>
        public static IAccount GetCredentialsAccount(this IAccount account)
        {
            IAccount current = account;
            while (current.Configuration is IBindableAccountConfiguration { AccountCredentialsModel: CredentialsModelTypes.UseBindingAccount }
                && current is IBindableAccount { BindingAccount: { } parent } && parent is not IAccountManagerAsBindingAccount)
            {
                current = parent;
            }

            return current;
        }

        /// <summary>
        /// The folder a sent mail is filed into: the account's Sent folder, created when missing (null when
        /// it cannot be created).
        /// </summary>
        public static Folder? GetFolderForSentMail(this IAccountWithFolder account, MailItem mailItem)
        {
            return account.GetSpecialFolder(SpecialFolderType.Sent, true);
        }

        public static IAccount GetBindingAccount(this IAccount account)
        {
            IAccount parent = account;
            IBindingAccount bindingAccount;
            IBindableAccount bindableAccount;
            while ((bindingAccount = account as IBindingAccount) == null && (bindableAccount = account as IBindableAccount) != null)
            {
                // Parents with these conditions end the walk, which keeps the account manager and
                // any unconfigured parent out of the result.
                if (bindableAccount.BindingAccount == null || bindableAccount.BindingAccount is IAccountManagerAsBindingAccount || bindableAccount.BindingAccount.Configuration == null)
                    break;

                account = bindableAccount.BindingAccount;
            }

            return bindingAccount ?? parent;
        }

        /// <summary>
        /// Like GetBindingAccount, but it returns the highest account reached, whether or not that
        /// account is a binding account.
        /// </summary>
        public static IAccount GetRootAccount(this IAccount account)
        {
            IBindableAccount bindableAccount;
            while ((bindableAccount = account as IBindableAccount) != null)
            {
                if (bindableAccount.BindingAccount == null || bindableAccount.BindingAccount is IAccountManagerAsBindingAccount || bindableAccount.BindingAccount.Configuration == null)
                    break;

                account = bindableAccount.BindingAccount;
            }

            return account;
        }

        public static IEnumerable<RenriVel.Mail.MailAddress> GetMailUserAddresses(ISchedulingAccount schedulingAccount)
        {
            return
                schedulingAccount.UserAddresses
                .Where(userAddress => userAddress.IsAbsoluteUri && userAddress.Scheme == "mailto")
                .Select(userAddress => RenriVel.Mail.MailAddress.Create(userAddress.OriginalString.Substring(7)));
        }

        public static bool IsCalendaringAccount(MailAccount account)
        {
            return TryGetCalendaringAccount(account, out _);
        }

        public static bool TryGetCalendaringAccount(MailAccount account, [NotNullWhen(true)] out IAccountWithFolder calendaringAccount)
        {
            calendaringAccount = null;

            // The local folders account counts as its own calendaring account. For any other
            // account, the first child with calendar access is used.
            if (account.Configuration.ConfigurationUID == "Local Folders")
            {
                calendaringAccount = account;
                return true;
            }
            else
            {
                foreach (IAccount childAccount in account.Accounts)
                {
                    if (childAccount is IAccountWithFolder accountWithFolder && (accountWithFolder.AccountType & AccountType.Calendar) != 0)
                    {
                        calendaringAccount = accountWithFolder;
                        return true;
                    }
                }

                return false;
            }
        }

        public static bool TryGetSpecialSettingAccount<T>(MailAccount account, [NotNullWhen(true)] out T specialSettingAccount) where T : class
        {
            specialSettingAccount = null;

            foreach (IAccount childAccount in account.Accounts)
            {
                // Returns the first direct child of type T. Only one level of children is
                // searched.
                specialSettingAccount = childAccount as T;
                if (specialSettingAccount != null)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsSomeSpecialSettingAccount<T>(this AccountManager accountManager) where T : class
        {
            foreach (IAccount account in accountManager.Accounts)
            {
                if (account is T)
                    return true;

                // Searches the top-level accounts and one level of their children, but goes no
                // deeper.
                if (account is IBindingAccount bindingAccount)
                {
                    foreach (IAccount childAccount in bindingAccount.Accounts)
                    {
                        if (childAccount is T)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The mail account (up the binding chain, as the account a POP3 account is bound to) that
        /// keeps its mail in a folder tree of its own, or null when the mail goes to the tree of the
        /// fallback mail account.
        /// </summary>
        public static IAccount? GetPop3SeparateFolderTreeRoot(this IAccount account)
        {
            for (IAccount? current = account; current != null; current = (current as IBindableAccount)?.BindingAccount as IAccount)
            {
                if (IsPop3SeparateFolderTreeRoot(current))
                    return current;
            }

            return null;
        }

        public static bool IsPop3SeparateFolderTreeRoot(IAccount account)
        {
            return account is MailAccount { MailConfiguration.UseSeparateFolderTree: true };
        }

        public static Folder GetSubstituteFolder(Folder folder, FolderType folderType)
        {
            // Only unspecified folders on an account that is set up get swapped. The first folder
            // in the account's home set of the requested type is used, and the original folder is
            // kept if that set is empty.
            if (folder.SpecialType == SpecialFolderType.Undefined && folder.Account.IsSet())
            {
                foreach (Folder substituteFolder in folder.Account.GetHomeSet(folderType))
                    return substituteFolder;
            }

            return folder;
        }

        public static bool SupportsItemType(this IAccount account, ItemType itemType)
        {
            if (itemType == ItemType.All)
                return true;

            // always allow sync & archive settings
            if ((itemType & ItemType.Mail) != 0 && (account.AccountType & (AccountType.Mail | AccountType.Archive)) != 0)
                return true;

            // Contacts depend on contact or calendar access, events and tasks on calendar access (the stores the account has).
            if ((itemType & ItemType.Contact) != 0 && (account.AccountType & (AccountType.Calendar | AccountType.Contact)) != 0)
                return true;

            if ((itemType & (ItemType.Event | ItemType.Task)) != 0 && (account.AccountType & AccountType.Calendar) != 0)
                return true;

            return false;
        }

        /// <summary>
        /// Groups children that use individual credentials by username together with the secret, if
        /// it is saved. The largest group then becomes the parent's shared credentials. Returns
        /// false if any child already shares credentials or if no child has individual ones.
        /// </summary>
        public static bool UnifyCredentialsModel(this BindingAccountConfiguration bindingAccountConfiguration)
        {
            List<IBindableAccountConfiguration> bestCredentials = null;
            Dictionary<string, List<IBindableAccountConfiguration>> credentials = new Dictionary<string, List<IBindableAccountConfiguration>>();
            foreach (IBindableAccountConfiguration child in bindingAccountConfiguration.AccountConfigurations)
            {
                if (child.AccountCredentialsModel == CredentialsModelTypes.UseAccountDefaults)
                {
                    // When the secret is not saved, the second part of the key is a newline, so
                    // accounts with the same username and no stored secret are grouped together.
                    string key = string.Format("{0}\n{1}", child.Credentials.Username, child.Credentials.SaveSecret ? child.Credentials.Secret.Reveal() : "\n");
                    if (!credentials.TryGetValue(key, out List<IBindableAccountConfiguration> credential))
                    {
                        credential = new List<IBindableAccountConfiguration>();
                        credentials.Add(key, credential);
                    }

                    credential.Add(child);
                    // The strict comparison means that on a tie, the group that reached the top
                    // size first is kept.
                    if (bestCredentials == null || credential.Count > bestCredentials.Count)
                        bestCredentials = credential;
                }
                else if (child.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount)
                {
                    return false;
                }
            }

            if (bestCredentials == null)
                return false;

            // Only children in the winning group are switched to the shared model. The other
            // children keep their individual credentials.
            bindingAccountConfiguration.Credentials = bestCredentials[0].Credentials;
            foreach (IBindableAccountConfiguration bindableAccountConfiguration in bestCredentials)
            {
                bindableAccountConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
            }

            return true;
        }

        public static bool RestoreBrokenConnection(this IAccount account)
        {
            // A reconnect is tried only when the account is offline because it was disconnected;
            // other offline reasons are left as they are. The result is whether the account is
            // online afterwards.
            if (!account.GetOnlineState(out OfflineReason onlineState) && onlineState == OfflineReason.BrokenConnection)
            {
                account.GoOnline();
                return account.IsOnline;
            }

            return false;
        }

        /// <summary>
        /// The account of that id when it holds folders; null for an unknown id or another kind of account.
        /// </summary>
        public static IAccountWithFolder? GetAccountWithFolderById(AccountManager accountManager, string accountId)
            => accountManager.GetAccountById(accountId) as IAccountWithFolder;

        /// <summary>
        /// The account's special folder of that type if it exists; none is created.
        /// </summary>
        public static Folder? GetSpecialFolder(this IAccountWithFolder account, SpecialFolderType type)
            => account.GetSpecialFolder(type, false);

        /// <summary>
        /// Whether the account is an IMAP account on Google's mail server (labels, "All Mail").
        /// </summary>
        public static bool IsGoogle(this IAccount? account)
            => account is RenriVel.Protocols.Imap.ImapAccount imapAccount && RenriVel.Protocols.Imap.ImapServerTypeExtensions.IsGmail(imapAccount.IMAPConfiguration.ServerType);

        /// <summary>
        /// Whether the account is a Google IMAP account bound to a mail account, which is given out.
        /// </summary>
        public static bool IsGoogle(this IAccount? account, [NotNullWhen(true)] out MailAccount? mailAccount)
        {
            mailAccount = account.IsGoogle() ? (account as IBindableAccount)?.BindingAccount as MailAccount : null;
            return mailAccount != null;
        }

        public static bool IsDefault(this IAccountConfiguration configuration, AccountManager accountManager)
        {
            string defaultAccountUID = accountManager.DefaultLocalAccount.Configuration.ConfigurationUID;

            if (defaultAccountUID == configuration.ConfigurationUID)
                return true;

            // A configuration also counts as default when it is bound to the default local
            // account.
            if (configuration is IBindableAccountConfiguration bindableAccountConfiguration
                && bindableAccountConfiguration.BindingConfigurationUID == defaultAccountUID)
            {
                return true;
            }

            return false;
        }

        [Flags]
        public enum AccountFilter
        {
            CanSend = 0x02,
        }
    }

}
