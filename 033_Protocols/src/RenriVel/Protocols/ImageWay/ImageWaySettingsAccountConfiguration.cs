namespace RenriVel.Protocols.ImageWay
{
    using System.Text.Json.Serialization;
    using RenriVel.Accounts;
    using RenriVel.Storage.Data;

    /// <summary>
    /// Describes a stored ImageWaySettingsAccount configuration.
    /// </summary>
    public class ImageWaySettingsAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        /// <summary>
        /// Binding IAccount configuration UID.
        /// </summary>
        protected string? bindingConfigurationUID;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWaySettingsAccountConfiguration"/> class.
        /// </summary>
        public ImageWaySettingsAccountConfiguration()
            : this(string.Empty, CredentialsConfiguration.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWaySettingsAccountConfiguration"/> class.
        /// </summary>
        /// <param name="accountName">
        /// Name of the account.
        /// </param>
        /// <param name="credentials">
        /// CredentialsConfiguration to use.
        /// </param>
        public ImageWaySettingsAccountConfiguration(string accountName, CredentialsConfiguration credentials)
            : base(accountName, credentials, true, 0)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the UID which represents binding IAccount configuration.
        /// </summary>
        public string? BindingConfigurationUID
        {
            // Returns null until a binding account has been assigned.
            get
            {
                return bindingConfigurationUID;
            }

            set
            {
                // Skipping equal values avoids raising PropertyChanged, and with it a save of the
                // configuration, when nothing changed.
                if (bindingConfigurationUID == value)
                {
                    return;
                }

                this.bindingConfigurationUID = value;
                // Raised after the field is stored, so handlers read the new value.
                OnPropertyChanged(nameof(BindingConfigurationUID));
            }
        }

        /// <summary>
        /// Gets or sets the CredentialsModelTypes used to obtain username and password for this account.
        /// </summary>
        [JsonIgnore]
        public CredentialsModelTypes AccountCredentialsModel
        {
            // This account type always uses the user-credentials model. The setter discards any
            // value, and JsonIgnore keeps the property out of stored JSON.
            get => CredentialsModelTypes.UseAccountDefaults;
            set
            {
            }
        }

        /// <summary>
        /// Gets the account type as a AccountType enumeration value.
        /// </summary>
        [JsonIgnore]
        public override AccountType AccountType => AccountType.Mail;

        /// <summary>
        /// Gets protocol name used by this IAccount.
        /// </summary>
        [JsonIgnore]
        public override string ProtocolName => "ImageWay";

        #endregion

        #region methods

        /// <summary>
        /// Creates a IAccount from this IAccountConfiguration.
        /// </summary>
        /// <param name="localDataStore">
        /// Local data store where IAccount is to be stored.
        /// </param>
        /// <param name="roamingDataStore">
        /// Roaming data store where IAccount is to be stored.
        /// </param>
        /// <param name="bindingAccount">
        /// A IBindingAccount instance.
        /// </param>
        /// <param name="interactionController">
        /// A IInteractionController instance.
        /// </param>
        /// <returns>
        /// IAccount crated from this account configuration.
        /// </returns>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
            IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            // The data stores are not used. The account keeps this configuration instance, so
            // later property changes reach it through PropertyChanged.
            return new ImageWaySettingsAccount(bindingAccount, this, interactionController);
        }

        #endregion
    }
}
