#pragma warning disable
namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;
#nullable enable annotations

    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class CloudStorageManager : ICloudStorageManager, global::System.IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, IAccountJsonSerializerContext
        {
            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration>? _GoogleDriveAccountConfiguration;
            public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration> GoogleDriveAccountConfiguration
            {
                get => _GoogleDriveAccountConfiguration ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration));
            }

            private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration> Create_GoogleDriveAccountConfiguration(global::System.Text.Json.JsonSerializerOptions options)
            {
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration> jsonTypeInfo))
                {
                    global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration> objectInfo = new()
                    {
                        ObjectCreator = static () => new global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => GoogleDriveAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                        SerializeHandler = GoogleDriveAccountConfigurationSerializeHandler
                    };

                    jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration>(options, objectInfo);
                    jsonTypeInfo.NumberHandling = null;
                }

                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
