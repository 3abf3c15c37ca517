/*
 * Holds the settings of an offline address book account, the server, a binding configuration ID
 * and a credentials model. Each property setter raises a change notification only when the value
 * really differs. CreateAccount turns this configuration into a working OabAccount.
 */
using System;
using RenriVel.Accounts;

namespace RenriVel.Protocols.OfflineAddressBook
{
	/// <summary>
	/// OAB account configuration.
	/// </summary>
	[Serializable]
    public class OabAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
	{
		/// <summary>
		/// Not set by the constructor, so it stays null until assigned through
		/// BindingConfigurationUID.
		/// </summary>
		string bindingConfigurationUID;
		CredentialsModelTypes accountCredentialsModel;
        string server;
		
		/// <summary>
		/// Constructs a new configuration instance.
		/// </summary>
        public OabAccountConfiguration(string accountName, string username, string password,
            bool passwordIsSet, bool enabled, string server, int priority)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
		{
			this.server = server;
		}
		/// <summary>
		/// OAB server name.
		/// </summary>
        public string Server
        {
            get { return server; }
            // Comparing first means assigning the same name raises no Server notification.
            set { if (server != value) { server = value; OnPropertyChanged("Server"); } }
        }
        /// <inheritdoc/>
        public string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set { if (bindingConfigurationUID != value) { bindingConfigurationUID = value; OnPropertyChanged("BindingConfigurationUID"); } }
        }
        /// <inheritdoc/>
        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return accountCredentialsModel; }
            set { if (accountCredentialsModel != value) { accountCredentialsModel = value; OnPropertyChanged("AccountCredentialsModel"); } }
        }
        /// <inheritdoc/>
        internal override IAccount CreateAccount()
        {
            // The account stores this instance, so later property changes are visible to it.
            return new OabAccount(this);
        }
    }
}
