// Stand-in: the DocFly provider, a cloud service that can't be reached here (see UnavailableCloudStorageProviderBase).
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.DocFly;

public class DocFlyCloudStorageProvider : UnavailableCloudStorageProviderBase
{
    public DocFlyCloudStorageProvider(IInteractionController interactionController, DocFlyAccountConfiguration configuration)
        : base(interactionController, configuration)
    {
    }
}
