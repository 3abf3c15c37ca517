// Stand-in: the Google Drive provider, a cloud service that can't be reached here (see UnavailableCloudStorageProviderBase);
// it finds no installed desktop client to take a configuration from.
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.GoogleDrive;

public class GoogleDriveCloudStorageProvider : UnavailableCloudStorageProviderBase
{
    public GoogleDriveCloudStorageProvider(IInteractionController interactionController, GoogleDriveAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
    }

    public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider(Settings.Settings settings)
    {
        yield break;
    }
}
