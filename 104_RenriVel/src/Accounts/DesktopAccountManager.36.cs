/*
 * Writes account configuration objects as JSON without reflection, as part of a System.Text.Json
 * source-generated serializer context. The contacts handler writes one JSON object with its
 * properties in a fixed order. It passes the nested credentials to their own handler and the
 * nullable integers to the shared NullableInt32 metadata. Metadata for the settings type is built
 * on first access to its property and then cached in a backing field.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.Gdata;

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		private void GdataContactsAccountConfigurationSerializeHandler(Utf8JsonWriter writer, GdataContactsAccountConfiguration value)
		{
			// A null configuration is written as a JSON null literal rather than an empty object,
			// so readers can tell the two apart.
			if (value is null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WriteString(PropName_DefaultContactsId, value.DefaultContactsId);
			writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
			writer.WriteString(PropName_AccountName, value.AccountName);
			// The property name is written first; the credentials handler then writes the nested
			// value at this position.
			writer.WritePropertyName(PropName_Credentials);
			CredentialsConfigurationSerializeHandler(writer, value.Credentials);
			writer.WriteBoolean(PropName_Enabled, value.Enabled);
			writer.WriteBoolean(PropName_DisabledByRestriction, value.DisabledByRestriction);
			writer.WriteNumber(PropName_Priority, value.Priority);
			writer.WriteBoolean(PropName_EnableLog, value.EnableLog);
			writer.WriteBoolean(PropName_ContactProviderEnabled, value.ContactProviderEnabled);
			writer.WriteString(PropName_CreationTime, value.CreationTime);
			writer.WriteString(PropName_VersionString, value.VersionString);
			writer.WritePropertyName(PropName_AvatarType);
			// The nullable avatar type goes through JsonSerializer with NullableInt32 metadata, so
			// an absent value is written as null rather than a number.
			JsonSerializer.Serialize(writer, value.AvatarType, NullableInt32);
			// Avatar bytes are stored as a Base64-encoded JSON string.
			writer.WriteBase64String(PropName_Avatar, value.Avatar);
			writer.WriteString(PropName_AccountGroup, value.AccountGroup);
			writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
			writer.WritePropertyName(PropName_EmSyncPayloadFormatVersion);
			JsonSerializer.Serialize(writer, value.EmSyncPayloadFormatVersion, NullableInt32);
			writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
			writer.WriteString(PropName_SyncServerId, value.SyncServerId);
			writer.WriteEndObject();
		}

		/// <summary>
		/// The type info is resolved through Options on the first read and stored, so later reads
		/// return the same instance.
		/// </summary>
		public JsonTypeInfo<GdataSettingsAccountConfiguration> GdataSettingsAccountConfiguration => _GdataSettingsAccountConfiguration ??= (JsonTypeInfo<GdataSettingsAccountConfiguration>)Options.GetTypeInfo(typeof(GdataSettingsAccountConfiguration));

		private JsonTypeInfo<GdataSettingsAccountConfiguration> Create_GdataSettingsAccountConfiguration(JsonSerializerOptions options)
		{
			// When the options supply a custom converter for this type, its type info is used and
			// the object metadata below is never built.
			if (!TryGetTypeInfoForRuntimeCustomConverter<GdataSettingsAccountConfiguration>(options, out JsonTypeInfo<GdataSettingsAccountConfiguration> jsonTypeInfo))
			{
				// Instances come from the parameterless constructor,
				// GdataSettingsAccountConfigurationPropInit describes the properties, and the
				// handler below gives a fast path for writing.
				JsonObjectInfoValues<GdataSettingsAccountConfiguration> objectInfo = new JsonObjectInfoValues<GdataSettingsAccountConfiguration>
				{
					ObjectCreator = () => new GdataSettingsAccountConfiguration(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => GdataSettingsAccountConfigurationPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(GdataSettingsAccountConfiguration).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Array.Empty<Type>(), null),
					SerializeHandler = GdataSettingsAccountConfigurationSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// A null NumberHandling leaves number handling to whatever the options specify.
				jsonTypeInfo.NumberHandling = null;
			}
			// On both paths this context is recorded as the resolver that produced the metadata.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
