/*
 * Holds the settings of one SMTP account on top of the shared account configuration: host, port,
 * TLS mode, a binding configuration identifier and a credentials model. Every setter compares the
 * new value with the stored one and calls the base OnPropertyChanged only when they differ, so
 * bound views get one notification per real edit and none for a repeated assignment. CreateAccount
 * turns the finished configuration into an SmtpAccount that is handed this object.
 */
namespace RenriVel.Smtp.Db
{
    using RenriVel.Accounts;
    using System;

    [Serializable]
    internal sealed class SmtpAccountConfiguration : AccountConfiguration, ISmtpAccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration, System.ComponentModel.INotifyPropertyChanged
    {
        private string host;
        private int port;
        private TlsType sSL;
        /// <summary>
        /// The constructor does not take this value, so it stays null until the
        /// BindingConfigurationUID setter runs.
        /// </summary>
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;

        /// <summary>
        /// Account-wide values go to the base constructor, while the SMTP-specific ones are written
        /// straight into the fields and skip the setters, so constructing an instance raises no
        /// change notifications.
        /// </summary>
        public SmtpAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel) : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
        }

        public override string AccountName
        {
            get
            {
                // An empty or null stored name falls back to Host, so a nameless account with host
                // h shows h. The setter still stores the raw value, so setting an empty name and
                // reading it back gives the host.
                string accountName = base.AccountName;
                if (!string.IsNullOrEmpty(accountName))
                {
                    return accountName;
                }
                return Host;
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
                // Strings are compared by value, so assigning the same host text again does
                // nothing and raises no notification.
                if (host != value)
                {
                    host = value;
                    base.OnPropertyChanged("Host");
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
                    base.OnPropertyChanged("Port");
                }
            }
        }

        public TlsType SSL
        {
            get
            {
                return sSL;
            }
            set
            {
                if (sSL != value)
                {
                    sSL = value;
                    base.OnPropertyChanged("SSL");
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
                    base.OnPropertyChanged("BindingConfigurationUID");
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
                    base.OnPropertyChanged("AccountCredentialsModel");
                }
            }
        }

        internal override IAccount CreateAccount()
        {
            return new SmtpAccount(this);
        }
    }
}
