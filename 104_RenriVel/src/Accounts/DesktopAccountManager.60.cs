/*
 * Writes account configurations to JSON and supplies serializer metadata for them, as part of the
 * account manager's JSON serializer context. The SmarterMail handler writes each property directly
 * in a fixed order, handing nested values to other type metadata or to a sibling handler. The POP3
 * metadata is fetched once from the options and cached, while its factory builds object metadata
 * unless the options supply a custom converter for that type.
 */
using RenriVel.Protocols.Pop3;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using OnlineMeetingProperties = RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties;

// ReSharper disable CheckNamespace

namespace RenriVel.Accounts
{
	public sealed partial class DesktopAccountManager : AccountManager
	{
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
		{
			private void SmarterMailAccountConfigurationSerializeHandler(Utf8JsonWriter writer, SmarterMailAccountConfiguration value)
			{
				// A null configuration becomes a JSON null instead of an object, so no property
				// names are written for it.
				if (value == null)
				{
					writer.WriteNullValue();
					return;
				}

				writer.WriteStartObject();

				writer.WriteBoolean(PropName_OnlineMeetingEnabled, value.OnlineMeetingEnabled);
				writer.WriteString(PropName_AccountName, value.AccountName);
				writer.WriteString(PropName_ServerRoot, value.ServerRoot);
				writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);

				// The name has to come first because the nested Serialize call writes only a
				// value.
				writer.WritePropertyName(PropName_AccountCredentialsModel);
				JsonSerializer.Serialize(writer, value.AccountCredentialsModel, CredentialsModelTypes);

				writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
				writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);

				writer.WriteString(PropName_SyncServerId, value.SyncServerId);

				writer.WritePropertyName(PropName_Credentials);
				// The credentials go through the sibling handler, not JsonSerializer, and its
				// output fills the property named just above.
				CredentialsConfigurationSerializeHandler(writer, value.Credentials);

				writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);

				writer.WriteString(PropName_AccountGroup, value.AccountGroup);

				writer.WritePropertyName(PropName_LastUsedMeetingProperties);
				JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties, OnlineMeetingProperties);

				writer.WriteEndObject();
			}

			public JsonTypeInfo<Pop3AccountConfiguration> Pop3AccountConfiguration
			{
				get
				{
					// The first lookup is stored in the field, so later reads reuse the same
					// metadata instance.
					return _Pop3AccountConfiguration ??= (JsonTypeInfo<Pop3AccountConfiguration>)Options
						.GetTypeInfo(typeof(Pop3AccountConfiguration));
				}
			}

			private JsonTypeInfo<Pop3AccountConfiguration> Create_Pop3AccountConfiguration(JsonSerializerOptions options)
			{
				// If the options register a runtime custom converter for this type, its metadata
				// is used and the object description below is skipped.
				if (!TryGetTypeInfoForRuntimeCustomConverter<Pop3AccountConfiguration>(options, out JsonTypeInfo<Pop3AccountConfiguration> jsonTypeInfo))
				{
					// Objects are created through the parameterless constructor, properties come
					// from Pop3AccountConfigurationPropInit, and writing uses the fast-path
					// serialize handler.
					JsonObjectInfoValues<Pop3AccountConfiguration> objectInfo = new JsonObjectInfoValues<Pop3AccountConfiguration>
					{
						ObjectCreator = () => new Pop3AccountConfiguration(),

						ObjectWithParameterizedConstructorCreator = null,
						PropertyMetadataInitializer = _ => Pop3AccountConfigurationPropInit(options),
						ConstructorParameterMetadataInitializer = null,
						ConstructorAttributeProviderFactory = () => typeof(Pop3AccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
						SerializeHandler = Pop3AccountConfigurationSerializeHandler
					};

					jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Pop3AccountConfiguration>(options, objectInfo);
					// A null value leaves number handling to the options' own setting.
					jsonTypeInfo.NumberHandling = null;
				}

				// This runs on both branches, so every returned metadata records this context as
				// its resolver.
				jsonTypeInfo.OriginatingResolver = this;
				return jsonTypeInfo;
			}
		}
	}
}
