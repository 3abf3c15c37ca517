/*
 * Holds a CalDAV account's settings: the server host, bootstrap state, discovered principal and
 * scheduling URIs, DAV option flags, default folders with their priorities, notification settings
 * and per-kind unsupported-field flags. The internal constructor rebuilds it from a decoded NRBF
 * ClassRecord and gives each member missing from the record a default (null, false, 0 or a named
 * enum value), so records written before a field existed still load. Several getters normalize
 * stored values on read: Host gains a trailing slash, a zero DAV mask means all flags, null arrays
 * become empty, and an empty account name falls back to the host.
 */
using System.Formats.Nrbf;
using RenriVel.Accounts;
using RenriVel.Protocols.CalDav;
using RenriVel.Schedule.Event;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class CalDavAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    private string host;
    private bool useSrvBootstrap;
    private bool finishedBootstrap;
    private string? principalUri;
    private string? scheduleInboxUri;
    private string? scheduleOutboxUri;
    private string? displayName;

    /// <summary>
    /// Null until read from a record; CalendarUserAddressSet and HomeSet expose an empty array in
    /// that case.
    /// </summary>
    private string[]? calendarUserAddressSet;
    private string[]? homeSet;

    /// <summary>
    /// Paired with davOptionsMask; a stored mask of zero is reported by DavOptionsMask as every bit
    /// set.
    /// </summary>
    private DavOptions davOptions;
    private DavOptions davOptionsMask;
    private AllowOptions allowOptions;
    private HackOptions hackOptions;

    private bool readOnly;
    private string? bindingConfigurationUID;

    private CredentialsModelTypes accountCredentialsModel;

    private string? defaultCalendarPath;
    private DefaultFolderPriority defaultCalendarPriority;
    private string? defaultTasksPath;
    private DefaultFolderPriority defaultTasksPriority;
    private string? defaultContactsPath;
    private DefaultFolderPriority defaultContactsPriority;
    private string? defaultNotesPath;
    private DefaultFolderPriority defaultNotesPriority;

    private NotificationSettingCollection notificationSettings;

    /// <summary>
    /// Stored as long so that one field type serves three different UnsupportedFields enums; each
    /// getter casts its field to its own enum.
    /// </summary>
    private long unsupportedEventFields;
    private long unsupportedTaskFields;
    private long unsupportedContactFields;

    public CalDavAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string host, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings, int priority) :
        base(accountName, username, password, passwordIsSet, enabled, priority)
    {
        this.host = host;
        this.accountCredentialsModel = accountCredentialsModel;
        this.notificationSettings = notificationSettings;
    }

    internal CalDavAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        this.host = record.GetStringValue(nameof(host), "");
        this.accountCredentialsModel = record.GetEnum<CredentialsModelTypes>(nameof(accountCredentialsModel), CredentialsModelTypes.UseAccountDefaults);
        this.notificationSettings = record.GetNotificationSettings(nameof(notificationSettings));
        this.BindingConfigurationUID = record.HasMember(nameof(bindingConfigurationUID)) ? record.GetString(nameof(bindingConfigurationUID)) : null;
        // A boolean absent from older records reads as false because HasMember short-circuits
        // before GetBoolean is called.
        this.useSrvBootstrap = record.HasMember(nameof(useSrvBootstrap)) && record.GetBoolean(nameof(useSrvBootstrap));
        this.finishedBootstrap = record.HasMember(nameof(finishedBootstrap)) && record.GetBoolean(nameof(finishedBootstrap));
        this.principalUri = record.HasMember(nameof(principalUri)) ? record.GetString(nameof(principalUri)) : null;
        this.scheduleInboxUri = record.HasMember(nameof(scheduleInboxUri)) ? record.GetString(nameof(scheduleInboxUri)) : null;
        this.scheduleOutboxUri = record.HasMember(nameof(scheduleOutboxUri)) ? record.GetString(nameof(scheduleOutboxUri)) : null;
        this.displayName = record.HasMember(nameof(displayName)) ? record.GetString(nameof(displayName)) : null;
        this.calendarUserAddressSet = record.GetStringArray(nameof(calendarUserAddressSet));
        this.homeSet = record.GetStringArray(nameof(homeSet));
        this.davOptions = record.GetEnum<DavOptions>(nameof(davOptions), default(DavOptions));
        this.davOptionsMask = record.GetEnum<DavOptions>(nameof(davOptionsMask), default(DavOptions));
        this.allowOptions = record.GetEnum<AllowOptions>(nameof(allowOptions), default(AllowOptions));
        this.hackOptions = record.GetEnum<HackOptions>(nameof(hackOptions), default(HackOptions));
        this.readOnly = record.HasMember(nameof(readOnly)) && record.GetBoolean(nameof(readOnly));
        this.defaultCalendarPath = record.HasMember(nameof(defaultCalendarPath)) ? record.GetString(nameof(defaultCalendarPath)) : null;
        // Each default folder priority falls back to ServerDefault when the record predates it.
        this.defaultCalendarPriority = record.GetEnum<DefaultFolderPriority>(nameof(defaultCalendarPriority), DefaultFolderPriority.ServerDefault);
        this.defaultTasksPath = record.HasMember(nameof(defaultTasksPath)) ? record.GetString(nameof(defaultTasksPath)) : null;
        this.defaultTasksPriority = record.GetEnum<DefaultFolderPriority>(nameof(defaultTasksPriority), DefaultFolderPriority.ServerDefault);
        this.defaultContactsPath = record.HasMember(nameof(defaultContactsPath)) ? record.GetString(nameof(defaultContactsPath)) : null;
        this.defaultContactsPriority = record.GetEnum<DefaultFolderPriority>(nameof(defaultContactsPriority), DefaultFolderPriority.ServerDefault);
        this.defaultNotesPath = record.HasMember(nameof(defaultNotesPath)) ? record.GetString(nameof(defaultNotesPath)) : null;
        this.defaultNotesPriority = record.GetEnum<DefaultFolderPriority>(nameof(defaultNotesPriority), DefaultFolderPriority.ServerDefault);
        // Missing flag masks read as 0, so no unsupported-field flag is set.
        this.unsupportedEventFields = record.HasMember(nameof(unsupportedEventFields)) ? record.GetInt64(nameof(unsupportedEventFields)) : 0;
        this.unsupportedTaskFields = record.HasMember(nameof(unsupportedTaskFields)) ? record.GetInt64(nameof(unsupportedTaskFields)) : 0;
        this.unsupportedContactFields = record.HasMember(nameof(unsupportedContactFields)) ? record.GetInt64(nameof(unsupportedContactFields)) : 0;
        // MaximumAllowedFields is an auto-property with no named field, so its value is looked up
        // under the backing-field member name shown here.
        this.MaximumAllowedFields = record.GetMaximumAllowedFields("<MaximumAllowedFields>k__BackingField");
    }

    public override string AccountName
    {
        get
        {
            // If the stored name is null or empty, the normalized Host is used instead; for
            // example, an empty name with host "srv/cal" gives "srv/cal/".
            var configuredName = base.AccountName;

            return !string.IsNullOrEmpty(configuredName) ? configuredName : Host;
        }
    }

    /// <summary>
    /// Appends "/" unless host already ends in "/" or in one of the two well-known DAV paths:
    /// "srv/dav" becomes "srv/dav/", while "srv/.well-known/caldav" is returned unchanged. With the
    /// record constructor's "" fallback, the result is "/".
    /// </summary>
    public string Host => host.EndsWith("/") || host.EndsWith("/.well-known/caldav")
    || host.EndsWith("/.well-known/carddav") ? host : host + "/";

    public bool UseSrvBootstrap => useSrvBootstrap;

    public bool FinishedBootstrap => finishedBootstrap;

    public string? PrincipalUri => principalUri;

    public string? ScheduleInboxUri => scheduleInboxUri;

    public string? ScheduleOutboxUri => scheduleOutboxUri;

    public string? DisplayName => displayName;

    public string[] CalendarUserAddressSet => calendarUserAddressSet ?? [];

    public string[] HomeSet => homeSet ?? [];

    /// <summary>
    /// A stored mask of 0 is treated as unset and becomes all bits set, so no option is masked out;
    /// any nonzero mask is returned as it is.
    /// </summary>
    public DavOptions DavOptionsMask => davOptionsMask == 0
        ? unchecked((DavOptions)(~0))
        : davOptionsMask;

    public DavOptions DavOptions => davOptions;

    public AllowOptions AllowOptions => allowOptions;

    public HackOptions HackOptions => hackOptions;

    public UnsupportedFields UnsupportedEventFields => (UnsupportedFields)unsupportedEventFields;

    public Schedule.Task.UnsupportedFields UnsupportedTaskFields => (Schedule.Task.UnsupportedFields)unsupportedTaskFields;

    public Contact.UnsupportedFields UnsupportedContactFields => (Contact.UnsupportedFields)unsupportedContactFields;

    /// <summary>
    /// Settable, unlike most properties here; the record constructor fills it from its
    /// backing-field member.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>>? MaximumAllowedFields { get; set; }

    public bool ReadOnly => readOnly;

    public string? BindingConfigurationUID
    {
        get => bindingConfigurationUID;
        set => bindingConfigurationUID = value;
    }

    public CredentialsModelTypes AccountCredentialsModel => accountCredentialsModel;

    public string? DefaultCalendarPath => defaultCalendarPath;

    public DefaultFolderPriority DefaultCalendarPriority => defaultCalendarPriority;

    public string? DefaultTasksPath => defaultTasksPath;

    public DefaultFolderPriority DefaultTasksPriority => defaultTasksPriority;

    public string? DefaultContactsPath => defaultContactsPath;

    public DefaultFolderPriority DefaultContactsPriority => defaultContactsPriority;

    public string? DefaultNotesPath => defaultNotesPath;

    public DefaultFolderPriority DefaultNotesPriority => defaultNotesPriority;

    /// <summary>
    /// Created empty on first read if the field is null, so callers never receive null from this
    /// getter.
    /// </summary>
    public NotificationSettingCollection NotificationSettings => notificationSettings ??= new NotificationSettingCollection();
}
