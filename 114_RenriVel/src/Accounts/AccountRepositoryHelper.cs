/*
 * Keeps the folder-holding accounts under the account manager in step with two callbacks:
 * registerRepository is called when such an account appears, and unregisterRepository when it
 * goes. The constructor subscribes to the manager's account collection and then feeds in all
 * current accounts, plus the fallback, archive and search-folder accounts, as one Add event. When
 * a binding account turns up, the same handler is attached to its own child collection, so nested
 * accounts are tracked at every depth. A dictionary, also used as the lock, records each
 * registered account with its folder, and the callbacks run outside that lock. Dispose unregisters
 * every recorded account and detaches the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Storage.Application;


namespace RenriVel.Accounts
{
    public class AccountRepositoryHelper : IDisposable
    {
        private readonly AccountManager accountManager;
        private readonly Action<IAccountWithFolder, Folder> registerRepository;
        private readonly Action<IAccountWithFolder, Folder> unregisterRepository;

        /// <summary>
        /// Maps each registered account to the folder that was passed to registerRepository (null
        /// when noFolder is set). A key being present means the account is already registered, so a
        /// repeated Add event does not register it twice. Every read and write locks on this
        /// object.
        /// </summary>
        private readonly Dictionary<IAccountWithFolder, Folder> registeredAccounts;
        /// <summary>
        /// The manager's three built-in mail accounts. They go through the handler at construction
        /// and are walked again in Dispose so their child collections are detached.
        /// </summary>
        private readonly List<MailAccount> additionalAccounts;

        /// <summary>
        /// When true, registration passes a null folder instead of the account's AllItemFolder.
        /// </summary>
        private readonly bool noFolder;

        public AccountRepositoryHelper(AccountManager accountManager, Action<IAccountWithFolder, Folder> registerRepository, Action<IAccountWithFolder, Folder> unregisterRepository) :
            this(accountManager, registerRepository, unregisterRepository, false)
        {
        }

        public AccountRepositoryHelper(AccountManager accountManager, Action<IAccountWithFolder, Folder> registerRepository, Action<IAccountWithFolder, Folder> unregisterRepository, bool noFolder)
        {
            this.accountManager = accountManager;

            this.registeredAccounts = new Dictionary<IAccountWithFolder, Folder>();
            this.additionalAccounts = new List<MailAccount>()
            {
                this.accountManager.FallbackMailAccount,
                this.accountManager.ArchiveAccount,
                this.accountManager.SearchFolderAccount
            };

            this.registerRepository = registerRepository;
            this.unregisterRepository = unregisterRepository;

            this.noFolder = noFolder;

            this.accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

            // The handler is attached before the existing accounts are replayed. The ContainsKey
            // check absorbs any account that arrives both ways. AllAccounts is lazy, so ToList
            // fixes the list before the handler runs.
            this.Accounts_CollectionChanged(null, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Add, this.AllAccounts().ToList()));
        }

        public Action<string> WmDebugWriteLineAction
        {
            get;
            set;
        }

        private void WmDebugWriteLine(string s)
        {
            this.WmDebugWriteLineAction?.Invoke(s);
        }

        public void Dispose()
        {
            Dictionary<IAccountWithFolder, Folder> accountsToCleanup;

            lock (this.registeredAccounts)
            {
                // The dictionary is copied and cleared under the lock, and the callbacks run after
                // the lock is released. A later Remove event then finds nothing and does not
                // unregister the account a second time.
                accountsToCleanup = new Dictionary<IAccountWithFolder, Folder>(this.registeredAccounts);
                this.registeredAccounts.Clear();
            }

            this.WmDebugWriteLine("Uninitialize [AccountRepositoryHelper]: Dispose");

            foreach (KeyValuePair<IAccountWithFolder, Folder> acc in accountsToCleanup)
            {
                this.unregisterRepository(acc.Key, acc.Value);

                this.WmDebugWriteLine("Uninitialize [AccountRepositoryHelper]: After unregisterRepository " + acc.Key.Configuration.AccountName);
            }

            this.WmDebugWriteLine("Uninitialize [AccountRepositoryHelper]: Before UnregisterCollectionChanged");

            // Detaches the handler from the manager and, recursively, from every binding account
            // below it.
            this.UnregisterCollectionChanged(this.accountManager);

            foreach (MailAccount account in this.additionalAccounts)
                this.UnregisterCollectionChanged(account);

            this.WmDebugWriteLine("Uninitialize [AccountRepositoryHelper]: After UnregisterCollectionChanged");
        }

        private IEnumerable<IAccount> AllAccounts()
        {
            // Only accounts that hold folders or bind other accounts matter here. Any other kind
            // is neither registered nor descended into.
            foreach (IAccount account in this.accountManager.Accounts.Where(a => a is IAccountWithFolder || a is IBindingAccount))
                yield return account;

            foreach (MailAccount account in this.additionalAccounts)
                yield return account;
        }

        public IEnumerable<IAccountWithFolder> Accounts
        {
            get
            {
                lock (this.registeredAccounts)
                {
                    // Returns a snapshot array, so callers can enumerate it while events change
                    // the dictionary.
                    return this.registeredAccounts.Keys.ToArray();
                }
            }
        }

        private void UnregisterCollectionChanged(IBindingAccount bindingAccount)
        {
            // Unsubscribes first and then recurses into child binding accounts, mirroring how the
            // handler attached itself.
            bindingAccount.Accounts.CollectionChanged -= Accounts_CollectionChanged;

            foreach (IBindingAccount account in bindingAccount.Accounts.OfType<IBindingAccount>())
                this.UnregisterCollectionChanged(account);
        }

        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            if (e.NewItems != null)
            {
                foreach (IAccount account in e.NewItems)
                {
                    IBindingAccount bindingAccount = account as IBindingAccount;
                    if (bindingAccount != null)
                    {
                        // Subscribes to the child collection and replays its children as an Add
                        // event. For example, a binding account with a mail child and a calendar
                        // child gets both checked for registration, and any child binding account
                        // recurses one level deeper.
                        bindingAccount.Accounts.CollectionChanged += Accounts_CollectionChanged;

                        Accounts_CollectionChanged(null, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Add, bindingAccount.Accounts.Where(a => a is IAccountWithFolder || a is IBindingAccount).ToList()));
                    }

                    // A mail account whose configuration does not ask for a separate folder tree
                    // is not registered, although its children were handled above. Any other
                    // account, or a mail account with UseSeparateFolderTree set, goes on to
                    // registration.
                    if (!(account is MailAccount mailAccount && !mailAccount.MailConfiguration.UseSeparateFolderTree))
                    {
                        if (account is IAccountWithFolder accountWithFolder)
                        {
                            Folder folder = null;
                            // registerRepo stays true unless this call added the account. The
                            // callback runs only in the false case, after the lock is released.
                            bool registerRepo = true;
                            lock (this.registeredAccounts)
                            {
                                if (!this.registeredAccounts.ContainsKey(accountWithFolder))
                                {
                                    folder = noFolder ? null : accountWithFolder.FolderCache.AllItemFolder;
                                    registerRepo = false;

                                    this.registeredAccounts.Add(accountWithFolder, folder);
                                }
                            }

                            // because the action invokes begininvoke and endinvoke we need to relase the lock before execution
                            if (!registerRepo)
                                this.registerRepository(accountWithFolder, folder);
                        }
                    }
                }
            }

            // Only accounts found in the dictionary are unregistered. A mail account that was
            // skipped on add, or a second removal of the same account, therefore does nothing.
            if (e.OldItems != null)
            {
                foreach (IAccount account in e.OldItems)
                {
                    if (account is IAccountWithFolder accountWithFolder)
                    {
                        Folder folder;
                        bool unregisterRepo = false;
                        lock (this.registeredAccounts)
                        {
                            if (this.registeredAccounts.TryGetValue(accountWithFolder, out folder))
                            {
                                this.registeredAccounts.Remove(accountWithFolder);
                                unregisterRepo = true;
                            }
                        }

                        // because the action invokes begininvoke and endinvoke we need to relase the lock before execution
                        if (unregisterRepo)
                            this.unregisterRepository(accountWithFolder, folder);
                    }

                    if (account is IBindingAccount bindingAccount)
                    {
                        // Detaches from the child collection before replaying its children as a
                        // Remove event, so they are unregistered recursively.
                        bindingAccount.Accounts.CollectionChanged -= Accounts_CollectionChanged;

                        Accounts_CollectionChanged(null, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Remove, bindingAccount.Accounts.Where(a => a is IAccountWithFolder || a is IBindingAccount).ToList()));
                    }
                }
            }
        }
    }
}
