/*
 * Converts cloud account configurations to JSON with System.Text.Json metadata. The LeitzCloud
 * handler writes an account object field by field and passes the nested credentials to a separate
 * handler. The NextCloudAccountConfiguration property fetches its type info from Options once and
 * caches it. Create_NextCloudAccountConfiguration builds the object metadata for that type, unless
 * a runtime custom converter in the options already covers it.
 */
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using System;
using System.Text.Json.Nodes;
using System.CodeDom.Compiler;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, IAccountJsonSerializerContext
        {
            private void LeitzCloudAccountConfigurationSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration? value)
            {
                // A null configuration is written as a JSON null literal instead of an empty
                // object.
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();

                writer.WriteString(PropName_ServiceName, value.ServiceName);
                writer.WriteString(PropName_ServerHost, value.ServerHost);
                // The property name is written here and the value is left to
                // CredentialsConfigurationSerializeHandler. That handler must write exactly one
                // JSON value, null or an object, or the writer is left in an invalid state.
                writer.WritePropertyName(PropName_Credentials);
                CredentialsConfigurationSerializeHandler(writer, value.Credentials);
                writer.WriteString(PropName_ProviderRootPath, value.ProviderRootPath);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                // SyncServerVersion is written as a JSON number and IsModifiedOnClient as a
                // boolean. The other fields go through WriteString, which emits a JSON null when
                // the string is null.
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);

                // Closes the object opened before the first property, so every non-null value
                // produces one complete JSON object.
                writer.WriteEndObject();
            }

            /// <summary>
            /// Gets the <see cref="JsonTypeInfo{NextCloudAccountConfiguration}"/> for the current context, configured with ignored and naming policies according to <see cref="JsonSourceGenerationOptions"/>.
            /// </summary>
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration> NextCloudAccountConfiguration
            {
                // The first read resolves and stores the type info, and later reads return the
                // stored instance.
                get { return _NextCloudAccountConfiguration ?? (_NextCloudAccountConfiguration = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration))); }
            }

            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration> Create_NextCloudAccountConfiguration(global::System.Text.Json.JsonSerializerOptions options)
            {
                // When the options carry a converter for this type, its type info is used and the
                // object metadata below is not built.
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration>(options, out JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration>? typeInfo))
                {
                    var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration>
                    {
                        // Instances are made with the parameterless constructor; with no
                        // parameterized constructor metadata, deserialized values are assigned to
                        // properties after construction.
                        ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => NextCloudAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                        SerializeHandler = NextCloudAccountConfigurationSerializeHandler,
                    };

                    typeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                    // A null NumberHandling leaves number handling to the options' default.
                    typeInfo.NumberHandling = null;
                }

                // Runs on both paths, so converter-based and object-based type info both report
                // this context as their resolver.
                typeInfo.OriginatingResolver = this;
                return typeInfo;
            }
        }
    }
}
