using RenriVel.Accounts;
using RenriVel.Protocols.Base.Account.ConfigurationData;
using RenriVel.Protocols.CloudStorage.Dropbox;
using RenriVel.Protocols.CloudStorage.Files;
using RenriVel.Protocols.CloudStorage.OwnCloud.Account;
using RenriVel.Protocols.CloudStorage.Session;
using RenriVel.Protocols.CloudStorage.WebDav.Account;
using RenriVel.Streams;
using RenriVel.Utils.Extensions;
using Microsoft.Extensions.Logging;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        /// <summary>
        /// Provides a JSON serializer implementation
        /// source generation context information for
        /// <see cref="ICloudStorageAccountConfiguration"/>
        /// implementations.
        /// </summary>
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
