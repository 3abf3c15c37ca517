using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Collections.Extensions;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Protocols.Settings.Client;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Represents a cloud storage manager.
/// </summary>
public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// Json Source Generation Context
    /// </summary>
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSerializable(typeof(DropboxAccountConfiguration))]
    [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
