using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Settings.Client;
using RenriVel.Storage;
using RenriVel.Utils.Threading;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
  public partial class CloudStorageManager : ICloudStorageManager, IDisposable
  {
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSerializable(typeof(DropboxAccountConfiguration))]
    [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(OneDrive.OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
    }
  }
}
