/*
 * Holds the serializable settings of a POP3 mail account and turns them into a Pop3Account through
 * CreateAccount. Most setters raise PropertyChanged only when the value really changes. Changes
 * inside the notification-settings collection are forwarded as property changes of this object.
 * That forwarding is set up in both full constructors, when the getter creates the collection, in
 * the setter, and again after deserialization. ApplyTestConfiguration copies another configuration
 * into this one and picks the credentials model by comparing it with the binding account's
 * credentials.
 */
using System;

using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.ComponentModel;


namespace RenriVel.Protocols.Pop3
{
    [Serializable]
    public sealed class Pop3AccountConfiguration :
        AccountConfiguration,
        IBindableAccountConfiguration,
        IAccountWithNotificationConfiguration,
        IAccountConfigurationWithMailNotificationSettings
    {
        /// <summary>
        /// Leaves every field at its default; the notification collection stays null until the
        /// NotificationSettings getter creates it.
        /// </summary>
        public Pop3AccountConfiguration() { }

        /// <summary>
        /// notificationSettings must not be null here, because the constructor subscribes to its
        /// PropertyChanged event and would throw a NullReferenceException.
        /// </summary>
        public Pop3AccountConfiguration(
            string accountName, string username,
            string password, bool passwordIsSet,
            bool enabled, int priority, string host,
            int port,
            TlsType sSL,
            CredentialsModelTypes accountCredentialsModel,
            bool leaveMessagesOnServer,
            int deleteMessageInDays,
            bool removeWhenDeleted,
            NotificationSettingCollection notificationSettings)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;

            this.accountCredentialsModel = accountCredentialsModel;

            this.leaveMessagesOnServer = leaveMessagesOnServer;
            this.deleteMessageInDays = deleteMessageInDays;
            this.removeWhenDeleted = removeWhenDeleted;
            this.notificationSettings = notificationSettings;

            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
        }

