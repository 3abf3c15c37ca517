using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

using System.Text.Json.Serialization;
using RenriVel.Protocols.CloudStorage.DocFly;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Accounts;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
	public abstract partial class CloudStorageManagerBase : ICloudStorageManager
	{
        // Source Generation Context - specifikus account típusokra
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]        
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DocFly.DocFlyAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DocFly.DocFlyCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.DropBox.DropboxCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.IceWarp.IceWarpAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.IceWarp.IceWarpCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.NextCloud.NextCloudCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OneDrive.OneDriveCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OwnCloud.OwnCloudAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OwnCloud.OwnCloudCloudStorageProvider))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.VBoxxCloud.VboxxCloudAccountConfiguration))]
        [JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.VBoxxCloud.VboxxCloudCloudStorageProvider))]
        [JsonSerializable(typeof(CloudStorageProviderBase))]
        [JsonSerializable(typeof(CloudStorageProviderConfigurationBase))]                        
        private partial class CloudStorageAccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
        }
    }
}
