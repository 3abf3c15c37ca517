/*
 * Holds the settings of an XMPP account (host, port, server domain, SSL flag, status, credentials
 * model, ignored contacts and notification settings) on top of the base account configuration.
 * Setters raise a property-change notification through the base class. Changes inside the owned
 * notification collection are relayed under their own property names, so one listener on this
 * object sees them as well. That relay is wired in the constructor, when the collection is created
 * lazily, and again after deserialization. CreateAccount turns the configuration into a live
 * JabberAccount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Jabber
{
    [Serializable]
    public sealed class JabberAccountConfiguration : AccountConfiguration,
                                                     IIMAccountConfiguration
    {
        private string host;
        private string serverDomain;
        /// <summary>
        /// The constructor does not set this, so it stays null until the property is assigned.
        /// </summary>
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;
        private int port;
        private bool useSSL;
        private OnlineStatus userStatus;
        /// <summary>
        /// Not set by the constructor, so the getter returns null until a value is assigned.
        /// </summary>
        private IEnumerable<string> ignoredContacts;
        private NotificationSettingCollection notificationSettings;

        public JabberAccountConfiguration(string accountName,
                                          string username,
                                          string password,
                                          bool passwordIsSet,
                                          bool enabled,
                                          string host,
                                          int port,
                                          string serverDomain,
                                          bool useSSL,
                                          OnlineStatus userStatus,
                                          CredentialsModelTypes accountCredentialsModel,
                                          NotificationSettingCollection notificationSettings,
                                          int priority)

            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.serverDomain = serverDomain;
            this.accountCredentialsModel = accountCredentialsModel;
            this.port = port;
            this.useSSL = useSSL;
            this.userStatus = userStatus;

            // The collection argument must be non-null, because the next line dereferences it to
            // subscribe the relay handler.
            this.notificationSettings = notificationSettings;
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
        }

        public override string AccountName
        {
            get
            {
                var name = base.AccountName;
                // Falls back to Host when the stored name is null or empty. For example, a base
                // name of "" with Host set to a server name returns that server name.
                return !String.IsNullOrEmpty(name) ? name : Host;
            }
            set
            {
                base.AccountName = value;
            }
        }

        public string Host
        {
            get
            {
                return host;
            }
            set
            {
                // The comparison skips the notification when the same value is assigned again. For
                // strings, != compares by value, not reference.
                if (host != value)
                {
                    host = value;
                    OnPropertyChanged("Host");
                }
            }
        }

        public string ServerDomain
        {
            get
            {
                return serverDomain;
            }
            set
            {
                if (serverDomain != value)
                {
                    serverDomain = value;
                    OnPropertyChanged("ServerDomain");
                }
            }
        }

        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        public bool UseSSL
        {
            get
            {
                return useSSL;
            }
            set
            {
                if (useSSL != value)
                {
                    useSSL = value;
                    OnPropertyChanged("UseSSL");
                }
            }
        }

        public OnlineStatus UserStatus
        {
            get
            {
                return userStatus;
            }
            set
            {
                if (userStatus != value)
                {
                    userStatus = value;
                    // The event carries this exact name string, so listeners must match it as
                    // written.
                    OnPropertyChanged("userStatus");
                }
            }
        }

        public string BindingConfigurationUID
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

        public IEnumerable<string> IgnoredContacts
        {
            get
            {
                return ignoredContacts;
            }
            set
            {
                // Unlike the other setters, this one has no equality check, so each assignment
                // raises the event, even of the same reference.
                ignoredContacts = value;
                // The event carries this exact name string, so listeners must match it as written.
                OnPropertyChanged("IgnoredContact");
            }
        }

        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // Covers a configuration whose collection is null, such as one restored without
                // stored settings. The new collection gets the same relay subscription as one
                // passed to the constructor.
                if (notificationSettings == null)
                {
                    notificationSettings = new NotificationSettingCollection();
                    notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
                }

                return notificationSettings;
            }
        }

        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the inner property name unchanged, so subscribers to this configuration see
            // names coming from the collection rather than "NotificationSettings".
            OnPropertyChanged(e.PropertyName);
        }

        public override AccountType AccountType
        {
            get
            {
                // Converts the AccountTypes enum value into the AccountType returned to callers.
                return (AccountType)AccountTypes.Jabber;
            }
        }

        public override string ProtocolName
        {
            get
            {
                return "XMPP";
            }
        }

        protected override IAccount CreateAccount(DataStore dataStore,
                                                  IBindingAccount bindingAccount,
                                                  IInteractionControllerFactory controllerFactory)
        {
            // The new account receives this configuration, together with the controller that the
            // factory returns for it.
            return new JabberAccount(dataStore,
                                     bindingAccount,
                                     this,
                                     controllerFactory.GetController(this));
        }

        public override void OnFinishedDeserialization()
        {
            // The base restore runs first. After that, the collection finishes its own restore
            // before the relay handler is attached to it.
            base.OnFinishedDeserialization();

            // A null collection is left as is; the NotificationSettings getter creates and
            // subscribes one on first access.
            if (notificationSettings != null)
            {
                notificationSettings.OnFinishedDeserialization();
                notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
            }
        }

        public string PrimaryPrivacyListName
        {
            get
            {
                // Fixed privacy list name; it never changes.
                return "primary";
            }
            set
            {
                // Assignment is rejected, so the name cannot be changed through this object.
                throw new NotSupportedException();
            }
        }

        public string InvisibilityPrivacyListName
        {
            get
            {
                // Fixed privacy list name, like PrimaryPrivacyListName; it never changes.
                return "invisibility";
            }
            set
            {
                // Assignment is rejected with NotSupportedException, as for
                // PrimaryPrivacyListName.
                throw new NotSupportedException();
            }
        }
    }
}
