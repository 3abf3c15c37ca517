/*
 * Holds the serializable settings of an SMTP account: host, port, TLS mode, binding configuration
 * UID and credentials model. Each setter stores a new value and raises a property change only when
 * the value differs, so assigning the same value again stays silent. AccountName falls back to
 * Host when no name is stored. CreateAccount turns this configuration into a live SmtpAccount,
 * using a controller obtained from the factory for this configuration.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Folders;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule;
using RenriVel.Threading;

namespace RenriVel.Protocols.Smtp
{
    /// <summary>
    /// Configuration of SMTP account.
    /// </summary>
    [Serializable]
    public sealed class SmtpAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        #region Fields

        private string host;
        private int port;
        private TlsType sSL;
        /// <summary>
        /// The constructor does not set this field, so it stays null until the property is
        /// assigned.
        /// </summary>
        private string bindingConfigurationUID;
        /// <summary>
        /// SmtpAccount reads this value to choose between this configuration's credentials and
        /// those of the binding account.
        /// </summary>
        private CredentialsModelTypes accountCredentialsModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpAccountConfiguration"/> class.
        /// </summary>
        public SmtpAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled,
            int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
        }

        #endregion

        #region Properties

        public override string AccountName
        {
            get
            {
                // For example, with an empty stored name and Host set to "mail1", the getter
                // returns "mail1". Null and empty names are treated the same way.
                string str = base.AccountName;
                if (!string.IsNullOrEmpty(str))
                    return str;

                return Host;
            }
            // The setter stores the name unchanged, so assigning an empty name makes the getter
            // return Host again.
            set { base.AccountName = value; }
        }

        public string Host
        {
            get { return host; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no event.
                if (host != value)
                {
                    host = value;
                    OnPropertyChanged("Host");
                }
            }
        }

        public int Port
        {
            get { return port; }
            set
            {
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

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

        public override AccountType AccountType
        {
            get { return AccountType.Smtp; }
        }

        #endregion

        public override string ProtocolName
        {
            get { return "SMTP"; }
        }

        protected override IAccount CreateAccount(DataStore dataStore, IBindingAccount bindingAccount, IInteractionControllerFactory controllerFactory)
        {
            // The controller is requested for this configuration, and the new account keeps this
            // instance as its Configuration.
            return new SmtpAccount(bindingAccount, this, controllerFactory.GetController(this));
        }
    }
}
