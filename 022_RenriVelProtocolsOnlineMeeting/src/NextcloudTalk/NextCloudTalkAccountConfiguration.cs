/*
 * Describes the Nextcloud Talk meeting account and builds its provider.
 */
namespace RenriVel.Protocols.OnlineMeeting.NextcloudTalk;

public class NextCloudTalkAccountConfiguration : OnlineMeetingProviderConfigurationBase
{
    /// <summary>
    /// The setter discards assigned values, so the name always reads "NextcloudTalk".
    /// </summary>
    public override string AccountName { get { return "NextcloudTalk"; } set { } }

    public override Accounts.IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, Accounts.IBindingAccount bindingAccount, Accounts.IInteractionController interactionController)
    {
        // Each call returns a new provider that holds this configuration.
        return new NextCloudTalkOnlineMeetingProvider(interactionController, this);
    }
}
