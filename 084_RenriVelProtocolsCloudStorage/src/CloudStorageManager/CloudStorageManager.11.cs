/*
 * Builds System.Text.Json metadata for cloud storage account configurations inside a
 * source-generation serializer context. OwnCloud configurations are written field by field by a
 * handwritten handler. VboxxCloud metadata is built by the create method and cached in a backing
 * field on first property access, which resolves it through the context's options. The create
 * method uses a runtime custom converter's metadata when one applies. Otherwise it builds object
 * info from a parameterless constructor, property initializers and a serialize handler.
 */
namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Settings.Client;
using System;
using System.Data.Common;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		private void OwnCloudAccountConfigurationSerializeHandler(Utf8JsonWriter writer, OwnCloudAccountConfiguration value)
		{
			// A null configuration is written as a JSON null rather than an empty object, and no
			// properties follow.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartObject();
			writer.WriteString(PropName_ServerHost, value.ServerHost);
			// The property name must be written before the nested credentials object, which the
			// credentials handler emits as the value.
			writer.WritePropertyName(PropName_Credentials);
			CredentialsConfigurationSerializeHandler(writer, value.Credentials);
			writer.WriteString(PropName_ProviderRootPath, value.ProviderRootPath);
			writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
			writer.WriteString(PropName_AccountGroup, value.AccountGroup);
			writer.WriteEndObject();
		}

		public JsonTypeInfo<VboxxCloudAccountConfiguration> VboxxCloudAccountConfiguration
		{
			get
			{
				// The first read resolves metadata through the options and stores it, so later
				// reads return the same cached instance.
				return _VboxxCloudAccountConfiguration ?? (this._VboxxCloudAccountConfiguration = (JsonTypeInfo<VboxxCloudAccountConfiguration>)(object)base.Options.GetTypeInfo(typeof(VboxxCloudAccountConfiguration)));
			}
		}

		private JsonTypeInfo<VboxxCloudAccountConfiguration> Create_VboxxCloudAccountConfiguration(JsonSerializerOptions options)
		{
			// When a runtime custom converter is registered for this type, its metadata is used
			// and the object info below is not built.
			if (!TryGetTypeInfoForRuntimeCustomConverter<VboxxCloudAccountConfiguration>(options, out JsonTypeInfo<VboxxCloudAccountConfiguration> jsonTypeInfo))
			{
				JsonObjectInfoValues<VboxxCloudAccountConfiguration> objectInfo = new JsonObjectInfoValues<VboxxCloudAccountConfiguration>
				{
					ObjectCreator = () => new VboxxCloudAccountConfiguration(),
					PropertyMetadataInitializer = (JsonSerializerContext _) => VboxxCloudAccountConfigurationPropInit(options),
					ConstructorAttributeProviderFactory = () => typeof(VboxxCloudAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
					SerializeHandler = VboxxCloudAccountConfigurationSerializeHandler
				};
				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// A null value here means the type has no number-handling setting of its own.
				jsonTypeInfo.NumberHandling = null;
			}
			// Runs on both paths, so the returned metadata always records this context as its
			// resolver.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
