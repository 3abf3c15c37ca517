/*
 * Configures a Microsoft Teams meeting account whose names are fixed and whose only stored setting
 * is the email address, which raises change notification. CreateAccount passes this configuration
 * and the interaction controller to a new provider, ignoring both data stores and the binding
 * account.
 */
using RenriVel.Storage.Data;
using RenriVel.Accounts;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

/// <summary>
/// account configuration for Microsoft Teams.
/// </summary>
public class MicrosoftTeamsAccountConfiguration
	: OnlineMeetingProviderConfigurationBase, IAccountConfigurationWithEmailAddress
{
	#region properties

	/// <inheritdoc />
	[JsonIgnore]
	public override string AccountName
	{
		get => "Microsoft Teams";
		// The empty setter discards assigned values, so the name stays constant.
		set {}
	}

	/// <inheritdoc />
	public override string ProviderName
		=> "Microsoft Teams";

	/// <inheritdoc />
	public string EmailAddress
	{
		get => emailAddress;
		set
		{
			// Returning early on an equal value avoids needless change notifications.
			if (emailAddress == value) return;
			emailAddress = value;
			OnPropertyChanged();
		}
	}

	#endregion

	/// <inheritdoc />
	public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController? interactionController)
		=> new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
}
