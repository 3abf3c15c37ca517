/*
 * Holds settings for an online meeting account, an email address and a chosen provider, raising a
 * change notification only when a value actually changes. The displayed account name is derived
 * from the provider, and account creation hands this configuration to a new provider object.
 */
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;

public class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    private string emailAddress;
    /// <summary>
    /// Null means no provider was ever set, so the getter reports teamsForBusiness; setting
    /// teamsForBusiness explicitly still stores it and notifies.
    /// </summary>
    private OnlineMeetingProvider? defaultProvider;


    [JsonIgnore]
    public override string AccountName
    {
        // unknown and any unlisted value both yield an empty name.
        get => DefaultProvider switch
        {
            OnlineMeetingProvider.unknown => string.Empty,
            OnlineMeetingProvider.skypeForBusiness => "Skype for Business",
            OnlineMeetingProvider.skypeForConsumer => "Skype",
            OnlineMeetingProvider.teamsForBusiness => "Microsoft Teams",
            _ => string.Empty
        };
        // Assignments are ignored because the name always follows DefaultProvider.
        set { }
    }

    public override string ProviderName => "Microsoft Teams";

    public string EmailAddress
    {
        get => emailAddress; set
        {
            if (emailAddress == value)
                return;

            emailAddress = value;
            OnPropertyChanged(nameof(EmailAddress));
        }
    }

    public OnlineMeetingProvider DefaultProvider
    {
        get => defaultProvider ?? OnlineMeetingProvider.teamsForBusiness;
        set
        {
            if (defaultProvider == value)
                return;

            defaultProvider = value;
            OnPropertyChanged(nameof(DefaultProvider));
        }
    }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        => new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
}
