/*
 * Holds the persisted settings of one CalDAV account: server host, principal and schedule paths,
 * DAV capability flags, default collection paths and notification settings. Common account fields
 * go to the AccountConfiguration base through the constructor, and the setters report changes
 * through the base OnPropertyChanged so listeners can refresh. Changes inside the nested
 * notification settings collection are forwarded under their own property names. After
 * deserialization, OnFinishedDeserialization must run to reconnect that forwarding, and
 * CreateAccount builds the live CalDavAccount around this same instance.
 */
using System;
using System.ComponentModel;
using RenriVel.Accounts;

namespace RenriVel.CalDav.Db
{
    /// <summary>
    /// Marked serializable so the fields below, including the nested notification settings, can be
    /// saved and restored; getters such as Host and DavOptionsMask transform values on read, so a
    /// stored field and the value it exposes can differ.
    /// </summary>
    [Serializable]
    class CalDavAccountConfiguration : AccountConfiguration, ICalDavAccountConfiguration, IBindableAccountConfiguration
    {
        #region Privates
        /// <summary>
        /// The host name
        /// </summary>
        protected String host;
        /// <summary>
        /// Enable/disable using of the SRV DNS query in the bootstrap phase of calendar path resolution
        /// </summary>
        protected Boolean useSrvBootstrap;
        /// <summary>
        /// The URL path to the principal URL
        /// </summary>
        protected String principalUri;
        /// <summary>
        /// The URL path to the schedule Inbox
        /// </summary>
        protected String scheduleInboxUri;
        /// <summary>
        /// The URL path to the schedule Outbox
        /// </summary>
        protected String scheduleOutboxUri;
        /// <summary>
        /// The display name discovered for the account
        /// </summary>
        protected String displayName;
        /// <summary>
        /// The list of user calendar addresses
        /// </summary>
        protected String[] calendarUserAddressSet;
        /// <summary>
        /// The list of discovered home sets
        /// </summary>
        protected String[] homeSet;
        /// <summary>
        /// The discovered DAV options
        /// </summary>
        protected DavOptions davOptions;
        /// <summary>
        /// The manual DAV options mask
        /// </summary>
        protected DavOptions davOptionsMask;
        /// <summary>
        /// Options allowed in calendar collections and their respective objects
        /// </summary>
        protected AllowOptions allowOptions;
        /// <summary>
        /// The hack options
        /// </summary>
        protected HackOptions hackOptions;
        /// <summary>
        /// Whenever the calendar shouldn't be modified
        /// </summary>
        protected Boolean readOnly;
        /// <summary>
        /// The GUID of the CalDAV binding account configuration
        /// </summary>
        protected String bindingConfigurationUID;
        /// <summary>
        /// The type of the credentials model used by the account
        /// </summary>
        protected CredentialsModelTypes accountCredentialsModel;
        /// <summary>
        /// The path to the default calendar
        /// </summary>
        protected String defaultCalendarPath;
        /// <summary>
        /// The priority of the <see cref="defaultCalendarPath"/>
        /// </summary>
        protected DefaultFolderPriority defaultCalendarPriority;
        /// <summary>
        /// The path to the default tasks collection
        /// </summary>
        protected String defaultTasksPath;
        /// <summary>
        /// The priority of the <see cref="defaultTasksPath"/>
        /// </summary>
        protected DefaultFolderPriority defaultTasksPriority;
        /// <summary>
        /// The path to the default contacts collection
        /// </summary>
        protected String defaultContactsPath;
        /// <summary>
        /// The priority of the <see cref="defaultContactsPath"/>
        /// </summary>
        protected DefaultFolderPriority defaultContactsPriority;
        #endregion

        /// <summary>
        /// Hands the common account fields to the base, then keeps the CalDAV-specific host and
        /// credentials model; every other CalDAV field starts at its default (null, false or zero)
        /// until it is set.
        /// </summary>
        public CalDavAccountConfiguration(
            String accountName,
            String username,
            String password,
            Boolean passwordIsSet,
            Boolean enabled,
            String host,
            CredentialsModelTypes accountCredentialsModel,
            NotificationSettingCollection notificationSettings,
            Int32 priority
        )
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.accountCredentialsModel = accountCredentialsModel;
            this.notificationSettings = notificationSettings;

            this.notificationSettings = notificationSettings;
            // notificationSettings must be non-null here, because the subscription dereferences
            // it; the handler then re-raises each nested change on this object.
            notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
        }

