/*
 * Holds the GoToMeeting account settings: the account name is fixed, and account creation builds a
 * GoToMeetingOnlineMeetingProvider bound to this configuration and the interaction controller,
 * with both data stores and the binding account left unused.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.Resources;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.GoToMeeting;

public class GoToMeetingAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <summary>
    /// The name is excluded from JSON and its setter discards values, so deserialized data cannot
    /// replace the fixed name.
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "GoToMeeting"; set { } }
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new GoToMeetingOnlineMeetingProvider(interactionController, this);
    }
}
