/*
 * Turns account configurations into JSON without reflection-discovered contracts: a writer emits a
 * OneDrive account as one object with its fields in a fixed order, and a lazily built JsonTypeInfo
 * describes OwnCloud accounts. The OneDrive writer hands the refresh token and credentials to the
 * context's other handlers, so nested values use the same rules. Property names come from shared
 * name fields.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Authentication;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Storage;
using RenriVel.Utils.Collections;

#pragma warning disable CS1584, CS1574 // XML comment has syntactically incorrect cref attribute
#pragma warning disable CS1591
#pragma warning disable CS0612, CS0618 // Type or member is obsolete
#pragma warning disable IL2026, IL3050 // RequiresDynamicCode can break functionality when AOT compiling.
namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            private void OneDriveAccountConfigurationSerializeHandler(Utf8JsonWriter writer, OneDriveAccountConfiguration? value)
            {
                // A null configuration is written as a JSON null literal instead of an object.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();
                // Inside an object Utf8JsonWriter needs a name before each value, so the name is
                // written here and the delegated handler writes the value that follows it.
                writer.WritePropertyName(PropName_OAuthRefreshToken);
                SecretCharSerializeHandler(writer, value.OAuthRefreshToken);
                writer.WritePropertyName(PropName_Credentials);
                CredentialsConfigurationSerializeHandler(writer, value.Credentials);
                writer.WriteString(PropName_ProviderRootPath, value.ProviderRootPath);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);
                writer.WriteEndObject();
            }

            /// <summary>
            /// The first read stores the result of Options.GetTypeInfo in the backing field, so
            /// later reads skip the lookup; the cast expects typed metadata for this type.
            /// </summary>
            public JsonTypeInfo<OwnCloudAccountConfiguration> OwnCloudAccountConfiguration => _OwnCloudAccountConfiguration ??= (JsonTypeInfo<OwnCloudAccountConfiguration>)Options.GetTypeInfo(typeof(OwnCloudAccountConfiguration));
            private JsonTypeInfo<OwnCloudAccountConfiguration> Create_OwnCloudAccountConfiguration(JsonSerializerOptions options)
            {
                // When a converter registered in the options handles this type, its type info is
                // used and the object metadata below is not built.
                if (!TryGetTypeInfoForRuntimeCustomConverter<OwnCloudAccountConfiguration>(options, out JsonTypeInfo<OwnCloudAccountConfiguration> jsonTypeInfo))
                {
                    JsonObjectInfoValues<OwnCloudAccountConfiguration> objectInfo = new JsonObjectInfoValues<OwnCloudAccountConfiguration>
                    {
                        ObjectCreator = () => new OwnCloudAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = (JsonSerializerContext _) => OwnCloudAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(OwnCloudAccountConfiguration).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Type.EmptyTypes, modifiers: null),
                        SerializeHandler = OwnCloudAccountConfigurationSerializeHandler
                    };

                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                // Set on both paths, so the returned info always names this context as its
                // resolver.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
