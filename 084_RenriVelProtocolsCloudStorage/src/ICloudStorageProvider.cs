/*
 * Contract that each cloud storage provider implements as an account. It covers naming, access to
 * its configuration, credential acquisition and clearing, and checks whether a local path belongs
 * to the storage. It also defines asynchronous upload, download and link operations that each
 * return a SharedLink or stream.
 */
using RenriVel.Accounts;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Protocols.CloudStorage.Progress;
using System;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;

namespace RenriVel.Protocols.CloudStorage
{
    /// <summary>
    /// Defines the <see cref="ICloudStorageProvider" />.
    /// </summary>
    public interface ICloudStorageProvider : IAccount, IDisposable
    {
        string ProviderName { get; }
        string DisplayName { get; }
        string DisplayNameSubtitle { get; }
        ICloudStorageAccountConfiguration Configuration { get; }
        /// <summary>
        /// Passing reacquire = true asks for fresh credentials even when some are already held. The
        /// bool reports success.
        /// </summary>
        bool AcquireCredentials(bool reacquire = false);
        void ClearSavedCredentials();
        /// <summary>
        /// Callers use this to test a full path before choosing the provider for it.
        /// </summary>
        bool IsFileInCloudStorage(string fullFilePath);
        Task<SharedLink> CreateShareableLinkAsync(string fullFilePath, System.Threading.CancellationToken cancellationToken);
        Task<SharedLink> UploadAsync(string fileName, Stream stream, CloudStorageActionProgress progress, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// The Capabilities flags match the SetPasswordProtection, SetExpirationDate and
        /// SetFileEditRights operations.
        /// </summary>
        Common.Capabilities SupportedCapabilities { get; }
        Task<SharedLink> SetPasswordProtection(SharedLink existingLink, string newPassword, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// A null expirationDate is allowed by the nullable type.
        /// </summary>
        Task<SharedLink> SetExpirationDate(SharedLink existingLink, DateTime? expirationDate, System.Threading.CancellationToken cancellationToken);
        Task<Stream> DownloadAsync(SharedLink existingLink, System.Threading.CancellationToken cancellationToken);
        bool CanEditDocument(string filename);
        Task<SharedLink> SetFileEditRights(SharedLink existingLink, bool canEdit, System.Threading.CancellationToken cancellationToken);
    }
}
