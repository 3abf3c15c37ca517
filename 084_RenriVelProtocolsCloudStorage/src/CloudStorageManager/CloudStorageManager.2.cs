namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    using System;
    using System.Net.Http;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Attachments;
    using Common;
    using DropBox;
    using GoogleDrive;
    using IceWarp;
    using Security.RestrictedFeatures;
    using Utils.Text;
    using Zimbra;
    using LeitzCloud;
    using OwnCloud;
    using RenriVel.Protocols.Common;
    using RenriVel.Accounts;
    using RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccount;
    using RenriVel.Protocols.CloudStorage.NextCloud;
    using RenriVel.Protocols.CloudStorage.OneDrive;
    using RenriVel.Protocols.CloudStorage.VBoxxCloud;

    public partial class CloudStorageManager : ICloudStorageManager, IDisposable
    {
        #region Credentials and types management related methods

        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        [JsonSerializable(typeof(DropboxAccountConfiguration))]
        [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpAccountConfiguration))]
        [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
        [JsonSerializable(typeof(NextCloudAccountConfiguration))]
        [JsonSerializable(typeof(OneDriveAccountConfiguration))]
        [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
        [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext { }

        #endregion
    }
}
