/*
 * Declares a System.Text.Json source-generated serializer context for
 * ICloudStorageAccountConfiguration, nested privately in the base manager class, and exposes its
 * generated type metadata through IAccountJsonSerializerContext.
 */
using System.Buffers;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Attachments;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Headers;
using RenriVel.Storage;
using RenriVel.Streams;
using Microsoft.Extensions.Logging;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

/// <summary>
/// Base class for cloud storage managers
/// </summary>
public abstract partial class CloudStorageManagerBase : ICloudStorageManager
{
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        /// <summary>
        /// This static interface member hands back the metadata that the generator builds on the
        /// shared Default instance, so code generic over IAccountJsonSerializerContext can fetch it
        /// through the type alone.
        /// </summary>
        static JsonTypeInfo IAccountJsonSerializerContext.GetTypeInfo() => AccountJsonSourceGenerationContext.Default.ICloudStorageAccountConfiguration;
    }
}
