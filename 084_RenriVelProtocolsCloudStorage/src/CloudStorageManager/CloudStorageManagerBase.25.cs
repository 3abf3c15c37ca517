using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Extensions;
using RenriVel.Helpers;
using RenriVel.Implementation.Helpers.Crypto;
using RenriVel.Implementation.Relationships;
using RenriVel.Mail;
using RenriVel.Protocols.Proxy;
using RenriVel.Protocols.Proxy.IceWarp;
using RenriVel.Protocols.Proxy.Tcl;
using RenriVel.Protocols.Proxy.Verlihub;
using RenriVel.Storage;
using EmailAddress = RenriVel.Mail.EmailAddress;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Global provider account and configuration manager for all AnyDrive engine providers.
/// </summary>
public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// Add JSON serialization helpers for below types.
    /// </summary>
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSourceGenerationOptions(WriteIndented = true,
      UseStringEnumConverter = true, PropertyNameCaseInsensitive = false,
      PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault)]
    [JsonSerializable(typeof(DictionaryJsonObject))]
    [JsonSerializable(typeof(DictionaryJsonArray))]
    [JsonSerializable(typeof(DictionaryJsonValue))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.IceWarp.IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration))]           
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
            
    }
}
