/*
 * Turns online-meeting account configurations into JSON and supplies the metadata the serializer
 * needs for them. A Microsoft Teams configuration is written field by field, with its credentials
 * passed to a nested handler and its last-used meeting properties serialized through this
 * context's type info. Nextcloud Talk metadata is looked up once from the context's options and
 * then cached. When no runtime custom converter applies, that metadata is built by a factory
 * method.
 */
using RenriVel.Protocols.Base.Accounts.Configurations;
using RenriVel.Protocols.OnlineMeeting.Accounts.Configurations;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;
using RenriVel.Protocols.OnlineMeeting.NextcloudTalk;
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public partial class OnlineMeetingManager
{
	private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
	{
		private void MicrosoftTeamsAccountConfigurationSerializeHandler(Utf8JsonWriter writer, MicrosoftTeamsAccountConfiguration value)
		{
			// A null configuration is written as a JSON null and the method returns, so no empty
			// object is emitted.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartObject();
			writer.WriteString(PropName_ProviderName, value.ProviderName);
			writer.WriteString(PropName_EmailAddress, value.EmailAddress);
			// The sync server version goes out as a JSON number, not a string.
			writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
			writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
			writer.WriteString(PropName_SyncServerId, value.SyncServerId);
			// The name is written first so the nested credentials handler only has to write the
			// value.
			writer.WritePropertyName(PropName_Credentials);
			CredentialsConfigurationSerializeHandler(writer, value.Credentials);
			writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
			writer.WriteString(PropName_AccountGroup, value.AccountGroup);
			writer.WritePropertyName(PropName_LastUsedMeetingProperties);
			JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties, OnlineMeetingProperties);
			writer.WriteEndObject();
		}


		public JsonTypeInfo<NextCloudTalkAccountConfiguration> NextCloudTalkAccountConfiguration
		{
			get
			{
				JsonTypeInfo<NextCloudTalkAccountConfiguration>? jsonTypeInfo;
				// The first access resolves the type info through the options and stores it in the
				// field, and later accesses return the stored instance.
				if ((jsonTypeInfo = _NextCloudTalkAccountConfiguration) == null)
				{
					jsonTypeInfo = (_NextCloudTalkAccountConfiguration = (JsonTypeInfo<NextCloudTalkAccountConfiguration>)(object)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.OnlineMeeting.NextcloudTalk.NextCloudTalkAccountConfiguration)));
				}
				return jsonTypeInfo;
			}
		}


		private JsonTypeInfo<NextCloudTalkAccountConfiguration> Create_NextCloudTalkAccountConfiguration(JsonSerializerOptions options)
		{
			// If the options carry a custom converter for this type, that type info is used and
			// the object metadata below is skipped.
			if (!TryGetTypeInfoForRuntimeCustomConverter<NextCloudTalkAccountConfiguration>(options, out var jsonTypeInfo))
			{
				JsonObjectInfoValues<NextCloudTalkAccountConfiguration> objectInfo = new JsonObjectInfoValues<NextCloudTalkAccountConfiguration>
				{
					ObjectCreator = () => new NextCloudTalkAccountConfiguration(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = (JsonSerializerContext _) => NextCloudTalkAccountConfigurationPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(NextCloudTalkAccountConfiguration).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
					SerializeHandler = NextCloudTalkAccountConfigurationSerializeHandler
				};
				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
				// The type sets no number handling of its own, so the options setting applies.
				jsonTypeInfo.NumberHandling = null;
			}
			// Both paths mark this context as the resolver that produced the type info.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
