/*
 * Holds the settings of a SmarterMail online-meeting account and turns them into a working
 * provider. CreateAccount passes this configuration, the binding account and the interaction
 * controller to a new SmarterMailOnlineMeetingProvider; both data stores go unused. Setters raise
 * change notifications only when the value really changes.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailAccountConfiguration : OnlineMeetingProviderConfigurationBase, IBindableAccountConfiguration
    {
        public bool OnlineMeetingEnabled
        {
            get => onlineMeetingEnabled;
            set
            {
                if (onlineMeetingEnabled != value)
                {
                    onlineMeetingEnabled = value;

                    OnPropertyChanged(nameof(Enabled));
                }
            }
        }
        
        /// <summary>
        /// The name is fixed, and the setter discards any assigned value.
        /// </summary>
        public override string AccountName
        {
            get => "SmarterMail";
            set { }
        }

        public string BindingConfigurationUID
        {
            get => bindingConfigurationUID;
            set
            {
                if (bindingConfigurationUID == value) return;

                bindingConfigurationUID = value;

                OnPropertyChanged(nameof(BindingConfigurationUID));
            }
        }

        /// <summary>
        /// Always reports the service credentials model, and assignments are ignored.
        /// </summary>
        public CredentialsModelTypes AccountCredentialsModel
        {
            get => CredentialsModelTypes.Service;
            set { }
        }

        #region Methods

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore,
            IBindingAccount bindingAccount, IInteractionController interactionController)
            => new SmarterMailOnlineMeetingProvider(interactionController, bindingAccount, this);

        #endregion

        #region IEquatable Implementation

        public override bool Equals(object other) => Equals(other as SmarterMailAccountConfiguration);

        /// <summary>
        /// Configurations match when the credential user name and ServerRoot are both equal; null,
        /// or another type passed through the object overload, never matches.
        /// </summary>
        public bool Equals(SmarterMailAccountConfiguration other)
        {
            if (other == null) return false;

            return Credentials.Username == other.Credentials.Username && ServerRoot == other.ServerRoot;
        }

        public override int GetHashCode() => HashCode.Combine(AccountName, Credentials, ServerRoot);

        #endregion
    }
}
