/*
 * Zoom configuration whose AccountName is fixed to "Zoom" and ignores assignment. The inherited
 * ProviderName and equality checks therefore see that name.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Input;
using System.Text.Json.Serialization;
using RenriVel.Attributes;

namespace RenriVel.Protocols.OnlineMeeting.Zoom
{
    public class ZoomAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <summary>
        /// Display name of the account.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => "Zoom"; set { } }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController interactionController)
        {
            // The data stores and binding account are unused, and the provider is built from the
            // interaction controller and this configuration.
            return new ZoomOnlineMeetingProvider(interactionController, this);
        }
    }
}
