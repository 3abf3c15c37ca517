/*
 * Holds the stored settings for one Exchange account: server, credentials model, binding
 * reference, nine folder paths, delegator, account and public folder id lists, and notification
 * settings. The scalar setters raise a property-changed event only when the value actually
 * differs, while the two array setters notify on every assignment. Changes inside the notification
 * settings collection are re-raised as this object's own events, so listeners only need to watch
 * the configuration. After loading, stored folder paths are cleared once when the stored paths
 * version is below 2. CreateAccount turns the configuration into a live ExchangeAccount built from
 * it.
 */
using System;
using RenriVel.Accounts;
using System.ComponentModel;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Marked serializable so the private fields below form the persisted state, including
	/// pathsVersion, which OnFinishedDeserialization reads to decide whether stored folder paths
	/// are discarded.
	/// </summary>
	[Serializable]
	public class ExchangeAccountConfiguration : AccountConfiguration , IBindableAccountConfiguration, IAccountWithNotificationConfiguration
	{
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;
        private string server;
        private string inboxPath;
        private string sentPath;
        private string draftsPath;
        private string trashPath;
        private string spamPath;
        private string outboxPath;
        private string contactsPath;
        private string calendarPath;
        private string tasksPath;
        /// <summary>
        /// The constructor sets 1. When a loaded value is below 2, the deserialization hook nulls
        /// all nine paths and stores 2. For example, a copy loaded with 1 comes back with empty
        /// paths and version 2.
        /// </summary>
        private int pathsVersion;
        private string delegator;

        /// <summary>
        /// Both arrays may hold null; their getters substitute a new empty array, so callers can
        /// iterate without checking.
        /// </summary>
        private string[] accountIds;
        /// <summary>
        /// Can be null, in which case the NotificationSettings getter creates a fresh collection
        /// and re-attaches the forwarding handler.
        /// </summary>
        private NotificationSettingCollection notificationSettings;
        private string[] publicFolderIds;

		/// <summary>
		/// Common account fields go to the base class. Only the server is stored here, the paths
		/// version starts at 1 and an empty notification collection is created and wired.
		/// </summary>
		public ExchangeAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, string server, int priority)
			: base(accountName, username, password, passwordIsSet, enabled, priority)
        {   
            this.server = server;
            this.pathsVersion = 1;
            this.notificationSettings = new NotificationSettingCollection();

            // Without this subscription, edits made inside the notification settings would not
            // surface as changes of this configuration.
            notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
        }

        public string Server
        {
            get { return server; }
            set 
            {
                // C# string != compares contents, so assigning an equal string raises no event;
                // the same guard is repeated in each scalar setter below.
                if (server != value)
                {
                    server = value;
                    OnPropertyChanged("Server");
                }
            }
        }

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

        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return accountCredentialsModel; }
            set
            {
                if (accountCredentialsModel != value)
                {
                    accountCredentialsModel = value;
                    OnPropertyChanged("AccountCredentialsModel");
                }
            }
        }

        public string InboxPath
        {
            get { return inboxPath; }
            set 
            {
                if (inboxPath != value)
                {
                    inboxPath = value;
                    OnPropertyChanged("InboxPath");
                }
            }
        }

        public string SentPath
        {
            get { return sentPath; }
            set
            {
                if (sentPath != value)
                {
                    sentPath = value;
                    OnPropertyChanged("SentPath");
                }
            }
        }

        public string DraftsPath
        {
            get { return draftsPath; }
            set
            {
                if (draftsPath != value)
                {
                    draftsPath = value;
                    OnPropertyChanged("DraftsPath");
                }
            }
        }

        public string TrashPath
        {
            get { return trashPath; }
            set
            {
                if (trashPath != value)
                {
                    trashPath = value;
                    OnPropertyChanged("TrashPath");
                }
            }
        }

        public string SpamPath
        {
            get { return spamPath; }
            set
            {
                if (spamPath != value)
                {
                    spamPath = value;
                    OnPropertyChanged("SpamPath");
                }
            }
        }

        public string OutboxPath
        {
            get { return outboxPath; }
            set
            {
                if (outboxPath != value)
                {
                    outboxPath = value;
                    OnPropertyChanged("OutboxPath");
                }
            }
        }

        public string ContactsPath
        {
            get { return contactsPath; }
            set
            {
                if (contactsPath != value)
                {
                    contactsPath = value;
                    OnPropertyChanged("ContactsPath");
                }
            }
        }

        public string CalendarPath
        {
            get { return calendarPath; }
            set
            {
                if (calendarPath != value)
                {
                    calendarPath = value;
                    OnPropertyChanged("CalendarPath");
                }
            }
        }

        public string TasksPath
        {
            get { return tasksPath; }
            set
            {
                if (tasksPath != value)
                {
                    tasksPath = value;
                    OnPropertyChanged("TasksPath");
                }
            }
        }

        public string Delegator
        {
            get { return delegator; }
            set
            {
                if (delegator != value)
                {
                    delegator = value;
                    OnPropertyChanged("Delegator");
                }
            }
        }

        public string[] AccountIds
        {
            // A new empty array is returned on each call while the field is null, so writing into
            // that array changes nothing stored.
            get { return accountIds ?? new string[0]; }
            set 
            {
                // Stored as given, null included, and notification fires even when the same array
                // is assigned again.
                accountIds = value;
                OnPropertyChanged("AccountIds");
            }
        }

        public string[] PublicFolderIds
        {
            get { return publicFolderIds ?? new string[0]; }
            set
            {
                publicFolderIds = value;
                OnPropertyChanged("PublicFolderIds");
            }
        }

        public NotificationSettingCollection NotificationSettings
        {
            get 
            {
                // The null check creates and wires the collection on first access, so this getter
                // never returns null.
                if (notificationSettings == null)
                {
                    notificationSettings = new NotificationSettingCollection();
                    notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
                }
                return notificationSettings; 
            }
        }

        /// <summary>
        /// Re-raises using the inner property name unchanged, so listeners see the collection's
        /// property names as if they belonged to this configuration.
        /// </summary>
        void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        internal override void OnFinishedDeserialization(IAccountCollection localAccounts)
        {
            // The base class finishes its own restoration before the paths migration runs.
            base.OnFinishedDeserialization(localAccounts);

            if (this.pathsVersion < 2)
            {
                // The fields are assigned directly rather than through the properties, so clearing
                // the paths raises no change events.
                this.inboxPath = null;
                this.sentPath = null;
                this.draftsPath = null;
                this.trashPath = null;
                this.spamPath = null;
                this.outboxPath = null;
                this.contactsPath = null;
                this.calendarPath = null;
                this.tasksPath = null;
                // Raising the version makes the clearing happen only once for this loaded copy;
                // later loads of data saved with 2 keep their paths.
                this.pathsVersion = 2;
            }
        }

        internal override IAccount CreateAccount()
        {
            // Each call builds a new ExchangeAccount and passes this configuration to it.
            return new ExchangeAccount(this);
        }        
	}
}
