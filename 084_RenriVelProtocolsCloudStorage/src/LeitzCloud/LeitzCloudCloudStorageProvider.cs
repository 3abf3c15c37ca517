// Stand-in: the Leitz Cloud provider, a cloud service that can't be reached here (see UnavailableCloudStorageProviderBase);
// it finds no installed desktop client to take a configuration from.
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.LeitzCloud;

public class LeitzCloudCloudStorageProvider : UnavailableCloudStorageProviderBase
{
    public LeitzCloudCloudStorageProvider(IInteractionController interactionController, LeitzCloudAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
    }

    public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider()
    {
        yield break;
    }
}
