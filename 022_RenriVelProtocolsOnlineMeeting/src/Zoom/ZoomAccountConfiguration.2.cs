/*
 * Fixes the account name to a constant and creates a provider from this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;

#nullable enable

namespace RenriVel.Protocols.OnlineMeeting.Zoom
{
    public class ZoomAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        [System.Text.Json.Serialization.JsonIgnore]
        public override string AccountName
        {
            get => "Zoom";
            // Assignments are ignored, so the base class's equality and hashing always see the
            // same name.
            set { } // Not updateable
        }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController? interactionController)
        {
            // Passes this configuration instance, not a copy, to the new provider.
            return new ZoomOnlineMeetingProvider(interactionController, this);
        }
    }
}
