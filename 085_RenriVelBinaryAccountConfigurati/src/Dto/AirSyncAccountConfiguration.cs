/*
 * Extends the shared account settings with a server, folder paths, a policy key, a binding
 * identifier, a credentials model and notification settings. The public constructor fills these
 * directly, and the record constructor reads them after the base constructor has read the common
 * members. Notification settings are never null on read: the record path always supplies a
 * collection, and the getter creates an empty one if the constructor was given null.
 */
using System;
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto;

[Serializable]
public sealed class AirSyncAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
{
	private string bindingConfigurationUID;

    private CredentialsModelTypes accountCredentialsModel;

    private string server;

    private string contactsPath;

    private string calendarPath;

    private string tasksPath;

    private string policyKey;

    private NotificationSettingCollection notificationSettings;

    public string Server => server;

	public string BindingConfigurationUID
	{
		get
		{
			return bindingConfigurationUID;
		}
		set
		{
			bindingConfigurationUID = value;
		}
	}

    public CredentialsModelTypes AccountCredentialsModel => accountCredentialsModel;

    public string ContactsPath => contactsPath;

    public string CalendarPath => calendarPath;

    public string TasksPath => tasksPath;

    public string PolicyKey => policyKey;

    /// <summary>
    /// The empty collection is stored when it is created, so later calls return that same instance.
    /// </summary>
    public NotificationSettingCollection NotificationSettings => notificationSettings ?? (notificationSettings = new NotificationSettingCollection());

    public AirSyncAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string server, int priority, NotificationSettingCollection notificationSettings)
        : base(accountName, username, password, passwordIsSet, enabled, priority)
    {
        this.server = server;
        this.notificationSettings = notificationSettings;
    }

    internal AirSyncAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context)
		: base(record, context)
	{
        // A missing or null server becomes an empty string, unlike the optional paths below, which
        // stay null.
        server = record.GetStringValue("server");
        // Returns an empty collection when the member is absent, and throws if the member is not a
        // class record.
        notificationSettings = record.GetNotificationSettings("notificationSettings");
        BindingConfigurationUID = (record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null);
        contactsPath = (record.HasMember("contactsPath") ? record.GetString("contactsPath") : null);
        calendarPath = (record.HasMember("calendarPath") ? record.GetString("calendarPath") : null);
        tasksPath = (record.HasMember("tasksPath") ? record.GetString("tasksPath") : null);
        policyKey = (record.HasMember("policyKey") ? record.GetString("policyKey") : null);
        // Accepts the value as a nested enum record, as the enum itself or as its underlying
        // integer; an absent member means UseAccountDefaults.
        accountCredentialsModel = record.GetEnum("accountCredentialsModel", CredentialsModelTypes.UseAccountDefaults);
    }
}
