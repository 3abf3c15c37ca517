using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
    /// <summary>
    /// Defines the account configuration that can be utilized to configure a Microsoft Teams account.
    /// </summary>
    public partial class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <inheritdoc/>
        [JsonIgnore]
        public override string AccountName { get => "Microsoft Teams"; set { } }

        /// <inheritdoc/>
        public override string ProviderName => "Microsoft Teams";

        /// <summary>
        /// Gets or sets the email address representing the account's primary email address associated with the Microsoft Teams account.
        /// </summary>
        public string? EmailAddress
        {
            get => emailAddress;
            set
            {
                // Assigning the current value again returns early, so no change notification is
                // raised for a write that changes nothing.
                if (emailAddress == value)
                {
                    return;
                }

                emailAddress = value;

                // The notification follows the assignment, so listeners that read EmailAddress get
                // the new value.
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        /// <inheritdoc/>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            // Only the interaction controller and this configuration reach the provider; the local
            // and roaming data stores and the binding account go unused, so settings kept there
            // are not seen by the created account.
            return new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
        }
    }
}
