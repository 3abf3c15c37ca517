/*
 * Connects a CalDAV server to the app's folder, scheduling, contact, note, delegation,
 * online-meeting and telemetry interfaces. Going online builds a fresh Connector and brings the
 * folder synchronizer and the item synchronizer up in a fixed order, then does the same for each
 * child delegate account. Synchronization requests are merged into one running task guarded by a
 * lock. The home set stays empty until bootstrap finishes, and an empty home set is what queues
 * the bootstrap. EnsureBootstrap then marks the account bootstrapped and starts a forced sync that
 * finds the home folders.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace RenriVel.Protocols.CalDav
{
    using Accounts;
    using Accounts.AccessControl;
    using Accounts.OnlineMeeting;
    using Attachments;
    using Commands;
    using Contact;
    using Mail;
    using Note;
    using ProtocolCommands;
    using Protocols.Common;
    using Schedule;
    using Schedule.Attendee;
    using Schedule.Freebusy;
    using Schedule.Itip;
    using Schedule.OnlineMeeting;
    using Storage.Application;
    using Storage.Application.Event;
    using Storage.Application.Task;
    using Storage.Attachment;
    using Storage.Contact;
    using Storage.Contact.Data;
    using Storage.Data;
    using Storage.Note;
    using Storage.Note.Data;
    using Storage.Query;
    using Storage.Schedule.Data;
    using Storage.Schedule.Query;
    using Storage.Synchronization;
    using Utils.Threading;
    using VObject.CalendarComponents;
    using VObject.CalendarProperties;
    using CalendarType = Storage.Application.FolderType;
    using Task = System.Threading.Tasks.Task;
    using TaskItem = Storage.Application.Task.TaskItem;

    /// <summary>
    /// A binding account: it owns an AccountList of child CalDavAccounts (delegates) whose
    /// BindingAccount is this instance. Several members check for that nesting to switch between
    /// parent and delegate behaviour.
    /// </summary>
    public sealed class CalDavAccount : SynchronizableAccount, ISchedulingAccount, IAddressLookupAccount, IBindingAccount, IMailIdentityAccount, IContactAccount, IIceWarpSharingAccount, IOnlineMeetingProvider, INoteAccount, IAccountWithTelemetryStatistics
    {
        /// <summary>
        /// Both reminder limits are int.MaxValue, so callers never cap the reminder count for this
        /// account.
        /// </summary>
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => int.MaxValue;
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => int.MaxValue;
        bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
        IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

        /// <summary>
        /// Address removal does nothing and returns a completed task, so callers awaiting it
        /// continue at once.
        /// </summary>
        Task global::RenriVel.Accounts.IAddressLookupAccount.RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if Configuration does not implement
        /// IBindingAccountConfiguration.
        /// </summary>
        IBindingAccountConfiguration global::RenriVel.Accounts.IBindingAccount.BindingConfiguration => (IBindingAccountConfiguration)Configuration;

        /// <summary>
        /// Discovers folders, runs the bootstrap and looks up principals. Every folder gets this
        /// same instance from GetFolderSynchronizer.
        /// </summary>
        internal FolderSynchronizer folderSynchronizer;
        /// <summary>
        /// Holds the per-resource item synchronizers and serves free/busy, address lookup and
        /// delegate queries.
        /// </summary>
        private readonly Synchronizer synchronizer;

        internal Synchronizer Synchronizer => synchronizer;

        /// <summary>
        /// Starts completed so the first SynchronizeInt call begins a run. It is replaced only
        /// under synchronizeLock, and callers that arrive while it is still pending get this same
        /// task back.
        /// </summary>
        private Task accountSyncTask = Task.CompletedTask;
        /// <summary>
        /// Serializes the check-and-replace of accountSyncTask so two concurrent calls cannot both
        /// start a run.
        /// </summary>
        private readonly Lock synchronizeLock = new Lock();

        /// <summary>
        /// Created in GoOnlineInt, then disposed and set to null in GoOfflineInt, so it is null
        /// whenever the account is offline.
        /// </summary>
        private CalDav.ProtocolCommands.Connector connector;

        /// <summary>
        /// Set only by EnableTelemetry and cleared by DisableTelemetry; null means telemetry was
        /// never enabled or was deleted.
        /// </summary>
        internal Telemetry? Telemetry { get; private set; }

        /// <summary>
        /// Child accounts built from config.AccountConfigurations. AddDelegatedAccount appends new
        /// entries to that configuration list.
        /// </summary>
        private readonly AccountList accounts;

        /// <summary>
        /// Reset to false each time the account goes online, so EnsureBootstrap runs the bootstrap
        /// again after every reconnect.
        /// </summary>
        internal bool IsBootstrapped { get; private set; }

        /// <summary>
        /// Created lazily by GoOnlineInt or Synchronize, cancelled by GoOfflineIntEarly, then
        /// disposed and set to null by GoOfflineInt. A later online or sync call therefore gets a
        /// fresh, uncancelled source.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Cache of parsed calendar user addresses, filled lazily by UserAddresses. The list object
        /// also serves as that property's lock.
        /// </summary>
        internal List<Uri> userAddresses = [];

        /// <summary>
        /// For a delegate account this is the same instance as its parent's; otherwise it is
        /// rebuilt by UpdateAdvancedParameters each time the account goes online.
        /// </summary>
        internal AdvancedParameters AdvancedParameters { get; private set; }

        internal CalDavAccount(
            DataStore localDataStore,
            DataStore roamingDataStore,
            IBindingAccount bindingAccount,
            CalDavAccountConfiguration config,
            IInteractionController interactionController)
            : base(localDataStore, roamingDataStore, bindingAccount, config, interactionController)
        {
            // Called first so the non-nullable AdvancedParameters is set before anything else, as
            // the MemberNotNull attribute on UpdateAdvancedParameters promises.
            UpdateAdvancedParameters();

            this.accounts = new AccountList(localDataStore, roamingDataStore, config.AccountConfigurations, this, interactionController);

            // The synchronizers receive this instance, so they are created after the accounts list
            // and AdvancedParameters exist.
            this.synchronizer = new Synchronizer(this);
            this.folderSynchronizer = new FolderSynchronizer(this);
        }

        /// <summary>
        ///     Gets the root folder of the account.
        /// </summary>
        public new Folder AccountFolder => base.AccountFolder;

        /// <summary>
        ///     Gets the value indicating whether the account supports delegation.
        /// </summary>
        public bool SupportsDelegation
        {
            // Delegation is offered only on a primary account: one bound to another CalDAV account
            // is itself a delegate and cannot nest delegates. The server must also advertise
            // calendar-proxy (CalendarProxy) within the allowed mask.
            get
            {
                if (this.BindingAccount is CalDavAccount)
                {
                    return false;
                }

                if ((this.CalDavConfiguration.DavOptions & CalDavConfiguration.DavOptionsMask & DavOptions.CalendarProxy) == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public override bool IsReadOnly => this.CalDavConfiguration.ReadOnly;

        /// <summary>
        /// True only when the LocalizeSpecialFolders bit is set in HackOptions.
        /// </summary>
        public override bool LocalizeSpecialFolders => (this.CalDavConfiguration.HackOptions & HackOptions.LocalizeSpecialFolders) != 0;

        /// <summary>
        /// A delegate (bound to another CalDavAccount) reuses its parent's object so the whole tree
        /// shares one parameter set. Any other account starts from the controller's parameters and
        /// may append arguments from its binding account's configuration.
        /// </summary>
        [MemberNotNull(nameof(AdvancedParameters))]
        private void UpdateAdvancedParameters()
        {
            if (this.BindingAccount is CalDavAccount bindingAccount)
            {
                AdvancedParameters = bindingAccount.AdvancedParameters;
                return;
            }

            var advancedParams = Controller.AdvancedParameters;

            // When the binding account is the AccountManager, this is a top-level account and no
            // binding configuration arguments are added.
            if (this.BindingAccount is not AccountManager)
            {
                if (this.BindingAccount?.Configuration is IAccountConfigurationWithAdvancedParameters configWithParams)
                {
                    advancedParams.AddRange(configWithParams.AdvancedParametersArgs);
                }
            }

            AdvancedParameters = new AdvancedParameters(advancedParams);
        }

        #region Account operations

        /// <summary>
        /// Children are disposed first, then telemetry, then the base account, so no child outlives
        /// its parent's resources.
        /// </summary>
        public override void Dispose()
        {
            accounts.Dispose();
            this.Telemetry?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Deleting disposes the child accounts before the base deletion runs. Telemetry is not
        /// touched here.
        /// </summary>
        protected override void DeleteInt()
        {
            accounts.Dispose();
            base.DeleteInt();
        }

        /// <summary>
        /// The order matters: a token source and a new connector must exist before the
        /// synchronizers start. The folder synchronizer's pre and post steps bracket
        /// synchronizer.GoOnline, and children go online only once the parent is ready.
        /// </summary>
        protected override void GoOnlineInt()
        {
            this.IsBootstrapped = false;

            // The ??= keeps a source that Synchronize created while offline, rather than replacing
            // one whose token may already be in use.
            this.cancellationTokenSource ??= new CancellationTokenSource();

            UpdateAdvancedParameters();

            this.connector = new CalDav.ProtocolCommands.Connector(this);

            this.folderSynchronizer.GoOnlinePre();

            this.synchronizer.GoOnline();

            this.folderSynchronizer.GoOnlinePost();

            // Each child copies the parent's EnableLog setting before going online, so logging
            // follows the parent.
            foreach (var account in this.Accounts)
            {
                account.Configuration.EnableLog = Configuration.EnableLog;
                account.GoOnline();
            }
        }

        /// <summary>
        /// Cancels early, before GoOfflineInt tears anything down, so in-flight operations holding
        /// the token can stop first. The source is only cancelled here, not disposed.
        /// </summary>
        protected override void GoOfflineIntEarly(OfflineReason reason)
        {
            base.GoOfflineIntEarly(reason);

            this.cancellationTokenSource?.CancelSafely();
        }

        /// <summary>
        /// Tears down in roughly the reverse of GoOnlineInt: the token source is disposed and
        /// cleared, then children go offline, then the connector and both synchronizers.
        /// </summary>
        protected override void GoOfflineInt(OfflineReason reason)
        {
            if (this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.CancelSafelyAndDispose();
                this.cancellationTokenSource = null;
            }

            foreach (var account in this.Accounts)
            {
                account.GoOffline(reason);
            }

            connector?.Dispose();
            connector = null;

            this.synchronizer.GoOffline();
            this.folderSynchronizer.GoOffline();
        }

        #endregion Account operations

        /// <summary>
        /// Built from DavOptionsMask, the options the account may use, not from the discovered
        /// DavOptions. For example, a mask with CalendarAccess and Addressbook and no notes hack
        /// gives Calendar | Contact. OnlineMeeting is added only when a provider is configured and
        /// the feature is enabled.
        /// </summary>
        public override AccountType AccountType
        {
            get
            {
                // 0 is the empty flag set that the checks below OR into.
                AccountType type = 0;

                if (this.CalDavConfiguration.DavOptionsMask.HasFlag(DavOptions.CalendarAccess))
                {
                    type |= AccountType.Calendar;
                }

                if (this.CalDavConfiguration.DavOptionsMask.HasFlag(DavOptions.Addressbook))
                {
                    type |= AccountType.Contact;
                }

                if (this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.SupportsNotes))
                {
                    type |= AccountType.Note;
                }

                if (SupportsOnlineMeeting && OnlineMeetingEnabled)
                {
                    type |= AccountType.OnlineMeeting;
                }

                return type;
            }
        }

        /// <summary>
        /// A lazy iterator, so nothing is read until a caller enumerates. Before bootstrap it
        /// yields nothing. In SRV mode it yields subfolders tagged with a rootType mask; otherwise
        /// it yields a calendar-flagged subfolder plus its siblings, or the account root.
        /// </summary>
        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            if (!IsDisposed && AccountFolder != null)
            {
                // An empty home set before bootstrap is what makes SynchronizeInt queue the
                // bootstrap.
                if (!this.CalDavConfiguration.FinishedBootstrap)
                {
                    yield break;
                }

                // A request that includes Mail always gets the account root, whatever the allowed
                // types.
                if ((folderType & FolderType.Mail) != 0)
                {
                    yield return AccountFolder;
                }

                if ((this.AllowedFolderTypes & folderType) != 0)
                {
                    if (this.CalDavConfiguration.UseSrvBootstrap)
                    {
                        // The subfolders are copied into a new list so the loop works on a
                        // snapshot even if Subfolders changes while the iterator is paused between
                        // yields.
                        var subfolders = new List<Folder>(AccountFolder.Subfolders);

                        foreach (var subfolder in subfolders)
                        {
                            // rootType is a stored FolderType mask. For example, a folder tagged
                            // Event | Task matches a Task request because the bitwise AND is
                            // non-zero.
                            if (subfolder.dataObject.Properties.TryGetValue("rootType", out long rootType)
                                && (rootType & (long)folderType) != 0)
                            {
                                yield return subfolder;
                            }
                        }
                    }
                    else
                    {
                        // Only single-type requests search subfolders. A combined mask such as the
                        // Contact | Event | Task | Note used by SynchronizeInt matches none of
                        // these equalities and yields just the account root.
                        if (folderType == FolderType.Event || folderType == FolderType.Contact
                            || folderType == FolderType.Note || folderType == FolderType.Task)
                        {
                            var subfolders = new List<Folder>(AccountFolder.Subfolders);

                            // Going for "historical type" from the available folders:
                            foreach (var subfolder in subfolders)
                            {
                                // The first calendar-flagged subfolder is yielded first, then
                                // every other subfolder, and the iterator stops without the root.
                                // If no subfolder has the flag, it falls through to yielding the
                                // root.
                                if ((subfolder.Flags & Storage.FolderFlags.Calendar) != 0)
                                {
                                    yield return subfolder;

                                    foreach (var f in subfolders.Where(s => !Equals(subfolder, s)))
                                    {
                                        yield return f;
                                    }

                                    yield break;
                                }
                            }
                        }

                        yield return AccountFolder;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike AccountType, this uses the discovered DavOptions. Before anything is discovered
        /// (None), it assumes every option the mask allows.
        /// </summary>
        public FolderType AllowedFolderTypes
        {
            get
            {
                var allowedFolderTypes = FolderType.None;

                var options = this.CalDavConfiguration.DavOptions;

                if (options == DavOptions.None)
                {
                    // ~None sets every bit, so the AND leaves exactly the mask. For example, a
                    // mask of CalendarAccess | Addressbook gives Event, Task and Contact.
                    options = ~DavOptions.None & this.CalDavConfiguration.DavOptionsMask;
                }

                if (options.HasFlag(DavOptions.CalendarAccess))
                {
                    allowedFolderTypes |= FolderType.Event | FolderType.Task;
                }

                if (options.HasFlag(DavOptions.Addressbook))
                {
                    allowedFolderTypes |= FolderType.Contact;
                }

                if (this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.SupportsNotes))
                {
                    allowedFolderTypes |= FolderType.Note;
                }

                return allowedFolderTypes;
            }
        }

        /// <summary>
        /// Picks the iCalendar component used for notes: VNOTE when the ZaltaVexNotes hack is set,
        /// VJOURNAL otherwise.
        /// </summary>
        public string NotesComponentType
        {
            get
            {
                if (CalDavConfiguration.HackOptions.HasFlag(HackOptions.ZaltaVexNotes))
                {
                    return "VNOTE";
                }

                return "VJOURNAL";
            }
        }

        #region Special folders

        /// <summary>
        /// Returns full configured paths, or null when there is no root folder. The schedule inbox
        /// has no stored path; it is built as root path + delimiter + "inbox", and only in SRV mode
        /// on a calendar account with a known inbox URI.
        /// </summary>
        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            if (AccountFolder == null)
            {
                return null;
            }

            switch (type)
            {
                case SpecialFolderType.DefaultCalendar:
                    return this.CalDavConfiguration.DefaultCalendarPath;

                case SpecialFolderType.DefaultTasks:
                    return this.CalDavConfiguration.DefaultTasksPath;

                case SpecialFolderType.DefaultContacts:
                    return this.CalDavConfiguration.DefaultContactsPath;

                case SpecialFolderType.DefaultNotes:
                    return this.CalDavConfiguration.DefaultNotesPath;

                case SpecialFolderType.ScheduleInbox:
                    if (this.CalDavConfiguration.UseSrvBootstrap && (AccountType & AccountType.Calendar) != 0
                        && this.CalDavConfiguration.ScheduleInboxUri != null)
                    {
                        return AccountFolder.Path + AccountFolder.Delimiter + "inbox";
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// The path must lie under the account root. Stripping the root path leaves a path relative
        /// to FolderCache: with root "/abc" and delimiter '/', "/abc/cal" becomes "/cal".
        /// </summary>
        public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            var path = this.GetSpecialFolderPath(type);

            if (path == null || AccountFolder?.Path == null || !path.StartsWith(AccountFolder.Path + AccountFolder.Delimiter))
            {
                return null;
            }

            path = path.Substring(AccountFolder.Path.Length);

            var folder = FolderCache.GetFolder(path);

            switch (type)
            {
                case SpecialFolderType.DefaultCalendar:
                    // A folder found at the path but of the wrong type is treated as missing; it
                    // is created only when create is true.
                    if (folder != null && (folder.Type & CalendarType.Event) != 0)
                    {
                        return folder;
                    }

                    if (create)
                    {
                        return CreateSpecialFolder(path, '/', CalendarType.Event);
                    }

                    break;

                case SpecialFolderType.DefaultContacts:
                    if (folder != null && (folder.Type & CalendarType.Contact) != 0)
                    {
                        return folder;
                    }

                    if (create)
                    {
                        return CreateSpecialFolder(path, '/', CalendarType.Contact);
                    }

                    break;

                case SpecialFolderType.DefaultTasks:
                    if (folder != null && (folder.Type & CalendarType.Task) != 0)
                    {
                        return folder;
                    }

                    if (create)
                    {
                        return CreateSpecialFolder(path, '/', CalendarType.Task);
                    }

                    break;

                case SpecialFolderType.DefaultNotes:
                    if (folder != null && (folder.Type & CalendarType.Note) != 0)
                    {
                        return folder;
                    }

                    if (create)
                    {
                        return CreateSpecialFolder(path, '/', CalendarType.Note);
                    }

                    break;

                // The schedule inbox is only looked up, never created, whatever create says.
                case SpecialFolderType.ScheduleInbox:
                    if (folder != null)
                    {
                        return folder;
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Paths are compared ordinally and case-insensitively, checked in a fixed order. If
        /// calendar and tasks share one path, DefaultCalendar wins. Folders outside the root, or
        /// with no path, are Undefined.
        /// </summary>
        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            if (AccountFolder == null)
            {
                return SpecialFolderType.Undefined;
            }

            // For a delegate account its own root counts as AccountRoot. For a top-level account
            // the root falls through to the checks below.
            if (Equals(folder, AccountFolder) && BindingAccount is CalDavAccount)
            {
                return SpecialFolderType.AccountRoot;
            }

            // A null folder path leaves the prefix null, so the check below returns Undefined
            // without calling StartsWith on null.
            var accountFolderPath = folder.Path == null ? null : AccountFolder.Path + AccountFolder.Delimiter;

            if (!(accountFolderPath != null && folder.Path.StartsWith(accountFolderPath)))
            {
                return SpecialFolderType.Undefined;
            }

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultCalendarPath, StringComparison.OrdinalIgnoreCase))
            {
                return SpecialFolderType.DefaultCalendar;
            }

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultTasksPath, StringComparison.OrdinalIgnoreCase))
            {
                return SpecialFolderType.DefaultTasks;
            }

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultContactsPath, StringComparison.OrdinalIgnoreCase))
            {
                return SpecialFolderType.DefaultContacts;
            }

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultNotesPath, StringComparison.OrdinalIgnoreCase))
            {
                return SpecialFolderType.DefaultNotes;
            }

            // ReferenceEquals requires the cached root instance itself as parent. The name match
            // is exact and case-sensitive, and applies only in SRV mode.
            if (ReferenceEquals(folder.ParentFolder, AccountFolder) && this.CalDavConfiguration.UseSrvBootstrap
                && folder.Name == "inbox")
            {
                return SpecialFolderType.ScheduleInbox;
            }

            // A folder whose CustomType mentions "account-root" counts as a root only when it
            // lacks the calendar flag.
            if (folder.CustomType != null
                && folder.CustomType.Contains("account-root")
                && (folder.Flags & Storage.FolderFlags.Calendar) == 0)
            {
                return SpecialFolderType.AccountRoot;
            }

            return SpecialFolderType.Undefined;
        }

        /// <summary>
        /// Decides whether a new default path replaces the saved one. The same path never updates,
        /// even at a different priority. No saved path always accepts. A saved priority ranked
        /// above the new one keeps the saved path, while an equal priority lets the newer path
        /// replace it.
        /// </summary>
        private bool ShouldUpdateDefaultPath(DefaultFolderPriority defaultFolderPriority, string path, DefaultFolderPriority savedPriority, string savedPath)
        {
            if (string.Equals(path, savedPath))
            {
                return false;
            }

            if (savedPath == null)
            {
                return true;
            }

            // MatchByUserAndName is compared as if it were MatchByName. Only the local copy
            // changes; the stored priority is untouched.
            if (savedPriority == DefaultFolderPriority.MatchByUserAndName)
            {
                savedPriority = DefaultFolderPriority.MatchByName;
            }

            if (savedPriority > defaultFolderPriority)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the new path and priority for the four default types only when
        /// ShouldUpdateDefaultPath agrees. It then synchronizes the folder at the new path and
        /// raises the change event. ScheduleInbox always raises the event, and other types return
        /// silently.
        /// </summary>
        public void UpdateDefaultPath(SpecialFolderType specialFolderType, DefaultFolderPriority defaultFolderPriority, string path)
        {
            // Every branch that reaches the event overwrites this, so the empty start value is
            // never passed on.
            var oldPath = string.Empty;

            switch (specialFolderType)
            {
                case SpecialFolderType.DefaultCalendar:
                    if (ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultCalendarPriority, this.CalDavConfiguration.DefaultCalendarPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultCalendarPath;
                        this.CalDavConfiguration.DefaultCalendarPath = path;
                        this.CalDavConfiguration.DefaultCalendarPriority = defaultFolderPriority;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case SpecialFolderType.DefaultTasks:
                    if (ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultTasksPriority, this.CalDavConfiguration.DefaultTasksPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultTasksPath;
                        this.CalDavConfiguration.DefaultTasksPath = path;
                        this.CalDavConfiguration.DefaultTasksPriority = defaultFolderPriority;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case SpecialFolderType.DefaultContacts:
                    if (ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultContactsPriority, this.CalDavConfiguration.DefaultContactsPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultContactsPath;
                        this.CalDavConfiguration.DefaultContactsPath = path;
                        this.CalDavConfiguration.DefaultContactsPriority = defaultFolderPriority;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case SpecialFolderType.DefaultNotes:
                    if (ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultNotesPriority, this.CalDavConfiguration.DefaultNotesPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultNotesPath;
                        this.CalDavConfiguration.DefaultNotesPath = path;
                        this.CalDavConfiguration.DefaultNotesPriority = defaultFolderPriority;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case SpecialFolderType.ScheduleInbox:
                    oldPath = path;
                    break;

                default:
                    return;
            }

            // GetFolder returns null for a null or empty path, and then no sync starts. The sync
            // is not forced.
            this.GetFolder(path)?.Synchronize(false, false);

            OnSpecialFolderPathChanged(specialFolderType, oldPath, path);
        }

        #endregion Special folders

        #region Synchronization

        internal CalDav.ProtocolCommands.Connector Connector => this.connector;

        /// <summary>
        /// A direct cast; the account is always constructed with a CalDavAccountConfiguration.
        /// </summary>
        public CalDavAccountConfiguration CalDavConfiguration => (CalDavAccountConfiguration)this.Configuration;

        /// <summary>
        /// Fire-and-forget: the returned task is discarded. It uses the account's own token source,
        /// creating one if going offline has cleared it.
        /// </summary>
        public override void Synchronize(SynchronizationPriority priority)
        {
            SynchronizeInt(priority, (this.cancellationTokenSource ??= new CancellationTokenSource()).Token);
        }

        /// <summary>
        /// Merges concurrent requests. If a run is pending, the caller gets that same task, and its
        /// own priority and token are ignored. Otherwise a new run syncs each home folder's
        /// subfolders, rechecks collections whose sync token changed, and then runs every child
        /// account.
        /// </summary>
        private Task SynchronizeInt(SynchronizationPriority priority, CancellationToken token)
        {
            TaskCompletionSource tcs;

            using (this.synchronizeLock.EnterScope())
            {
                if (this.accountSyncTask.IsCompleted)
                {
                    // RunContinuationsAsynchronously keeps awaiting callers' continuations off the
                    // thread that completes the task, so they do not run inline inside the
                    // completion path.
                    tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                    this.accountSyncTask = tcs.Task;

                    // The second delegate completes tcs successfully; without it, accountSyncTask
                    // would stay pending and every later call would keep returning it.
                    RunIfOnline(() =>
                    {
                        var accountSyncTasks = new List<Task>();
                        // Both foreground and background forced priorities force the per-folder
                        // syncs below.
                        bool forced = priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced;

                        foreach (var folder in GetHomeSet(FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note))
                        {
                            accountSyncTasks.Add(
                                this.folderSynchronizer.SynchronizeSubfoldersAsync(folder, priority, token)
                                    .ContinueWith(async t =>
                                    {
                                        // The collection checks run only after a successful
                                        // subfolder pass. A faulted or cancelled pass makes this
                                        // continuation finish without error, so it does not fail
                                        // the combined task.
                                        if (!t.IsFaulted && !t.IsCanceled)
                                        {
                                            var collectionsToSynchronize = new List<Task>();

                                            // Check if we need to synchronize with the server for special collections
                                            HashSet<string?> synchronizedListSyncTokenSet = [];

                                            // The set of unique ids stops a collection that serves
                                            // as two defaults, for example calendar and tasks in
                                            // one folder, from being synced twice.
                                            foreach (var specialFolderType in new []{ SpecialFolderType.DefaultContacts, SpecialFolderType.DefaultCalendar, SpecialFolderType.DefaultTasks, SpecialFolderType.DefaultNotes })
                                            {
                                                var specialFolder = GetSpecialFolder(specialFolderType, false);
                                                var folderUid = specialFolder?.dataObject.UniqueId;

                                                if (folderUid != null && !synchronizedListSyncTokenSet.Contains(folderUid))
                                                {
                                                    // The folder is resynced when its stored
                                                    // listSyncToken is missing or differs from
                                                    // ContentVersionId. These syncs are started but not
                                                    // awaited.
                                                    if (!specialFolder!.dataObject.Properties.TryGetValue("listSyncToken", out string? listSyncToken) ||
                                                        listSyncToken != (string?)specialFolder.dataObject.ContentVersionId)
                                                    {
                                                        specialFolder.Synchronize(forced, false);
                                                    }

                                                    // The id is recorded even when no sync was needed,
                                                    // so the calendar loop below skips this folder.
                                                    synchronizedListSyncTokenSet.Add(folderUid);
                                                }
                                            }

                                            // Check if we need to synchronize the known calendars
                                            var calendars = ItemRepositories.FolderRepository.Find().ToList();

                                            foreach (var calendar in calendars)
                                            {
                                                // Virtual folders, folders without an id and folders
                                                // already handled are skipped. Unlike the special
                                                // folders, a folder with no listSyncToken is also
                                                // skipped; it syncs only when a token exists and
                                                // differs.
                                                if ((calendar.Flags & Storage.FolderFlags.Virtual) == 0 &&
                                                    calendar.UniqueId != null && !synchronizedListSyncTokenSet.Contains(calendar.UniqueId) &&
                                                    calendar.Properties.TryGetValue("listSyncToken", out string? listSyncToken) &&
                                                    listSyncToken != (string?)calendar.ContentVersionId
                                                   )
                                                {
                                                    var syncTask = FolderCache.GetFolder(calendar)?.SynchronizeAsync(forced, false);

                                                    if (syncTask != null)
                                                    {
                                                        collectionsToSynchronize.Add(syncTask);
                                                    }
                                                }
                                            }

                                            // Only these calendar syncs are awaited, so the pass
                                            // completes when they do.
                                            await Task.WhenAll(collectionsToSynchronize).ConfigureAwait(false);
                                        }
                                    })
                                    .Unwrap());
                        }

                        // No home folders means bootstrap has not finished. Queuing it leads to
                        // EnsureBootstrap, which starts a new sync afterwards.
                        if (accountSyncTasks.Count == 0)
                        {
                            this.folderSynchronizer.EnqueueBootstrap();
                        }

                        // Each child applies its own merging of requests. The foreach cast throws
                        // InvalidCastException if a child is not a CalDavAccount.
                        foreach (CalDavAccount account in this.Accounts)
                        {
                            accountSyncTasks.Add(account.SynchronizeInt(priority, token));
                        }

                        ResolveTCS(Task.WhenAll(accountSyncTasks), tcs);
                    }, () => { tcs.TrySetResult(); });
                }

                return this.accountSyncTask;
            }
        }

        /// <summary>
        /// Uses the caller's token instead of the account's token source, so going offline cancels
        /// this run only if the caller's token is cancelled too.
        /// </summary>
        public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
        {
            return SynchronizeInt(priority, cancellationToken);
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
        {
            return this.folderSynchronizer;
        }

        /// <summary>
        /// The folder argument is not used; the synchronizer is chosen by resource type alone.
        /// </summary>
        public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T> synchronizer)
        {
            return this.synchronizer.TryGetItemSynchronizer<T>(resourceType, out synchronizer);
        }

        #endregion Synchronization

        #region IMailIdentityAccount members

        /// <summary>
        /// Parses CalendarUserAddressSet once into the cache, dropping entries that fail to parse.
        /// If none parse, the cache stays empty and parsing is retried on the next call. A new
        /// array is returned, so callers cannot change the cache.
        /// </summary>
        public Uri[] UserAddresses
        {
            get
            {
                lock (userAddresses)
                {
                    if (this.CalDavConfiguration.CalendarUserAddressSet != null && userAddresses.Count == 0)
                    {
                        foreach (var user in this.CalDavConfiguration.CalendarUserAddressSet)
                        {
                            if (UriUtils.TryCreate(user, UriKindEx.RelativeOrAbsolute, out Uri uri))
                            {
                                userAddresses.Add(uri);
                            }
                        }
                    }

                    return userAddresses.ToArray();
                }
            }
        }

        /// <summary>
        /// Falls back to an empty string, so identities built from it never carry a null name.
        /// </summary>
        public string UserDisplayName => this.CalDavConfiguration.DisplayName ?? string.Empty;

        /// <summary>
        /// A delegate acts on behalf of its parent, so it reports the parent's first user address.
        /// Top-level accounts return null, as does a parent with no addresses.
        /// </summary>
        public Uri SentByAddress
        {
            get
            {
                if (BindingAccount is CalDavAccount calDavAccount)
                {
                    return calDavAccount.UserAddresses.FirstOrDefault();
                }

                return null;
            }
        }

        #endregion IMailIdentityAccount members

        #region ISchedulingAccount members

        /// <summary>
        /// Depends on the discovered CalendarAutoSchedule option, not on the mask.
        /// </summary>
        public bool SupportsInvites => (this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0;

        public bool SupportsCounterProposal => !this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.DisableCounterProposal);

        public bool SupportsAttachments(FolderType itemType) => true;

        public bool SupportsTaskDelegation => true;

        /// <inheritdoc />
        public bool SupportsDelegationViaSentBy => this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.SupportsDelegationViaSentBy);

        /// <inheritdoc />
        public bool SupportsYearlyInterval => true;

        /// <inheritdoc />
        /// <summary>
        ///     Can be used to modify what ItipActionTypes are presented to the user for selection in the ItipProcessor
        ///     dialog.
        /// </summary>
        public ItipProcessor.ItipResponseOptions SupportedResponseOptions
        {
            get
            {
                // With the AdditionalSchedulePrompts hack the user can pick tentative, decline or
                // accept; otherwise only accept is offered.
                if (this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.AdditionalSchedulePrompts))
                {
                    return ItipProcessor.ItipResponseOptions.Tentative |
                           ItipProcessor.ItipResponseOptions.Decline |
                           ItipProcessor.ItipResponseOptions.Accept;
                }

                return ItipProcessor.ItipResponseOptions.Accept;
            }
        }

        /// <inheritdoc />
        /// <summary>
        ///     Gets the method of handling recurring tasks.
        /// </summary>
        public Schedule.Task.TaskOccurrenceMode TaskOccurrenceMode =>
            this.CalDavConfiguration.HackOptions.HasFlag(HackOptions.TaskOccurrenceAsSingleItem) ? Schedule.Task.TaskOccurrenceMode.OccurrenceAsSingleItem : Schedule.Task.TaskOccurrenceMode.None;

        /// <summary>
        /// Returns an empty FreebusyInfo when the server advertises neither scheduling option, has
        /// no outbox URI, or the account has no user address. Otherwise the first user address is
        /// passed with the attendees to the synchronizer-backed query.
        /// </summary>
        public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
        {
            if ((this.CalDavConfiguration.DavOptions & (DavOptions.CalendarSchedule | DavOptions.CalendarAutoSchedule)) == 0 ||
                 this.CalDavConfiguration.ScheduleOutboxUri == null)
            {
                return new Schedule.Freebusy.FreebusyInfo();
            }

            var primaryAddresses = new List<Uri>(UserAddresses);
            if (primaryAddresses.Count == 0)
            {
                return new Schedule.Freebusy.FreebusyInfo();
            }

            return new Synchronizer.FreebusyInfo(this.synchronizer, primaryAddresses[0], attendees);
        }

        /// <summary>
        /// Returns true only when client scheduling is off, the server advertises auto-schedule,
        /// the action is not RequestRead, and the item is an event or task in a folder of this
        /// account. Items of other accounts, or without a folder, give false.
        /// </summary>
        public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            if (!this.CalDavConfiguration.UseClientScheduling &&
                 (this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0 &&
                 action.Type != ItipActionType.RequestRead)
            {
                if (scheduleObject is EventItem eventItem &&
                    eventItem.Folder != null && eventItem.Folder.Account == this)
                {
                    return true;
                }

                if (scheduleObject is TaskItem taskItem &&
                    taskItem.Folder != null && taskItem.Folder.Account == this)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For reply actions only, deletes the schedule inbox copies that match the item's UID and
        /// recurrence id. If none are found locally, the inbox is synchronized and the search is
        /// repeated in the callback.
        /// </summary>
        private void RemoveInvitations(IScheduleObject scheduleObject, ItipAction action)
        {
            if (action.Type == ItipActionType.ReplyDecline ||
                 action.Type == ItipActionType.ReplyTentative ||
                 action.Type == ItipActionType.ReplyInProcess ||
                 action.Type == ItipActionType.ReplyAccept ||
                 action.Type == ItipActionType.ReplyCompleted ||
                 action.Type == ItipActionType.ReplyDelegate)
            {
                var invitationBox = GetSpecialFolder(SpecialFolderType.ScheduleInbox, false);

                if (invitationBox != null)
                {
                    // Matching both the component UID and RecurrenceIdUtc limits removal to the
                    // occurrence being answered, and NotDeletedQuery excludes items already marked
                    // deleted.
                    var queryUid = new UidQuery(scheduleObject.ComponentUid, scheduleObject.RecurrenceIdUtc);
                    var query = BooleanQuery.MatchAll(queryUid, new NotDeletedQuery());
                    var invitationBoxFiltered = invitationBox.CreateFilteredFolder(query, false);

                    if (scheduleObject is EventItem)
                    {
                        var items = invitationBoxFiltered.EventItems.ToArray();

                        if (items.Length != 0)
                        {
                            invitationBoxFiltered.EventItems.RemoveRange(items);
                        }
                        else
                        {
                            // An empty local result may only mean the inbox has not been synced
                            // yet. The callback re-reads the filtered view after the sync and
                            // removes whatever it finds.
                            invitationBox.EventItems.Synchronize(_ =>
                            {
                                items = invitationBoxFiltered.EventItems.ToArray();
                                if (items.Length != 0)
                                {
                                    invitationBoxFiltered.EventItems.RemoveRange(items);
                                }
                            });
                        }
                    }
                    else if (scheduleObject is TaskItem)
                    {
                        var items = invitationBoxFiltered.TaskItems.ToArray();

                        if (items.Length != 0)
                        {
                            invitationBoxFiltered.TaskItems.RemoveRange(items);
                        }
                        else
                        {
                            invitationBox.EventItems.Synchronize(_ =>
                            {
                                items = invitationBoxFiltered.TaskItems.ToArray();
                                if (items.Length != 0)
                                {
                                    invitationBoxFiltered.TaskItems.RemoveRange(items);
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only acts when CanSchedule is true; otherwise it returns null. Publish requests are
        /// marked to skip scheduling. Replies first clear the inbox copies. Requests or updates
        /// with client-scheduled attendees switch those attendees to server scheduling, possibly
        /// after a dialog. Other actions return the caller's comment.
        /// </summary>
        public async Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, ItipOptions options)
        {
            string customComment = null;

            if (CanSchedule(scheduleObject, newObject, action))
            {
                // IgnoreScheduling is set on the item's data object, and null is returned because
                // no comment has been set yet.
                if (action.Type == ItipActionType.RequestPublish)
                {
                    var @event = scheduleObject as EventItem;
                    if (@event != null)
                    {
                        @event.DataObject.SynchronizationFlags |= SynchronizationFlags.IgnoreScheduling;
                    }

                    var task = scheduleObject as TaskItem;
                    if (task != null)
                    {
                        task.DataObject.SynchronizationFlags |= SynchronizationFlags.IgnoreScheduling;
                    }

                    return customComment;
                }

                RemoveInvitations(scheduleObject, action);

                // True when at least one attendee is still scheduled by the client.
                var updated = scheduleObject.Attendees.Any(a => a.ScheduleAgent == ScheduleAgent.Client);

                if ((action.Type == ItipActionType.Request || action.Type == ItipActionType.Update) && updated)
                {
                    // DoNotSendReply returns null at once, so the attendees are left unchanged.
                    if (options.Options.HasFlag(ItipProcessingOptions.DoNotSendReply))
                    {
                        return null;
                    }

                    (bool, string) showResult = default;

                    // The dialog is shown only when the caller asks for reply UI and the
                    // AdditionalSchedulePrompts hack is on. In every other case the change goes
                    // ahead without asking.
                    bool show = !options.Options.HasFlag(ItipProcessingOptions.ShowReplyUI) ||
                                (this.CalDavConfiguration.HackOptions & HackOptions.AdditionalSchedulePrompts) == 0;
                    if (!show)
                    {
                        // The dialog returns whether to proceed and an optional comment. Declining
                        // leaves the attendees unchanged and returns null.
                        showResult = await Controller.ShowImipActionChoiceDialog(scheduleObject, action);
                        show = showResult.Item1;
                    }

                    if (show)
                    {
                        // Without a dialog, showResult is still the default tuple, so the comment
                        // is null.
                        customComment = showResult.Item2;

                        var @event = scheduleObject as EventItem;
                        var task = scheduleObject as TaskItem;

                        if (@event != null)
                        {
                            // BeginUpdate and EndUpdate bracket the attendee rewrite so the list
                            // is replaced as one update of the event or task.
                            @event.BeginUpdate();
                        }

                        if (task != null)
                        {
                            task.BeginUpdate();
                        }

                        // Client-scheduled attendees get ScheduleAgent.None, so the server handles
                        // their scheduling; other attendees are kept as they are and in the same
                        // order. The list is cleared and refilled because WithScheduleAgent
                        // returns a value that must be put back.
                        var updatedUsers = scheduleObject.Attendees
                            .Select(a => a.ScheduleAgent == ScheduleAgent.Client ?
                                a.WithScheduleAgent(ScheduleAgent.None) :
                                a).ToList();

                        scheduleObject.Attendees.Clear();
                        updatedUsers.ForEach(a => scheduleObject.Attendees.Add(a));

                        if (@event != null)
                        {
                            @event.EndUpdate();
                        }

                        if (task != null)
                        {
                            task.EndUpdate();
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(options.Comment))
                {
                    // This branch also covers requests and updates that have no client-scheduled
                    // attendees. A whitespace-only comment is ignored.
                    customComment = options.Comment;
                }
            }

            return customComment;
        }

        /// <summary>
        /// Both overloads ignore their argument and return the first user address, or null when
        /// there is none.
        /// </summary>
        public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
        {
            return UserAddresses.FirstOrDefault();
        }

        public Uri GetPrimaryUserAddress(Folder folder)
        {
            return UserAddresses.FirstOrDefault();
        }

        #endregion ISchedulingAccount members

        #region IAddressLookupAccount members

        public void LookupAddressesAsync(
            AddressType addressType,
            string searchText,
            CancellationToken cancellationToken,
            Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            this.synchronizer.LookupAddressesAsync(addressType, searchText, cancellationToken, completed);
        }

        #endregion IAddressLookupAccount members

        #region IMailIdentityAccount members

        #region IBindingAccount members

        public AccountList Accounts => accounts;

        /// <summary>
        /// Delegate accounts expose no identities. For a parent, each mailto: user address becomes
        /// an identity. Substring(7) drops the "mailto:" prefix, and the account display name is
        /// attached to every identity.
        /// </summary>
        public IEnumerable<MailAddress> Identities
        {
            get
            {
                if (this.BindingAccount is CalDavAccount)
                {
                    yield break;
                }

                foreach (var userAddress in UserAddresses)
                {
                    if (userAddress.OriginalString.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) &&
                        MailAddress.TryCreate(userAddress.OriginalString.Substring(7), out MailAddress adr))
                    {
                        yield return MailAddress.CreateFromValid(UserDisplayName, adr.Address);
                    }
                }
            }
        }

        /// <summary>
        /// Matches this account first, then only direct children; grandchildren are not searched.
        /// Returns null when nothing matches.
        /// </summary>
        public IAccount GetAccountById(string accountId)
        {
            if (Configuration.ConfigurationUID == accountId)
            {
                return this;
            }

            return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == accountId);
        }

        /// <summary>
        /// The accessors store nothing, so handlers added here are never called.
        /// </summary>
        public event EventHandler<StateChangeEventArgs> OnlineChanging { add { } remove { } }

        #endregion IBindingAccount members

        #endregion IMailIdentityAccount members

        #region IContactAccount members

        /// <summary>
        /// Paths that begin with "/" + this account's ConfigurationUID are resolved in the local
        /// cache after the id is removed, so "/uid/cal" becomes "/cal". Every other path is passed
        /// to the binding account.
        /// </summary>
        public Storage.Application.Folder GetFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            if (path.StartsWith("/" + Configuration.ConfigurationUID))
            {
                return FolderCache.GetFolder(path.Substring(Configuration.ConfigurationUID.Length + 1));
            }

            return BindingAccount.GetFolder(path);
        }

        /// <summary>
        /// Creation is delegated with GetFolder as the resolver, so the paths it looks up follow
        /// the same local-or-binding rule.
        /// </summary>
        private Storage.Application.Folder CreateSpecialFolder(string path, char delimiter, CalendarType type) => BindingAccountBase.CreateSpecialFolder(path, delimiter, type, GetFolder);

        #endregion IContactAccount members

        public bool EnableAuthLog => this.BindingAccount?.EnableAuthLog ?? false;

        /// <summary>
        /// These members are re-declared with new so other types in this assembly can reach the
        /// base members through this class.
        /// </summary>
        internal new Credentials Credentials => base.Credentials;

        internal new TextWriter LoggingWriter => base.LoggingWriter;

        internal new ISynchronizationQueue Queue => base.Queue;

        internal new void OnHomeSetChanged() => base.OnHomeSetChanged();

        /// <summary>
        /// Makes sure both the notes repository under this account's repository path and the notes
        /// synchronizer exist.
        /// </summary>
        internal void AddNotesSupport()
        {
            ItemRepositories.EnsureNotesRepository(dataStore, this.GetAccountRepositoryPath());

            this.synchronizer.EnsureNotesSynchronizer();
        }

        public void GetDelegatesAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, IList<Principal>, IList<Principal>> completed)
        {
            this.synchronizer.GetDelegatesAsync(cancellationToken, completed);
        }

        /// <summary>
        /// Does nothing when a child already has this principal's URI, so repeated calls add no
        /// duplicates. The new configuration copies the host, mask and binding id from this
        /// account, uses SRV bootstrap and has no credentials of its own. Only the configuration
        /// list changes here.
        /// </summary>
        private void AddDelegatedAccount(Principal principal, bool readOnly)
        {
            if (this.accounts.All(a => ((CalDavAccount)a).CalDavConfiguration.PrincipalUri != principal.UniqueId))
            {
                var configuration = new CalDavAccountConfiguration(
                    accountName: principal.DisplayName,
                    credentials: CredentialsConfiguration.None,
                    enabled: true,
                    host: CalDavConfiguration.Host,
                    accountCredentialsModel: CredentialsModelTypes.UseAccountDefaults,
                    notificationSettings: new NotificationSettingCollection(),
                    priority: 0)
                {
                    UseSrvBootstrap = true,
                    DavOptionsMask = CalDavConfiguration.DavOptionsMask,
                    PrincipalUri = principal.UniqueId,
                    ReadOnly = readOnly,
                    BindingConfigurationUID = Configuration.ConfigurationUID,
                };

                CalDavConfiguration.AccountConfigurations.Add(configuration);
            }
        }
        /// <summary>
        /// Needs a non-null email, SRV mode and an existing default calendar. It finds principals
        /// for the email and keeps those referencing another principal by URI. It then fetches this
        /// account's delegates and adds a child account for each principal found in both. Every
        /// failure or empty result ends silently.
        /// </summary>
        public void TryAddSharedAccount(string email, CancellationToken cancellationToken)
        {
            if (email != null && this.CalDavConfiguration.UseSrvBootstrap)
            {
                var calendar = this.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);

                if (calendar != null)
                {
                    this.folderSynchronizer.GetPrincipalsAsync(calendar, email, true, cancellationToken, (e, principals) =>
                    {
                        if (e.CompletionStatus != CompletionStatus.RanToCompletion ||
                            principals == null)
                        {
                            return;
                        }

                        var referencedPrincipals = principals.Where(p => p.Type == PrincipalReferenceType.Uri && p.ReferencedPrincipal != null).Select(p => p.ReferencedPrincipal);

                        if (!referencedPrincipals.Any())
                        {
                            return;
                        }

                        // Read-only matches are added first. A principal in both lists is
                        // therefore created read-only, and the read-write pass skips it as a
                        // duplicate.
                        GetDelegatesAsync(cancellationToken, (a, readOnlyPrincipals, readWritePrincipals) =>
                        {
                            if (a.CompletionStatus != CompletionStatus.RanToCompletion)
                            {
                                return;
                            }

                            var readOnlyPrincipalsIntersect = referencedPrincipals.Intersect(readOnlyPrincipals);
                            var readWritePrincipalsIntersect = referencedPrincipals.Intersect(readWritePrincipals);

                            foreach (var principal in readOnlyPrincipalsIntersect)
                            {
                                AddDelegatedAccount(principal, true);
                            }

                            foreach (var principal in readWritePrincipalsIntersect)
                            {
                                AddDelegatedAccount(principal, false);
                            }
                        });
                    });
                }
            }
        }

        #region IContactAccount members

        /// <summary>
        /// GetValueOrDefault turns a null configuration value into the enum's default value.
        /// </summary>
        public Schedule.Event.UnsupportedFields UnsupportedEventFields => this.CalDavConfiguration.UnsupportedEventFields.GetValueOrDefault();

        public Schedule.Task.UnsupportedFields UnsupportedTaskFields => this.CalDavConfiguration.UnsupportedTaskFields.GetValueOrDefault();

        public RenriVel.Contact.UnsupportedFields UnsupportedContactFields => this.CalDavConfiguration.UnsupportedContactFields.GetValueOrDefault();

        public RenriVel.Note.UnsupportedFields UnsupportedNoteFields => default;

        public Dictionary<string, Dictionary<string, int>> MaximumAllowedFields => this.CalDavConfiguration.MaximumAllowedFields;

        public IAccountWithCategoriesManagement? CategoriesManagementAccount => null;

        public enum OnlineMeetingProviderType
        {
            None,
            ZaltaVex
        }

        public OnlineMeetingProviderType OnlineMeetingProvider => this.CalDavConfiguration.OnlineMeetingProvider;

        public bool OnlineMeetingEnabled
        {
            get => this.CalDavConfiguration.OnlineMeetingEnabled;
            set => this.CalDavConfiguration.OnlineMeetingEnabled = value;
        }

        public bool SupportsOnlineMeeting => this.OnlineMeetingProvider != OnlineMeetingProviderType.None;

        /// <summary>
        /// Throws ArgumentException when no provider is configured, so callers check
        /// SupportsOnlineMeeting first. OnlineMeetingProviderNameWithUsername throws in the same
        /// case.
        /// </summary>
        public string OnlineMeetingProviderName
        {
            get
            {
                var result = OnlineMeetingProvider switch
                {
                    OnlineMeetingProviderType.None => throw new ArgumentException(),
                    OnlineMeetingProviderType.ZaltaVex => "ZaltaVex",
                    _ => throw new ArgumentException()
                };

                return result;
            }
        }

        public string OnlineMeetingUsername
        {
            get
            {
                // Uses the first absolute mailto user address without its "mailto:" prefix, or the
                // account name when there is none.
                var result = OnlineMeetingProvider switch
                {
                    OnlineMeetingProviderType.None => throw new ArgumentException(),
                    OnlineMeetingProviderType.ZaltaVex => this.UserAddresses.Where(userAddress => userAddress.IsAbsoluteUri && userAddress.Scheme == Uri.UriSchemeMailto).Select(u => u.OriginalString.Substring(7)).FirstOrDefault() ?? Configuration.AccountName,
                    _ => throw new ArgumentException()
                };

                return result;
            }
        }

        public OnlineMeetingProperties OnlineMeetingProperties => this.CalDavConfiguration.OnlineMeetingProperties.GetValueOrDefault();

        public string OnlineMeetingProviderNameWithUsername =>
            this.OnlineMeetingProviderName + " - " + this.OnlineMeetingUsername;

        public Task<OnlineMeetingInfo> ScheduledOnlineMeetingRequestedAsync(
            EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            // This could be, if the organizer uses an Outlook to schedule a meeting:
            // https://docs.microsoft.com/en-us/openspecs/exchange_server_protocols/ms-oxcmail/dfab5b2c-3f3f-4d24-8d67-dc553938933c

            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.None)
            {
                throw new ArgumentException();
            }

            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.ZaltaVex)
            {
                // The event records this account's configuration id and a booking URI built from
                // the options. No meeting is created here, so the returned info is null.
                eventItem.OnlineMeetingConfigurationUid = Configuration.ConfigurationUID;
                eventItem.OnlineMeetingUri = CommonOperations.BuildUriWithParameters(ScheduleUtils.IceWarpBookIndicationUri, onlineMeetingOptions);

                if (onlineMeetingOptions.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.SetPassword) &&
                    !string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
                {
                    // A requested password is appended to the description as HTML, with line
                    // breaks before and after the localized text.
                    eventItem.Description = eventItem.Description + "<br/><br/>" + string.Format(RenriVel.Protocols.OnlineMeeting.Resources.Base.UseThisPasswordForMeeting, onlineMeetingOptions.RequestedPassword) + "<br/><br/>";
                }

                return Task.FromResult((OnlineMeetingInfo)null);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// For the configured provider nothing is created and null info is returned; no provider
        /// throws ArgumentException.
        /// </summary>
        public Task<OnlineMeetingInfo> ScheduleOnlineMeetingAsync(EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
        {
            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.None)
            {
                throw new ArgumentException();
            }

            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.ZaltaVex)
            {
                return Task.FromResult((OnlineMeetingInfo)null);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the instant meeting contacts the provider, through the helper call, which receives
        /// this account and the caller's token.
        /// </summary>
        public async Task<OnlineMeetingInfo> ScheduleInstantMeetingAsync(CancellationToken cancellationToken)
        {
            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.None)
            {
                throw new ArgumentException();
            }

            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.ZaltaVex)
            {
                return await OnlineMeeting.IceWarp.IceWarpOnlineMeeting.ScheduleIceWarpInstantMeeting(this, cancellationToken).ConfigureAwait(false);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletion is a no-op that completes at once for the configured provider.
        /// </summary>
        public Task DeleteOnlineMeetingAsync(EventItem eventItem, CancellationToken cancellationToken)
        {
            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.None)
            {
                throw new ArgumentException();
            }

            if (this.OnlineMeetingProvider == OnlineMeetingProviderType.ZaltaVex)
            {
                return Task.CompletedTask;
            }


            throw new NotImplementedException();
        }

        /// <summary>
        /// Always reports success without asking for credentials.
        /// </summary>
        public bool AcquireOnlineMeeetingProviderCredentials()
        {
            return true;
        }

        /// <summary>
        /// Null when telemetry has not been enabled.
        /// </summary>
        public JsonElement? GetTelemetryStatistics() => this.Telemetry?.GetTelemetryStatistics();

        /// <summary>
        /// Creates the Telemetry instance on first use and reuses it afterwards, setting Enabled
        /// from submitPending in both cases.
        /// </summary>
        public void EnableTelemetry(bool submitPending)
        {
            if (this.Telemetry != null)
            {
                this.Telemetry.Enabled = !submitPending;
            }
            else
            {
                this.Telemetry = new Telemetry(this, dataStore) {Enabled = !submitPending};
            }
        }

        /// <summary>
        /// With submitPending and an existing instance, the instance is kept but disabled.
        /// Otherwise DeleteAndDispose is called and the property is cleared, so a later
        /// EnableTelemetry builds a new instance.
        /// </summary>
        public void DisableTelemetry(bool submitPending)
        {
            if (submitPending && this.Telemetry != null)
            {
                this.Telemetry.Enabled = false;
            }
            else
            {
                this.Telemetry?.DeleteAndDispose();
                this.Telemetry = null;
            }
        }

        public bool SupportsMeetingInvitationForward(IScheduleObject item)
        {
            // Reads the automatic-forward attendee property from the first event in the original
            // calendar. Any missing link in the chain, including a null calendar, gives false.
            if (item.OriginalCalendar?.Components.Find<Event>()?.Properties.Find<XIceWarpAttendeeAutomaticForward>() is not { } forwardProperty)
            {
                return false;
            }

            // Only the integer value 1 allows forwarding; any other value gives false.
            return forwardProperty.IntegerValue == 1;
        }
        #endregion IContactAccount members

        #region IAccountBootstrap members

        /// <summary>
        /// Runs once per online session. If Bootstrap throws, IsBootstrapped stays false and the
        /// next call retries. After success, FinishedBootstrap lets GetHomeSet yield folders, and
        /// the forced background sync then finds a home set instead of queuing another bootstrap.
        /// </summary>
        public void EnsureBootstrap(WorkerStatus status, CancellationToken cancellationToken)
        {
            if (IsBootstrapped)
            {
                return;
            }

            this.folderSynchronizer.Bootstrap(status, cancellationToken);

            IsBootstrapped = true;

            this.CalDavConfiguration.FinishedBootstrap = true;

            OnHomeSetChanged();

            Synchronize(SynchronizationPriority.BackgroundForced);
        }

        #endregion IAccountBootstrap members
    }
}
