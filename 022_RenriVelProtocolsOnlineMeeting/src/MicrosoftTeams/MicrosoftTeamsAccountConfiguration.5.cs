/*
 * Holds the Microsoft Teams settings for an online meeting provider: fixed names, of which
 * AccountName is never serialized and ignores assignment, plus an email address that raises change
 * notification. CreateAccount builds a provider from this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.OnlineMeeting.Google;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

/// <summary>
/// Provides configuration data for the Microsoft Teams account.
/// </summary>
public partial class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <inheritdoc/>
    [JsonIgnore]
    public override string AccountName { get => "Microsoft Teams"; set { } }

    /// <inheritdoc/>
    public override string ProviderName => "Microsoft Teams";

    /// <summary>
    /// Gets the user email address.
    /// </summary>
    public string EmailAddress
    {
        get => emailAddress;
        set
        {
            // Returning early on an equal string means assigning the same value raises no
            // notification.
            if (emailAddress == value) return;

            emailAddress = value;
            OnPropertyChanged(nameof(EmailAddress));
        }
    }

    /// <inheritdoc/>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        // The data stores and binding account go unused; the provider receives only the controller
        // and this configuration instance.
        return new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
    }
}
