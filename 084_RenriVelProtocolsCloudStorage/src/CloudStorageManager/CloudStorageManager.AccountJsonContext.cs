using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public partial class CloudStorageManager
{
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSerializable(typeof(DropBox.DropboxAccountConfiguration))]
    [JsonSerializable(typeof(GoogleDrive.GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(IceWarp.IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(LeitzCloud.LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(NextCloud.NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(OneDrive.OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(OwnCloud.OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(VBoxxCloud.VboxxCloudCloudStorageProvider))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
}
