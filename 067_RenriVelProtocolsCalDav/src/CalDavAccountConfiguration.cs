/*
 * Holds the persisted settings for one CalDAV/CardDAV account, and turns them into a live account
 * through CreateAccount. Each settable property compares the new value with the stored one and
 * raises a change notification only when it differs. Notification settings from the inner
 * collection are forwarded through the same notification path. Capability flags (DavOptions,
 * DavOptionsMask, HackOptions, OnlineMeetingProvider) are combined on every read of AccountType,
 * and ProtocolName is derived from that result. Clone builds an independent copy, including the
 * nested AccountConfigurations list.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Sync;

namespace RenriVel.Protocols.CalDav;

public sealed class CalDavAccountConfiguration : AccountConfiguration,
    IBindableAccountConfiguration,
    IAccountConfigurationWithNotificationSettings,
    IClonableConfiguration
{
    /// <summary>
    /// Defaults: empty account name and host, no credentials, enabled, account-default credential
    /// model, a fresh notification collection and priority 0.
    /// </summary>
    public CalDavAccountConfiguration()
        : this(
            string.Empty,
            CredentialsConfiguration.None,
            true,
            string.Empty,
            CredentialsModelTypes.UseAccountDefaults,
            new NotificationSettingCollection(),
            0)
    {
    }

    /// <summary>
    /// Clone gives the copy its own outer dictionary through ToDictionary.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> MaximumAllowedFields { get; set; } = new();

    /// <summary>
    /// Not serialized; Clone rebuilds it from the entries of this same type.
    /// </summary>
    [JsonIgnore]
    public IBindableList<IAccountConfiguration> AccountConfigurations { get; } = new BindableList<IAccountConfiguration>();

    /// <summary>
    /// Only host, credential model and notification settings are kept here; name, credentials,
    /// enabled and priority go to the base class.
    /// </summary>
    public CalDavAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string host, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings, int priority)
        : base(accountName, credentials, enabled, priority)
    {
        this.host = host;
        this.accountCredentialsModel = accountCredentialsModel;
        this.notificationSettings = notificationSettings;

        // Without this subscription, changes inside the collection passed at construction would
        // not be re-raised by this object.
        notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
    }

    public override string AccountName
    {
        // Falls back to Host when the stored name is null or empty, so an unnamed account shows
        // its server address with the trailing slash Host adds.
        get { return base.AccountName is {} name and not [] ? name : Host; }
        set { base.AccountName = value; }
    }

    private string host;

    public string Host
    {
        // Normalises on read, not on write: a value ending in "dav" comes back as "dav/", while
        // one ending in "/" or in either well-known path comes back unchanged.
        get { return !host.EndsWith('/') && !host.EndsWith("/.well-known/caldav") && !host.EndsWith("/.well-known/carddav") ? host + "/" : host; }
        set
        {
            // Compares the raw stored text, so setting a value without the slash after one with it
            // still counts as a change.
            if (host == value)
                return;

            host = value;
            OnPropertyChanged(nameof(Host));
        }
    }

    [JsonIgnore]
    public Uri Uri
    {
        // Built from the normalised Host, so the path ends in "/" unless it is a well-known path;
        // the Uri constructor throws UriFormatException if Host is not absolute.
        get => new(Host, UriKind.Absolute);
        set
        {
            // Rejects relative URIs before Host is touched, so a failed set leaves the old host in
            // place.
            if (!value.IsAbsoluteUri)
                throw new UriFormatException();

            // OriginalString stores the text as it was given rather than the canonical form Uri
            // would produce.
            Host = value.OriginalString;
        }
    }

    private bool useSrvBootstrap;

    public bool UseSrvBootstrap
    {
        get { return useSrvBootstrap; }
        set
        {
            if (useSrvBootstrap == value)
                return;

            useSrvBootstrap = value;
            OnPropertyChanged(nameof(UseSrvBootstrap));
        }
    }

    private bool finishedBootstrap;

    /// <summary>
    /// UpgradeNotesSupport does nothing until this is true.
    /// </summary>
    public bool FinishedBootstrap
    {
        get { return finishedBootstrap; }
        set
        {
            if (finishedBootstrap == value)
                return;

            finishedBootstrap = value;
            OnPropertyChanged(nameof(FinishedBootstrap));
        }
    }

    private string? principalUri;

    public string? PrincipalUri
    {
        get => principalUri;
        set
        {
            if (principalUri == value)
                return;

            principalUri = value;
            OnPropertyChanged(nameof(PrincipalUri));
        }
    }

    private string? scheduleInboxUri;

    public string? ScheduleInboxUri
    {
        get { return scheduleInboxUri; }
        set
        {
            if (scheduleInboxUri == value)
                return;

            scheduleInboxUri = value;
            OnPropertyChanged(nameof(ScheduleInboxUri));
        }
    }

    private string? scheduleOutboxUri;

    public string? ScheduleOutboxUri
    {
        get { return scheduleOutboxUri; }
        set
        {
            if (scheduleOutboxUri == value)
                return;

            scheduleOutboxUri = value;
            OnPropertyChanged(nameof(ScheduleOutboxUri));
        }
    }

    private string displayName = string.Empty;

    public string DisplayName
    {
        get { return displayName; }
        set
        {
            if (displayName == value)
                return;

            displayName = value;
            OnPropertyChanged(nameof(DisplayName));
        }
    }

    private string[] calendarUserAddressSet = [];

    /// <summary>
    /// Unlike most setters here there is no equality check, so every assignment raises a
    /// notification, even with the same array.
    /// </summary>
    public string[] CalendarUserAddressSet
    {
        get { return calendarUserAddressSet; }
        set
        {
            calendarUserAddressSet = value;
            OnPropertyChanged(nameof(CalendarUserAddressSet));
        }
    }

    private string[] homeSet = [];

    /// <summary>
    /// Like CalendarUserAddressSet, always raises on assignment.
    /// </summary>
    public string[] HomeSet
    {
        get { return homeSet; }
        set
        {
            homeSet = value;
            OnPropertyChanged(nameof(HomeSet));
        }
    }

    private DavOptions davOptionsMask;

    /// <summary>
    /// Condition Never makes the serializer write this even when it holds its default value.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DavOptions DavOptionsMask
    {
        // An unset mask (None) reads as all bits set, so an unconfigured account masks nothing
        // out.
        get { return davOptionsMask == DavOptions.None ? (DavOptions)(-1) : davOptionsMask; }
        set
        {
            if (davOptionsMask == value)
                return;

            davOptionsMask = value;
            OnPropertyChanged(nameof(DavOptionsMask));
        }
    }

    private DavOptions davOptions;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DavOptions DavOptions
    {
        get { return davOptions; }
        set
        {
            if (davOptions == value)
                return;

            davOptions = value;
            OnPropertyChanged(nameof(DavOptions));
        }
    }

    private AllowOptions allowOptions;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public AllowOptions AllowOptions
    {
        get { return allowOptions; }
        set
        {
            if (allowOptions == value)
                return;

            allowOptions = value;
            OnPropertyChanged(nameof(AllowOptions));
        }
    }

    private HackOptions hackOptions;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public HackOptions HackOptions
    {
        get { return hackOptions; }
        set
        {
            if (hackOptions == value)
                return;

            hackOptions = value;
            OnPropertyChanged(nameof(HackOptions));
        }
    }

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public RenriVel.Schedule.Event.UnsupportedFields? UnsupportedEventFields { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public RenriVel.Schedule.Task.UnsupportedFields? UnsupportedTaskFields { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public Contact.UnsupportedFields? UnsupportedContactFields { get; set; }

    private bool readOnly;

    public bool ReadOnly
    {
        get { return readOnly; }
        set
        {
            if (readOnly == value)
                return;

            readOnly = value;
            OnPropertyChanged(nameof(ReadOnly));
        }
    }

    private string bindingConfigurationUID;

    public string BindingConfigurationUID
    {
        get { return bindingConfigurationUID; }
        set
        {
            if (bindingConfigurationUID == value)
                return;

            bindingConfigurationUID = value;
            OnPropertyChanged(nameof(BindingConfigurationUID));
        }
    }

    private CredentialsModelTypes accountCredentialsModel;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public CredentialsModelTypes AccountCredentialsModel
    {
        get { return accountCredentialsModel; }
        set
        {
            if (accountCredentialsModel == value)
                return;

            accountCredentialsModel = value;
            OnPropertyChanged(nameof(AccountCredentialsModel));
        }
    }

    private string defaultCalendarPath;

    public string DefaultCalendarPath
    {
        get { return defaultCalendarPath; }
        set
        {
            if (defaultCalendarPath == value)
                return;

            defaultCalendarPath = value;
            OnPropertyChanged(nameof(DefaultCalendarPath));
        }
    }

    private DefaultFolderPriority defaultCalendarPriority;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DefaultFolderPriority DefaultCalendarPriority
    {
        get { return defaultCalendarPriority; }
        set
        {
            if (defaultCalendarPriority == value)
                return;

            defaultCalendarPriority = value;
            OnPropertyChanged(nameof(DefaultCalendarPriority));
        }
    }

    private string defaultTasksPath;

    public string DefaultTasksPath
    {
        get { return defaultTasksPath; }
        set
        {
            if (defaultTasksPath == value)
                return;

            defaultTasksPath = value;
            OnPropertyChanged(nameof(DefaultTasksPath));
        }
    }

    private DefaultFolderPriority defaultTasksPriority;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DefaultFolderPriority DefaultTasksPriority
    {
        get { return defaultTasksPriority; }
        set
        {
            if (defaultTasksPriority == value)
                return;

            defaultTasksPriority = value;
            OnPropertyChanged(nameof(DefaultTasksPriority));
        }
    }

    private string defaultContactsPath;

    public string DefaultContactsPath
    {
        get { return defaultContactsPath; }
        set
        {
            if (defaultContactsPath == value)
                return;

            defaultContactsPath = value;
            OnPropertyChanged(nameof(DefaultContactsPath));
        }
    }

    private DefaultFolderPriority defaultContactsPriority;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DefaultFolderPriority DefaultContactsPriority
    {
        get { return defaultContactsPriority; }
        set
        {
            if (defaultContactsPriority == value)
                return;

            defaultContactsPriority = value;
            OnPropertyChanged(nameof(DefaultContactsPriority));
        }
    }

    private string defaultNotesPath;

    public string DefaultNotesPath
    {
        get { return defaultNotesPath; }
        set
        {
            if (defaultNotesPath == value)
                return;

            defaultNotesPath = value;
            OnPropertyChanged(nameof(DefaultNotesPath));
        }
    }

    private bool useClientScheduling;

    public bool UseClientScheduling
    {
        get { return useClientScheduling; }
        set
        {
            if (useClientScheduling == value)
                return;

            useClientScheduling = value;
            OnPropertyChanged(nameof(UseClientScheduling));
        }
    }

    private DefaultFolderPriority defaultNotesPriority;

    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public DefaultFolderPriority DefaultNotesPriority
    {
        get { return defaultNotesPriority; }
        set
        {
            if (defaultNotesPriority == value)
                return;

            defaultNotesPriority = value;
            OnPropertyChanged(nameof(DefaultNotesPriority));
        }
    }

    /// <summary>
    /// Nullable so the getter can create a collection lazily if none has been assigned.
    /// </summary>
    private NotificationSettingCollection? notificationSettings;

    public NotificationSettingCollection NotificationSettings
    {
        // Creates and stores an empty collection on first read when none exists, so callers never
        // get null.
        get => notificationSettings ?? (notificationSettings = new NotificationSettingCollection());
        set
        {
            // Null is replaced by an empty collection, so the field never becomes null through
            // this setter.
            value ??= new NotificationSettingCollection();

            // Reassigning the same instance is a no-op, which avoids detaching and reattaching the
            // handler.
            if (ReferenceEquals(notificationSettings, value))
                return;

            // The handler is moved from the old collection to the new one, so only the current
            // collection's changes are forwarded.
            notificationSettings!.PropertyChanged -= notificationSettings_PropertyChanged;

            notificationSettings = value;
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;

            // Raised under the collection's own name rather than nameof(NotificationSettings).
            OnPropertyChanged(NotificationSettingCollection.CollectionName);
        }
    }

    /// <summary>
    /// Re-raises each inner property change under the inner property's name, so listeners of this
    /// configuration see it directly.
    /// </summary>
    private void notificationSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(e.PropertyName!);
    }

    [JsonIgnore]
    public override AccountType AccountType
    {
        get
        {
            // Starts empty and gains one AccountType flag per capability found.
            AccountType result = 0;

            var options = DavOptions;

            // With DavOptions None and no mask stored, options becomes all bits, so both Calendar
            // and Contact are reported; a stored mask limits this to its own bits.
            if (options == DavOptions.None)
                options = (DavOptions)(-1) & DavOptionsMask;

            if (options.HasFlag(DavOptions.CalendarAccess))
                result |= AccountType.Calendar;

            if (options.HasFlag(DavOptions.Addressbook))
                result |= AccountType.Contact;

            // Reads the field directly; the bit may have been added by UpgradeNotesSupport in
            // CreateAccount.
            if (hackOptions.HasFlag(HackOptions.SupportsNotes))
                result |= AccountType.Note;

            // Any provider other than None adds OnlineMeeting, whatever the DAV options say.
            if (OnlineMeetingProvider != CalDavAccount.OnlineMeetingProviderType.None)
                result |= AccountType.OnlineMeeting;

            return result;
        }
    }

    [JsonIgnore]
    public override string ProtocolName
    {
        get
        {
            AccountType accountType = AccountType;

            // Both Calendar and Contact give the combined label; one alone gives its single name.
            if ((accountType & (AccountType.Calendar | AccountType.Contact)) == (AccountType.Calendar | AccountType.Contact))
                return "CalDAV / CardDAV";
            if ((accountType & AccountType.Calendar) != 0)
                return "CalDAV";
            if ((accountType & AccountType.Contact) != 0)
                return "CardDAV";

            // An account with neither flag also gets the combined label.
            return "CalDAV / CardDAV";
        }
    }

    public override IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController? interactionController)
    {
        // Runs before the account is built, so the new CalDavAccount already sees the
        // SupportsNotes bit through this configuration.
        UpgradeNotesSupport();
        return new CalDavAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }

    /// <summary>
    /// Matches the end of the host name only; three host-name suffixes are excluded from note
    /// storage.
    /// </summary>
    internal static bool CanStoreNotes(Uri uri)
    {
        return !uri.Host.EndsWith("yahoo.com") && !uri.Host.EndsWith("aol.com") && !uri.Host.EndsWith(".icloud.com");
    }

    private void UpgradeNotesSupport()
    {
        // Acts only after bootstrap, only when notes are not already enabled, and only when
        // calendar access was detected in DavOptions itself, not in the mask.
        if (!FinishedBootstrap || hackOptions.HasFlag(HackOptions.SupportsNotes) || !DavOptions.HasFlag(DavOptions.CalendarAccess))
            return;

        // Uses the normalised Host; a host that does not parse as absolute leaves the flags
        // unchanged instead of throwing.
        if (!Uri.TryCreate(Host, UriKind.Absolute, out Uri? hostUri) || !CanStoreNotes(hostUri))
            return;

        // Goes through the property so a change notification is raised for the new flag.
        HackOptions |= HackOptions.SupportsNotes;
    }

    /// <summary>
    /// Not serialized and settable only inside this assembly; it still feeds AccountType.
    /// </summary>
    [JsonIgnore]
    public CalDavAccount.OnlineMeetingProviderType OnlineMeetingProvider { get; internal set; }

    [JsonIgnore]
    public RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties? OnlineMeetingProperties { get; internal set; }

    /// <summary>
    /// Starts enabled for a new configuration.
    /// </summary>
    private bool onlineMeetingEnabled = true;

    public bool OnlineMeetingEnabled
    {
        get { return onlineMeetingEnabled; }
        set
        {
            if (onlineMeetingEnabled == value)
                return;

            onlineMeetingEnabled = value;
            OnPropertyChanged(nameof(OnlineMeetingEnabled));
        }
    }
    [JsonIgnore]
    public string? AuthenticateExternalResourcesRequiredHostname { get; set; }

    private bool supportsDateInTaskDueDate;

    public bool SupportsDateInTaskDueDate
    {
        get { return supportsDateInTaskDueDate; }
        set
        {
            if (supportsDateInTaskDueDate == value)
                return;

            supportsDateInTaskDueDate = value;
            OnPropertyChanged(nameof(SupportsDateInTaskDueDate));
        }
    }

    private bool? serverSupportsDateInTaskDueDate = false;

    /// <summary>
    /// Three states (null, false, true), starting at false; not serialized, and set only inside
    /// this assembly, unlike the persisted SupportsDateInTaskDueDate.
    /// </summary>
    [JsonIgnore]
    public bool? ServerSupportsDateInTaskDueDate
    { get { return serverSupportsDateInTaskDueDate; }
        internal set
        {
            if (serverSupportsDateInTaskDueDate == value)
                return;

            serverSupportsDateInTaskDueDate = value;
            OnPropertyChanged(nameof(ServerSupportsDateInTaskDueDate));
        }
    }

    /// <summary>
    /// Lets callers holding the interface get the typed copy below.
    /// </summary>
    IAccountConfiguration IClonableConfiguration.Clone() => Clone();

    public CalDavAccountConfiguration Clone()
    {
        // The credentials record is copied with an empty with-expression, and the notification
        // settings are cloned, so the copy does not share them with the source.
        CalDavAccountConfiguration clonedConfiguration = new CalDavAccountConfiguration(AccountName, Credentials with {  }, Enabled, Host, AccountCredentialsModel, NotificationSettings.Clone(), Priority)
        {
            // Initializer assignments go through the property setters, so the new object raises
            // notifications for every value that differs from its defaults.
            ConfigurationUID = ConfigurationUID,
            bindingConfigurationUID = BindingConfigurationUID,
            UseSrvBootstrap = UseSrvBootstrap,
            FinishedBootstrap = FinishedBootstrap,
            PrincipalUri = PrincipalUri,
            ScheduleInboxUri = ScheduleInboxUri,
            ScheduleOutboxUri = ScheduleOutboxUri,
            DisplayName = DisplayName,
            CalendarUserAddressSet = CalendarUserAddressSet.ToArray(),
            HomeSet = HomeSet.ToArray(),
            DavOptionsMask = DavOptionsMask,
            DavOptions = DavOptions,
            AllowOptions = AllowOptions,
            HackOptions = HackOptions,
            ReadOnly = ReadOnly,
            UnsupportedEventFields = UnsupportedEventFields,
            UnsupportedTaskFields = UnsupportedTaskFields,
            UnsupportedContactFields = UnsupportedContactFields,
            MaximumAllowedFields = MaximumAllowedFields.ToDictionary(),
            BindingConfigurationUID = BindingConfigurationUID,
            DefaultCalendarPath = DefaultCalendarPath,
            DefaultCalendarPriority = DefaultCalendarPriority,
            DefaultTasksPath = DefaultTasksPath,
            DefaultTasksPriority = DefaultTasksPriority,
            DefaultContactsPath = DefaultContactsPath,
            DefaultContactsPriority = DefaultContactsPriority,
            DefaultNotesPath = DefaultNotesPath,
            DefaultNotesPriority = DefaultNotesPriority,
            UseClientScheduling = UseClientScheduling,
            OnlineMeetingProvider = OnlineMeetingProvider,
            OnlineMeetingProperties = OnlineMeetingProperties,
            OnlineMeetingEnabled = OnlineMeetingEnabled,
        };

        // The cast holds because the property initializer always creates a BindableList.
        BindableList<IAccountConfiguration> cloneACs = (BindableList<IAccountConfiguration>)clonedConfiguration.AccountConfigurations;
        // Clear ensures the clone's list holds only the copies added next.
        cloneACs.Clear();
        // Each nested entry of this type is cloned in turn, so the whole tree of configurations is
        // copied; entries of other types are not carried over.
        cloneACs.AddRange(AccountConfigurations.OfType<CalDavAccountConfiguration>().Select(ac => ac.Clone()));

        return clonedConfiguration;
    }
}
