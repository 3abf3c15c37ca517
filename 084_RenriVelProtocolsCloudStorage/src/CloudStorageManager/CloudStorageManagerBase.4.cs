namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Utils;
using RenriVel.Storage.Databases;
using RenriVel.Utils.Dialogs;

/// <summary>
/// Defines a base cloud storage manager implementation and common methods.
/// </summary>
/// <param name="dbManager">Indicates the database manager instance.</param>
public abstract partial class CloudStorageManagerBase(IDatabaseManager dbManager) : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// Gets the data serializer context for cloud storage account.
    /// </summary>
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
