using RenriVel.Accounts;
using RenriVel.Storage.Data;

using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Webex
{
    /// <summary>
    /// Webex account configuration.
    /// </summary>
    public class WebexAccountConfiguration
        : OnlineMeetingProviderConfigurationBase
    {
        /// <summary>
        /// Account name.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => "Webex"; set { } }

        /// <summary>
        /// Creates new account with credentials from specified
        /// configuration using specified data store.
        /// </summary>
        /// <param name="localDataStore">Local data store.</param>
        /// <param name="roamingDataStore">Roaming data store.</param>
        /// <param name="bindingAccount">Binding account.</param>
        /// <param name="interactionController">
        /// Interaction controller.
        /// </param>
        /// <returns>Created account instance.</returns>
        public override IAccount CreateAccount(
            DataStore localDataStore,
            DataStore roamingDataStore,
            IBindingAccount bindingAccount,
            IInteractionController interactionController)
        {
            // Each call builds a new provider from the interaction controller and this
            // configuration alone, so the provider takes its settings from this object rather than
            // from either data store or the binding account. The account name it reports is always
            // "Webex", because the setter ignores assigned values and the name is never
            // serialized.
            return new WebexOnlineMeetingProvider(
                interactionController,
                this);
        }
    }
}
