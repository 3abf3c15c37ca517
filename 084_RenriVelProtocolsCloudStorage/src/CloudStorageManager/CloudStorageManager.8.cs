using RenriVel.Protocols.CloudStorage.IceWarp;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    using DropBox;
    using DropBox.API;
    using GoogleDrive;
    using GoogleDrive.API;
    using RenriVel.Accounts;
    using RenriVel.Collections;
    using RenriVel.Protocols.CloudStorage.LeitzCloud;
    using RenriVel.Protocols.CloudStorage.NextCloud;
    using RenriVel.Protocols.CloudStorage.OneDrive;
    using RenriVel.Protocols.CloudStorage.OwnCloud;
    using RenriVel.Protocols.CloudStorage.VBoxxCloud;
    using RenriVel.Settings.Client;
    using RenriVel.Storage;
    using RenriVel.Utils.Storage;
    using OneDrive.API;
    using OsRelated;
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    public partial class CloudStorageManager : ICloudStorageManager, IDisposable
    {
        // This class is used for serializing accounts in order to make JSON serializer to be able to serialize the account configurations.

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
}
