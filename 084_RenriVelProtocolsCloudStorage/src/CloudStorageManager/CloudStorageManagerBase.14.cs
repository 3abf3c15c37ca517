using RenriVel.Utils.Cryptography;
using RenriVel.Mail.Folders;
using RenriVel.Utils;
using RenriVel.Settings;
using RenriVel.Settings.Client;
using System;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

using ClientSettings = Settings.ClientSettings;

public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
{
    #region CloudStorageAccountTypeConfigurationAssemblyAttribute

#if !(NETFRAMEWORK || NETSTANDARD2_0)

    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [System.CodeDom.Compiler.GeneratedCode(
        "System.Text.Json.SourceGeneration",
        "10.0.15.2326")]
    private partial class AccountJsonSourceGenerationContext :
        JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
    {
        private void OwnCloudAccountConfigurationSerializeHandler(Utf8JsonWriter writer, OwnCloud.OwnCloudAccountConfiguration value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_ServerHost, value.ServerHost);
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

        public JsonTypeInfo<VBoxxCloud.VboxxCloudAccountConfiguration> VboxxCloudAccountConfiguration
        {
            get => _VboxxCloudAccountConfiguration ?? (_VboxxCloudAccountConfiguration = (JsonTypeInfo<VBoxxCloud.VboxxCloudAccountConfiguration>)Options.GetTypeInfo(typeof(VBoxxCloud.VboxxCloudAccountConfiguration)));
        }

        private JsonTypeInfo<VBoxxCloud.VboxxCloudAccountConfiguration> Create_VboxxCloudAccountConfiguration(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<VBoxxCloud.VboxxCloudAccountConfiguration>(options, out JsonTypeInfo<VBoxxCloud.VboxxCloudAccountConfiguration> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<VBoxxCloud.VboxxCloudAccountConfiguration>
                {
                    ObjectCreator = static () => new VBoxxCloud.VboxxCloudAccountConfiguration(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => VboxxCloudAccountConfigurationPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.CloudStorage.VBoxxCloud.VboxxCloudAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = VboxxCloudAccountConfigurationSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<VBoxxCloud.VboxxCloudAccountConfiguration>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
#endif
    #endregion

}
