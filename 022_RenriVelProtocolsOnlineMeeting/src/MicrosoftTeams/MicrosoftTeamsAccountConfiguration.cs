using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
    /// <summary>
    /// Account configuration for Microsoft Teams online meeting integration.
    /// </summary>
    public class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase, IAccountConfigurationWithEmailAddress
    {
        // ------- IAccountConfiguration -------

        /// <summary>
        /// Gets a value that indicates the account name.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => "Microsoft Teams"; set { } }

        /// <summary>
        /// Gets a value that indicates the account provider name.
        /// </summary>
        public override string ProviderName => "Microsoft Teams";

        // ------- IAccountConfigurationWithEmailAddress --------

        /// <summary>
        /// Email address of the account.
        /// </summary>
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                // String equality compares by value, so assigning the same address, or null when
                // it is already null, returns early and raises no change notification.
                if (emailAddress == value)
                    return;
                // The field is stored before notifying, so handlers that read EmailAddress in
                // response see the new address.
                emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        /// <summary>
        /// Creates an <see cref="IAccount"/> using the current account configuration.
        /// </summary>
        /// <param name="localDataStore">Data store located on the local machine.</param>
        /// <param name="roamingDataStore">Data store that may be located on a remote environment.</param>
        /// <param name="bindingAccount">Current binded account.</param>
        /// <param name="interactionController">Interaction controller.</param>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            // Only the interaction controller and this configuration instance are passed to the
            // provider; the data stores and binding account are not used here.
            return new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
        }
    }
}
