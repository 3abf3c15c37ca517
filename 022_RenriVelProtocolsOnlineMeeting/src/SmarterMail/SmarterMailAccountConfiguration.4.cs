/*
 * Stores the settings for a SmarterMail online-meeting account and builds the meeting provider
 * from them. CreateAccount hands this same object to SmarterMailOnlineMeetingProvider, which reads
 * ServerRoot to build its request and meeting addresses. BindingConfigurationUID and
 * OnlineMeetingEnabled store a new value and raise a change notification only when the value
 * actually differs.
 */
using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailAccountConfiguration : OnlineMeetingProviderConfigurationBase, IBindableAccountConfiguration
    {
        /// <summary>
        /// Starts as true, so a newly created configuration is enabled until something sets it
        /// otherwise.
        /// </summary>
        private Boolean onlineMeetingEnabled = true;
        private String? bindingConfigurationUID;

        public Boolean OnlineMeetingEnabled
        {
            get => this.onlineMeetingEnabled;
            set
            {
                if (this.onlineMeetingEnabled != value)
                {
                    this.onlineMeetingEnabled = value;
                    this.OnPropertyChanged(nameof(this.Enabled));
                }
            }
        }

        /// <summary>
        /// The name is fixed, and the setter discards any value assigned to it.
        /// </summary>
        public override String AccountName
        {
            get => "SmarterMail";
            set
            {
            }
        }

        public String? BindingConfigurationUID
        {
            get => this.bindingConfigurationUID;
            set
            {
                // Returning on an equal value, including null replacing null, keeps listeners from
                // being notified when nothing changed.
                if (this.bindingConfigurationUID == value)
                {
                    return;
                }

                this.bindingConfigurationUID = value;
                this.OnPropertyChanged(nameof(this.BindingConfigurationUID));
            }
        }

        /// <summary>
        /// The provider appends paths that begin with "/" to this value. An empty value leaves the
        /// provider without a usable base address.
        /// </summary>
        public String ServerRoot
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// Always reports UseAccountDefaults, and the setter discards any value assigned to it.
        /// </summary>
        public CredentialsModelTypes AccountCredentialsModel
        {
            get => CredentialsModelTypes.UseAccountDefaults;
            set
            {
            }
        }

        public override IAccount CreateAccount(DataStore dataStore, DataStore appDataStore, IBindingAccount? bindingAccount, IInteractionController interactionController)
        {
            return new SmarterMailOnlineMeetingProvider(interactionController, bindingAccount, this);
        }

        public override bool Equals(Object? obj)
        {
            return this.Equals(obj as SmarterMailAccountConfiguration);
        }

        /// <summary>
        /// Two configurations count as equal when their credential usernames and ServerRoot values
        /// match. The password and the binding UID play no part in the comparison.
        /// </summary>
        public Boolean Equals(SmarterMailAccountConfiguration? other)
        {
            if (other == null)
            {
                return false;
            }

            return
                this.Credentials.Username == other.Credentials.Username &&
                this.ServerRoot == other.ServerRoot;
        }

        public override Int32 GetHashCode()
        {
            return HashCode.Combine(this.AccountName, this.Credentials, this.ServerRoot);
        }
    }
}
