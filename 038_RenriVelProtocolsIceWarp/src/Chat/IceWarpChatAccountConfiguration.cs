/*
 * Holds the serializable settings of one IceWarp chat account: server, user identity, avatar hash,
 * binding link, credentials model, presence status, ignored contacts and notification settings.
 * Most setters store a new value and then call OnPropertyChanged from the base class. They skip
 * that call when the value is unchanged, so listeners see only real changes. Properties marked
 * JsonIgnore are left out of JSON serialization and hold runtime-only or fixed data. CreateAccount
 * turns the configuration into a live IceWarpChatAccount and passes this same instance to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Collections;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.IceWarp.Chat
{
    public class IceWarpChatAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfigurationWithIM, IAccountConfigurationWithNotificationSettings
    {
        private string server;
        private string userId;
        private string avatarHash;
        private string bindingConfigurationUID;
        private bool supportsDirectMessages;
        private bool supportsDirectMessagesValueSet;
        private CredentialsModelTypes accountCredentialsModel;
        private OnlineStatus userStatus;
        private IEnumerable<string> ignoredContacts;
        private NotificationSettingCollection notificationSettings;
        

        /// <summary>
        /// Chains to the full constructor with an empty name and server, fresh credentials, enabled
        /// set to true and priority 0, so status, ignored contacts and notification settings still
        /// get their defaults.
        /// </summary>
        public IceWarpChatAccountConfiguration() : this(string.Empty, string.Empty, new CredentialsConfiguration(), true, 0)
        {
        }

        /// <summary>
        /// Unread counts keyed by special chat folder type. It is created once per instance and
        /// excluded from JSON, so it always starts empty for a new instance.
        /// </summary>
        [JsonIgnore]
        public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } = new ObservableDictionary<ChatSpecialFolderType, int>();

        public IceWarpChatAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials, bool enabled, int priority) : base(accountName, credentials, enabled, priority)
        {
            this.server = server;

            // Sets the defaults so a new configuration reports Online, ignores no contacts and
            // holds a non-null notification settings collection.
            userStatus = OnlineStatus.Online;
            ignoredContacts = Enumerable.Empty<string>();
            notificationSettings = new NotificationSettingCollection();
        }

        [JsonIgnore]
        public bool AccountCreated { get; set; }

        [JsonIgnore]
        public override AccountType AccountType => AccountType.Chat;

        [JsonIgnore]
        public override string ProtocolName => "IceWarpChat";

        public bool SupportsDirectMessages
        {
            get { return supportsDirectMessages; }
            set
            {
                if(supportsDirectMessages != value)
                {
                    supportsDirectMessages = value;
                    OnPropertyChanged(nameof(supportsDirectMessages));
                }
            }
        }

        /// <summary>
        /// Kept apart from SupportsDirectMessages because that bool alone would read false the same
        /// way whether it was assigned false or never assigned.
        /// </summary>
        public bool SupportsDirectMessagesValueSet
        {
            get { return supportsDirectMessagesValueSet; }
            set
            {
                if (supportsDirectMessagesValueSet != value)
                {
                    supportsDirectMessagesValueSet = value;
                    OnPropertyChanged(nameof(supportsDirectMessagesValueSet));
                }
            }
        }

        public string Server
        {
            get { return server; }
            set
            {
                // The C# string != operator compares by value, so assigning an equal string raises
                // no notification.
                if (server != value)
                {
                    server = value;
                    OnPropertyChanged(nameof(server));
                }
            }
        }

        public string UserId
        {
            get { return userId; }
            set
            {
                if (userId != value)
                {
                    userId = value;
                    OnPropertyChanged(nameof(userId));
                }
            }
        }

        public string AvatarHash
        {
            get { return avatarHash; }
            set
            {
                if(avatarHash != value)
                {
                    avatarHash = value;
                    OnPropertyChanged(nameof(avatarHash));
                }
            }
        }

        /// <summary>
        /// Passes this configuration itself, so the created account works on the same instance
        /// these properties live on.
        /// </summary>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new IceWarpChatAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }

        public string BindingConfigurationUID
        {
            get
            {
                return bindingConfigurationUID;
            }
            set
            {
                if (bindingConfigurationUID == value)
                    return;

                bindingConfigurationUID = value;
                OnPropertyChanged(nameof(this.BindingConfigurationUID));
            }
        }

        /// <summary>
        /// JsonIgnoreCondition.Never keeps the property in JSON output under all conditions,
        /// including when it holds its default value.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return accountCredentialsModel; }
            set
            {
                if (accountCredentialsModel == value)
                    return;

                accountCredentialsModel = value;
                OnPropertyChanged(nameof(this.AccountCredentialsModel));
            }
        }

        public OnlineStatus UserStatus
        {
            get { return userStatus; }
            // Unlike the setters above, this one raises the notification on every assignment, even
            // when the status is unchanged.
            set
            {
                userStatus = value;
                OnPropertyChanged(nameof(userStatus));
            }
        }

        public string UserStatusText
        {
            // Always returns null, and the setter discards what it receives.
            get
            {
                return null;
            }
            set
            {
            }
        }

        public IEnumerable<string> IgnoredContacts
        {
            get { return ignoredContacts; }
            // Stores the given sequence reference as is and raises the notification on every
            // assignment.
            set
            {
                ignoredContacts = value;
                OnPropertyChanged(nameof(this.IgnoredContacts));
            }
        }

        /// <summary>
        /// Returns a fixed list name. The setter ignores assignments, and the property stays out of
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public string PrimaryPrivacyListName
        {
            get => "primary";
            set { }
        }

        /// <summary>
        /// Same pattern as PrimaryPrivacyListName, with its own fixed name.
        /// </summary>
        [JsonIgnore]
        public string InvisibilityPrivacyListName
        {
            get => "invisibility";
            set { }
        }

        /// <summary>
        /// The setter replaces the whole collection without calling OnPropertyChanged.
        /// </summary>
        public NotificationSettingCollection NotificationSettings
        {
            get => notificationSettings;
            set => notificationSettings = value;
        }
    }
}
