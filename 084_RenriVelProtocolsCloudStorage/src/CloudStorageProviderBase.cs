// The common base of the cloud storage providers (ownCloud, IceWarp, ...), which the first commit names but
// does not hold: an account over the provider's configuration with the protocol log, HTTP client and
// credential handling its providers use; each provider shares, uploads and downloads files itself.
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.Progress;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.CloudStorage;

public abstract class CloudStorageProviderBase : AccountBase, ICloudStorageProvider
{
    protected readonly IInteractionController interactionController;
    protected readonly CloudStorageProviderConfigurationBase baseConfiguration;
    /// <summary>The account's protocol log, or null when logging is off.</summary>
    protected readonly TextWriter? loggingWriter;
    /// <summary>An HTTP client writing to the protocol log; providers set its base address.</summary>
    protected HttpClient httpClient;

    protected CloudStorageProviderBase(IInteractionController interactionController, CloudStorageProviderConfigurationBase configuration)
        : base(null!, configuration, interactionController)
    {
        this.interactionController = interactionController;
        baseConfiguration = configuration;
        loggingWriter = interactionController.GetProtocolLog(configuration);
        httpClient = interactionController.CreateHttpClient(null, loggingWriter, false, true, false, null);
    }

    public override AccountType AccountType => AccountType.CloudStorage;

    public virtual string ProviderName => baseConfiguration.ProviderName;

    public virtual string DisplayName => baseConfiguration.AccountName;

    /// <summary>The signed-in user, as a subtitle under the provider's name.</summary>
    public virtual string DisplayNameSubtitle => baseConfiguration.Credentials?.Username ?? string.Empty;

    public new ICloudStorageAccountConfiguration Configuration => baseConfiguration;

    /// <summary>
    /// Makes sure credentials are at hand, asking the user (through the credentials) when none are saved or when
    /// reacquire is set. False when none could be had.
    /// </summary>
    public virtual bool AcquireCredentials(bool reacquire = false)
    {
        return Credentials(CancellationToken.None, reacquire) != null;
    }

    /// <summary>
    /// The account's credentials, asked anew from the user when reacquire is set or none are saved; null when none
    /// could be had or the operation was cancelled.
    /// </summary>
    protected new Credentials? Credentials(CancellationToken cancellationToken, bool reacquire)
    {
        var credentials = base.Credentials;
        if ((reacquire || !credentials.PasswordIsSet)
            && !credentials.ReacquireCredentials(login => { login(); return true; }, cancellationToken, string.Empty, reacquire))
            return null;
        return cancellationToken.IsCancellationRequested ? null : credentials;
    }

    /// <summary>Forgets the credentials held for the account, so the next request asks again.</summary>
    public virtual void ClearSavedCredentials() => base.Credentials.Clear();

    /// <summary>Whether the file lies in the provider's local folder.</summary>
    public virtual bool IsFileInCloudStorage(string fullFilePath)
    {
        string root = baseConfiguration.ProviderRootPath;
        if (string.IsNullOrWhiteSpace(root) || string.IsNullOrWhiteSpace(fullFilePath))
            return false;
        root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(fullFilePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    public abstract Common.Capabilities SupportedCapabilities { get; }

    public abstract Task<SharedLink?> CreateShareableLinkAsync(string fullFilePath, CancellationToken cancellationToken);

    public abstract Task<SharedLink?> UploadAsync(string fileName, Stream stream, CloudStorageActionProgress progress, CancellationToken cancellationToken);

    public abstract Task<SharedLink?> SetPasswordProtection(SharedLink existingLink, string? newPassword, CancellationToken cancellationToken);

    public abstract Task<SharedLink?> SetExpirationDate(SharedLink existingLink, DateTime? expirationDate, CancellationToken cancellationToken);

    public abstract Task<Stream?> DownloadAsync(SharedLink existingLink, CancellationToken cancellationToken);

    /// <summary>Documents can be edited in the cloud only where the provider supports it.</summary>
    public virtual bool CanEditDocument(string filename) => SupportedCapabilities.HasFlag(Common.Capabilities.EditDocuments);

    public abstract Task<SharedLink?> SetFileEditRights(SharedLink existingLink, bool canEdit, CancellationToken cancellationToken);

    protected override void GoOnlineInt()
    {
    }

    protected override void GoOfflineInt(OfflineReason reason)
    {
    }

    public override void Dispose()
    {
        httpClient.Dispose();
        base.Dispose();
    }
}
