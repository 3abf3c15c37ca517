using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OnlineMeeting.NextcloudTalk
{
    /// <summary>
    /// Account configuration for the Nextcloud Talk Online Meeting provider.
    /// </summary>
    public class NextCloudTalkAccountConfiguration : OnlineMeetingProviderConfigurationBase
    {
        /// <inheritdoc/>
        public override string AccountName { get => "NextcloudTalk"; set { } }

        /// <inheritdoc/>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
            => new NextcloudTalkOnlineMeetingProvider(interactionController, this);

        /// <summary>
        /// The server root of the Nextcloud server.
        /// </summary>
        public string ServerRoot { get; set; } = string.Empty;
    }
}
