using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Data;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Protocols.CloudStorage.Models;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.Utils;
using RenriVel.Storage;
using RenriVel.Utils.Api;
using Microsoft.Data.Sqlite;
using Models.Api;
using Polyfill.Buffers;
using Protocols.Utils;

#nullable enable
namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Base class for the cloud storage managers
/// </summary>
public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    [JsonSourceGenerationOptions(
        PropertyNameCaseInsensitive = true,
        WriteIndented = true,
        GenerationMode = JsonSourceGenerationMode.Default,
        IgnoreReadOnlyFields = true,
        IgnoreReadOnlyProperties = true,
        UseStringEnumConverter = true,
        PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {

    }
}
