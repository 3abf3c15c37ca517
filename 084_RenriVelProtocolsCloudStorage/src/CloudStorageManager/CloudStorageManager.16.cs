namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

using System;
using System.Text.Json.Serialization;

/// <summary>
/// Implements concrete cloud storage manager.
/// </summary>
public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// Source-generated JSON context for the persisted cloud storage account configurations.
    /// </summary>
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.ZaltaVex.ZaltaVexAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OwnCloud.OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.VBoxxCloud.VboxxCloudCloudStorageProvider))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
