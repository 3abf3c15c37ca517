/*
 * Supplies an online-meeting provider configuration whose display name is a fixed localized string
 * and which builds its account from this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;

using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Vivomeetings;

public class VivomeetingsAccountConfiguration : OnlineMeetingProviderConfigurationBase {
    [JsonIgnore]
    public override string AccountName {
        get => Strings.M_PROTOCOLS_ONLINEMEETING_VIVOMEETINGS_NAME;
        // Assigned values are discarded, so the name always comes from the resources.
        set {
        }
    }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController) {
        // Only the interaction controller and this configuration reach the provider.
        return new VivomeetingsOnlineMeetingProvider(interactionController, this);
    }
}
