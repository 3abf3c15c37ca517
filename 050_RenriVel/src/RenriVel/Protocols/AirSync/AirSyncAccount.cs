/*
 * Represents one server account that keeps folders, contacts, calendar events, tasks and mail in
 * step with the server, using one synchronizer object for each kind. Going online reads the server
 * name, builds the HTTP client and starts the synchronizers in a fixed order; going offline stops
 * them in reverse and then disposes the client. An account sync first refreshes the folder list,
 * then syncs the configured default calendar, contacts and tasks folders and the Inbox, and shares
 * one task among overlapping callers. Special folders are found through account-relative paths
 * kept in the configuration. The rest answers scheduling, contact and sending capability queries,
 * mostly with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.AirSync;

public sealed class AirSyncAccount : SynchronizableAccount, ISchedulingAccount, IContactAccount,
    ISendAccount<MailItem>
{
    /// <summary>
    /// These explicit interface members return fixed answers and are reachable only through an
    /// ISchedulingAccount reference; a null transparency list is passed through as is.
    /// </summary>
    bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
    RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions global::RenriVel.Accounts.ISchedulingAccount.SupportedResponseOptions => RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.AllowCounter | RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.Delegate;
    IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
    bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
    bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingInvitationForward(IScheduleObject item) => false;
    bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

    /// <summary>
    /// A bit in a schedule data object's SynchronizationFlags that PerformScheduling sets or
    /// clears; no other bit is touched here.
    /// </summary>
    private const ulong ReplyUploadFlag = 2ul;

    /// <summary>
    /// One synchronizer per item kind, all created in the constructor and reused for every folder;
    /// TryGetItemSynchronizer and GoOnlineInt/GoOfflineInt reach them only through these fields.
    /// </summary>
    private readonly AirSyncFolderSynchronizer folderSynchronizer;
    private readonly AirSyncContactSynchronizer contactSynchronizer;
    private readonly AirSyncCalendarSynchronizer calendarSynchronizer;
    private readonly AirSyncTaskSynchronizer taskSynchronizer;
    private readonly AirSyncMailSynchronizer mailSynchronizer;

    /// <summary>
    /// Holds the latest account-wide sync; it starts completed so that the first Synchronize call
    /// is not skipped.
    /// </summary>
    private Task accountSyncTask = Task.CompletedTask;

    /// <summary>
    /// Copied from the configuration on each GoOnlineInt, before the HTTP client is built, because
    /// the credentials lookup needs it.
    /// </summary>
    internal string server;
    internal HttpClient httpClient;

    /// <summary>
    /// Versions this client accepts, as exact strings; NegotiateProtocolVersion ignores any server
    /// offer that is not in this list.
    /// </summary>
    internal static readonly string[] ClientSupportedVersions = { "14.0", "16.0", "16.1" };

    internal const string DefaultProtocolVersion = "14.0";

    /// <summary>
    /// Falls back to "14.0" until a negotiated version is stored in the configuration; CanSchedule
    /// and PerformScheduling parse this value and act only when its major part is 16 or above.
    /// </summary>
    internal string ProtocolVersion => AirSyncConfiguration.NegotiatedProtocolVersion ?? DefaultProtocolVersion;

    /// <summary>
    /// Returns the highest version offered by the server that is also in ClientSupportedVersions,
    /// compared as System.Version so that "16.1" beats "16.0". For example {"12.1", "14.0", "16.0"}
    /// gives "16.0"; a null or empty array, or one with no shared entry, gives null.
    /// </summary>
    internal static string? NegotiateProtocolVersion(string[] serverVersions)
    {
        if (serverVersions is null || serverVersions.Length == 0)
            return null;

        string? best = null;
        Version? bestVersion = null;

        foreach (string v in serverVersions)
        {
            if (Array.IndexOf(ClientSupportedVersions, v) < 0)
                continue;

            if (!Version.TryParse(v, out Version? parsed))
                continue;

            if (bestVersion is null || parsed > bestVersion)
            {
                best = v;
                bestVersion = parsed;
            }
        }

        return best;
    }

    public AirSyncAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount,
        AirSyncAccountConfiguration configuration, IInteractionController? controller)
        : base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
    {
        // The mail synchronizer is the AirSyncAsMailSynchronizer subtype, stored under the base
        // type.
        this.folderSynchronizer = new AirSyncFolderSynchronizer(this);
        this.contactSynchronizer = new AirSyncContactSynchronizer(this);
        this.calendarSynchronizer = new AirSyncCalendarSynchronizer(this);
        this.taskSynchronizer = new AirSyncTaskSynchronizer(this);
        this.mailSynchronizer = new AirSyncAsMailSynchronizer(this);
    }

    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
    {
        return this.folderSynchronizer;
    }

    /// <summary>
    /// Returns false when the folder lacks the requested kind's flag, when resourceType is not
    /// exactly one of the four kinds, or when T does not match that synchronizer's item type.
    /// </summary>
    public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType,
        [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
    {
        synchronizer = null;

        // Each server collection holds one kind of item: a mail folder's calendar or task view is not synchronized.
        if ((folder.Type & resourceType) == 0)
            return false;

        // The `as` cast yields null if the synchronizer does not implement IItemSynchronizer<T>,
        // so a wrong T ends in a false result rather than an exception.
        if (resourceType == FolderType.Contact)
            synchronizer = this.contactSynchronizer as IItemSynchronizer<T>;

        if (resourceType == FolderType.Event)
            synchronizer = this.calendarSynchronizer as IItemSynchronizer<T>;

        if (resourceType == FolderType.Task)
            synchronizer = this.taskSynchronizer as IItemSynchronizer<T>;

        if (resourceType == FolderType.Mail)
            synchronizer = this.mailSynchronizer as IItemSynchronizer<T>;

        return synchronizer is not null;
    }

    /// <summary>
    /// Yields the account folder for every folderType, and nothing while it does not exist.
    /// </summary>
    public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
    {
        if (AccountFolder is { } accountFolder)
            yield return accountFolder;
    }

    /// <summary>
    /// Gets the configured account-relative path for a special folder type.
    /// Returns null if the type is not supported by AirSync.
    /// </summary>
    private string? GetSpecialFolderAccountPath(SpecialFolderType type) => type switch
    {
        SpecialFolderType.DefaultContacts => AirSyncConfiguration.ContactsPath,
        SpecialFolderType.DefaultCalendar => AirSyncConfiguration.CalendarPath,
        SpecialFolderType.DefaultTasks => AirSyncConfiguration.TasksPath,
        SpecialFolderType.Inbox => AirSyncConfiguration.InboxPath,
        SpecialFolderType.Sent => AirSyncConfiguration.SentPath,
        SpecialFolderType.Draft => AirSyncConfiguration.DraftsPath,
        SpecialFolderType.Trash => AirSyncConfiguration.TrashPath,
        _ => null
    };

    /// <summary>
    /// Joins the account folder's path to the configured path without adding a delimiter, so
    /// configured paths carry their own leading delimiter; returns null if there is no account
    /// folder or no configured path.
    /// </summary>
    public override string? GetSpecialFolderPath(SpecialFolderType type)
    {
        if (AccountFolder is null)
            return null;

        string rootPath = base.AccountFolder.Path;
        string? pathName = GetSpecialFolderAccountPath(type);

        if (pathName is null)
            return null;

        return rootPath + pathName;
    }

    /// <summary>
    /// An existing cached folder counts only if it carries the type flag for the requested kind;
    /// otherwise one is created when create is true, and null is returned when it is false or the
    /// type has no configured path.
    /// </summary>
    public override Folder? GetSpecialFolder(SpecialFolderType type, bool create)
    {
        string? pathName = this.GetSpecialFolderAccountPath(type);

        if (pathName is null)
            return null;

        Folder? folder = this.FolderCache.GetFolder(pathName);

        switch (type)
        {
            case SpecialFolderType.DefaultContacts:
                if (folder != null && (folder.Type & FolderType.Contact) != 0)
                    return folder;
                if (create)
                    return CreateSpecialFolder(pathName, base.AccountFolder.Delimiter, FolderType.Contact);
                break;

            case SpecialFolderType.DefaultCalendar:
                if (folder != null && (folder.Type & FolderType.Event) != 0)
                    return folder;
                if (create)
                    return CreateSpecialFolder(pathName, base.AccountFolder.Delimiter, FolderType.Event);
                break;

            case SpecialFolderType.DefaultTasks:
                if (folder != null && (folder.Type & FolderType.Task) != 0)
                    return folder;
                if (create)
                    return CreateSpecialFolder(pathName, base.AccountFolder.Delimiter, FolderType.Task);
                break;

            case SpecialFolderType.Inbox:
            case SpecialFolderType.Sent:
            case SpecialFolderType.Draft:
            case SpecialFolderType.Trash:
                if (folder != null && (folder.Type & FolderType.Mail) != 0)
                    return folder;
                if (create)
                    return CreateSpecialFolder(pathName, base.AccountFolder.Delimiter, FolderType.Mail);
                break;
        }

        return null;
    }

    /// <summary>
    /// Passes the cache's lookup so that the shared helper can locate the folders it needs from
    /// this account's cache.
    /// </summary>
    private Folder CreateSpecialFolder(string path, char delimiter, FolderType type) => BindingAccountBase.CreateSpecialFolder(path, delimiter, type, this.FolderCache.GetFolder);

    /// <summary>
    /// Maps a folder back to its special role by comparing its account-relative path,
    /// case-insensitively, with each configured path in turn; the first match wins.
    /// </summary>
    public override SpecialFolderType GetSpecialFolderType(Folder folder)
    {
        // While the account folder itself is being made, it has no special folders yet.
        if (IsDisposed || AccountFolder is null)
            return SpecialFolderType.Undefined;

        string pathName = folder.Path;
        string accountFolderPath = AccountFolder.Path + AccountFolder.Delimiter;

        if (!pathName.StartsWith(accountFolderPath))
            return SpecialFolderType.Undefined;

        // Keeps the delimiter, giving the leading-delimiter form used in the configuration.
        // Example: account path "Acct" and delimiter '/' give the prefix "Acct/" (length 5);
        // "Acct/Inbox".Substring(4) is "/Inbox".
        pathName = pathName.Substring(accountFolderPath.Length - 1);

        // Check each configured special folder path
        foreach (SpecialFolderType type in new[] { SpecialFolderType.DefaultContacts, SpecialFolderType.DefaultCalendar, SpecialFolderType.DefaultTasks,
            SpecialFolderType.Inbox, SpecialFolderType.Sent, SpecialFolderType.Draft, SpecialFolderType.Trash })
        {
            string? configured = this.GetSpecialFolderAccountPath(type);
            if (pathName.Equals(configured, StringComparison.OrdinalIgnoreCase))
                return type;
        }

        return SpecialFolderType.Undefined;
    }

    /// <summary>
    /// Writes the new account-relative path into the configuration and then raises
    /// OnSpecialFolderPathChanged with both paths made full by prefixing the account folder path;
    /// null stays null, and nothing happens when old and new are equal, including both null.
    /// </summary>
    internal void ChangeSpecialFolder(SpecialFolderType type, string? newPath)
    {
        string? oldPath = this.GetSpecialFolderAccountPath(type);

        if (Equals(oldPath, newPath))
            return;

        switch (type)
        {
            case SpecialFolderType.DefaultContacts:
                AirSyncConfiguration.ContactsPath = newPath;
                break;
            case SpecialFolderType.DefaultCalendar:
                AirSyncConfiguration.CalendarPath = newPath;
                break;
            case SpecialFolderType.DefaultTasks:
                AirSyncConfiguration.TasksPath = newPath;
                break;
            case SpecialFolderType.Inbox:
                AirSyncConfiguration.InboxPath = newPath;
                break;
            case SpecialFolderType.Sent:
                AirSyncConfiguration.SentPath = newPath;
                break;
            case SpecialFolderType.Draft:
                AirSyncConfiguration.DraftsPath = newPath;
                break;
            case SpecialFolderType.Trash:
                AirSyncConfiguration.TrashPath = newPath;
                break;
        }

        string rootPath = base.AccountFolder.Path;
        OnSpecialFolderPathChanged(type, oldPath != null ? rootPath + oldPath : null, newPath != null ? rootPath + newPath : null);
    }

    /// <summary>
    /// A direct cast, so a configuration of another type throws InvalidCastException on first use.
    /// </summary>
    public AirSyncAccountConfiguration AirSyncConfiguration => (AirSyncAccountConfiguration) this.Configuration;

    /// <summary>
    /// Order matters: the server name is read before the client is created, and the folder
    /// synchronizer's pre step runs before the item synchronizers and its post step after them.
    /// </summary>
    protected override void GoOnlineInt()
    {
        this.server = this.AirSyncConfiguration.Server;
        CreateHttpClient();
        this.folderSynchronizer.GoOnlinePre();
        this.contactSynchronizer.GoOnline();
        this.calendarSynchronizer.GoOnline();
        this.taskSynchronizer.GoOnline();
        this.mailSynchronizer.GoOnline();
        this.folderSynchronizer.GoOnlinePost();

        // Forced, so the folder list is fetched before the special folders are looked up: a background request
        // completes at once, and a new account has no folders yet.
        if (Controller.AutoSynchronize)
            Synchronize(SynchronizationPriority.BackgroundForced);
    }

    internal void CreateHttpClient()
    {
        // Credentials are requested for an https URI built from the server name; with no
        // Credentials object the client is created with null credentials.
        this.httpClient = Controller.CreateHttpClient(Credentials?.GetCredentials(new Uri("https://" + this.server), false),
            null, false, false, false, null, true);
    }

    /// <summary>
    /// The reverse of the order used in GoOnlineInt; the HTTP client is disposed only after every
    /// synchronizer is offline and is then set to null.
    /// </summary>
    protected override void GoOfflineInt(OfflineReason reason)
    {
        this.mailSynchronizer.GoOffline();
        this.taskSynchronizer.GoOffline();
        this.calendarSynchronizer.GoOffline();
        this.contactSynchronizer.GoOffline();
        this.folderSynchronizer.GoOffline();
        this.httpClient?.Dispose();
        this.httpClient = null;
    }

    public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.ExchangeActiveSync;

    /// <summary>
    /// Only one account sync runs at a time: while one is in progress this returns at once, and
    /// callers of SynchronizeAsync receive the running task.
    /// </summary>
    public override void Synchronize(SynchronizationPriority priority)
    {
        if (!this.accountSyncTask.IsCompleted)
            return;

        // The task is stored before any work starts, so SynchronizeAsync can return it right away;
        // RunContinuationsAsynchronously keeps awaiting code from running inline on the thread
        // that completes it.
        var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        this.accountSyncTask = tcs.Task;

        // If the account is offline, the second callback completes the task at once, so no caller
        // waits forever.
        RunIfOnline(() => ((IFolderSynchronizer)folderSynchronizer).SynchronizeSubfolders(AccountFolder, priority, e =>
        {
            if (e.CompletionStatus == CompletionStatus.RanToCompletion)
            {
                var tasks = new List<Task>();

                // Looked up only after the folder list has been refreshed, so folders that are new
                // on the server can be found; missing ones are skipped.
                Folder? calendarFolder = GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
                Folder? contactsFolder = GetSpecialFolder(SpecialFolderType.DefaultContacts, false);
                Folder? tasksFolder = GetSpecialFolder(SpecialFolderType.DefaultTasks, false);
                // Mail comes in with the account's sync (its folders skip the background syncs); the Inbox's mail
                // collection is made first, as the folder makes its other kinds' ones, so the first sync fills it too.
                Folder? inboxFolder = GetSpecialFolder(SpecialFolderType.Inbox, false);

                if (calendarFolder != null)
                    tasks.Add(calendarFolder.SynchronizeAsync(true, false));
                if (contactsFolder != null)
                    tasks.Add(contactsFolder.SynchronizeAsync(true, false));
                if (tasksFolder != null)
                    tasks.Add(tasksFolder.SynchronizeAsync(true, false));
                if (inboxFolder?.MailItems != null)
                    tasks.Add(inboxFolder.SynchronizeAsync(true, false));

                // The account task finishes when all chosen folder syncs finish; an empty list
                // completes at once.
                ResolveTCS(Task.WhenAll(tasks), tcs);
            }
            else
            {
                // A failed or cancelled folder-list sync still completes the task normally, so
                // awaiting callers see success.
                tcs.TrySetResult();
            }
        }), () =>
        {
            tcs.TrySetResult();
        });
    }

    /// <summary>
    /// Returns the shared task, which may belong to a sync already started with another priority.
    /// </summary>
    public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
    {
        Synchronize(priority);
        return this.accountSyncTask;
    }

    /// <summary>
    /// Delegates provisioning entirely to the folder synchronizer.
    /// </summary>
    internal void Provision(WorkerStatus status, CancellationToken cancellationToken)
    {
        this.folderSynchronizer.Provision(status, cancellationToken);
    }

    #region ISchedulingAccount implementation

    internal Credentials? Credentials => base.Credentials;
    internal TextWriter? LoggingWriter => base.LoggingWriter;

    /// <inheritdoc />
    public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
    {
        // Returns a new, empty FreebusyInfo for any attendee list.
        return new RenriVel.Schedule.Freebusy.FreebusyInfo();
    }

    /// <inheritdoc />
    public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
    {
        // Scheduling is allowed only for protocol 16 or later, only for events held in one of this
        // account's folders, and for any action but Remove; with the default "14.0" the major part
        // is 14, so the result is false.
        if (System.Version.Parse(ProtocolVersion).Major >= 16)
        {
            if (scheduleObject is EventItem calendarItem && calendarItem.Folder?.Account == this)
            {
                if (action.Type != ItipActionType.Remove)
                    return true;
            }
        }

        return false;
    }

    /// <inheritdoc />
    public Task<string?> PerformScheduling(
        IScheduleObject scheduleObject,
        bool newObject,
        ItipAction action,
        ItipContext context,
        ItipOptions options)
    {
        // Sends nothing itself: for reply actions it only records in the data object whether a
        // reply should go out, then returns a completed task with a null result.
        if (System.Version.Parse(ProtocolVersion).Major >= 16)
        {
            if (scheduleObject is EventItem calendarItem && calendarItem.Folder?.Account == this)
            {
                if (action.IsReplyAction())
                {
                    // An occurrence without its own data object falls back to its parent event's
                    // data object.
                    IScheduleRepositoryItem? targetDataObject = calendarItem.DataObject
                        ?? (calendarItem.ParentItem as EventItem)?.DataObject;

                    if (targetDataObject is { } dataObject)
                    {
                        if (options.Options.HasFlag(ItipProcessingOptions.DoNotSendReply))
                        {
                            // Only the ReplyUploadFlag bit changes: flags 3 become 1 when
                            // clearing, and 1 becomes 3 when setting.
                            dataObject.SynchronizationFlags &= ~ReplyUploadFlag;
                        }
                        else
                        {
                            dataObject.SynchronizationFlags |= ReplyUploadFlag;
                        }
                    }
                }
            }
        }

        return Task.FromResult<string?>(null);
    }

    /// <inheritdoc />
    public Uri? GetPrimaryUserAddress(IScheduleObject scheduleObject)
    {
        // Both overloads ignore their argument and give the first entry of UserAddresses, or null
        // when it is empty.
        return UserAddresses.FirstOrDefault();
    }

    /// <inheritdoc />
    public Uri? GetPrimaryUserAddress(Folder folder)
    {
        return UserAddresses.FirstOrDefault();
    }

    /// <inheritdoc />
    public string UserDisplayName => this.AirSyncConfiguration.Credentials.Username;

    /// <inheritdoc />
    public Uri[] UserAddresses
    {
        get
        {
            // Rebuilt on each read. Each entry gets a "mailto:" prefix and is kept only if it
            // parses as an absolute mailto URI; blank entries are skipped.
            List<Uri> addresses = new List<Uri>();

            // Use the configured calendar user addresses,
            // falling back to mail identities if none are configured.
            foreach (string address in this.AirSyncConfiguration.CalendarUserAddressSet)
            {
                if (!string.IsNullOrWhiteSpace(address) && Uri.TryCreate("mailto:" + address, UriKind.Absolute, out Uri? uri)
                    && uri.Scheme == Uri.UriSchemeMailto)
                {
                    addresses.Add(uri);
                }
            }

            // The binding account's mail identities are used only when no configured calendar
            // address was valid.
            if (addresses.Count == 0 && base.BindingAccount is IMailIdentityAccount mailIdentityAccount)
            {
                foreach (MailAddress? mailIdentity in mailIdentityAccount.Identities)
                {
                    string? identity = mailIdentity?.Address;
                    if (!string.IsNullOrWhiteSpace(identity) && Uri.TryCreate("mailto:" + identity, UriKind.Absolute, out Uri? uri) && uri.Scheme == Uri.UriSchemeMailto)
                    {
                        addresses.Add(uri);
                    }
                }
            }

            return addresses.Count > 0 ? addresses.ToArray() : Array.Empty<Uri>();
        }
    }

    /// <inheritdoc />
    public Uri? SentByAddress => null;

    /// <inheritdoc />
    public bool SupportsInvites => true;

    /// <inheritdoc />
    public bool SupportsCounterProposal => true;

    /// <inheritdoc />
    public bool SupportsTaskDelegation => true;

    /// <inheritdoc />
    public bool SupportsDelegationViaSentBy { get; } = false;

    /// <inheritdoc />
    public bool SupportsYearlyInterval { get; } = false;

    /// <inheritdoc />
    public TaskOccurrenceMode TaskOccurrenceMode => TaskOccurrenceMode.NoSequences;

    /// <inheritdoc />
    public Schedule.Event.UnsupportedFields UnsupportedEventFields => Schedule.Event.UnsupportedFields.Status | Schedule.Event.UnsupportedFields.RelatedTo;

    /// <inheritdoc />
    public Schedule.Task.UnsupportedFields UnsupportedTaskFields => Schedule.Task.UnsupportedFields.Organizer | Schedule.Task.UnsupportedFields.Status;

    /// <inheritdoc />
    public int MaximumEventReminders => 1;

    /// <inheritdoc />
    public int MaximumTaskReminders => 1;

    #endregion

    #region IContactAccount implementation

    /// <inheritdoc />
    public Contact.UnsupportedFields UnsupportedContactFields => Contact.UnsupportedFields.Nickname |
        Contact.UnsupportedFields.Prefix | Contact.UnsupportedFields.Suffix |
        Contact.UnsupportedFields.Website | Contact.UnsupportedFields.Spouse |
        Contact.UnsupportedFields.Anniversary | Contact.UnsupportedFields.Hobbies |
        Contact.UnsupportedFields.Children;

    /// <inheritdoc />
    public Dictionary<string, Dictionary<string, int>> MaximumAllowedFields => new Dictionary<string, Dictionary<string, int>>
    {
        ["EMAIL"] = new Dictionary<string, int>{ ["EMAIL"] = 3, ["WORK"] = 0, ["HOME"] = 0 },
        ["PHONE"] = new Dictionary<string, int>{ ["WORK"] = 2, ["FAXWORK"] = 1, ["CAR"] = 1, ["COMPANY"] = 1,
            ["HOME"] = 2, ["FAXHOME"] = 1, ["CELL"] = 1, ["OTHER"] = 0, ["FAXOTHER"] = 0, ["PAGER"] = 0, ["ISDN"] = 0 },
        ["WEBPAGE"] = new Dictionary<string, int>{ ["URL"] = 1 },
        ["IM"] = new Dictionary<string, int>{ ["IM"] = 0 },
    };

    #endregion

    /// <summary>
    /// Returns null for null. A UID of 64 characters or fewer, or one containing any non-hex
    /// character, is wrapped in a binary block and hex-encoded after a fixed prefix; a longer
    /// all-hex UID is returned unchanged. For example, a 40-character hex UID is wrapped, while an
    /// 80-character hex UID passes through.
    /// </summary>
    public static string? UidToOutlookUid(string? uid)
    {
        if (uid is null)
            return null;

        if (uid.Length <= 64 || !uid.All(Uri.IsHexDigit))
        {
            MemoryStream output = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(output))
            {
                // The length prefix counts the 8 ASCII bytes of "vCal-Uid", the 4-byte marker and
                // the UTF-8 bytes of the UID; for "abc" this is 12 + 3 = 15. BinaryWriter writes
                // the uint in little-endian order.
                bw.Write((uint)(12 + Encoding.UTF8.GetByteCount(uid)));
                bw.Write(Encoding.ASCII.GetBytes("vCal-Uid"));
                bw.Write((uint)0x01);
                bw.Write(Encoding.UTF8.GetBytes(uid));
            }

            // Disposing the writer also disposes the stream, but MemoryStream.ToArray still
            // returns the written bytes afterward.
            return "040000008200E00074C5B7101A82E0080000000000000000000000000000000000000000" + HexConvert.ToHex(output.ToArray());
        }

        return uid;
    }

    #region ISendAccount implementation

    /// <inheritdoc />
    public bool CanSend => (this.BindingAccount?.Configuration as MailAccountConfiguration)?.ProviderName == "Windows Live Hotmail" &&
                           (this.BindingAccount?.Accounts.Any(a => a != this && a.Configuration.Enabled && a is ISendAccount<MailItem> { CanSend: true }) != true ||
                            this.Controller.GetExternalSettingValue("UseAirSyncSendMail", false));

    /// <inheritdoc />
    public void SendAsync(IEnumerable<MailItem> items, Action<ItemEventArgs<MailItem>> sentItem,
        Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
    {
        // Sending is handed to the folder synchronizer together with both callbacks and the token.
        this.folderSynchronizer.SendAsync(items, sentItem, completed, cancellationToken);
    }

    #endregion
}
