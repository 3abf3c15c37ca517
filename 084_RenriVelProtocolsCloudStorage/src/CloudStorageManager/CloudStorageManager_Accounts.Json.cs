using System.Text.Json.Serialization;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;


public partial class CloudStorageManager
{
	/// <summary>
	/// JSON serializer context.
	/// </summary>
	[JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
	[JsonSerializable(typeof(DropboxAccountConfiguration))]
	[JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
	[JsonSerializable(typeof(IceWarpAccountConfiguration))]
	[JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
	[JsonSerializable(typeof(NextCloudAccountConfiguration))]
	[JsonSerializable(typeof(OneDriveAccountConfiguration))]
	[JsonSerializable(typeof(RenriVel.Protocols.CloudStorage.OwnCloud.OwnCloudAccountConfiguration))]
	[JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
}
