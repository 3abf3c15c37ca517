/*
 * Serializes account configuration objects to JSON through a serializer context that describes
 * each type's properties ahead of time. The Google Drive handler writes a configuration as one
 * JSON object and passes its nested credentials to the credentials handler. The IceWarp type info
 * is built once through the options and then cached on the context.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    /// <summary>
    /// Represents cloud storage management base.
    /// </summary>
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            /// <summary>
            /// Writes the properties in a fixed order. The credentials are written as a nested
            /// value that the credentials handler produces.
            /// </summary>
            private void GoogleDriveAccountConfigurationSerializeHandler(Utf8JsonWriter writer, GoogleDriveAccountConfiguration value)
            {
                // A null configuration becomes a JSON null rather than an empty object.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                // Only the property name is written here. The credentials handler must then write
                // exactly one value, which may be null, or the object would be malformed.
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
            /// Gets the <see cref="IceWarpAccountConfiguration"/> JSON type information.
            /// </summary>
            public JsonTypeInfo<IceWarpAccountConfiguration> IceWarpAccountConfiguration
            {
                // The first read resolves the info through the options and stores it. Later reads
                // return the stored instance without resolving again.
                get => _IceWarpAccountConfiguration ??= (JsonTypeInfo<IceWarpAccountConfiguration>)Options.GetTypeInfo(typeof(IceWarpAccountConfiguration));
            }

            private JsonTypeInfo<IceWarpAccountConfiguration> Create_IceWarpAccountConfiguration(JsonSerializerOptions options)
            {
                // Object metadata is built only when the check reports no type info for a custom
                // converter.
                if (!TryGetTypeInfoForRuntimeCustomConverter<IceWarpAccountConfiguration>(options, out JsonTypeInfo<IceWarpAccountConfiguration> jsonTypeInfo))
                {
                    JsonObjectInfoValues<IceWarpAccountConfiguration> objectInfo = new JsonObjectInfoValues<IceWarpAccountConfiguration>
                    {
                        ObjectCreator = () => new IceWarpAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => IceWarpAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(IceWarpAccountConfiguration).GetConstructor(
                            System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null,
                            System.Type.EmptyTypes,
                            null),
                        SerializeHandler = IceWarpAccountConfigurationSerializeHandler
                    };

                    // NumberHandling set to null makes this type follow the number handling of the
                    // options.
                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                // This runs on both branches, so every returned info records this context as its
                // resolver.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
