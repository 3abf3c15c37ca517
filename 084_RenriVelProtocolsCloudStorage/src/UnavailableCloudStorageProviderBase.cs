// Stand-in: the common base of the cloud storage providers whose services (Dropbox, Google Drive, OneDrive,
// Leitz Cloud, DocFly) the first commit names but whose clients it does not hold, and which can't be reached
// here. Such a provider shares, uploads and downloads nothing: each request fails with an OperationException.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.Progress;
using OperationException = RenriVel.Storage.Application.OperationException;

namespace RenriVel.Protocols.CloudStorage;

public abstract class UnavailableCloudStorageProviderBase : CloudStorageProviderBase
{
    protected UnavailableCloudStorageProviderBase(IInteractionController interactionController, CloudStorageProviderConfigurationBase configuration)
        : base(interactionController, configuration)
    {
    }

    public override Common.Capabilities SupportedCapabilities => 0;

    private OperationException Unavailable() => new OperationException($"{ProviderName} is not available.");

    public override Task<SharedLink?> CreateShareableLinkAsync(string fullFilePath, CancellationToken cancellationToken) => throw Unavailable();

    public override Task<SharedLink?> UploadAsync(string fileName, Stream stream, CloudStorageActionProgress progress, CancellationToken cancellationToken) => throw Unavailable();

    public override Task<SharedLink?> SetPasswordProtection(SharedLink existingLink, string? newPassword, CancellationToken cancellationToken) => throw Unavailable();

    public override Task<SharedLink?> SetExpirationDate(SharedLink existingLink, DateTime? expirationDate, CancellationToken cancellationToken) => throw Unavailable();

    public override Task<Stream?> DownloadAsync(SharedLink existingLink, CancellationToken cancellationToken) => throw Unavailable();

    public override Task<SharedLink?> SetFileEditRights(SharedLink existingLink, bool canEdit, CancellationToken cancellationToken) => throw Unavailable();
}
