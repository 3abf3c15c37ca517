using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Net.Http.Headers;
using RenriVel.Net.Http.Json;
using RenriVel.Security.Authentication;
using RenriVel.Security.Authentication.OAuth;
using RenriVel.Storage.Cache;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager {
    /// <summary>
    /// Defines a cloud storage service manager.
    /// </summary>
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager {
        /// <summary>
        /// Provides a source generation context for <see cref="ICloudStorageAccountConfiguration"/>.
        /// </summary>
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        sealed partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext {
        }
    }
}
