// Stand-in: the OneDrive provider, a cloud service that can't be reached here (see UnavailableCloudStorageProviderBase);
// it finds no installed desktop client to take a configuration from.
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.OneDrive;

public class OneDriveCloudStorageProvider : UnavailableCloudStorageProviderBase
{
    public OneDriveCloudStorageProvider(IInteractionController interactionController, OneDriveAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
    }

    public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider(Settings.Settings settings)
    {
        yield break;
    }
}
