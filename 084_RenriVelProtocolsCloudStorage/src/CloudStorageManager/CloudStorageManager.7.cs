/*
 * Part of a System.Text.Json source-generated context that writes cloud-storage account
 * configurations without reflection-based serialization. The interface handler writes each
 * configuration field into one JSON object and hands credentials and transient data to other type
 * metadata. The LeitzCloud members build that type's metadata and cache it on first use. Metadata
 * built here is marked as coming from this context, so the options can trace it back to its
 * resolver.
 */
using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Unicode;
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
	[JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
	[JsonSerializable(typeof(DropboxAccountConfiguration))]
	[JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
	[JsonSerializable(typeof(IceWarp.IceWarpAccountConfiguration))]
	[JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
	[JsonSerializable(typeof(NextCloud.NextCloudAccountConfiguration))]
	[JsonSerializable(typeof(OneDriveAccountConfiguration))]
	[JsonSerializable(typeof(OwnCloud.OwnCloudAccountConfiguration))]
	[JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
	partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
	{
		private void ICloudStorageAccountConfigurationSerializeHandler(Utf8JsonWriter writer, ICloudStorageAccountConfiguration value)
		{
			// A null configuration is written as a JSON null, not an empty object, and nothing
			// else is written.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WriteString(PropName_ProviderRootPath, value.ProviderRootPath);
			writer.WriteString(PropName_PrivacyPolicyLink, value.PrivacyPolicyLink);
			writer.WriteBoolean(PropName_AcquireCredentialsOnProviderAdd, value.AcquireCredentialsOnProviderAdd);
			writer.WriteString(PropName_AccountName, value.AccountName);
			// The property name is written first and the credentials handler then writes the value
			// in place, so that handler must write exactly one JSON value.
			writer.WritePropertyName(PropName_Credentials);
			CredentialsConfigurationSerializeHandler(writer, value.Credentials);
			writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
			writer.WriteBoolean(PropName_Enabled, value.Enabled);
			writer.WriteBoolean(PropName_DisabledByRestriction, value.DisabledByRestriction);
			writer.WriteNumber(PropName_Priority, value.Priority);
			writer.WriteBoolean(PropName_EnableLog, value.EnableLog);
			writer.WriteString(PropName_CreationTime, value.CreationTime);
			writer.WritePropertyName(PropName_TransientData);
			// TransientData must hold a Dictionary<string, object> at runtime, or this cast throws
			// InvalidCastException; its entries are written through the DictionaryStringObject
			// metadata.
			global::System.Text.Json.JsonSerializer.Serialize(writer, (Dictionary<string, object>)value.TransientData, DictionaryStringObject);
			writer.WriteString(PropName_AccountGroup, value.AccountGroup);
			writer.WriteEndObject();
		}

		public JsonTypeInfo<LeitzCloudAccountConfiguration> LeitzCloudAccountConfiguration
		{
			// This is resolved through Options on first read and cached in the backing field, so
			// later reads reuse the same metadata.
			get => _LeitzCloudAccountConfiguration ??= (JsonTypeInfo<LeitzCloudAccountConfiguration>)Options.GetTypeInfo(typeof(LeitzCloudAccountConfiguration));
		}

		private JsonTypeInfo<LeitzCloudAccountConfiguration> Create_LeitzCloudAccountConfiguration(JsonSerializerOptions options)
		{
			// A converter registered at runtime for this type takes precedence. Without one,
			// object metadata is built from the parameterless constructor, the property
			// initializer and the fast-path serialize handler.
			if (!TryGetTypeInfoForRuntimeCustomConverter<LeitzCloudAccountConfiguration>(options, out JsonTypeInfo<LeitzCloudAccountConfiguration> jsonTypeInfo))
			{
				JsonObjectInfoValues<LeitzCloudAccountConfiguration> objectInfo = new JsonObjectInfoValues<LeitzCloudAccountConfiguration>
				{
					ObjectCreator = () => new LeitzCloudAccountConfiguration(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => LeitzCloudAccountConfigurationPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(LeitzCloudAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Type.EmptyTypes, modifiers: null),
					SerializeHandler = LeitzCloudAccountConfigurationSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// Null sets no per-type number handling, so the options default applies.
				jsonTypeInfo.NumberHandling = null;
			}

			// This is set on both paths, so the metadata reports this context as its resolver.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
