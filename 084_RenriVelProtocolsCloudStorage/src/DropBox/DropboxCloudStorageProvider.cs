// Stand-in: the Dropbox provider, a cloud service that can't be reached here (see UnavailableCloudStorageProviderBase);
// it finds no installed desktop client to take a configuration from.
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.DropBox;

public class DropboxCloudStorageProvider : UnavailableCloudStorageProviderBase
{
    public DropboxCloudStorageProvider(IInteractionController interactionController, DropboxAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
    }

    public static IEnumerable<ICloudStorageAccountConfiguration> LoadConfigurationFromInstalledProvider(Settings.Settings settings)
    {
        yield break;
    }
}
