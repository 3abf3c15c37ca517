/*
 * Holds the shared state of the cloud storage manager: a lazily resolved application path
 * provider, per-caller lists of callback and cancellation URLs, and a sorted map from each
 * provider to its account configuration. The path provider supplies the user directory in which
 * GetContainer opens the "cloud_providers" settings container for credentials. The nested JSON
 * source-generation context registers the account configuration types for System.Text.Json
 * serialization.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;

using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Settings;
using RenriVel.Storage;

using RegExtract;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    /// <inheritdoc cref="ICloudStorageManager" />
    public partial class CloudStorageManager : ICloudStorageManager, IDisposable
    {
        /// <summary>
        /// Cached after the first lookup that finds an implementation; while it stays null, each
        /// access repeats the lookup.
        /// </summary>
        private ApplicationPathProviderBase? _ApplicationPathProviderBase = null;

        public ApplicationPathProviderBase ApplicationPathProviderBase
        {
            get
            {
                // SingleOrDefault gives null when no subclass is registered and throws when more
                // than one is.
                if (this._ApplicationPathProviderBase == null)
                    this._ApplicationPathProviderBase = RegHelper.GetEntitiesFactoryByInheritance<ApplicationPathProviderBase>().SingleOrDefault();

                // The null-forgiving operator only silences the compiler, so callers can still get
                // null when no provider is registered.
                return this._ApplicationPathProviderBase!;
            }
        }

        /// <summary>
        /// Keyed by caller context, so each caller keeps its own list of URLs.
        /// </summary>
        private readonly Dictionary<ICloudStorageManagerCallerContext, List<Uri>> _RedirectedCallBackUrl = new Dictionary<ICloudStorageManagerCallerContext, List<Uri>>();
        private readonly Dictionary<ICloudStorageManagerCallerContext, List<Uri>> _RedirectedCancellationUrl = new Dictionary<ICloudStorageManagerCallerContext, List<Uri>>();

        /// <summary>
        /// Ordering and key equality come from AccountProviderConfigurationComparer, so two
        /// providers it ranks as equal share one entry.
        /// </summary>
        private readonly SortedDictionary<ICloudStorageProvider, IAccountConfiguration> _AccountsData = new SortedDictionary<ICloudStorageProvider, IAccountConfiguration>(new AccountProviderConfigurationComparer());

        /// <summary>
        /// Gets the current accounts data dictionary that is hold by this manager.
        /// </summary>
        public IReadOnlyCollection<KeyValuePair<ICloudStorageProvider, IAccountConfiguration>> CurrentAccountsData
        {
            get
            {
                // ToArray returns a snapshot, so callers can enumerate it while the dictionary
                // itself changes.
                return _AccountsData.ToArray();
            }
        }

        /// <summary>
        /// Gets the file that holds all necessary credential information for cloud providers. 
        /// </summary>
        private NonGenericSettingsContainerFile GetContainer()
        {
            // Relies on the path provider having been resolved; a null provider here throws.
            var roamingPath = this.ApplicationPathProviderBase.ApplicationUserDirectory;

            // With a single argument, Path.Combine returns that path unchanged, and a new
            // container object is built on each call.
            var account_container_file = new NonGenericSettingsContainerFile(Path.Combine(roamingPath), "cloud_providers");

            return account_container_file;
        }

        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        [JsonSerializable(typeof(DropboxAccountConfiguration))]
        [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpAccountConfiguration))]
        [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
        [JsonSerializable(typeof(NextCloudAccountConfiguration))]
        [JsonSerializable(typeof(OneDriveAccountConfiguration))]
        [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
        [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
