/*
 * Configures a GoToMeeting online meeting provider: the account name is fixed, and creating an
 * account builds a GoToMeetingOnlineMeetingProvider from the interaction controller and this
 * configuration, ignoring both data stores and the binding account.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.Authentication;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application.Calendar;
using RenriVel.Storage.Application.Event;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.GoToMeeting
{
    public class GoToMeetingAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <summary>
        /// The setter discards writes, so the fixed name is kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => "GoToMeeting"; set { } }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new GoToMeetingOnlineMeetingProvider(interactionController, this);
        }
    }
}
