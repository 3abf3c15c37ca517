/*
 * Holds the persisted settings of an AirSync account: server, binding UID, credentials model,
 * relative special-folder paths, policy key and notification settings. Each setter raises
 * PropertyChanged only when the value actually changes. Changes inside the notification settings
 * collection are re-raised on this object under the collection's own property names. Because the
 * class is serializable, the collection's handler is attached in three places: the constructor,
 * the lazy getter when the field is null, and OnFinishedDeserialization. CreateAccount builds the
 * matching AirSyncAccount, which reads these settings back through its AirSyncConfiguration cast.
 */
namespace RenriVel.Protocols.AirSync
{
    using RenriVel.Accounts;
    using RenriVel.Contact;
    using RenriVel.Streams;
    using System;
    using System.ComponentModel;
    
    /// <summary>
    /// The three folder paths are relative; AirSyncAccount appends them directly to the account
    /// folder's path.
    /// </summary>
    [Serializable]
    public sealed class AirSyncAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountWithNotificationConfiguration
    {
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;
        private string server;
        private string contactsPath;
        private string calendarPath;
        private string tasksPath;
        private string policyKey;

        /// <summary>
        /// Can be null after deserialization; the NotificationSettings getter recreates it on
        /// demand.
        /// </summary>
        private NotificationSettingCollection notificationSettings;
        
        public AirSyncAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string server, int priority)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.server = server;
            
            this.notificationSettings = new NotificationSettingCollection();
            this.notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
        }
        
        public string Server
        {
            get
            {
                return this.server;
            }
            set
            {
                // Ordinal string comparison: a change only in letter case still counts as a change
                // and raises Server.
                if (server != value)
                {
                    this.server = value;
                    this.OnPropertyChanged("Server");
                }
            }
        }
        
        public string BindingConfigurationUID
        {
            get
            {
                return this.bindingConfigurationUID;
            }
            set
            {
                if (this.bindingConfigurationUID != value)
                {
                    this.bindingConfigurationUID = value;
                    this.OnPropertyChanged("BindingConfigurationUID");
                }
            }
        }
        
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
                    this.OnPropertyChanged("AccountCredentialsModel");
                }
            }
        }

        /// <summary>
        /// Setting one of these paths directly changes only the configuration, whereas
        /// AirSyncAccount.ChangeSpecialFolder also raises the account-level path change notice.
        /// </summary>
        public string ContactsPath
        {
            get
            {
                return this.contactsPath;
            }
            set
            {
                if (this.contactsPath != value)
                {
                    this.contactsPath = value;
                    this.OnPropertyChanged("ContactsPath");
                }
            }
        }

        public string CalendarPath
        {
            get
            {
                return this.calendarPath;
            }
            set
            {
                if (this.calendarPath != value)
                {
                    this.calendarPath = value;
                    this.OnPropertyChanged("CalendarPath");
                }
            }
        }

        public string TasksPath
        {
            get
            {
                return this.tasksPath;
            }
            set
            {
                if (this.tasksPath != value)
                {
                    this.tasksPath = value;
                    this.OnPropertyChanged("TasksPath");
                }
            }
        }

        public string PolicyKey
        {
            get
            {
                return this.policyKey;
            }
            set
            {
                if (this.policyKey != value)
                {
                    this.policyKey = value;
                    this.OnPropertyChanged("PolicyKey");
                }
            }
        }
        
        
        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // Lazily rebuilt and hooked so that callers never get null and collection changes
                // still reach this object's listeners.
                if (this.notificationSettings == null)
                {
                    this.notificationSettings = new NotificationSettingCollection();
                    this.notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
                }

                return this.notificationSettings;
            }
        }

        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the collection's property name unchanged onto this configuration's
            // PropertyChanged.
            this.OnPropertyChanged(e.PropertyName);
        }

        public override void OnFinishedDeserialization()
        {
            base.OnFinishedDeserialization();
            
            // Only an existing collection is finished and hooked here. A null one is left to the
            // getter, which creates and hooks it, so the handler is attached once either way.
            if (this.notificationSettings != null)
            {
                this.notificationSettings.OnFinishedDeserialization();
                this.notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
            }
        }

        public override AccountType AccountType
        {
            get
            {
                return AccountType.AirSync;
            }
        }

        public override string ProtocolName
        {
            get 
            {
               return "AirSync"; 
            }
        }

        protected override IAccount CreateAccount(Storage.Data.DataStore dataStore, IBindingAccount bindingAccount, IInteractionControllerFactory controllerFactory)
        {
            // The controller comes from the factory for this configuration, and the new account
            // receives this same object as its Configuration.
            return new AirSyncAccount(dataStore, bindingAccount, this, controllerFactory.GetController(this));
        }
    }
}
