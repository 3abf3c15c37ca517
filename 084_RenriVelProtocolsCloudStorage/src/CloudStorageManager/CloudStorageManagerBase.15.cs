using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.Client;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public abstract partial class CloudStorageManagerBase :
    ICloudStorageManager, IDisposable
{

    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {

    }
}
