/*
 * Holds the settings for a SmarterMail online-meeting account: a toggle for online meetings and a
 * binding UID, both raising change notifications only when their value actually changes. It turns
 * itself into a SmarterMailOnlineMeetingProvider, and two configurations count as equal by
 * username and server root.
 */
using System;
using System.Runtime.CompilerServices;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Protocols;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
    /// <summary>
    /// Represents an account configuration for an SmarterMail-based 
    /// calendar account.
    /// </summary>
    public class SmarterMailAccountConfiguration : OnlineMeetingProviderConfigurationBase, IBindableAccountConfiguration
    {

        #region Properties

        public bool OnlineMeetingEnabled
        {
            get => onlineMeetingEnabled;
            set
            {
                if (onlineMeetingEnabled != value)
                {
                    onlineMeetingEnabled = value;
                    // Listeners receive the name "Enabled" rather than this property's own name,
                    // so bindings must watch that name.
                    OnPropertyChanged("Enabled");
                }
            }
        }

        /// <inheritdoc />
        public override string AccountName { get => ProviderType.ToString(); set { } }

        /// <inheritdoc />
        public string BindingConfigurationUID { get => bindingConfigurationUID; set { if (bindingConfigurationUID == value) return; bindingConfigurationUID = value; OnPropertyChanged(); } }

        /// <inheritdoc />
        public CredentialsModelTypes AccountCredentialsModel { get => CredentialsModelTypes.Password; set { } }



        #endregion Properties



        #region Methods

        /// <inheritdoc />
        public override IAccount CreateAccount(
            DataStore localDataStore,
            DataStore roamingDataStore,
            IBindingAccount bindingAccount,
            IInteractionController? interactionController)
        {
            // Neither data store is passed on; the provider gets only the interaction controller,
            // the binding account and this configuration.
            return new SmarterMailOnlineMeetingProvider(
                interactionController,
                bindingAccount,
                this);
        }

        /// <summary>
        /// Any object that is not a SmarterMailAccountConfiguration casts to null and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object? other) => Equals(other as SmarterMailAccountConfiguration);
        public bool Equals(SmarterMailAccountConfiguration? other)
        {
            if (other == null)
                return false;

            // Other settings, such as OnlineMeetingEnabled or the binding UID, play no part in
            // equality.
            return Credentials.Username == other.Credentials.Username && ServerRoot == other.ServerRoot;
        }
        /// <summary>
        /// AccountName here is the text form of ProviderType, and Credentials is hashed as a whole
        /// object rather than by its username.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(AccountName, Credentials, ServerRoot);
        #endregion Methods
    }
}
