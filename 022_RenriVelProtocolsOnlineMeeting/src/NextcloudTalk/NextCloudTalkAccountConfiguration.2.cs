/*
 * Gives this configuration a fixed account name and creates a new meeting provider from the
 * interaction controller and this configuration.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;


namespace RenriVel.Protocols.OnlineMeeting.NextcloudTalk;


public class NextCloudTalkAccountConfiguration : OnlineMeetingProviderConfigurationBase
{

    public override string AccountName
    {
        get => "NextcloudTalk";

        // Assignments are discarded, so AccountName always reads "NextcloudTalk".
        set { }
    }

    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new NextCloudTalkOnlineMeetingProvider(
            interactionController,
            this);
    }
}
