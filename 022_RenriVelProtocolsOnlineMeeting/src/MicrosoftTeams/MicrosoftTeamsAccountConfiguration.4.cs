/*
 * Holds the Microsoft Teams account settings: an email address, a chosen default meeting provider
 * and a display name derived from that provider. The two settable properties raise change
 * notifications only when their value actually changes, and CreateAccount builds the provider
 * object from this configuration.
 */
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams
{
    public partial class MicrosoftTeamsAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <summary>
        /// Account configuration name
        /// </summary>
        [JsonIgnore]
        public override string AccountName
        {
            // Maps the effective provider to a display name, and unknown or unmapped values give
            // an empty string; for example, a never-set provider resolves to teamsForBusiness and
            // yields "Microsoft Teams".
            get => DefaultProvider switch
            {
                OnlineMeetingProvider.unknown => string.Empty,
                OnlineMeetingProvider.skypeForBusiness => "Skype for Business",
                OnlineMeetingProvider.skypeForConsumer => "Skype",
                OnlineMeetingProvider.teamsForBusiness => "Microsoft Teams",
                _ => string.Empty,
            };
            // Assignments are discarded, so the name always follows DefaultProvider.
            set { }
        }

        /// <summary>
        /// Provider name
        /// </summary>
        public override string ProviderName => "Microsoft Teams";

        /// <summary>
        /// Email address related to the microsoft account.
        /// </summary>
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                // Skipping equal values avoids raising a change notification when nothing changed.
                if (emailAddress == value)
                    return;

                emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        /// <summary>
        /// Default online meeting provider
        /// </summary>
        public OnlineMeetingProvider DefaultProvider
        {
            // A null backing field means no provider was chosen and reads as teamsForBusiness.
            get => defaultProvider ?? OnlineMeetingProvider.teamsForBusiness;
            set
            {
                // Compares against the nullable field, so assigning teamsForBusiness while unset
                // still stores it and notifies, although the getter's result is unchanged.
                if (defaultProvider == value)
                    return;

                defaultProvider = value;
                OnPropertyChanged(nameof(DefaultProvider));
            }
        }

        /// <summary>
        /// Create account
        /// </summary>
        /// <param name="localDataStore">Local data store</param>
        /// <param name="roamingDataStore">Roaming data store</param>
        /// <param name="bindingAccount">Binding account</param>
        /// <param name="interactionController">Interaction controller</param>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController? interactionController)
        {
            // Only the interaction controller and this configuration instance are passed on.
            return new MicrosoftTeamsOnlineMeetingProvider(interactionController, this);
        }
    }
}
