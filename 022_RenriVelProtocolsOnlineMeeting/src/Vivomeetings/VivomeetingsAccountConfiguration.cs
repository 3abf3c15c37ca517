/*
 * Configures the Vivomeetings online meeting provider with a fixed account name and builds that
 * provider from this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.FreeBusy;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Storage.Data;
using IInteractionController = RenriVel.Accounts.IInteractionController;
using System.Net.Http;
using RenriVel.Protocols.Caldav;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Vivomeetings
{
	public class VivomeetingsAccountConfiguration : OnlineMeetingProviderConfigurationBase
	{

		/// <summary>
		/// The name is constant, so it is left out of JSON.
		/// </summary>
		[JsonIgnore]
		public override string AccountName { 
			get
			{
				return "Vivomeetings";
			}
			// Assigned values are discarded, so the getter keeps returning the same name.
			set
			{
			} 
		}

		public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			// Hands the interaction controller and this configuration object to the new provider.
			return new VivomeetingsOnlineMeetingProvider(interactionController, this);
		}
	}
}
