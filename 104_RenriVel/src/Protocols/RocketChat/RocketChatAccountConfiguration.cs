/*
 * Holds the saved settings of one Rocket.Chat account and creates the live account object from
 * them. Each settable property raises a property-change notification through the base class when
 * assigned. Members marked JsonIgnore are runtime-only or fixed values and are left out of the
 * stored settings. CreateAccount passes the configuration object itself to the account, which can
 * then read its current settings.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.IM;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.RocketChat
{
    /// <summary>
    /// Settings of one Rocket.Chat account: the server address, the user's credentials and the
    /// passphrase of the end-to-end encryption keys.
    /// </summary>
    public class RocketChatAccountConfiguration : AccountConfiguration, IAccountConfigurationWithIM, IAccountConfigurationWithNotificationSettings
    {
        private string baseUrl;
        /// <summary>
        /// Starts as an instance rather than null, so the Passphrase getter has an object to return
        /// on a new configuration.
        /// </summary>
        private PassphraseConfiguration passphrase = new PassphraseConfiguration();
        /// <summary>
        /// A new configuration starts with the status set to Online.
        /// </summary>
        private OnlineStatus userStatus = OnlineStatus.Online;
        private string userStatusText;
        /// <summary>
        /// Starts as an empty sequence, so callers can enumerate it without checking for null.
        /// </summary>
        private IEnumerable<string> ignoredContacts = [];

        /// <summary>
        /// Used by the serializer when reading settings back.
        /// </summary>
        public RocketChatAccountConfiguration() : this(string.Empty, new CredentialsConfiguration(), true, 0)
        {
        }

        /// <summary>
        /// All values go to the base class; this class adds no setup of its own.
        /// </summary>
        public RocketChatAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
            : base(accountName, credentials, enabled, priority)
        {
        }

        [JsonIgnore] public override AccountType AccountType => AccountType.Chat;

        [JsonIgnore] public override string ProtocolName => "Rocket.Chat";

        /// <summary>
        /// Not stored, so after settings are read back it is false until code sets it.
        /// </summary>
        [JsonIgnore] public bool AccountCreated { get; set; }

        /// <summary>
        /// Get-only, so the same dictionary instance is kept for the object's lifetime; the counts
        /// are not stored.
        /// </summary>
        [JsonIgnore]
        public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } = new ObservableDictionary<ChatSpecialFolderType, int>();

        public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new RocketChatAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }

        /// <summary>
        /// Address of the Rocket.Chat server.
        /// </summary>
        public string BaseUrl
        {
            get => baseUrl;
            set
            {
                if (baseUrl == value) return;
                baseUrl = value;
                OnPropertyChanged(nameof(BaseUrl));
            }
        }

        /// <summary>
        /// Passphrase of the end-to-end encryption keys; it is written to the settings only when
        /// SavePassphrase is set.
        /// </summary>
        public PassphraseConfiguration Passphrase
        {
            get => passphrase;
            set
            {
                // Assigning the instance already held returns early and raises no notification.
                if (passphrase == value) return;
                passphrase = value;
                OnPropertyChanged(nameof(Passphrase));
            }
        }

        public OnlineStatus UserStatus
        {
            get => userStatus;
            set
            {
                // Unlike BaseUrl, this setter has no equality check, so assigning the current
                // status still raises a notification.
                userStatus = value;
                OnPropertyChanged(nameof(UserStatus));
            }
        }

        public string UserStatusText
        {
            get => userStatusText;
            set
            {
                if (userStatusText == value) return;
                userStatusText = value;
                OnPropertyChanged(nameof(UserStatusText));
            }
        }

        public IEnumerable<string> IgnoredContacts
        {
            get => ignoredContacts;
            set
            {
                // Every assignment raises a notification, even if the new sequence holds the same
                // names.
                ignoredContacts = value;
                OnPropertyChanged(nameof(IgnoredContacts));
            }
        }

        /// <summary>
        /// Rocket.Chat has no privacy lists; the names are fixed.
        /// </summary>
        [JsonIgnore]
        public string PrimaryPrivacyListName { get => "primary"; set => throw new NotSupportedException(); }
        /// <summary>
        /// Both setters throw NotSupportedException; JsonIgnore keeps the serializer from reading
        /// or assigning these properties, so loading settings never reaches the throw.
        /// </summary>
        [JsonIgnore]
        public string InvisibilityPrivacyListName { get => "invisibility"; set => throw new NotSupportedException(); }
    }
}