        /// <summary>
        /// Same as the constructor above, except that credentials arrive as one
        /// CredentialsConfiguration; notificationSettings must again be non-null.
        /// </summary>
        public Pop3AccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority, string host, int port, TlsType sSL,
            CredentialsModelTypes accountCredentialsModel, bool leaveMessagesOnServer, int deleteMessageInDays, bool removeWhenDeleted, NotificationSettingCollection notificationSettings)
            : base(accountName, credentials, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
            this.leaveMessagesOnServer = leaveMessagesOnServer;
            this.deleteMessageInDays = deleteMessageInDays;
            this.removeWhenDeleted = removeWhenDeleted;
            this.notificationSettings = notificationSettings;
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
        }

        /// <summary>
        /// A null or empty stored name falls back to Host. For example, name "" with Host "h" reads
        /// as "h". The setter stores the value as given, so setting "" brings the fallback back.
        /// </summary>
        public override string AccountName
        {
            get
            {
                string accountName = base.AccountName;
                if (!string.IsNullOrEmpty(accountName))
                {
                    return accountName;
                }

                return this.Host;
            }
            set
            {
                base.AccountName = value;
            }
        }

        #region Configuration Properties

        private string host;
        public string Host
        {
            get { return host; }
            set
            {
                // Assigning an equal value raises no event; every other setter in this region
                // follows the same guard, except the two collection-typed ones further down.
                if (host != value)
                {
                    host = value;
                    OnPropertyChanged("Host");
                }
            }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set
            {
                // No range check is made, so any int, including zero or a negative value, is
                // stored and reported.
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        private TlsType sSL;
        public TlsType SSL
        {
            get { return sSL; }
            set
            {
                if (sSL != value)
                {
                    sSL = value;
                    OnPropertyChanged("SSL");
                }
            }
        }

        /// <summary>
        /// Neither constructor nor ApplyTestConfiguration sets this, so it stays null unless it is
        /// assigned directly.
        /// </summary>
        private string bindingConfigurationUID;
        public string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set
            {
                if (bindingConfigurationUID != value)
                {
                    bindingConfigurationUID = value;
                    OnPropertyChanged("BindingConfigurationUID");
                }
            }
        }

        private CredentialsModelTypes accountCredentialsModel;
        public CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                return accountCredentialsModel;
            }
            set
            {
                if (accountCredentialsModel != value)
                {
                    accountCredentialsModel = value;
                    OnPropertyChanged("AccountCredentialsModel");
                }
            }
        }

        private bool leaveMessagesOnServer;
        public bool LeaveMessagesOnServer
        {
            get
            {
                return leaveMessagesOnServer;
            }
            set
            {
                if (leaveMessagesOnServer != value)
                {
                    leaveMessagesOnServer = value;
                    OnPropertyChanged("LeaveMessagesOnServer");
                }
            }
        }

        private int deleteMessageInDays;
        public int DeleteMessageInDays
        {
            get
            {
                return deleteMessageInDays;
            }
            set
            {
                if (deleteMessageInDays != value)
                {
                    // Stored without validation; this class does nothing with the value beyond
                    // keeping it.
                    deleteMessageInDays = value;
                    OnPropertyChanged("DeleteMessageInDays");
                }
            }
        }

        private bool removeWhenDeleted;
        public bool RemoveWhenDeleted
        {
            get
            {
                return removeWhenDeleted;
            }
            set
            {
                if (removeWhenDeleted != value)
                {
                    removeWhenDeleted = value;
                    OnPropertyChanged("RemoveWhenDeleted");
                }
            }
        }

        private NotificationSettingCollection notificationSettings;
        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // Created on first read, and subscribed once, so forwarding also works for objects
                // built by the parameterless constructor.
                if (notificationSettings == null)
                {
                    notificationSettings = new NotificationSettingCollection();
                    notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
                }

                return notificationSettings;
            }
            set
            {
                // As for IMAP: null becomes an empty collection, and the old one stops forwarding.
                if (notificationSettings != null) notificationSettings.PropertyChanged -= notificationSettings_PropertyChanged;
                notificationSettings = value ?? new NotificationSettingCollection();
                notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
                // One change is reported under the collection's own name, not per inner property.
                OnPropertyChanged(NotificationSettingCollection.CollectionName);
            }
        }

        private System.Collections.Immutable.ImmutableHashSet<RenriVel.Mail.Classification.MailClassification> notificationsClassificationBlacklist;
        public System.Collections.Immutable.ImmutableHashSet<RenriVel.Mail.Classification.MailClassification> NotificationsClassificationBlacklist
        {
            get => notificationsClassificationBlacklist;
            // Unlike the guarded setters, this setter and the next one raise PropertyChanged on
            // every assignment, even when the value is unchanged. Neither value is set by the
            // constructors or by ApplyTestConfiguration.
            set { notificationsClassificationBlacklist = value; OnPropertyChanged(nameof(NotificationsClassificationBlacklist)); }
        }

        private System.Collections.Generic.IReadOnlyList<System.Text.Json.JsonElement> customNotificationActions;
        public System.Collections.Generic.IReadOnlyList<System.Text.Json.JsonElement> CustomNotificationActions
        {
            get => customNotificationActions;
            set { customNotificationActions = value; OnPropertyChanged(nameof(CustomNotificationActions)); }
        }

        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The inner property name is passed on unchanged, so listeners see it as if this
            // object had changed that property.
            OnPropertyChanged(e.PropertyName);
        }
        #endregion

        public override void OnFinishedDeserialization()
        {
            base.OnFinishedDeserialization();

            // Re-subscribes to the deserialized collection; if it is null, the getter will create
            // and subscribe to one on first read.
            if (notificationSettings != null)
            {
                notificationSettings.OnFinishedDeserialization();
                notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
            }
        }

        public override AccountType AccountType
        {
            get { return AccountType.Mail; }
        }

        public override string ProtocolName
        {
            get { return "POP3"; }
        }

        /// <summary>
        /// roamingDataStore is not used; the account gets only the local data store and this
        /// configuration.
        /// </summary>
        public override IAccount CreateAccount(DataStore dataStore, DataStore? roamingDataStore,
            IBindingAccount bindingAccount,
            IInteractionController interactionController)
        {
            return new Pop3Account(dataStore, bindingAccount, this, interactionController);
        }

        public void ApplyTestConfiguration(IBindingAccountConfiguration bindingConfiguration, IAccountConfiguration configuration)
        {
            // The cast throws InvalidCastException if the argument is not a
            // Pop3AccountConfiguration.
            Pop3AccountConfiguration config = (Pop3AccountConfiguration)configuration;

            this.AccountName = config.AccountName;

            // For OAuth, username, password and PasswordIsSet are not copied; only the model
            // changes.
            if(config.AccountCredentialsModel == CredentialsModelTypes.OAuth)
            {
                this.AccountCredentialsModel = CredentialsModelTypes.OAuth;
            }
            else
            {
                this.Username = config.Username;
                this.Password = config.Password;
                this.PasswordIsSet = config.PasswordIsSet;

                // All three of username, password and save flag must match the binding credentials
                // to use the binding account. If the binding configuration or its Credentials is
                // null, SaveSecret compares as null against a bool, which is false, so the result
                // is UseAccountDefaults. Example: binding "u"/"p"/true against config
                // "u"/"p"/false gives UseAccountDefaults.
                if (bindingConfiguration != null && bindingConfiguration.Credentials?.Username == config.Username && bindingConfiguration.Credentials?.RevealPassword() == config.Password && bindingConfiguration.Credentials?.SaveSecret == config.PasswordIsSet)
                {
                    this.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
                }
                else
                {
                    this.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
                }
            }

            this.Enabled = config.Enabled;
            this.Priority = config.Priority;

            this.Host = config.Host;
            this.Port = config.Port;
            this.SSL = config.SSL;

            this.LeaveMessagesOnServer = config.LeaveMessagesOnServer;
            this.DeleteMessageInDays = config.DeleteMessageInDays;
            this.RemoveWhenDeleted = config.RemoveWhenDeleted;

            // Goes through the getter, so a missing collection is created and subscribed first.
            // The collection object is not replaced by this line.
            this.NotificationSettings.ApplyFrom(config.NotificationSettings);
        }
    }
}
