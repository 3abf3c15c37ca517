/*
 * Presents a group of subaccounts as one account. Folder lookups, special folders, receiving,
 * sending, identities and scheduling addresses ask each subaccount in list order first. If none
 * answers, they fall back to this account's own local folder tree under accountRoot. The
 * constructor builds the subaccount list, hooks their folder events, opens storage and then
 * ensures the standard special folders exist, so storage must be ready before any folder call.
 * Sending is serialized through sendLock with the sendInProgress and sendPending flags: a request
 * made during a running pass queues exactly one follow-up pass. Disposal unhooks the events,
 * closes or deletes the repositories and disposes the subaccounts.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Resources;
using RenriVel.Resources.Schedule;
using RenriVel.Resources.Storage;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Task;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.InAppNotifications;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts
{
    public class BindingAccountBase : IAccountWithFolder, IBindingAccount, ISchedulingAccount, IMailIdentityAccount, IBindableAccount, IAccountTypePriorityProvider
    {
        /// <summary>
        /// Fixed scheduling capabilities, visible only through ISchedulingAccount. Reminder counts
        /// are unbounded, attendees are also searched in other accounts, counter and delegate
        /// replies are allowed, cancellations may be forwarded but invitations may not, and "this
        /// and future" changes are supported.
        /// </summary>
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => int.MaxValue;
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => int.MaxValue;
        bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
        RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions global::RenriVel.Accounts.ISchedulingAccount.SupportedResponseOptions => RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.AllowCounter | RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.Delegate;
        IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingInvitationForward(IScheduleObject item) => false;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

        /// <summary>
        /// Fallback target for sent mail when the sending account yields no Sent folder;
        /// MoveSentMailWithoutSentFolderOutOfOutbox uses it only if it resolves to a mail folder.
        /// </summary>
        private const string LocalFoldersSentPath = "/Local Folders/Sent";

        /// <summary>
        /// Guards sendInProgress and sendPending together, so a Send request and the end of a send
        /// pass cannot both miss each other.
        /// </summary>
        protected Lock sendLock = new();

        protected readonly DataStore localDataStore;
        protected readonly DataStore roamingDataStore;
        protected readonly IBindingAccount bindingAccount;
        protected readonly BindingAccountConfiguration config;
        private readonly IInteractionController interactionController;

        /// <summary>
        /// Set by InitializeStorage; the ItemRepositories property substitutes
        /// DummyItemRepositories.Value while this is null.
        /// </summary>
        protected ItemRepositories itemRepositories;
        protected AccountFolderCache folderCache;
        /// <summary>
        /// Root of this account's own folder tree. Local special folder paths are built under it,
        /// it is the result for SpecialFolderType.All, and it is set to null on disposal.
        /// </summary>
        protected Folder accountRoot;

#pragma warning disable CA2213 // BindingAccountBase is responsible for disposal of this member.
        /// <summary>
        /// Subaccounts built from config.AccountConfigurations with this account as their parent;
        /// DisposeInternal disposes them after storage is torn down.
        /// </summary>
        protected readonly AccountList accounts;
#pragma warning restore

        protected bool disposed;
        /// <summary>
        /// Mirrors the last GoOnline or GoOffline call on this account; subaccounts keep their own
        /// states.
        /// </summary>
        protected bool online;
        /// <summary>
        /// True while a send pass runs; SendInternal, SendAsync and Send change it only under
        /// sendLock.
        /// </summary>
        protected bool sendInProgress;
        /// <summary>
        /// Set when Send is called during a running pass. The last send account to finish consumes
        /// it and starts one more pass.
        /// </summary>
        protected bool sendPending;
        /// <summary>
        /// Directory holding the account-name (.acn) marker file. It is set only when
        /// CreateAccountNameFile succeeds, and UninitializeStorage clears its .acn files when
        /// repositories are deleted.
        /// </summary>
        protected string acnLocation;

        /// <summary>
        /// The steps run in a fixed order. Subaccounts and their event hooks come first, storage
        /// second, and special folders last, because GetSpecialFolder needs folderCache and
        /// accountRoot. Special folders are requested with create set, so an OperationException
        /// from them propagates out of the constructor.
        /// </summary>
        protected internal BindingAccountBase(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, BindingAccountConfiguration config,
            IInteractionController interactionController)
        {
            this.localDataStore = localDataStore;
            this.roamingDataStore = roamingDataStore;
            this.bindingAccount = bindingAccount;
            this.config = config;
            this.interactionController = interactionController;

            // The list is created before storage so that InitializeStorage, and anything it calls,
            // can already see the subaccounts.
            accounts = new(localDataStore, roamingDataStore, config.AccountConfigurations, this, interactionController);

            Credentials = new Credentials(config, interactionController);

            foreach (var account in Accounts)
            {
                if (account is IAccountWithFolder accountWithFolder)
                {
                    // Subaccount changes are re-raised with this account as the sender;
                    // DisposeInternal removes both handlers.
                    accountWithFolder.HomeSetChanged += AccountWithFolder_HomeSetChanged;
                    accountWithFolder.SpecialFolderPathChanged += accountWithFolder_SpecialFolderPathChanged;
                }
            }

            // If the database on disk is newer than this code supports, whatever was opened is
            // closed without deleting repositories, and the same exception is rethrown to the
            // caller.
            try
            {
                InitializeStorage();
            }
            catch (DatabaseHasNewerVersionException)
            {
                UninitializeStorage(false);
                throw;
            }

            InitializeSpecialFolders();
        }

        [MemberNotNull(nameof(itemRepositories), nameof(folderCache), nameof(accountRoot))]
        protected virtual void InitializeStorage()
        {
            DataStore dataStore;
            if (Directory.Exists(Path.Combine(roamingDataStore.Location, this.GetAccountRepositoryPath())))
            {
                dataStore = roamingDataStore;
            }
            else if (this is ISynchronizableAccount)
            {
                dataStore = localDataStore;
            }
            else
            {
                dataStore = roamingDataStore;
            }

            // A failure to write the marker file is not fatal; acnLocation then simply stays
            // unset.
            if (CreateAccountNameFile(dataStore.Location, this, out var acnLocation))
            {
                this.acnLocation = acnLocation;
            }
#pragma warning disable CS0618 // Type or member is obsolete
            // The folder cache is created from the repositories' FolderRepository, and its
            // AccountFolder becomes accountRoot.
            itemRepositories = new ItemRepositories(dataStore, interactionController.MailClassifier, this);
            folderCache = new AccountFolderCache(this, itemRepositories.FolderRepository, this as ISearchViewProvider);
            accountRoot = folderCache.AccountFolder;
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// Keeps exactly one empty marker file named after the account in
        /// location/ConfigurationUID. It returns true when the marker is in place, and false when
        /// location is missing, the account is skipped, or any I/O step throws. On false the out
        /// value is not meant to be used.
        /// </summary>
        public static bool CreateAccountNameFile(string location, IBindingAccount account, [NotNullWhen(true)] out string? acnLocation)
        {
            acnLocation = null;

            if (!Directory.Exists(location))
            {
                return false;
            }

            var accountName = account.Configuration.AccountName;

            // Skipped are accounts nested under a binding account that is itself bindable,
            // accounts with blank names, the names "Search Folders", "Archive" and "Local
            // Folders", and DataFileAccount instances.
            if ((account as IBindableAccount)?.BindingAccount is not IBindableAccount &&
                !string.IsNullOrWhiteSpace(accountName) && accountName != "Search Folders" && accountName != "Archive" && accountName != "Local Folders" && account is not DataFileAccount)
            {
                try
                {
                    acnLocation = Path.Combine(location, account.Configuration.ConfigurationUID);

                    var invalidFileNameChars = Path.GetInvalidFileNameChars();
                    // Slashes become spaces and every other invalid file-name character becomes
                    // U+FFFD. For example, an account named "Work/Home" yields "Work Home.acn".
                    var sanitizedFileName = (accountName.Replace("/", " ") + ".acn");
                    foreach (var c in invalidFileNameChars)
                    {
                        sanitizedFileName = sanitizedFileName.Replace(c, '\uFFFD');
                    }
                    var fileLocation = Path.Combine(acnLocation, sanitizedFileName);

                    // When the current name's file is missing, for example after a rename, older
                    // .acn files in the directory are deleted first. This way only the current
                    // name remains. An existing file is left untouched.
                    if (!File.Exists(fileLocation))
                    {
                        foreach (var fileToDelete in Directory.EnumerateFiles(acnLocation, "*.acn"))
                        {
                            File.Delete(fileToDelete);
                        }

                        File.Create(fileLocation).Dispose();
                    }
                    return true;
                }
                catch
                { }
            }

            return false;
        }

        /// <summary>
        /// Resolves or creates the standard folders in a fixed order. Spam and Trash are then
        /// marked so their items stay out of reminders, the all-contacts view, calendar tasks,
        /// to-do, history and the sidebar calendar.
        /// </summary>
        protected virtual void InitializeSpecialFolders()
        {
            GetSpecialFolder(SpecialFolderType.Inbox, true);
            GetSpecialFolder(SpecialFolderType.Outbox, true);
            GetSpecialFolder(SpecialFolderType.Sent, true);

            var spam = GetSpecialFolder(SpecialFolderType.Spam, true);

            if (spam is not null)
            {
                spam.ExcludeFromReminders = true;
                spam.ExcludeFromAllContacts = true;
                spam.ExcludeFromCalendarTasks = true;
                spam.ExcludeFromToDo = true;
                spam.ExcludeFromHistory = true;
                spam.ExcludeFromSidebarCalendar = true;
            }

            var trash = GetSpecialFolder(SpecialFolderType.Trash, true);

            if (trash is not null)
            {
                trash.ExcludeFromReminders = true;
                trash.ExcludeFromAllContacts = true;
                trash.ExcludeFromCalendarTasks = true;
                trash.ExcludeFromToDo = true;
                trash.ExcludeFromHistory = true;
                trash.ExcludeFromSidebarCalendar = true;
            }

            GetSpecialFolder(SpecialFolderType.Draft, true);
        }

        /// <summary>
        /// Shared teardown for Dispose and DeleteAndDispose; the disposed flag makes repeated calls
        /// do nothing. Handlers are removed before storage closes, and storage closes before the
        /// subaccounts are disposed.
        /// </summary>
        void DisposeInternal(bool deleteRepositories)
        {
            if (disposed)
            {
                return;
            }

            if (accounts is not null)
            {
                foreach (var account in accounts)
                {
                    if (account is IAccountWithFolder accountWithFolder)
                    {
                        accountWithFolder.SpecialFolderPathChanged -= accountWithFolder_SpecialFolderPathChanged;
                        accountWithFolder.HomeSetChanged -= AccountWithFolder_HomeSetChanged;
                    }
                }
            }

            UninitializeStorage(deleteRepositories);
            accountRoot = null!;

            accounts?.Dispose();

            disposed = true;
        }

        /// <summary>
        /// Releases everything but keeps the repositories on disk.
        /// </summary>
        public virtual void Dispose()
        {
            if (disposed)
            {
                return;
            }

            DisposeInternal(false);
        }

        /// <summary>
        /// Takes subaccounts offline with ConfigurationChanged as the reason, then tears down and
        /// deletes the repositories and the .acn marker files.
        /// </summary>
        public void DeleteAndDispose()
        {
            if (disposed)
            {
                return;
            }

            if (IsOnline)
            {
                GoOffline(OfflineReason.ConfigurationChanged);
            }

            DisposeInternal(true);
        }

        protected bool IsDisposed => disposed;

        public IAccountConfiguration Configuration => config;

        public BindingAccountConfiguration BindingConfiguration => config;

        IBindingAccountConfiguration IBindingAccount.BindingConfiguration => config;

        /// <summary>
        /// Calls Close before Delete. Failures while removing .acn files are ignored so that the
        /// repository deletion still runs.
        /// </summary>
        protected virtual void UninitializeStorage(bool deleteRepositories)
        {
            // The folders leave while the repositories are open: the account's search folders
            // still read them as the folders go.
            if (folderCache is not null)
            {
                folderCache.Dispose();
            }

            if (itemRepositories is not null)
            {
                itemRepositories.Close();
                if (deleteRepositories)
                {
                    try
                    {
                        if (acnLocation is not null && Directory.Exists(acnLocation))
                        {
                            foreach (var fileToDelete in Directory.EnumerateFiles(acnLocation, "*.acn"))
                            {
                                File.Delete(fileToDelete);
                            }
                        }
                    }
                    catch
                    { }

                    itemRepositories.Delete();
                }
            }
        }

        #region IAccount
        /// <summary>
        /// Handlers given to this event are discarded and nothing in this class raises it.
        /// </summary>
        public event EventHandler<OnlineStatusEventArgs>? OnlineChanged
        {
            add { }
            remove { }
        }

        public bool IsOnline => online;

        /// <summary>
        /// The reason reported is always User, whatever caused the current state.
        /// </summary>
        public bool GetOnlineState(out OfflineReason offlineReason)
        {
            offlineReason = OfflineReason.User;
            return online;
        }

        /// <summary>
        /// Throws once disposed. Subaccounts are brought online in the order set by the parent's
        /// priority account types. With no priority types, the comparer treats all subaccounts as
        /// equal and list order is kept.
        /// </summary>
        public void GoOnline()
        {
            var disposed = this.disposed;
            if (disposed)
            {
                throw new ObjectDisposedException("this");
            }

            var priorityAccountTypes = PriorityAccountTypes;

            // Compares each account's type masked to the priority bits. A subaccount sharing no
            // bit with the priority types masks to 0 and sorts before one that shares a bit.
            var priority = priorityAccountTypes != AccountType.None
                ? Comparer<IAccount>.Create((a1, a2) => ((int)a1.AccountType & (int)priorityAccountTypes) - ((int)a2.AccountType & (int)priorityAccountTypes))
                : defaultAccountPriorityComparer;

            accounts.SetOnlineState(true, OfflineReason.User, priority);

            online = true;
        }

        /// <summary>
        /// Clears the flag before the subaccounts go offline, and does not check the disposed flag.
        /// </summary>
        public void GoOffline(OfflineReason reason)
        {
            online = false;
            accounts.SetOnlineState(false, reason, defaultAccountPriorityComparer);
        }

        public void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration)
        {
            this.UpdateCredentialsAndRestoreOnlineStateWithoutLock(newConfiguration);
        }

        /// <summary>
        /// Bitwise OR of every subaccount's type; it is None when there are no subaccounts. The
        /// foreach casts each subaccount to IBindableAccount.
        /// </summary>
        public virtual AccountType AccountType
        {
            get
            {
                var result = AccountType.None;
                foreach (IBindableAccount acc in accounts)
                {
                    result |= acc.AccountType;
                }
                return result;
            }
        }
        #endregion

        #region IBindingAccount
        public Credentials Credentials { get; private set; }

        public AccountList Accounts => accounts;

        /// <summary>
        /// This account's own id matches first, then the first subaccount with that
        /// ConfigurationUID, and null when none match.
        /// </summary>
        public IAccount? GetAccountById(string accountId)
        {
            if (config.ConfigurationUID == accountId)
            {
                return this;
            }

            return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == accountId);
        }

        /// <summary>
        /// A path led by "/" and this account's ConfigurationUID is resolved in the local folder
        /// cache after that prefix is cut. For example, with UID "abc", "/abc/Inbox" becomes
        /// "/Inbox". Any other path is passed to the parent binding account.
        /// </summary>
        public Folder? GetFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            if (path.StartsWith("/" + Configuration.ConfigurationUID))
            {
                return FolderCache.GetFolder(path.Substring(Configuration.ConfigurationUID.Length + 1));
            }

            return bindingAccount.GetFolder(path);
        }

        public bool EnableAuthLog => bindingAccount?.EnableAuthLog ?? false;
        #endregion

        #region IAccountWithFolder
        public event Action<IAccountWithFolder>? HomeSetChanged;
        public event SpecialFolderPathChanged? SpecialFolderPathChanged;

        /// <summary>
        /// Callers always receive an object; DummyItemRepositories.Value stands in when storage has
        /// not been set up.
        /// </summary>
        public IItemRepositories ItemRepositories
        {
            get => itemRepositories ?? DummyItemRepositories.Value;
        }

        public AccountFolderCache FolderCache => folderCache;

        /// <summary>
        /// Lazily yields every subaccount's home-set folders for the type, in list order, followed
        /// by accountRoot when it is set.
        /// </summary>
        public IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            foreach (IAccount account in Accounts)
            {
                if (account is IAccountWithFolder a)
                {
                    foreach (Folder homeSetFolder in a.GetHomeSet(folderType))
                    {
                        yield return homeSetFolder;
                    }
                }
            }
            if (accountRoot is not null)
            {
                yield return accountRoot;
            }
        }

        protected virtual string? GetLocalSpecialFolderPath(SpecialFolderType type)
        {
            return GetLocalSpecialFolderPath(type, AccountType, accountRoot);
        }

        /// <summary>
        /// Builds the fixed local path for a special folder, but only when the account type has the
        /// needed capability. Mail folders need Mail, calendar and tasks both need Calendar,
        /// contacts needs Contact and notes needs Note. For example, with root path "/X" and
        /// delimiter '/', Spam gives "/X/Junk E-mail". Types not listed here, such as Archive, give
        /// null.
        /// </summary>
        public static string? GetLocalSpecialFolderPath(SpecialFolderType type, AccountType accountType, Folder? accountRoot)
        {
            if (accountRoot is null)
            {
                return null;
            }

            switch (type)
            {
                case SpecialFolderType.Inbox:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Inbox");
                case SpecialFolderType.Outbox:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Outbox");
                case SpecialFolderType.Sent:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Sent");
                case SpecialFolderType.Draft:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Drafts");
                case SpecialFolderType.Trash:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Trash");
                case SpecialFolderType.Spam:
                    if ((accountType & AccountType.Mail) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Junk E-mail");
                case SpecialFolderType.DefaultCalendar:
                    if ((accountType & AccountType.Calendar) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Calendar");
                case SpecialFolderType.DefaultContacts:
                    if ((accountType & AccountType.Contact) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Contacts");
                case SpecialFolderType.DefaultTasks:
                    if ((accountType & AccountType.Calendar) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Tasks");
                case SpecialFolderType.DefaultNotes:
                    if ((accountType & AccountType.Note) == 0)
                    {
                        return null;
                    }
                    return string.Concat(accountRoot.Path, accountRoot.Delimiter, "Notes");
            }
            return null;
        }

        protected virtual SpecialFolderType GetLocalSpecialFolderType(string path)
        {
            return GetLocalSpecialFolderType(path, accountRoot);
        }

        /// <summary>
        /// Reverses GetLocalSpecialFolderPath for a direct child of the root, and also recognizes
        /// "Archive". The root prefix is matched ignoring case, but the child name must match
        /// exactly and in full. For example, "/x/Inbox" under root "/X" is Inbox, while "/X/inbox"
        /// and "/X/Inbox/Sub" are Undefined.
        /// </summary>
        public static SpecialFolderType GetLocalSpecialFolderType(string path, Folder accountRoot)
        {
            if (string.IsNullOrWhiteSpace(path) || accountRoot is null)
            {
                return SpecialFolderType.Undefined;
            }

            var rootPath = accountRoot.Path + accountRoot.Delimiter;

            if (!path.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                return SpecialFolderType.Undefined;
            }

            var name = path.AsSpan(rootPath.Length);

            if (name.Equals("Inbox".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Inbox;
            }
            if (name.Equals("Outbox".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Outbox;
            }
            if (name.Equals("Sent".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Sent;
            }
            if (name.Equals("Drafts".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Draft;
            }
            if (name.Equals("Trash".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Trash;
            }
            if (name.Equals("Junk E-mail".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Spam;
            }
            if (name.Equals("Archive".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.Archive;
            }
            if (name.Equals("Calendar".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.DefaultCalendar;
            }
            if (name.Equals("Contacts".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.DefaultContacts;
            }
            if (name.Equals("Tasks".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.DefaultTasks;
            }
            if (name.Equals("Notes".AsSpan(), StringComparison.Ordinal))
            {
                return SpecialFolderType.DefaultNotes;
            }

            return SpecialFolderType.Undefined;
        }

        /// <summary>
        /// Accepts a path only when it starts with "/" followed by 36 characters that the parent
        /// binding account resolves to an account with folders. Paths shorter than 37 characters
        /// are rejected without a lookup.
        /// </summary>
        protected virtual bool CheckAccountPath(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                return false;
            }

            if (folderPath[0] == '/' && folderPath.Length >= 37 &&
                bindingAccount.GetAccountById(folderPath.Substring(1, 36)) is IAccountWithFolder)
            {
                return true;
            }

            return false;
        }

        public string? GetSpecialFolderPath(SpecialFolderType type)
        {
            return GetSpecialFolderPath(type, out _);
        }

        /// <summary>
        /// Tries each subaccount first and reports which one answered through owner. Next come the
        /// configured default calendar, contacts and tasks paths, used only when CheckAccountPath
        /// accepts them. The local path under accountRoot comes last. When no subaccount answers,
        /// owner is null.
        /// </summary>
        private string? GetSpecialFolderPath(SpecialFolderType type, out IAccountWithFolder? owner)
        {
            foreach (IAccount account in Accounts)
            {
                if (account is IAccountWithFolder accountWithFolder)
                {
                    var path = accountWithFolder.GetSpecialFolderPath(type);
                    if (path is not null)
                    {
                        owner = accountWithFolder;
                        return path;
                    }
                }
            }

            owner = null;

            if (type == SpecialFolderType.DefaultCalendar && config.DefaultSchedulingFolderPath is not null &&
                CheckAccountPath(config.DefaultSchedulingFolderPath))
            {
                return config.DefaultSchedulingFolderPath;
            }

            if (type == SpecialFolderType.DefaultContacts && config.DefaultContactFolderPath is not null &&
                CheckAccountPath(config.DefaultContactFolderPath))
            {
                return config.DefaultContactFolderPath;
            }

            if (type == SpecialFolderType.DefaultTasks && config.DefaultTaskFolderPath is not null &&
                CheckAccountPath(config.DefaultTaskFolderPath))
            {
                return config.DefaultTaskFolderPath;
            }

            return GetLocalSpecialFolderPath(type);
        }

        /// <summary>
        /// True when some subaccount, a configured default or the local tree gives a non-empty path
        /// for the type.
        /// </summary>
        public bool CanHaveSpecialFolder(SpecialFolderType type)
        {
            return !string.IsNullOrEmpty(GetSpecialFolderPath(type));
        }

        /// <summary>
        /// SpecialFolderType.All maps straight to the root. Otherwise each subaccount is asked
        /// first. When create is set, a subaccount's OperationException is recorded instead of
        /// stopping the search. If no subaccount returns a folder, the path from
        /// GetSpecialFolderPath is resolved. If nothing exists there and create is set, the folder
        /// is built.
        /// </summary>
        public Folder? GetSpecialFolder(SpecialFolderType type, bool create = false)
        {
            if (type == SpecialFolderType.All)
            {
                return accountRoot;
            }

            Folder? folder;
            List<(IAccountWithFolder, OperationException)>? errors = null;
            foreach (IAccount account in Accounts)
            {
                if (account is IAccountWithFolder accountWithFolder)
                {
                    try
                    {
                        folder = accountWithFolder.GetSpecialFolder(type, create);
                        if (folder is not null)
                        {
                            return folder;
                        }
                    }
                    catch (OperationException ex) when (create)
                    {
                        (errors ??= new List<(IAccountWithFolder, OperationException)>()).Add((accountWithFolder, ex));
                        continue;
                    }
                }
            }

            var path = GetSpecialFolderPath(type, out var pathOwner);

            // With create set, a type that has no path anywhere is an error instead of a null
            // result.
            if (string.IsNullOrWhiteSpace(path))
            {
                if (create)
                {
                    throw new OperationException(this, Application_base.CannotCreateSpecialFolder);
                }

                return null;
            }

            folder = GetFolder(path);

            var folderType = GetFolderType(type);

            // An existing folder counts only if its type contains every bit of the required folder
            // type, for example both Event and Task for ScheduleInbox.
            if (folder is not null && (folder.Type & folderType) == folderType)
            {
                //folder was found and folder type is fine
                return folder;
            }

            if (!create)
            {
                return null;
            }

            // If the subaccount that owns the path already failed to create the folder, its
            // exception is rethrown with its original stack instead of creating the folder
            // locally.
            var error = errors?.Find(r => r.Item1 == pathOwner).Item2;
            if (error is not null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }

            // The '/' delimiter is passed here regardless of accountRoot.Delimiter, and GetFolder
            // resolves each level it tries.
            return CreateSpecialFolder(path, '/', folderType, GetFolder);
        }

        /// <summary>
        /// All mail-type special folders, including All and Archive, need Mail. ScheduleInbox needs
        /// Event and Task together. Any other value, such as Undefined, throws
        /// NotImplementedException.
        /// </summary>
        protected virtual FolderType GetFolderType(SpecialFolderType type)
        {
            FolderType result;
            switch (type)
            {
                case SpecialFolderType.Inbox:
                case SpecialFolderType.Outbox:
                case SpecialFolderType.Sent:
                case SpecialFolderType.Trash:
                case SpecialFolderType.Draft:
                case SpecialFolderType.Spam:
                case SpecialFolderType.All:
                case SpecialFolderType.Archive:
                    result = FolderType.Mail;
                    break;
                case SpecialFolderType.DefaultCalendar:
                    result = FolderType.Event;
                    break;
                case SpecialFolderType.DefaultContacts:
                    result = FolderType.Contact;
                    break;
                case SpecialFolderType.DefaultTasks:
                    result = FolderType.Task;
                    break;
                case SpecialFolderType.DefaultNotes:
                    result = FolderType.Note;
                    break;
                case SpecialFolderType.ScheduleInbox:
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FolderType Type' is unsupported on: 'ios', 'macabi', 'tvos'
                    result = FolderType.Event | FolderType.Task;
                    break;
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'FolderType Type' is unsupported on: 'ios', 'macabi', 'tvos'
                default:
                    throw new NotImplementedException();
            }
            return result;
        }

        public virtual string? GetLocalizedName(SpecialFolderType type)
        {
            return null;
        }

        /// <summary>
        /// Returns an existing folder of the right type at path. Otherwise it walks up to the
        /// nearest existing ancestor, creates each missing level in between with FolderType.None,
        /// and creates the last level with the requested type. For example, for "/A/B/C/D" where
        /// only "/A" exists, "C" and then "B" are pushed, and "B", "C" and "D" are created in that
        /// order.
        /// </summary>
        public static Folder CreateSpecialFolder(string path, char lastDelimiter, FolderType type, Func<string, Folder?> getFolder)
        {
            var folder = getFolder.Invoke(path);
            if (folder is not null && (folder.Type & type) == type)
            {
                return folder;
            }

            //find ancestor folder of the folder to be created
            var index = path.LastIndexOf(lastDelimiter);
            var ancestorPath = path.Substring(0, index);
            folder = null;
            Stack<string> names = new Stack<string>();
            // The loop stops when an ancestor resolves or the delimiter index reaches 0. The
            // top-level folder itself is never created, so "/A/B" with "/A" missing ends with
            // index 0 and throws.
            while (index != 0 && (folder = getFolder.Invoke(ancestorPath)) is null)
            {
                //folder was not found
                index = ancestorPath.LastIndexOf(lastDelimiter);
                names.Push(ancestorPath.Substring(index + 1));
                ancestorPath = ancestorPath.Substring(0, index);
            }

            if (index == 0 || folder is null)
            {
                //we did not find the parent folder of folder to be created
                throw new OperationException(Application_base.CannotCreateSpecialFolder);
            }

            //create successor folders
            foreach (var name in names)
            {
                folder = folder.CreateFolder(FolderType.None, name);
            }

            //create the folder itself
            index = path.LastIndexOf(lastDelimiter);
            return folder.CreateFolder(type, path.Substring(index + 1));
        }

        /// <summary>
        /// The first subaccount that recognizes the folder decides. Otherwise the folder's path is
        /// checked against the local root's fixed names.
        /// </summary>
        public SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            foreach (IAccount account in Accounts)
            {
                if (account is IAccountWithFolder accountWithFolder)
                {
                    var type = accountWithFolder.GetSpecialFolderType(folder);
                    if (type != SpecialFolderType.Undefined)
                    {
                        return type;
                    }
                }
            }

            return GetLocalSpecialFolderType(folder.Path);
        }

        public bool LocalizeSpecialFolders => true;

        void AccountWithFolder_HomeSetChanged(IAccountWithFolder obj)
        {
            HomeSetChanged?.Invoke(this);
        }

        /// <summary>
        /// Re-raised with this account as the sender, and only when the changed account is one of
        /// the subaccounts and still reports a path for that type. A change from an account outside
        /// the list is dropped.
        /// </summary>
        void accountWithFolder_SpecialFolderPathChanged(IAccount changedAccount, SpecialFolderType type, string oldPath, string newPath)
        {
            if (SpecialFolderPathChanged is not null)
            {
                foreach (var account in Accounts)
                {
                    if (account is IAccountWithFolder accountWithFolder &&
                        accountWithFolder.GetSpecialFolderPath(type) is not null &&
                        ReferenceEquals(changedAccount, account))
                    {
                        SpecialFolderPathChanged.Invoke(this, type, oldPath, newPath);
                    }
                }
            }
        }
        #endregion IAccountWithFolder 

        #region IAccountWithMailService
        /// <summary>
        /// True when an enabled subaccount can receive mail or synchronize.
        /// </summary>
        public bool CanReceive
        {
            get
            {
                foreach (IBindableAccount account in Accounts)
                {
                    if (account.Configuration.Enabled)
                    {
                        if (account is IReceiveAccount<MailItem> || account is ISynchronizableAccount)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when an enabled subaccount can send and reports CanSend.
        /// </summary>
        public bool CanSend
        {
            get
            {
                foreach (IBindableAccount account in Accounts)
                {
                    if (account is ISendAccount<MailItem> acc && acc.CanSend && account.Configuration.Enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion IAccountWithMailService

        #region IAccountTypePriorityProvider
        /// <summary>
        /// Taken from the parent binding account when it provides priorities, otherwise None, which
        /// disables priority ordering.
        /// </summary>
        public AccountType PriorityAccountTypes => bindingAccount is IAccountTypePriorityProvider apt ? apt.PriorityAccountTypes : AccountType.None;
        #endregion IAccountTypePriorityProvider

        #region IAccountWithMailService (continuation)

        /// <summary>
        /// Starts each receive or synchronization without waiting, so the priority order only sets
        /// the order in which they start. POP3 accounts are skipped when includePop3accounts is
        /// false. Each receiving account resolves the Inbox with create set, so a failure to create
        /// it throws out of this loop.
        /// </summary>
        public void Receive(bool includePop3accounts = true)
        {
            var priorityAccountTypes = PriorityAccountTypes;

            var priority = priorityAccountTypes != AccountType.None
                ? Comparer<IAccount>.Create((a1, a2) => ((int)a1.AccountType & (int)priorityAccountTypes) - ((int)a2.AccountType & (int)priorityAccountTypes))
                : defaultAccountPriorityComparer;

            foreach (var acc in Accounts.Where(a => (a is IReceiveAccount<MailItem> || a is ISynchronizableAccount)).OrderBy(a => a, priority))
            {
                if (acc is IReceiveAccount<MailItem> receiveAccount)
                {
                    if (includePop3accounts || receiveAccount.Configuration.ProtocolName != "POP3")
                    {
                        var inbox = GetSpecialFolder(SpecialFolderType.Inbox, true);
                        if (inbox is not null)
                        {
                            var (folderSupportsRecent, recentMessagesTimeLimit) = GetRecentFlagSettings(inbox);
                            var newMessagesReceived = new List<MailItem>();
                            // Each batch is marked for the recent flag, added to the Inbox and
                            // collected. The completion callback records the finish time only on
                            // full completion, but raises ReceivedMessages for whatever arrived
                            // even after an abort or error.
                            receiveAccount.ReceiveAsync(items =>
                            {
                                MarkRecentMessages(items, folderSupportsRecent, recentMessagesTimeLimit);
                                inbox.MailItems.AddRange(items.Items);
                                newMessagesReceived.AddRange(items.Items);
                            }, e =>
                            {
                                if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                                {
                                    // Stores the UTC tick count, which GetRecentFlagSettings reads
                                    // on the next receive to set the recent-message cutoff.
                                    inbox.dataObject.Properties["lastSyncFinishedAt"] = DateTime.UtcNow.Ticks;
                                    inbox.ItemRepositories.FolderRepository.ModifyItem(inbox.dataObject, MODIFIED_PROPERTIES);
                                }

                                if (newMessagesReceived.Count > 0)
                                {
                                    OnReceivedMessages(receiveAccount, newMessagesReceived);
                                }
                            }, CancellationToken.None);
                        }
                    }
                }
                else if (acc is ISynchronizableAccount syncAcc)
                {
                    syncAcc.Synchronize(SynchronizationPriority.Background);
                }
            }
        }

        /// <summary>
        /// The same work as Receive, but every account becomes a task and the result completes when
        /// all of them finish. Task.WhenAll enumerates the Select, which starts every receive at
        /// once. The first fault or cancellation shows in the combined task only after all finish.
        /// </summary>
        public Task ReceiveAsync(bool includePop3accounts = true, CancellationToken cancellationToken = default)
        {
            var priorityAccountTypes = PriorityAccountTypes;

            var priority = priorityAccountTypes != AccountType.None
                ? Comparer<IAccount>.Create((a1, a2) => ((int)a1.AccountType & (int)priorityAccountTypes) - ((int)a2.AccountType & (int)priorityAccountTypes))
                : defaultAccountPriorityComparer;

            return Task.WhenAll(Accounts.Where(a => (a is IReceiveAccount<MailItem> || a is ISynchronizableAccount)).OrderBy(a => a, priority).Select(a =>
            {
                if (a is IReceiveAccount<MailItem> receiveAccount)
                {
                    if (!includePop3accounts && receiveAccount.Configuration.ProtocolName == "POP3")
                    {
                        return Task.CompletedTask;
                    }

                    var inbox = GetSpecialFolder(SpecialFolderType.Inbox, true);

                    if (inbox is not null)
                    {
                        var (folderSupportsRecent, recentMessagesTimeLimit) = GetRecentFlagSettings(inbox);
                        // RunContinuationsAsynchronously keeps code awaiting this task from
                        // running inside the account's completion callback.
                        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                        var newMessagesReceived = new List<MailItem>();
                        receiveAccount.ReceiveAsync(items =>
                        {
                            MarkRecentMessages(items, folderSupportsRecent, recentMessagesTimeLimit);
                            inbox.MailItems.AddRange(items.Items);
                            newMessagesReceived.AddRange(items.Items);
                        }, e =>
                        {
                            try
                            {
                                if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                                {
                                    inbox.dataObject.Properties["lastSyncFinishedAt"] = DateTime.UtcNow.Ticks;
                                    inbox.ItemRepositories.FolderRepository.ModifyItem(inbox.dataObject, MODIFIED_PROPERTIES);
                                }

                                if (newMessagesReceived.Count > 0)
                                {
                                    OnReceivedMessages(receiveAccount, newMessagesReceived);
                                }
                            }
                            finally
                            {
                                // Runs in finally so the task is completed even when persisting
                                // the timestamp or raising ReceivedMessages throws.
                                // RanToCompletion maps to success, Aborted to cancellation, and a
                                // reported exception to a fault.
                                if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                                {
                                    tcs.TrySetResult();
                                }
                                else if (e.CompletionStatus == CompletionStatus.Aborted)
                                {
                                    tcs.TrySetCanceled();
                                }
                                else if (e.Exception is not null)
                                {
                                    tcs.TrySetException(e.Exception);
                                }
                            }
                        }, cancellationToken);
                        return tcs.Task;
                    }
                    return Task.CompletedTask;
                }
                else if (a is ISynchronizableAccount syncAccount)
                {
                    return syncAccount.SynchronizeAsync(SynchronizationPriority.Background, cancellationToken);
                }

                return Task.CompletedTask;
            }));
        }

        /// <summary>
        /// Returns whether to flag new mail as recent and the cutoff time. When the controller
        /// disables recent marking, the cutoff is DateTime.MaxValue and the flag is false.
        /// Otherwise the cutoff is the later of the account's creation time and five seconds before
        /// the last finished sync. For example, a sync that finished at T gives T minus 5 s once
        /// the account is older than that.
        /// </summary>
        private (bool, DateTime) GetRecentFlagSettings(Folder inbox)
        {
            if (!interactionController.MarkMessagesRecent)
            {
                return (false, DateTime.MaxValue);
            }

            var timeLimit = inbox.Account.Configuration.CreationTime;
            if (inbox.dataObject.Properties.TryGetValue("lastSyncFinishedAt", out long ticks))
            {
                var lastSyncTime = new DateTime(ticks, DateTimeKind.Utc).AddSeconds(-5);
                if (lastSyncTime > timeLimit)
                {
                    timeLimit = lastSyncTime;
                }
            }

            return (true, timeLimit);
        }

        /// <summary>
        /// Only unread messages received strictly after the cutoff get the Recent flag; read ones
        /// are left unchanged.
        /// </summary>
        private void MarkRecentMessages(ItemEventArgs<MailItem> items, bool folderSupportsRecent, in DateTime recentMessagesTimeLimit)
        {
            if (!folderSupportsRecent)
            {
                return;
            }

            foreach (var item in items.Items)
            {
                if (((MailFlags)item.DataObject.Flags & MailFlags.HasBeenRead) == 0 && item.ReceivedDate > recentMessagesTimeLimit)
                {
                    item.DataObject.Flags |= MailFlags.Recent;
                }
            }
        }

        /// <summary>
        /// Returns a snapshot of the outbox messages due for this send account, meaning those whose
        /// send-after time is no later than one second from now. For an outbox under "/Local
        /// Folders/", which several accounts may share, messages must also belong to this account
        /// or to the send account.
        /// </summary>
        private List<MailItem> GetSendItems(ISendAccount<MailItem> sendAccount, Folder outbox)
        {
            var ownerCondition = outbox.Path?.StartsWith("/Local Folders/") == true
                ? BooleanQuery.MatchAny(new QueryCondition[]
                    {
                        new AccountIdQuery(Configuration.ConfigurationUID),
                        new AccountIdQuery(sendAccount.Configuration.ConfigurationUID)
                    })
                : null;

            var sendAfterQuery = new SendAfterQuery(DateTime.MinValue, DateTime.UtcNow.AddSeconds(1));
            QueryCondition condition = ownerCondition is not null
                ? BooleanQuery.MatchAll(ownerCondition, sendAfterQuery)
                : sendAfterQuery;

            var tmpFolder = outbox.CreateFilteredFolder(condition, false);

            return new List<MailItem>(tmpFolder.MailItems);
        }

        /// <summary>
        /// Raises SentMessages with Keep as the default action for each sent item, then acts on the
        /// pairs the handlers return. Only items still in this outbox are moved or removed.
        /// Sent-folder failures are gathered and handled together afterwards, and items that were
        /// not sent are marked unread.
        /// </summary>
        private void ProcessSentItems(ISendAccount<MailItem> sendAccount, Folder outbox, List<MailItem> sentItems, List<MailItem> unsentItems)
        {
            var result = OnSentMessages(sendAccount, sentItems.Select(item => new MailItemActionPair(item, MailAction.Keep)));

            List<MailItem>? localFoldersItems = null;
            string? reason = null;

            foreach (var mailItemActionPair in result)
            {
                // Every returned item is marked read, including those moved to a Sent folder.
                mailItemActionPair.Item.Flags |= MailFlags.HasBeenRead;
                if (mailItemActionPair.Item.Folder.Equals(outbox))
                {
                    //remove the item from the outbox, move to other folder, even to other account
                    switch (mailItemActionPair.Action)
                    {
                        case MailAction.Keep:
                        case MailAction.SaveOnly:
                            // Keep and SaveOnly discard the message when it carries
                            // DontKeepCopies. Otherwise it goes to the account's Sent folder. If
                            // no folder can be had, it is held for the Local Folders fallback, and
                            // the first error message is kept for the notice.
                            if ((mailItemActionPair.Item.Flags & MailFlags.DontKeepCopies) != 0)
                            {
                                outbox.MailItems.Remove(mailItemActionPair.Item);
                            }
                            else if (TryGetFolderForSentMail(mailItemActionPair.Item, out var sentFolder, out var error))
                            {
                                outbox.MailItems.Move(mailItemActionPair.Item, sentFolder);
                            }
                            else
                            {
                                (localFoldersItems ??= new()).Add(mailItemActionPair.Item);
                                reason ??= error;
                            }
                            break;
                        case MailAction.DeletePermanent:
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'MailFlags.DontKeepCopies' is unsupported on: 'ios', 'macabi', 'tvos'
                            // A permanent delete leaves the message in the outbox when it carries
                            // MeetingRequestResponseSent. Actions other than those handled here
                            // leave the item where it is.
                            if (!mailItemActionPair.Item.Flags.HasFlag(MailFlags.MeetingRequestResponseSent))
                            {
                                outbox.MailItems.Remove(mailItemActionPair.Item);
                            }
                            break;
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'MailFlags.DontKeepCopies' is unsupported on: 'ios', 'macabi', 'tvos'
                    }
                }
            }

            if (localFoldersItems is not null)
            {
                MoveSentMailWithoutSentFolderOutOfOutbox(outbox, localFoldersItems, reason);
            }

            // Ghost items are skipped when marking unread.
            outbox.MailItems.MarkAsUnread(unsentItems.Where(i => !i.IsGhost).ToList());
        }

        /// <summary>
        /// Converts both a null Sent folder and an OperationException into false with a message for
        /// the user. The exception case is also traced as a warning.
        /// </summary>
        private bool TryGetFolderForSentMail(MailItem mailItem, [NotNullWhen(true)] out Folder? folder, [NotNullWhen(false)] out string? error)
        {
            try
            {
                folder = this.GetFolderForSentMail(mailItem);
                error = folder is null ? Application_base.CannotCreateSpecialFolder : null;
            }
            catch (OperationException ex)
            {
                Trace.TraceWarning($"Unable to get Sent folder of {Configuration.AccountName}: {ex}");
                folder = null;
                error = ex.Message;
            }

            return folder is not null;
        }

        /// <summary>
        /// Moves the items to "/Local Folders/Sent" when moving there is allowed and that path is a
        /// mail folder. Otherwise the items are removed from the outbox. Either way an in-app
        /// notice reports the outcome, formatted with the account name and the error.
        /// </summary>
        private void MoveSentMailWithoutSentFolderOutOfOutbox(Folder outbox, List<MailItem> items, string? error)
        {
            var localFoldersSentFolder = this.IsMoveOrCopyToLocalFoldersAllowed<MailItem>()
                ? GetFolder(LocalFoldersSentPath)
                : null;

            if (localFoldersSentFolder is not null && (localFoldersSentFolder.Type & FolderType.Mail) != 0)
            {
                outbox.MailItems.MoveRange(items, localFoldersSentFolder);
            }
            else
            {
                localFoldersSentFolder = null;
                outbox.MailItems.RemoveRange(items);
            }

            var template = localFoldersSentFolder is not null
                ? Application_base.SentMessageSavedToLocalFolders
                : Application_base.SentMessageNotSaved;

            interactionController.ShowInAppNotification(this,
                new SimpleAccountInAppNotification(
                    Application_base.SentMessageNotSavedTitle,
                    string.Format(template, Configuration.AccountName, error), Configuration));
        }

        /// <summary>
        /// One send pass. sendToComplete counts the send accounts still working, and each one
        /// decrements it either at once, when it has nothing due, or in its completion callback.
        /// The account that brings it to zero reads sendPending under the lock. If the flag is set,
        /// sendInProgress stays true and another pass starts; otherwise sendInProgress drops to
        /// false.
        /// </summary>
        private void SendInternal()
        {
            var outbox = GetSpecialFolder(SpecialFolderType.Outbox, false);

            // With no Outbox there is nothing to send, so both flags are cleared and any queued
            // request is dropped.
            if (outbox is null)
            {
                using (sendLock.EnterScope())
                {
                    sendInProgress = sendPending = false;
                }

                return;
            }

            var sendAccounts = Accounts.OfType<ISendAccount<MailItem>>().Where(a => a.CanSend).ToList();

            var sendToComplete = sendAccounts.Count;

            foreach (var sendAccount in sendAccounts)
            {
                var items = GetSendItems(sendAccount, outbox);

                // Nothing is due for this account. Interlocked is used because completion
                // callbacks of other accounts may decrement the same counter on other threads. For
                // example, with two accounts where the first has nothing due, the count drops to 1
                // here and the second account's callback takes it to 0.
                if (items.Count == 0)
                {
                    if (Interlocked.Decrement(ref sendToComplete) == 0)
                    {
                        bool doSend;
                        using (sendLock.EnterScope())
                        {
                            doSend = sendInProgress = sendPending;
                            sendPending = false;
                        }

                        if (doSend)
                        {
                            // This path runs on the caller's thread, so the next pass runs here
                            // directly and the method then returns.
                            SendInternal();
                        }

                        return;
                    }

                    continue;
                }

                var itemsToSync = new List<MailItem>();

                // A copy is handed to the account so that removing sent items from items in the
                // callback below leaves the account's list intact. What remains in items
                // afterwards is the unsent set.
                sendAccount.SendAsync(new List<MailItem>(items), args =>
                {
                    foreach (var item in args.Items)
                    {
                        items.Remove(item);
                        itemsToSync.Add(item);
                    }
                }, e =>
                {
                    // An OperationException while filing sent items does not stop the countdown or
                    // the sound. The finally block always decrements, so a follow-up pass is never
                    // lost.
                    try
                    {
                        ProcessSentItems(sendAccount, outbox, itemsToSync, items);
                    }
                    catch (OperationException)
                    { }
                    finally
                    {
                        interactionController.PlaySoundFile(null);

                        if (Interlocked.Decrement(ref sendToComplete) == 0)
                        {
                            bool doSend;
                            using (sendLock.EnterScope())
                            {
                                doSend = sendInProgress = sendPending;
                                sendPending = false;
                            }

                            if (doSend)
                            {
                                // Started on the thread pool so the next pass does not run inside
                                // the account's completion callback.
                                Task.Run(SendInternal);
                            }
                        }
                    }
                }, CancellationToken.None);
            }
        }

        /// <summary>
        /// Awaitable form of a send pass. It sets sendInProgress without checking for a running
        /// pass and uses the same countdown to honour a queued Send. Each account's task reflects
        /// that account's outcome. An abort while the account is offline becomes
        /// AccountOfflineException, an abort while online becomes cancellation, and a reported
        /// exception becomes a fault. On success the sound plays and the task completes.
        /// </summary>
        public Task SendAsync(CancellationToken cancellationToken)
        {
            var outbox = GetSpecialFolder(SpecialFolderType.Outbox, false);

            if (outbox is null)
            {
                using (sendLock.EnterScope())
                {
                    sendInProgress = sendPending = false;
                }

                return Task.CompletedTask;
            }

            using (sendLock.EnterScope())
            {
                sendInProgress = true;
            }

            var sendAccounts = Accounts.OfType<ISendAccount<MailItem>>().Where(a => a.CanSend).ToList();

            var sendToComplete = sendAccounts.Count;

            return Task.WhenAll(sendAccounts.Select(sendAccount =>
            {
                var items = GetSendItems(sendAccount, outbox);

                if (items.Count == 0)
                {
                    if (Interlocked.Decrement(ref sendToComplete) == 0)
                    {
                        bool doSend;
                        using (sendLock.EnterScope())
                        {
                            doSend = sendInProgress = sendPending;
                            sendPending = false;
                        }

                        if (doSend)
                        {
                            SendInternal();
                        }
                    }

                    return Task.CompletedTask;
                }

                var itemsToSync = new List<MailItem>();

                var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                sendAccount.SendAsync(new List<MailItem>(items), args =>
                {
                    foreach (var item in args.Items)
                    {
                        items.Remove(item);
                        itemsToSync.Add(item);
                    }
                }, e =>
                {
                    try
                    {
                        ProcessSentItems(sendAccount, outbox, itemsToSync, items);
                    }
                    catch (OperationException)
                    { }
                    finally
                    {
                        if (Interlocked.Decrement(ref sendToComplete) == 0)
                        {
                            bool doSend;
                            using (sendLock.EnterScope())
                            {
                                doSend = sendInProgress = sendPending;
                                sendPending = false;
                            }

                            if (doSend)
                            {
                                Task.Run(SendInternal);
                            }
                        }

                        // The follow-up pass is decided before this account's task is completed,
                        // so it starts regardless of how this account ended.
                        if (e.CompletionStatus == CompletionStatus.Aborted)
                        {
                            if (!sendAccount.GetOnlineState(out var offlineReason))
                            {
                                tcs.TrySetException(new AccountOfflineException(sendAccount, offlineReason));
                            }
                            else
                            {
                                tcs.TrySetCanceled();
                            }
                        }
                        else if (e.Exception is not null)
                        {
                            tcs.TrySetException(e.Exception);
                        }
                        else
                        {
                            interactionController.PlaySoundFile(null);
                            tcs.TrySetResult();
                        }
                    }
                }, cancellationToken);
                return tcs.Task;
            }));
        }

        /// <summary>
        /// Starts a pass only when none is running. A call made during a pass just sets
        /// sendPending, so any number of calls during one pass lead to exactly one extra pass when
        /// it ends.
        /// </summary>
        public void Send()
        {
            bool doSend;
            using (sendLock.EnterScope())
            {
                doSend = !sendInProgress;
                sendPending = sendInProgress;
                sendInProgress = true;
            }

            if (doSend)
            {
                SendInternal();
            }
        }

        public event EventHandler<ItemEventArgs<MailItem>>? ReceivedMessages;

        public event EventHandler<ItemEventArgs<MailItemActionPair>>? SentMessages;

        public event EventHandler<ItemEventArgs<MailItem>>? ArchivedMessages;

        /// <summary>
        /// The sender of the event is the subaccount that received the messages, not this account.
        /// </summary>
        public void OnReceivedMessages(IAccount account, IReadOnlyList<MailItem> items)
        {
            ReceivedMessages?.Invoke(account, new ItemEventArgs<MailItem>(items));
        }

        public void OnArchivedMessages(IAccount account, IReadOnlyList<MailItem> items)
        {
            ArchivedMessages?.Invoke(account, new ItemEventArgs<MailItem>(items));
        }

        /// <summary>
        /// Returns e.Items as they stand after the handlers run, so a handler can change the action
        /// applied to each sent message.
        /// </summary>
        private IEnumerable<MailItemActionPair> OnSentMessages(IAccount account, IEnumerable<MailItemActionPair> items)
        {
            var e = new ItemEventArgs<MailItemActionPair>(items);
            SentMessages?.Invoke(account, e);
            return e.Items;
        }

        #endregion IAccountWithMailService

        #region ISchedulingAccount
        /// <summary>
        /// Each mail address becomes a "mailto:" URI; addresses that do not form an absolute URI
        /// are left out.
        /// </summary>
        public Uri[] UserAddresses
        {
            get
            {
                var result = new List<Uri>();

                foreach (var mailAddress in MailAddresses)
                {
                    if (Uri.TryCreate("mailto:" + mailAddress.Address, UriKind.Absolute, out var u))
                    {
                        result.Add(u);
                    }
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Identities always yields the configured address first, so this is that address's name,
        /// or empty when it has none.
        /// </summary>
        public string UserDisplayName => Identities.First().Name ?? string.Empty;

        public Uri? SentByAddress => null;

        public bool SupportsInvites => true;

        public bool SupportsCounterProposal => true;

        public bool SupportsAttachments(FolderType itemType) => true;

        public bool SupportsTaskDelegation => true;

        public bool SupportsDelegationViaSentBy => false;

        public bool SupportsYearlyInterval => true;

        public TaskOccurrenceMode TaskOccurrenceMode => TaskOccurrenceMode.None;

        /// <summary>
        /// Free/busy lookup always throws; this account does not provide it.
        /// </summary>
        public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
        {
            throw new OperationException(RenriVel.Resources.MailExceptions.NotSupported);
        }

        /// <summary>
        /// Scheduling is turned off here: CanSchedule returns false and PerformScheduling finishes
        /// with null. Derived accounts may override both.
        /// </summary>
        public virtual bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            return false;
        }

        public virtual Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action,
            ItipContext context, ItipOptions options)
        {
            return Task.FromResult<string?>(null);
        }

        /// <summary>
        /// A subaccount's answer wins. Otherwise the first user address is used, and when there is
        /// none a mailto URI of MailAddress.Invalid, so the result is never null.
        /// </summary>
        public Uri GetPrimaryUserAddress(Folder folder)
        {
            foreach (IAccount item in Accounts)
            {
                if (item is ISchedulingAccount schedulingAccount)
                {
                    var primaryUserAddress = schedulingAccount.GetPrimaryUserAddress(folder);
                    if (primaryUserAddress != null)
                        return primaryUserAddress;
                }
            }

            return UserAddresses.FirstOrDefault() ?? new Uri("mailto:" + MailAddress.Invalid.Address);
        }

        /// <summary>
        /// Unlike the folder overload, this returns null when no subaccount answers and this
        /// account has no user addresses.
        /// </summary>
        public Uri? GetPrimaryUserAddress(IScheduleObject scheduleObject)
        {
            foreach (IAccount item in Accounts)
            {
                if (item is ISchedulingAccount schedulingAccount)
                {
                    var primaryUserAddress = schedulingAccount.GetPrimaryUserAddress(scheduleObject);
                    if (primaryUserAddress != null)
                        return primaryUserAddress;
                }
            }

            return UserAddresses.FirstOrDefault();
        }
        #endregion

        #region IMailIdentityAccount
        /// <summary>
        /// Yields the configured address and then each non-null alias, with the display name filled
        /// in where it is missing. UpdateMailAddressName reads Identities.First(), but the sequence
        /// is lazy, so First stops at the configured address and the alias step is not re-entered.
        /// </summary>
        public IEnumerable<MailAddress> Identities
        {
            get
            {
                yield return config.EmailAddress;
                foreach (var alias in config.Aliases.Where(a => a is not null).Select(UpdateMailAddressName))
                {
                    yield return alias;
                }
            }
        }

        /// <summary>
        /// Depth-first walk: each subaccount's identities come before those of any binding account
        /// nested under it.
        /// </summary>
        private IEnumerable<MailAddress> GetMailAddressesFromSubaccounts(IBindingAccount bindingAccount)
        {
            foreach (var account in bindingAccount.Accounts)
            {
                if (account is IMailIdentityAccount ma)
                {
                    foreach (var address in ma.Identities)
                    {
                        yield return address;
                    }
                }
                if (account is IBindingAccount ba)
                {
                    foreach (var address in GetMailAddressesFromSubaccounts(ba))
                    {
                        yield return address;
                    }
                }
            }
        }

        /// <summary>
        /// Starts from this account's own subaccounts; Distinct removes repeated addresses.
        /// </summary>
        public MailAddress[] MailAddressesFromSubaccounts => GetMailAddressesFromSubaccounts(this).Distinct().ToArray();

        /// <summary>
        /// Only an address without a name is rebuilt, using the account's display name and the same
        /// address.
        /// </summary>
        public MailAddress UpdateMailAddressName(MailAddress address)
        {
            if (string.IsNullOrEmpty(address.Name))
            {
                return MailAddress.CreateFromValid(UserDisplayName, address.Address);
            }
            else
            {
                return address;
            }
        }

        /// <summary>
        /// The account's own identities come first. With UseAliasesFromSubaccounts set, subaccount
        /// addresses are added only when none already present matches by EqualAddress.
        /// </summary>
        public MailAddress[] MailAddresses
        {
            get
            {
                var result = new List<MailAddress>(Identities);

                if (config.UseAliasesFromSubaccounts)
                {
                    foreach (var address in MailAddressesFromSubaccounts)
                    {
                        if (result.Find(a => a.EqualAddress(address)) == null)
                        {
                            result.Add(address);
                        }
                    }
                }

                return result.ToArray();
            }
        }
        #endregion

        #region IBindableAccount
        /// <summary>
        /// The parent is fixed at construction; assigning it throws NotImplementedException.
        /// </summary>
        public IBindingAccount BindingAccount
        {
            get => bindingAccount;
            set => throw new NotImplementedException();
        }
        #endregion

        #region ISchedulingAccount (continuation)
        public RenriVel.Schedule.Event.UnsupportedFields UnsupportedEventFields => RenriVel.Schedule.Event.UnsupportedFields.None;

        public RenriVel.Schedule.Task.UnsupportedFields UnsupportedTaskFields => RenriVel.Schedule.Task.UnsupportedFields.None;
        #endregion

        #region ITagsManagementAccount 
        private bool tagsManagementAccountinitialized;
        private IAccountWithCategoriesManagement? tagsManagementAccount;

        /// <summary>
        /// Caches the first subaccount that manages categories. Any change to the subaccount list
        /// clears the cache, so the next read searches again. The handler is removed before being
        /// added so repeated initialization attaches it only once.
        /// </summary>
        public IAccountWithCategoriesManagement? CategoriesManagementAccount
        {
            get
            {
                if (!tagsManagementAccountinitialized)
                {
                    accounts.CollectionChanged -= Tags_Accounts_CollectionChanged;
                    tagsManagementAccount = accounts.FirstOrDefault(a => a is IAccountWithCategoriesManagement) as IAccountWithCategoriesManagement;
                    accounts.CollectionChanged += Tags_Accounts_CollectionChanged;
                    tagsManagementAccountinitialized = true;
                }

                return tagsManagementAccount;
            }
        }

        private void Tags_Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            tagsManagementAccountinitialized = false;
        }
        #endregion

        #region System.Object Members
        /// <summary>
        /// Produces the account name followed by the runtime type name in parentheses, for example
        /// "Work (BindingAccountBase)".
        /// </summary>
        public override string ToString()
        {
            return Configuration.AccountName + " (" + GetType().Name + ")";
        }
        #endregion

        /// <summary>
        /// Property names passed to ModifyItem after lastSyncFinishedAt is written into the Inbox
        /// folder's Properties.
        /// </summary>
        protected static string[] MODIFIED_PROPERTIES = new string[] {
            "properties"
        };

        /// <summary>
        /// Rates every pair as equal. Because LINQ's OrderBy is stable, sorting with it keeps the
        /// subaccount list order.
        /// </summary>
        private static readonly Comparer<IAccount> defaultAccountPriorityComparer = Comparer<IAccount>.Create((_, _) => 0);
    }
}
