/*
 * Holds the settings of one XMPP chat account and builds a live JabberAccount from them in
 * CreateAccount. Most setters store into a private field and raise change notification only when
 * the value differs. IgnoredContacts and ArchiveStatus raise it on every assignment. Changes
 * inside the notification settings collection are passed on as changes of this object. For that,
 * the constructor and the NotificationSettings accessors keep the forwarding handler attached to
 * whichever collection is current. JSON attributes keep runtime-only state, such as unread counts
 * and fixed protocol values, out of the serialized form.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.IM;
using RenriVel.Storage.Data;
using Sharp.Xmpp;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Jabber;

public sealed class JabberAccountConfiguration : AccountConfiguration, IAccountConfigurationWithIM, IBindableAccountConfiguration
{
    #region Fields

    private string host;
    private string serverDomain;
    private string bindingConfigurationUID;
    private CredentialsModelTypes accountCredentialsModel;
    /// <summary>
    /// Starts as an empty sequence, so readers get no null before the first assignment.
    /// </summary>
    private IEnumerable<string> ignoredContacts = Enumerable.Empty<string>();
    /// <summary>
    /// Read and replaced only through ArchiveStatus, which wraps it on each read and rebuilds it on
    /// each write.
    /// </summary>
    private Dictionary<string, ArchiveFetchResult> archiveStatus = [];
    private int port;
    private bool useSSL;
    private OnlineStatus userStatus;
    private string userStatusText;
    private ServerType serverType;
    private NotificationSettingCollection notificationSettings;
    private bool? disableMessageArchiveManagement;

    #endregion

    /// <summary>
    /// Xmpp Special folders unread Count
    /// </summary>
    [JsonIgnore]
    public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } =
        [];

    #region Constructors

    #region JabberAccountConfiguration

    /// <summary>
    /// Defaults: empty name, no credentials, enabled, empty host, port 0, empty server domain, SSL
    /// off, Online status, account-default credentials model, a fresh notification collection and
    /// priority 0.
    /// </summary>
    public JabberAccountConfiguration()
        : this(string.Empty,
               CredentialsConfiguration.None,
               true,
               string.Empty,
               0,
               string.Empty,
               false,
               OnlineStatus.Online,
               CredentialsModelTypes.UseAccountDefaults,
               new NotificationSettingCollection(),
               0)
    {
    }

    #endregion

    #region JabberAccountConfiguration( ... )

    /// <summary>
    /// notificationSettings must not be null, because the constructor subscribes to its
    /// PropertyChanged event directly.
    /// </summary>
    public JabberAccountConfiguration(string accountName,
                                      CredentialsConfiguration credentials,
                                      bool enabled,
                                      string host,
                                      int port,
                                      string serverDomain,
                                      bool useSSL,
                                      OnlineStatus userStatus,
                                      CredentialsModelTypes accountCredentialsModel,
                                      NotificationSettingCollection notificationSettings,
                                      int priority)
        : base(accountName, credentials, enabled, priority)
    {
        this.host = host;
        this.serverDomain = serverDomain;
        this.accountCredentialsModel = accountCredentialsModel;
        this.port = port;
        this.useSSL = useSSL;
        this.userStatus = userStatus;
        this.notificationSettings = notificationSettings;
        // Subscribing here makes edits to any single notification setting surface as
        // PropertyChanged on this configuration.
        notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Runtime flag only; JsonIgnore keeps it out of the stored configuration.
    /// </summary>
    [JsonIgnore]
    public bool AccountCreated { get; set; }

    /// <summary>
    /// Gets or sets account description.
    /// </summary>
    public override string AccountName
    {
        get
        {
            var accountName = base.AccountName;

            // Falls back to Host when the stored name is null or empty. With no name and Host
            // "h1", AccountName reads "h1"; once a name is set, that name wins.
            return string.IsNullOrEmpty(accountName)
                ? Host
                : accountName;
        }
        set => base.AccountName = value;
    }

    /// <summary>
    /// Gets or sets host value.
    /// </summary>
    public string Host
    {
        get => host;
        set
        {
            // Assigning the current value returns early, so no notification is raised for a no-op
            // edit; the same pattern holds for the setters below.
            if (host == value)
            {
                return;
            }

            host = value;
            OnPropertyChanged(nameof(Host));
        }
    }

    /// <summary>
    /// Gets or sets domain of account's server.
    /// </summary>
    public string ServerDomain
    {
        get => serverDomain;
        set
        {
            if (serverDomain == value)
            {
                return;
            }

            serverDomain = value;
            OnPropertyChanged(nameof(ServerDomain));
        }
    }

    /// <summary>
    /// Gets or sets port of account's server.
    /// </summary>
    public int Port
    {
        get => port;
        set
        {
            if (port == value)
            {
                return;
            }

            port = value;
            OnPropertyChanged(nameof(Port));
        }
    }

    /// <summary>
    /// Gets or sets use SSL value for account.
    /// </summary>
    public bool UseSSL
    {
        get => useSSL;
        set
        {
            if (useSSL == value)
            {
                return;
            }

            useSSL = value;
            OnPropertyChanged(nameof(UseSSL));
        }
    }

    /// <summary>
    /// User Online Status
    /// </summary>
    public OnlineStatus UserStatus
    {
        get => userStatus;
        set
        {
            if (userStatus == value)
            {
                return;
            }

            userStatus = value;
            OnPropertyChanged(nameof(UserStatus));
        }
    }

    /// <summary>
    /// User Online Status Text
    /// </summary>
    public string UserStatusText
    {
        get => userStatusText;
        set
        {
            if (userStatusText == value)
            {
                return;
            }

            userStatusText = value;
            OnPropertyChanged(nameof(UserStatusText));
        }
    }

    public string BindingConfigurationUID
    {
        get => bindingConfigurationUID;
        set
        {
            if (bindingConfigurationUID == value)
            {
                return;
            }

            bindingConfigurationUID = value;
            OnPropertyChanged(nameof(BindingConfigurationUID));
        }
    }

    /// <summary>
    /// Gets or sets credentials model which application will use for account.
    /// Always included when serializing into a JSON string.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    public CredentialsModelTypes AccountCredentialsModel
    {
        get => accountCredentialsModel;
        set
        {
            if (accountCredentialsModel == value)
            {
                return;
            }

            accountCredentialsModel = value;
            OnPropertyChanged(nameof(AccountCredentialsModel));
        }
    }

    /// <summary>
    /// Ignored contacts for the search contact function.
    /// </summary>
    public IEnumerable<string> IgnoredContacts
    {
        get => ignoredContacts;
        set
        {
            // There is no equality check, so every assignment raises notification, even when it is
            // the same sequence instance.
            ignoredContacts = value;
            OnPropertyChanged(nameof(IgnoredContacts));
        }
    }


    /// <summary>
    /// Gets or sets notification settings for this account.
    /// </summary>
    public NotificationSettingCollection NotificationSettings
    {
        get
        {
            // A collection is created lazily if the field is null, and the forwarding handler is
            // attached before it is returned. Callers therefore always get a non-null collection
            // that is wired up.
            if (notificationSettings is not null)
            {
                return notificationSettings;
            }

            notificationSettings = new();
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;

            return notificationSettings;
        }
        set
        {
            // A null assignment becomes a fresh empty collection, so the field is never set to
            // null through this setter.
            value ??= new();

            if (notificationSettings == value)
            {
                return;
            }

            // Detaching from the outgoing collection stops it from still forwarding its changes to
            // this configuration.
            notificationSettings.PropertyChanged -= notificationSettings_PropertyChanged;
            notificationSettings = value ?? new();
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
            // Notification uses the collection's own CollectionName rather than the property name,
            // so listeners must match on that name.
            OnPropertyChanged(NotificationSettingCollection.CollectionName);
        }
    }

    /// <summary>
    /// Re-raises the child's property name unchanged on this object. A change to a single setting
    /// appears as that setting's name, not as NotificationSettings.
    /// </summary>
    private void notificationSettings_PropertyChanged(object sender,
                                                      PropertyChangedEventArgs e) => OnPropertyChanged(e.PropertyName);

    /// <summary>
    /// Service type of Jabber xmpp server
    /// </summary>
    public ServerType ServerType
    {
        get => serverType;
        set
        {
            if (serverType == value)
            {
                return;
            }

            serverType = value;
            OnPropertyChanged(nameof(ServerType));
        }
    }

    /// <summary>
    /// Setting for Message Archive Management 
    /// History Storage Status
    /// </summary>
    public bool? DisableMessageArchiveManagement
    {
        // The value is nullable, so null is a third state apart from true and false. The equality
        // check treats null to false as a change.
        get => disableMessageArchiveManagement;
        set
        {
            if (disableMessageArchiveManagement == value)
            {
                return;
            }

            disableMessageArchiveManagement = value;
            OnPropertyChanged(nameof(DisableMessageArchiveManagement));
        }
    }

    /// <summary>
    /// Gets account type.
    /// </summary>
    [JsonIgnore]
    public override AccountType AccountType => AccountType.Chat;

    /// <summary>
    /// Gets the name of protocol.
    /// </summary>
    [JsonIgnore]
    public override string ProtocolName => "XMPP";

    #endregion


    /// <summary>
    /// Creates Jabber account.
    /// </summary>
    /// <returns>Jabber account.</returns>
    /// <exception cref="DataStoreException">Error accessing store.</exception>
    public override IAccount CreateAccount(DataStore localDataStore,
                                           DataStore roamingDataStore,
                                           IBindingAccount bindingAccount,
                                           IInteractionController interactionController) => new JabberAccount(localDataStore,
                                                                                                              roamingDataStore,
                                                                                                              bindingAccount,
                                                                                                              this,
                                                                                                              interactionController);

    /// <summary>
    /// Fetch results of the Message Archive Management history, by key
    /// </summary>
    public IDictionary<string, ArchiveFetchResult> ArchiveStatus
    {
        get
        {
            // Each read builds a new ObservableDictionary from the stored entries. Adding to or
            // removing from that returned instance raises ArchiveStatus notification through the
            // CollectionChanged hook.
            var dictionary = new ObservableDictionary<string, ArchiveFetchResult>(archiveStatus);
            dictionary.CollectionChanged += (s, e) => OnPropertyChanged(nameof(ArchiveStatus));

            return dictionary;
        }
        set
        {
            // The stored value becomes a plain Dictionary built with ToDictionary. A null value
            // throws ArgumentNullException there before anything is stored.
            archiveStatus = value.ToDictionary(kv => kv.Key, kv => kv.Value);
            OnPropertyChanged(nameof(ArchiveStatus));
        }
    }

    #region IAccountConfigurationWithIM

    /// <summary>
    /// Both privacy list names are fixed, and their setters discard any assigned value. JsonIgnore
    /// keeps them out of serialization, since they never change.
    /// </summary>
    [JsonIgnore]
    public string PrimaryPrivacyListName
    {
        get => "primary";
        set { }
    }

    [JsonIgnore]
    public string InvisibilityPrivacyListName
    {
        get => "invisibility";
        set { }
    }

    #endregion
}
