/*
 * Builds a Webex meeting provider from this configuration and the interaction controller; the data
 * stores and binding account go unused.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Webex;

public class WebexAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <summary>
    /// Not serialized; the setter discards values, so the name always reads "Webex".
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "Webex"; set { } }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new WebexOnlineMeetingProvider(interactionController, this);
    }
}
