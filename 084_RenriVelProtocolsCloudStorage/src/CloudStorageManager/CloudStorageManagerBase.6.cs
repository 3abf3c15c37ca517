using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Protocols.CloudStorage.AdvancedBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.WebDAV;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Extensions;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
        [JsonSourceGenerationOptions(
            PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
            DefaultBufferSize = 131072, // 128 KB
            ReadCommentHandling = JsonCommentHandling.Skip,
            WriteIndented = false,
            DictionaryKeyPolicy = JsonKnownNamingPolicy.CamelCase)]
        [JsonSerializable(typeof(WebDAVAccountConfiguration))]
        [JsonSerializable(typeof(AdvBoxAccountConfiguration))]
        [JsonSerializable(typeof(IceWarpAccountConfiguration))]
        [JsonSerializable(typeof(GDriveAccountConfiguration))]
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
    }
}
