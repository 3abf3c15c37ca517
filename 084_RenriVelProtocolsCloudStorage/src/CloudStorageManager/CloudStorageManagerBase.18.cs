using System;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.CloudAuthentication;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    /// <summary>
    /// Represents an object that manages cloud storage within account associated with it.
    /// </summary>
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
