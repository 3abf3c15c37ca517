/*
 * Zoom provider configuration. Its account name is fixed as "Zoom" and ignores assignment, and
 * creating an account returns a Zoom provider built from the interaction controller and this
 * configuration.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.Zoom;

public class ZoomAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
	#region IAccountConfiguration

	[JsonIgnore]
	public override string AccountName
	{
		get
		{
			return "Zoom";
		}
		set
		{
		}
	}

	public override IAccount? CreateAccount(
		DataStore localDataStore,
		DataStore roamingDataStore,
		IBindingAccount? bindingAccount,
		IInteractionController? interactionController)
	{
		return new ZoomOnlineMeetingProvider(interactionController, this);
	}

	#endregion
}
