/*
 * Serialization metadata for cloud storage account configurations, as part of a source-generated
 * JSON context. A fast-path handler writes a ZaltaVexAccountConfiguration as one JSON object with
 * a fixed property order, and hands the nested credentials to the credentials handler. Metadata
 * for the ICloudStorageAccountConfiguration interface is built on first access and then cached.
 */
using RenriVel.Protocols.CloudStorage.ZaltaVex;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager
{
    /// <summary>
	/// Cloud storage manager base
	/// </summary>
	public abstract partial class CloudStorageManagerBase : ICloudStorageManager, IDisposable
	{

		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{

			private void ZaltaVexAccountConfigurationSerializeHandler(Utf8JsonWriter writer, ZaltaVexAccountConfiguration value)
			{
				// A null configuration becomes a JSON null, which keeps the output valid when this
				// handler writes a property value.
				if (value == null)
				{
					writer.WriteNullValue();
					return;
				}
				writer.WriteStartObject();
				writer.WriteString(PropName_ServerHost, value.ServerHost);
				writer.WriteString(PropName_MountPoint, value.MountPoint);
				// The name is written here, so the credentials handler must emit exactly one value
				// after it: an object or null.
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
			/// Specialized source generated JSON metadata for <see cref="ICloudStorageAccountConfiguration"/>
			/// </summary>
			public JsonTypeInfo<ICloudStorageAccountConfiguration> ICloudStorageAccountConfiguration
			{
				// The first read resolves through Options, which calls the factory below, and
				// caches the result in the field.
				get => _ICloudStorageAccountConfiguration ?? (_ICloudStorageAccountConfiguration = (JsonTypeInfo<ICloudStorageAccountConfiguration>)Options.GetTypeInfo(typeof(ICloudStorageAccountConfiguration)));
			}

			private JsonTypeInfo<ICloudStorageAccountConfiguration> Create_ICloudStorageAccountConfiguration(JsonSerializerOptions options)
			{
				// A converter registered in the options takes precedence; otherwise object
				// metadata is built from the generated handlers.
				if (!TryGetTypeInfoForRuntimeCustomConverter<ICloudStorageAccountConfiguration>(options, out JsonTypeInfo<ICloudStorageAccountConfiguration> jsonTypeInfo))
				{
					// Both creators are null, so this metadata gives the serializer no way to
					// construct an instance of the interface.
					JsonObjectInfoValues<ICloudStorageAccountConfiguration> objectInfo = new JsonObjectInfoValues<ICloudStorageAccountConfiguration>
					{
						ObjectCreator = null,
						ObjectWithParameterizedConstructorCreator = null,
						PropertyMetadataInitializer = (JsonSerializerContext _) => ICloudStorageAccountConfigurationPropInit(options),
						ConstructorParameterMetadataInitializer = null,
						ConstructorAttributeProviderFactory = null,
						SerializeHandler = ICloudStorageAccountConfigurationSerializeHandler
					};
					jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
					jsonTypeInfo.NumberHandling = null;
				}
				// Runs on both paths, so every returned metadata instance is attributed to this
				// context.
				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}
		}
	}
}
