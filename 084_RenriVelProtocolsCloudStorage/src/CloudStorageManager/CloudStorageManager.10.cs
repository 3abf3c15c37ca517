/*
 * Builds the single JSON serializer configuration this manager uses for cloud storage account
 * data. The constructor sets up the options, attaches a source-generated type resolver and then
 * freezes them. The nested context lists the account configuration types whose serialization
 * metadata is generated at compile time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Common.Converters.JsonConverters;
using RenriVel.Data.Account;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Settings.Client.Models;
using RenriVel.Streams;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Represents cloud storage manager.
/// </summary>
public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    /// <summary>
    /// JSON type info resolver.
    /// </summary>
    private IJsonTypeInfoResolver Resolver => AccountJsonSourceGenerationContext.Default;

    /// <summary>
    /// JSON serializer options.
    /// </summary>
    private readonly JsonSerializerOptions _jsonSerializerOptions;

    /// <summary>
    /// <see cref="CloudStorageManager"/> initialization.
    /// </summary>
    public CloudStorageManager()
    {
        // Reading is lenient about trailing commas and comments, and it skips unknown JSON
        // members. It is strict elsewhere: quoted numbers are rejected, and a missing required
        // constructor parameter or a null in a non-nullable member raises a JsonException. Output
        // is camel-cased and indented. The buffer size is taken from the stream reader's constant.
        _jsonSerializerOptions = new JsonSerializerOptions(JsonSerializerOptions.Default)
        {
            AllowOutOfOrderMetadataProperties = true,
            AllowTrailingCommas = true,
            DefaultBufferSize = NrenraLortreamReader.SslStreamBufferSize,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            IgnoreReadOnlyFields = true,
            IgnoreReadOnlyProperties = false,
            IncludeFields = false,
            MaxDepth = 128,
            NumberHandling = JsonNumberHandling.Strict,
            PreferredObjectCreationHandling = JsonObjectCreationHandling.Replace,
            PropertyNameCaseInsensitive = false,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            ReadCommentHandling = JsonCommentHandling.Skip,
            ReferenceHandler = null,
            RespectNullableAnnotations = true,
            RespectRequiredConstructorParameters = true,
            UnknownTypeHandling = JsonUnknownTypeHandling.JsonNode,
            UnmappedMemberHandling = JsonUnmappedMemberHandling.Skip,
            WriteIndented = true
        };

        // Types listed on the generated context get their metadata from it.
        _jsonSerializerOptions.TypeInfoResolverChain.Add(Resolver);
        // Freezing lets the same options instance be shared across calls. It must come after the
        // resolver is added, because once the options are read-only, any change to them, the
        // resolver chain included, throws InvalidOperationException.
        _jsonSerializerOptions.MakeReadOnly(true);
    }

    #region JsonSerializationContext
    /// <summary>
    /// JSON serialization context for account management.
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
    #endregion
}
