using System.Buffers;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;
using RenriVel.Protocols;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Utils.Threading;
using RenriVel.Collections;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
