using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
