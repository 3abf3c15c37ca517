/*
 * Holds the settings of a Google account: the UID of a bound configuration, the credentials model,
 * and the ids of the default contacts, calendar and tasks folders. Each setter stores and raises a
 * property change only when the value actually differs. CreateAccount builds the GdataAccount that
 * reads these values.
 */
using System;

using RenriVel.Accounts;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// Marked serializable, so all fields below take part in serialization.
    /// </summary>
    [Serializable]
    public class GdataAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        protected string bindingConfigurationUID;
        string defaultContactsId;
        string defaultCalendarId;
        string defaultTasksId;

        private CredentialsModelTypes accountCredentialsModel;

        public GdataAccountConfiguration(string accountName, string username, string password,
            bool passwordIsSet, bool enabled, int priority)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
        }

        /// <summary>
        /// The bound configuration UID, whose change raises a notification under this property
        /// name.
        /// </summary>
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

        /// <summary>
        /// The default folder ids are subfolder names under the matching home folders. GdataAccount
        /// joins them to the home path and updates them through UpdateDefaultPath.
        /// </summary>
        public string DefaultContactsId
        {
            get { return defaultContactsId; }
            set
            {
                if (defaultContactsId != value)
                {
                    defaultContactsId = value;
                    OnPropertyChanged("DefaultContactsId");
                }
            }
        }

        public string DefaultCalendarId
        {
            get { return defaultCalendarId; }
            set
            {
                if (defaultCalendarId != value)
                {
                    defaultCalendarId = value;
                    OnPropertyChanged("DefaultCalendarId");
                }
            }
        }

        public string DefaultTasksId
        {
            get { return defaultTasksId; }
            set
            {
                if (defaultTasksId != value)
                {
                    defaultTasksId = value;
                    OnPropertyChanged("DefaultTasksId");
                }
            }
        }

        /// <summary>
        /// Each call returns a new account that shares this configuration instance.
        /// </summary>
        internal override IAccount CreateAccount()
        {
            return new GdataAccount(this);
        }

    }
}