        #region IBindableAccountConfiguration Members

        public override String AccountName 
        {
            get 
            {
                // Falls back to Host when no name is stored, so the fallback carries Host's
                // trailing-slash normalisation: with base name null and host "srv" this returns
                // "srv/".
                return String.IsNullOrEmpty(base.AccountName) ? Host : base.AccountName;
            }
            set 
            {
                base.AccountName = value;
            }
        }
        public String Host
        {
            get
            {
                // Normalises on read only: "srv/dav" comes back as "srv/dav/", while "srv/dav/"
                // and any host ending in "/.well-known/caldav" or "/.well-known/carddav" come back
                // unchanged. The stored field must not be null, because EndsWith is called on it.
                return (host.EndsWith("/") || host.EndsWith("/.well-known/caldav") || host.EndsWith("/.well-known/carddav")) ? host : host + '/';
            }
            set
            {
                // Compares against the raw field, not the normalised getter value, so changing
                // "srv" to "srv/" counts as a change and raises Host although the getter returns
                // "srv/" both before and after.
                if (host != value)
                {
                    host = value;
                    OnPropertyChanged("Host");
                }
            }
        }
        public Boolean UseSrvBootstrap
        {
            get
            {
                return useSrvBootstrap;
            }
            set
            {
                // Like the other scalar setters here, raises PropertyChanged only when the value
                // differs; String != compares contents, so assigning an equal string raises
                // nothing.
                if (useSrvBootstrap != value)
                {
                    useSrvBootstrap = value;
                    OnPropertyChanged("UseSrvBootstrap");
                }
            }
        }
        public String PrincipalUri
        {
            get
            {
                return principalUri;
            }
            set
            {
                if (principalUri != value)
                {
                    principalUri = value;
                    OnPropertyChanged("PrincipalUri");
                }
            }
        }
        public String ScheduleInboxUri
        {
            get
            {
                return scheduleInboxUri;
            }
            set
            {
                if (scheduleInboxUri != value)
                {
                    scheduleInboxUri = value;
                    OnPropertyChanged("ScheduleInboxUri");
                }
            }
        }
        public String ScheduleOutboxUri
        {
            get
            {
                return scheduleOutboxUri;
            }
            set
            {
                if (scheduleOutboxUri != value)
                {
                    scheduleOutboxUri = value;
                    OnPropertyChanged("ScheduleOutboxUri");
                }
            }
        }
        public String DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }
        public String[] CalendarUserAddressSet
        {
            get
            {
                // Never returns null: an unset field yields a fresh empty array on each read.
                // Otherwise the stored array itself is returned, so editing its elements changes
                // the configuration without raising PropertyChanged.
                return calendarUserAddressSet ?? new String[0];
            }
            set
            {
                // Arrays are not compared, so every assignment raises the event, even when the
                // same array or equal contents are set again.
                calendarUserAddressSet = value;
                OnPropertyChanged("CalendarUserAddressSet");
            }
        }
        public String[] HomeSet
        {
            get
            {
                // Same null-to-empty rule as CalendarUserAddressSet.
                return homeSet ?? new String[0];
            }
            set
            {
                homeSet = value;
                OnPropertyChanged("HomeSet");
            }
        }
        public DavOptions DavOptionsMask
        {
            get
            {
                // A zero mask is treated as unset and read as every bit set, so nothing is masked
                // out by default. As a result zero cannot mean mask everything: after
                // DavOptionsMask = 0 the getter again returns ~0.
                return (davOptionsMask == default(DavOptions)) ? (DavOptions)(~0) : davOptionsMask;
            }
            set
            {
                // Compares the raw field, so setting ~0 over an unset (zero) mask stores it and
                // raises the event even though the getter's result stays the same.
                if (davOptionsMask != value)
                {
                    davOptionsMask = value;
                    OnPropertyChanged("DavOptionsMask");
                }
            }
        }
        public DavOptions DavOptions
        {
            get
            {
                // Returned as stored; this getter does not apply DavOptionsMask.
                return davOptions;
            }
            set
            {
                if (davOptions != value)
                {
                    davOptions = value;
                    OnPropertyChanged("DavOptions");
                }
            }
        }
        public AllowOptions AllowOptions
        {
            get
            {
                return allowOptions;
            }
            set
            {
                if (allowOptions != value)
                {
                    allowOptions = value;
                    OnPropertyChanged("AllowOptions");
                }
            }
        }
        public HackOptions HackOptions
        {
            get
            {
                return hackOptions;
            }
            set
            {
                if (hackOptions != value)
                {
                    hackOptions = value;
                    OnPropertyChanged("HackOptions");
                }
            }
        }
        public Boolean ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }
        public String BindingConfigurationUID
        {
            get
            {
                return bindingConfigurationUID;
            }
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
        public String DefaultCalendarPath
        {
            get
            {
                return defaultCalendarPath;
            }
            set
            {
                if (defaultCalendarPath != value)
                {
                    defaultCalendarPath = value;
                    OnPropertyChanged("DefaultCalendarPath");
                }
            }
        }
        public DefaultFolderPriority DefaultCalendarPriority
        {
            get
            {
                return defaultCalendarPriority;
            }
            set
            {
                if (defaultCalendarPriority != value)
                {
                    defaultCalendarPriority = value;
                    OnPropertyChanged("DefaultCalendarPriority");
                }
            }
        }
        public String DefaultTasksPath
        {
            get
            {
                return defaultTasksPath;
            }
            set
            {
                if (defaultTasksPath != value)
                {
                    defaultTasksPath = value;
                    OnPropertyChanged("DefaultTasksPath");
                }
            }
        }
        public DefaultFolderPriority DefaultTasksPriority
        {
            get
            {
                return defaultTasksPriority;
            }
            set
            {
                if (defaultTasksPriority != value)
                {
                    defaultTasksPriority = value;
                    OnPropertyChanged("DefaultTasksPriority");
                }
            }
        }
        public String DefaultContactsPath
        {
            get
            {
                return defaultContactsPath;
            }
            set
            {
                if (defaultContactsPath != value)
                {
                    defaultContactsPath = value;
                    OnPropertyChanged("DefaultContactsPath");
                }
            }
        }
        public DefaultFolderPriority DefaultContactsPriority
        {
            get
            {
                return defaultContactsPriority;
            }
            set
            {
                if (defaultContactsPriority != value)
                {
                    defaultContactsPriority = value;
                    OnPropertyChanged("DefaultContactsPriority");
                }
            }
        }
        /// <summary>
        /// The account IDs to which the configuration is applied
        /// </summary>
		protected String[] accountIds;
		/// <summary>
		/// The account IDs to which the Configuration is related.
		/// </summary>
		public String[] AccountIds
		{
			get
			{
				// Null-to-empty like the other array properties; the setter raises on every
				// assignment.
				return accountIds ?? new String[0];
			}
			set
			{
				accountIds = value;
				OnPropertyChanged("accountIds");
			}
		}

		#endregion

		protected NotificationSettingCollection notificationSettings;

        /// <summary>
        /// Provides the settings for the mail notification feature
        /// </summary>
        /// <see cref="RenriVel.Accounts.NotificationSettingCollection"/>
        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // Created lazily on the first read when the field is null, for instance when
                // deserialization left it unset; the new collection is subscribed at once so its
                // changes are forwarded like the constructor's.
                if (notificationSettings == null)
                {
                    notificationSettings = new NotificationSettingCollection();
                    notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
                }
                return notificationSettings;
            }
        }
        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises the nested property's name unchanged, so a listener on this configuration
            // sees a notification setting's name as if it were a property of this class and cannot
            // tell the two sources apart.
            OnPropertyChanged(e.PropertyName);
        }
       

        #region AccountConfiguration Members
        internal override IAccount CreateAccount()
        {
            // Each call builds a new CalDavAccount that holds a reference to this instance, not a
            // copy.
            return new CalDavAccount(this);
        }
        internal override void OnFinishedDeserialization(IAccountCollection localAccounts)
        {
            // Restores the base state first, then the nested collection's, then reconnects
            // forwarding; deserialization of a [Serializable] object does not run the constructor,
            // so without this subscription nested changes would not reach listeners of this
            // object.
            base.OnFinishedDeserialization(localAccounts);

            if (notificationSettings != null)
            {
                notificationSettings.OnFinishedDeserialization();
                // Only subscribed when the field is non-null; a null field is left to the lazy
                // NotificationSettings getter, which subscribes when it creates the collection.
                notificationSettings.PropertyChanged += new PropertyChangedEventHandler(notificationSettings_PropertyChanged);
            }
            
        }

        #endregion
    }
}
