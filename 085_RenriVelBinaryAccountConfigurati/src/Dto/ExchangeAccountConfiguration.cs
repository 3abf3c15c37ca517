/*
 * Holds an Exchange account's settings: server, credentials model, per-folder paths, delegation
 * and public folder ids, notification settings and a read-only flag. The internal constructor
 * rebuilds it from a decoded NRBF ClassRecord and defaults each missing member. It then calls
 * ApplyDeserializedExchangeAccountConfiguration to discard folder paths stored under a paths
 * version older than 2. Bound account configurations are not serialized and are created on first
 * access, and null id arrays are reported as empty.
 */
using System.Formats.Nrbf;
using RenriVel.Accounts;
using RenriVel.Collections;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class ExchangeAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
{
    private string? bindingConfigurationUID;

    private CredentialsModelTypes accountCredentialsModel;

    private string server;
    private string? inboxPath;
    private string? sentPath;
    private string? draftsPath;
    private string? trashPath;
    private string? spamPath;
    private string? archivePath;
    private string? outboxPath;
    private string? contactsPath;
    private string? calendarPath;
    private string? notesPath;
    private string? tasksPath;
    /// <summary>
    /// Version of the stored folder-path format; new objects start at 2, and a record value below 2
    /// causes the stored paths to be discarded.
    /// </summary>
    private int pathsVersion;

    private string? delegator;
    private string? delegatorMailbox;
    private string[]? accountIds;
    private NotificationSettingCollection notificationSettings;
    private string[]? publicFolderIds;

    private bool readOnly;

    [NonSerialized]
    private IBindableList<IAccountConfiguration> boundAccountConfigurations;

    public ExchangeAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string server, int priority, NotificationSettingCollection notificationSettings) : base(accountName, username, password, passwordIsSet, enabled, priority)
    {
        this.server = server;
        this.notificationSettings = notificationSettings;
        // New configurations start at the current paths version, so their paths survive
        // ApplyDeserializedExchangeAccountConfiguration.
        this.pathsVersion = 2;
    }

    internal ExchangeAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
    {
        this.server = record.GetStringValue(nameof(server), "");
        this.notificationSettings = record.GetNotificationSettings(nameof(notificationSettings));
        this.pathsVersion = 2;

        this.BindingConfigurationUID = record.HasMember(nameof(bindingConfigurationUID)) ? record.GetString(nameof(bindingConfigurationUID)) : null;
        this.accountCredentialsModel = record.GetEnum<CredentialsModelTypes>(nameof(accountCredentialsModel), CredentialsModelTypes.UseAccountDefaults);
        this.inboxPath = record.HasMember(nameof(inboxPath)) ? record.GetString(nameof(inboxPath)) : null;
        this.sentPath = record.HasMember(nameof(sentPath)) ? record.GetString(nameof(sentPath)) : null;
        this.draftsPath = record.HasMember(nameof(draftsPath)) ? record.GetString(nameof(draftsPath)) : null;
        this.trashPath = record.HasMember(nameof(trashPath)) ? record.GetString(nameof(trashPath)) : null;
        this.spamPath = record.HasMember(nameof(spamPath)) ? record.GetString(nameof(spamPath)) : null;
        this.archivePath = record.HasMember(nameof(archivePath)) ? record.GetString(nameof(archivePath)) : null;
        this.outboxPath = record.HasMember(nameof(outboxPath)) ? record.GetString(nameof(outboxPath)) : null;
        this.contactsPath = record.HasMember(nameof(contactsPath)) ? record.GetString(nameof(contactsPath)) : null;
        this.calendarPath = record.HasMember(nameof(calendarPath)) ? record.GetString(nameof(calendarPath)) : null;
        this.notesPath = record.HasMember(nameof(notesPath)) ? record.GetString(nameof(notesPath)) : null;
        this.tasksPath = record.HasMember(nameof(tasksPath)) ? record.GetString(nameof(tasksPath)) : null;
        // Records without pathsVersion count as version 2, so their paths are kept.
        this.pathsVersion = record.HasMember(nameof(pathsVersion)) ? record.GetInt32(nameof(pathsVersion)) : 2;
        this.delegator = record.HasMember(nameof(delegator)) ? record.GetString(nameof(delegator)) : null;
        this.delegatorMailbox = record.HasMember(nameof(delegatorMailbox)) ? record.GetString(nameof(delegatorMailbox)) : null;
        this.accountIds = record.GetStringArray(nameof(accountIds));
        this.publicFolderIds = record.GetStringArray(nameof(publicFolderIds));
        this.readOnly = record.HasMember(nameof(readOnly)) && record.GetBoolean(nameof(readOnly));

        // Must run after pathsVersion and the paths have been read, since it checks the version
        // and then clears the paths.
        this.ApplyDeserializedExchangeAccountConfiguration();
    }

    /// <summary>
    /// When the stored version is below 2, clears nine folder paths (archivePath and notesPath are
    /// kept) and raises pathsVersion to 2. For example, a record with pathsVersion 1 and inboxPath
    /// set ends with inboxPath null and pathsVersion 2. A second call then does nothing.
    /// </summary>
    internal void ApplyDeserializedExchangeAccountConfiguration()
    {
        if (this.pathsVersion < 2)
        {
            this.inboxPath = null;
            this.sentPath = null;
            this.draftsPath = null;
            this.trashPath = null;
            this.spamPath = null;
            this.outboxPath = null;
            this.contactsPath = null;
            this.calendarPath = null;
            this.tasksPath = null;
            this.pathsVersion = 2;
        }
    }

    public string Server => server;

    public string? BindingConfigurationUID
    {
        get => bindingConfigurationUID;
        set => bindingConfigurationUID = value;
    }

    public CredentialsModelTypes AccountCredentialsModel => accountCredentialsModel;

    public string? InboxPath => inboxPath;

    public string? SentPath => sentPath;

    public string? DraftsPath => draftsPath;

    public string? TrashPath => trashPath;

    public string? SpamPath => spamPath;

    public string? ArchivePath => archivePath;

    public string? OutboxPath => outboxPath;

    public string? ContactsPath => contactsPath;

    public string? CalendarPath => calendarPath;

    /// <summary>
    /// The only folder path with a setter, so tasksPath can be changed after construction.
    /// </summary>
    public string? TasksPath
    {
        get => tasksPath;
        set => tasksPath = value;
    }

    public string? NotesPath => notesPath;

    /// <summary>
    /// Exposes the delegator field under this name.
    /// </summary>
    public string? MailboxId => delegator;

    public string? DelegatorMailbox => delegatorMailbox;
    public string[] AccountIds => accountIds ?? [];

    /// <summary>
    /// Exposes publicFolderIds, with null read as an empty array.
    /// </summary>
    public string[] ListedFolderIds => publicFolderIds ?? [];

    public bool ReadOnly => readOnly;

    /// <summary>
    /// Not serialized; after a load the list starts empty and is created on first access.
    /// </summary>
    public IBindableList<IAccountConfiguration> AccountConfigurations => boundAccountConfigurations ??= new BindableList<IAccountConfiguration>();

    public NotificationSettingCollection NotificationSettings => notificationSettings;
}
