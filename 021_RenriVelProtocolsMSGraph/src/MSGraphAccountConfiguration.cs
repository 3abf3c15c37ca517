using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Json;
using RenriVel.Mail.Classification;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// Account settings for one Microsoft Graph account (the user's own mailbox, or, as a subaccount, another
    /// mailbox named by <see cref="MailboxId"/>). Every setter raises a property-changed notification when the
    /// value changes, so listeners can persist or rebind on each change.
    /// </summary>
    public sealed class MSGraphAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfigurationWithFilteredGlobalFolders, IAccountConfigurationWithNotificationSettings, IAccountConfigurationWithMailNotificationSettings, IBindingAccountConfiguration, IAccountConfigurationWithLimitedSync, IAccountConfigurationWithWebProxy, IClonableConfiguration
    {
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;
        private string mailboxId;
        private string[] listedFolderIds;
        private string[] userAddressSet;
        private Dictionary<string, string> specialFolderIds;
        private bool isPersonalAccount;
        private string onlineMeetingProviderName;
        private NotificationSettingCollection notificationSettings;
        private bool limitedSyncEnabled;
        private TimeSpan limitedSyncWindow;
        private bool useServerConversations = true;
        private bool enablePushNotificationsRemoteLogs;
        private bool includeInFilteredGlobalFolders = true;
        private string webProxy;
        private byte[] trustedCACertificate;
        private ImmutableHashSet<MailClassification> notificationsClassificationBlacklist;
        private IReadOnlyList<JsonElement> customNotificationActions;

        [JsonIgnore]
        public IBindableList<IAccountConfiguration> AccountConfigurations { get; } = new BindableList<IAccountConfiguration>();

        public MSGraphAccountConfiguration()
            : this(string.Empty, CredentialsConfiguration.None, true, 0, CredentialsModelTypes.UseAccountDefaults, null)
        { }

        /// <param name="accountName">The name of the account.</param>
        /// <param name="credentials">The credentials (the OAuth token) used with the Graph service.</param>
        /// <param name="enabled"><see langword="true"/> if this account should be enabled and used.</param>
        /// <param name="priority">The priority of this account.</param>
        /// <param name="accountCredentialsModel">Whether the account uses its own credentials or those of its binding account.</param>
        /// <param name="notificationSettings">The notification settings; null gives an empty collection.</param>
        public MSGraphAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings)
            : base(accountName, credentials, enabled, priority)
        {
            this.accountCredentialsModel = accountCredentialsModel;
            // Subscribed here so that changes inside the collection surface as property changes of this configuration.
            this.notificationSettings = notificationSettings ?? new();
            this.notificationSettings.PropertyChanged += this.notificationSettings_PropertyChanged;
        }

        /// <summary>
        /// Gets a value indicating if the mails of this account should be included in the filtered global folders.
        /// </summary>
        [DefaultValue(true)]
        public bool IncludeInFilteredGlobalFolders
        {
            get => includeInFilteredGlobalFolders;
            set
            {
                if (includeInFilteredGlobalFolders != value)
                {
                    includeInFilteredGlobalFolders = value;
                    OnPropertyChanged(nameof(IncludeInFilteredGlobalFolders));
                }
            }
        }

        public string BindingConfigurationUID
        {
            get => bindingConfigurationUID;
            set
            {
                if (bindingConfigurationUID != value)
                {
                    bindingConfigurationUID = value;
                    OnPropertyChanged(nameof(BindingConfigurationUID));
                }
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get => accountCredentialsModel;
            set
            {
                if (accountCredentialsModel != value)
                {
                    accountCredentialsModel = value;
                    OnPropertyChanged(nameof(AccountCredentialsModel));
                }
            }
        }

        /// <summary>
        /// The mailbox (user id or principal name) this account opens; null for the signed-in user's own mailbox.
        /// </summary>
        public string MailboxId
        {
            get => mailboxId;
            set
            {
                if (mailboxId != value)
                {
                    mailboxId = value;
                    OnPropertyChanged(nameof(MailboxId));
                }
            }
        }

        /// <summary>
        /// The IDs of the folders this configuration shows (public folders); an unset value reads as an empty array.
        /// </summary>
        public string[] ListedFolderIds
        {
            get => listedFolderIds ?? [];
            set
            {
                listedFolderIds = value;
                OnPropertyChanged(nameof(ListedFolderIds));
            }
        }

        /// <summary>
        /// The user's addresses as the service reported them, the primary one first; an unset value reads as an empty array.
        /// </summary>
        public string[] UserAddressSet
        {
            get => userAddressSet ?? [];
            set
            {
                userAddressSet = value;
                OnPropertyChanged(nameof(UserAddressSet));
            }
        }

        /// <summary>
        /// The Graph ids of the special folders (inbox, sent, default calendar...), by the name of their
        /// <see cref="Storage.Application.SpecialFolderType"/>; an unset value reads as an empty map. Assign a new
        /// dictionary to change it.
        /// </summary>
        public Dictionary<string, string> SpecialFolderIds
        {
            get => specialFolderIds ??= [];
            set
            {
                specialFolderIds = value;
                OnPropertyChanged(nameof(SpecialFolderIds));
            }
        }

        /// <summary>
        /// Whether the account is a personal Microsoft account (no organization); set when the account first connects.
        /// </summary>
        public bool IsPersonalAccount
        {
            get => isPersonalAccount;
            set
            {
                if (isPersonalAccount != value)
                {
                    isPersonalAccount = value;
                    OnPropertyChanged(nameof(IsPersonalAccount));
                }
            }
        }

        /// <summary>
        /// The name of the online meeting provider the account's default calendar offers.
        /// </summary>
        public string OnlineMeetingProviderName
        {
            get => onlineMeetingProviderName;
            set
            {
                if (onlineMeetingProviderName != value)
                {
                    onlineMeetingProviderName = value;
                    OnPropertyChanged(nameof(OnlineMeetingProviderName));
                }
            }
        }

        /// <inheritdoc />
        public bool LimitedSyncEnabled
        {
            get => limitedSyncEnabled;
            set
            {
                if (limitedSyncEnabled != value)
                {
                    limitedSyncEnabled = value;
                    OnPropertyChanged(nameof(LimitedSyncEnabled));
                }
            }
        }

        /// <inheritdoc/>
        [JsonConverter(typeof(JsonTimeSpanConverter))]
        public TimeSpan LimitedSyncWindow
        {
            get
            {
                // An unset window reads as 14 days.
                if (limitedSyncWindow == default)
                    return limitedSyncWindow = TimeSpan.FromDays(14);

                return limitedSyncWindow;
            }
            set
            {
                // Zero and negative windows are ignored, keeping the stored window positive.
                if (limitedSyncWindow != value && value != default && value.Ticks > 0)
                {
                    limitedSyncWindow = value;
                    OnPropertyChanged(nameof(LimitedSyncWindow));
                }
            }
        }

        /// <summary>
        /// Gets or sets the notification settings for writable options.
        /// </summary>
        [ExportIgnore]
        public NotificationSettingCollection NotificationSettings
        {
            get => notificationSettings ?? new();
            set
            {
                value ??= new();

                if (notificationSettings == value)
                    return;

                notificationSettings.PropertyChanged -= this.notificationSettings_PropertyChanged;
                notificationSettings = value;
                notificationSettings.PropertyChanged += this.notificationSettings_PropertyChanged;

                OnPropertyChanged(NotificationSettingCollection.CollectionName);
            }
        }

        /// <summary>
        /// Null means no blacklist was set and is left out of the JSON output entirely.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public ImmutableHashSet<MailClassification> NotificationsClassificationBlacklist
        {
            get => notificationsClassificationBlacklist;
            set
            {
                if (value == null)
                {
                    if (notificationsClassificationBlacklist == null)
                        return;

                    notificationsClassificationBlacklist = null;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                    return;
                }

                if (notificationsClassificationBlacklist != value
                     && notificationsClassificationBlacklist?.SetEquals(value) != true)
                {
                    notificationsClassificationBlacklist = value;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                }
            }
        }

        /// <summary>
        /// Kept as raw JSON elements and left out of the output when null.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public IReadOnlyList<JsonElement> CustomNotificationActions
        {
            get => customNotificationActions;
            set
            {
                customNotificationActions = value;
                OnPropertyChanged(nameof(CustomNotificationActions));
            }
        }

        public bool UseServerConversations
        {
            get => useServerConversations;
            set
            {
                if (useServerConversations != value)
                {
                    useServerConversations = value;
                    OnPropertyChanged(nameof(UseServerConversations));
                }
            }
        }

        public bool EnablePushNotificationsRemoteLogs
        {
            get => enablePushNotificationsRemoteLogs;
            set
            {
                if (enablePushNotificationsRemoteLogs != value)
                {
                    enablePushNotificationsRemoteLogs = value;
                    OnPropertyChanged(nameof(EnablePushNotificationsRemoteLogs));
                }
            }
        }

        public string WebProxy
        {
            get => webProxy;
            set
            {
                if (webProxy != value)
                {
                    webProxy = value;
                    OnPropertyChanged(nameof(WebProxy));
                }
            }
        }

        public byte[] TrustedCACertificate
        {
            get => trustedCACertificate;
            set
            {
                if (trustedCACertificate != value)
                {
                    trustedCACertificate = value;
                    OnPropertyChanged(nameof(TrustedCACertificate));
                }
            }
        }

        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Note | AccountType.Category | AccountType.Rules | AccountType.OnlineMeeting;

        /// <inheritdoc/>
        [JsonIgnore]
        public override string ProtocolName => "Microsoft Graph";

        /// <inheritdoc />
        public override IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new MSGraphAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }

        IAccountConfiguration IClonableConfiguration.Clone() => Clone();

        public MSGraphAccountConfiguration Clone()
        {
            MSGraphAccountConfiguration newConfiguration = new(AccountName, Credentials with { }, Enabled, Priority, AccountCredentialsModel, NotificationSettings.Clone())
            {
                ConfigurationUID = ConfigurationUID,
                BindingConfigurationUID = BindingConfigurationUID,
                MailboxId = MailboxId,
                ListedFolderIds = (string[])ListedFolderIds.Clone(),
                UserAddressSet = (string[])UserAddressSet.Clone(),
                SpecialFolderIds = new Dictionary<string, string>(SpecialFolderIds),
                IsPersonalAccount = IsPersonalAccount,
                OnlineMeetingProviderName = OnlineMeetingProviderName,
                LimitedSyncEnabled = LimitedSyncEnabled,
                LimitedSyncWindow = LimitedSyncWindow,
                UseServerConversations = UseServerConversations,
                EnablePushNotificationsRemoteLogs = EnablePushNotificationsRemoteLogs,
                WebProxy = WebProxy,
                TrustedCACertificate = TrustedCACertificate,
                IncludeInFilteredGlobalFolders = IncludeInFilteredGlobalFolders,
            };
            newConfiguration.CustomNotificationActions = CustomNotificationActions?.ToArray();
            newConfiguration.NotificationsClassificationBlacklist = notificationsClassificationBlacklist == null ? null : ImmutableHashSet.Create([.. notificationsClassificationBlacklist]);
            newConfiguration.EnableLog = EnableLog;
            newConfiguration.Avatar = Avatar;
            newConfiguration.AvatarType = AvatarType;

            ((BindableList<IAccountConfiguration>)newConfiguration.AccountConfigurations)
                .AddRange(AccountConfigurations.OfType<MSGraphAccountConfiguration>().Select(ac => ac.Clone()));

            return newConfiguration;
        }
    }
}
