/*
 * Supplies Zoom account settings, reporting a fixed account name and creating a Zoom provider tied
 * to this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Zoom
{
    public class ZoomAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        [JsonIgnore]
        public override string AccountName
        {
            get
            {
                return "Zoom";
            }
            // Assigned values are discarded, so the name stays fixed.
            set
            {
            }
        }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, 
            IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            // Passes this configuration instance itself to the provider.
            return new ZoomOnlineMeetingProvider(interactionController, this);
        }
    }
}
