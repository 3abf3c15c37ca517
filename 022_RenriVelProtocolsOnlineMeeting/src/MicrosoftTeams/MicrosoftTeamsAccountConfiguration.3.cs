/*
 * Holds the settings for a Teams-style meeting account, raising change notifications when the
 * email address or default provider changes. The display account name is derived from the
 * effective default provider, and CreateAccount hands this configuration to a new provider object.
 */
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
    public partial class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <summary>
        /// Excluded from JSON because it is always recomputed from DefaultProvider; assignments are
        /// discarded by the empty setter.
        /// </summary>
        [JsonIgnore()]
        public override string AccountName
        {
            get
            {
                return DefaultProvider switch
                {
                    OnlineMeetingProvider.unknown => string.Empty,
                    OnlineMeetingProvider.skypeForBusiness => "Skype for Business",
                    OnlineMeetingProvider.skypeForConsumer => "Skype",
                    OnlineMeetingProvider.teamsForBusiness => "Microsoft Teams",
                    _ => string.Empty,
                };
            }
            set { }
        }

        public override string ProviderName => "Microsoft Teams";

        public string EmailAddress
        {
            get
            {
                return this.emailAddress;
            }
            set
            {
                // Skipping equal values stops redundant change notifications.
                if (this.emailAddress == value) { return; }
                this.emailAddress = value;
                this.OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public OnlineMeetingProvider DefaultProvider
        {
            get
            {
                // An unset field reads as teamsForBusiness, yet assigning teamsForBusiness still
                // notifies, since the comparison uses the null backing field.
                return this.defaultProvider ?? OnlineMeetingProvider.teamsForBusiness;
            }
            set
            {
                if (this.defaultProvider == value) { return; }
                this.defaultProvider = value;
                this.OnPropertyChanged(nameof(DefaultProvider));
            }
        }

        public override Accounts.IAccount CreateAccount(
            Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, Accounts.IBindingAccount bindingAccount, Accounts.IInteractionController interactionController)
        {
            // Only the interaction controller and this configuration are passed; both data stores
            // and the binding account go unused.
            return new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
        }
    }
}
