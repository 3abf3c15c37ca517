/*
 * Supplies System.Text.Json metadata for account configuration types. It has a writer that emits a
 * NextCloud account configuration as a JSON object, and a type-info for OneDrive account
 * configurations that is built lazily and then cached. That type-info is built from the context's
 * Options, either from a custom converter registered at runtime or from object metadata that wires
 * a parameterless creator, a property initializer and a direct serialize handler.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Runtime.CompilerServices;
using System.Net.Http;

using RenriVel.Protocols;
using RenriVel.Storage;
using RenriVel.Settings;

using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.AccessToken;
using RenriVel.Protocols.CloudStorage.NextCloud;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            private void NextCloudAccountConfigurationSerializeHandler(Utf8JsonWriter writer, NextCloudAccountConfiguration value)
            {
                // A null configuration is written as a JSON null literal rather than as an empty
                // object.
                if(value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                writer.WriteString(PropName_ServerHost, value.ServerHost);
                // The name is written on its own so the credentials handler can write the nested
                // value right after it, since the writer expects a value to follow each property
                // name.
                writer.WritePropertyName(PropName_Credentials);
                CredentialsConfigurationSerializeHandler(writer, value.Credentials);
                writer.WriteString(PropName_ProviderRootPath, value.ProviderRootPath);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                // SyncServerVersion goes out as a JSON number and IsModifiedOnClient as a boolean,
                // while the other fields are strings, all in this fixed order.
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);

                writer.WriteEndObject();
            }

            public JsonTypeInfo<OneDriveAccountConfiguration> OneDriveAccountConfiguration
            {
                // Built on first access from the context's Options, then reused on later reads
                // through the backing field.
                get => _OneDriveAccountConfiguration ?? (_OneDriveAccountConfiguration = Create_OneDriveAccountConfiguration(Options));
            }
            private JsonTypeInfo<OneDriveAccountConfiguration> Create_OneDriveAccountConfiguration(JsonSerializerOptions options)
            {
                // A converter for this type found in the options takes precedence, and object
                // metadata is assembled here only when none exists.
                if (!TryGetTypeInfoForRuntimeCustomConverter<OneDriveAccountConfiguration>(options, out JsonTypeInfo<OneDriveAccountConfiguration> jsonTypeInfo))
                {
                    JsonObjectInfoValues<OneDriveAccountConfiguration> objectInfo = new JsonObjectInfoValues<OneDriveAccountConfiguration>
                    {
                        ObjectCreator = static () => new OneDriveAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = (_) => OneDriveAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                        SerializeHandler = OneDriveAccountConfigurationSerializeHandler
                    };

                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<OneDriveAccountConfiguration>(options, objectInfo);
                    // Null leaves number handling to the options instead of overriding it for this
                    // type.
                    jsonTypeInfo.NumberHandling = null;
                }

                // Set on both paths, so the returned type-info records this context as the
                // resolver that produced it.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
