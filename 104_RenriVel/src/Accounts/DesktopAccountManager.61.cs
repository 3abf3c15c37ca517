/*
 * Writes a POP3 account configuration as a JSON object one property at a time, and supplies cached
 * JSON metadata for the RocketChat account configuration. The serialize handler writes the
 * POP3-specific settings first and then the base account fields, which it reads through casts to
 * AccountConfiguration. Nested values are handed to other type infos or helper handlers on the
 * same context. The RocketChat type info is looked up through Options on first use and kept in a
 * field; creating it either reuses a runtime custom converter or builds object metadata around a
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.RocketChat;

namespace RenriVel.Accounts { public sealed partial class DesktopAccountManager : AccountManager {
		private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext, IJsonTypeInfoResolver
		{
			private void Pop3AccountConfigurationSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.Pop3.Pop3AccountConfiguration? value)
			{
				// A null configuration becomes a JSON null literal instead of an object, and
				// nothing else is written.
				if (value is null)
				{
					writer.WriteNullValue();
					return;
				}
				writer.WriteStartObject();
				
				// The order of these calls fixes the property order in the output, with the POP3
				// fields ahead of the base fields.
				writer.WriteBoolean(PropName_IncludeInFilteredGlobalFolders, value.IncludeInFilteredGlobalFolders);
				writer.WriteString(PropName_AccountName, ((global::RenriVel.Accounts.AccountConfiguration)value).AccountName);
				writer.WriteString(PropName_Host, value.Host);
				writer.WriteNumber(PropName_Port, value.Port);
				writer.WritePropertyName(PropName_SSL);
					// SSL, the credentials model and the notification settings go through
					// JsonSerializer with this context's type infos, so their own handlers or
					// converters decide the shape.
					JsonSerializer.Serialize(writer, value.SSL, this.TlsType);
				writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
				writer.WritePropertyName(PropName_AccountCredentialsModel);
					JsonSerializer.Serialize(writer, value.AccountCredentialsModel, this.CredentialsModelTypes);
				writer.WriteBoolean(PropName_LeaveMessagesOnServer, value.LeaveMessagesOnServer);
				writer.WriteNumber(PropName_DeleteMessageInDays, value.DeleteMessageInDays);
				writer.WriteBoolean(PropName_RemoveWhenDeleted, value.RemoveWhenDeleted);
				writer.WritePropertyName(PropName_NotificationSettings);
					JsonSerializer.Serialize(writer, value.NotificationSettings, this.NotificationSettingCollection);
				// The blacklist is written only when it is non-null, so a null set leaves the
				// property out entirely rather than writing null.
				ImmutableHashSet<global::RenriVel.Mail.Classification.MailClassification>? notificationsClassificationBlacklist = value.NotificationsClassificationBlacklist;
				if (notificationsClassificationBlacklist != null)
				{
					writer.WritePropertyName(PropName_NotificationsClassificationBlacklist);
					ImmutableHashSetMailClassificationSerializeHandler(writer, notificationsClassificationBlacklist);
				}
				{
					// Custom notification actions follow the same rule: a null list omits the
					// property.
					IReadOnlyList<JsonElement>? customNotificationActions = value.CustomNotificationActions;
					if (customNotificationActions != null)
					{
						writer.WritePropertyName(PropName_CustomNotificationActions);
						IReadOnlyListJsonElementSerializeHandler(writer, customNotificationActions);
					}
				}
				// Unlike the two optional lists above, Credentials is always written, with its
				// name first and then the value from the credentials handler.
				writer.WritePropertyName(PropName_Credentials);
				CredentialsConfigurationSerializeHandler(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).Credentials);

				// The casts read the members declared on AccountConfiguration, and a cast selects
				// the base member even when a derived type declares one with the same name.
				writer.WriteBoolean(PropName_Enabled, ((global::RenriVel.Accounts.AccountConfiguration)value).Enabled);
				writer.WriteBoolean(PropName_DisabledByRestriction, ((global::RenriVel.Accounts.AccountConfiguration)value).DisabledByRestriction);
				writer.WriteNumber(PropName_Priority, ((global::RenriVel.Accounts.AccountConfiguration)value).Priority);
				writer.WriteBoolean(PropName_EnableLog, ((global::RenriVel.Accounts.AccountConfiguration)value).EnableLog);
				writer.WriteBoolean(PropName_ContactProviderEnabled, ((global::RenriVel.Accounts.AccountConfiguration)value).ContactProviderEnabled);
				writer.WriteString(PropName_CreationTime, ((global::RenriVel.Accounts.AccountConfiguration)value).CreationTime);
				writer.WriteString(PropName_VersionString, ((global::RenriVel.Accounts.AccountConfiguration)value).VersionString);
				writer.WritePropertyName(PropName_AvatarType);
					// AvatarType and EmSyncPayloadFormatVersion use the nullable-int type info, so
					// an absent value is written as null.
					JsonSerializer.Serialize(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).AvatarType, NullableInt32);
				// The avatar bytes are written as a Base64 string.
				writer.WriteBase64String(PropName_Avatar, ((global::RenriVel.Accounts.AccountConfiguration)value).Avatar);
				writer.WriteString(PropName_AccountGroup, ((global::RenriVel.Accounts.AccountConfiguration)value).AccountGroup);
				writer.WriteNumber(PropName_SyncServerVersion, ((global::RenriVel.Accounts.AccountConfiguration)value).SyncServerVersion);
				writer.WritePropertyName(PropName_EmSyncPayloadFormatVersion);
					JsonSerializer.Serialize(writer, ((global::RenriVel.Accounts.AccountConfiguration)value).EmSyncPayloadFormatVersion, NullableInt32);
				writer.WriteBoolean(PropName_IsModifiedOnClient, ((global::RenriVel.Accounts.AccountConfiguration)value).IsModifiedOnClient);
				writer.WriteString(PropName_SyncServerId, ((global::RenriVel.Accounts.AccountConfiguration)value).SyncServerId);
				// Closes the object opened before the first property.
				writer.WriteEndObject();
			}
public JsonTypeInfo<RocketChatAccountConfiguration> RocketChatAccountConfiguration
{
    // The first access resolves the type info through Options and stores it, and later accesses
    // return the stored instance. The cast assumes Options returns the typed generic info.
    get => _RocketChatAccountConfiguration ??= (JsonTypeInfo<RocketChatAccountConfiguration>)Options.GetTypeInfo(typeof(RocketChatAccountConfiguration));
}
			private JsonTypeInfo<RocketChatAccountConfiguration> Create_RocketChatAccountConfiguration(JsonSerializerOptions options)
{
    // When the options carry a custom converter for this type, that type info is used and the
    // object metadata below is not built.
    if (!TryGetTypeInfoForRuntimeCustomConverter<RocketChatAccountConfiguration>(options, out JsonTypeInfo<RocketChatAccountConfiguration> jsonTypeInfo))
    {
        JsonObjectInfoValues<RocketChatAccountConfiguration> objectInfo = new JsonObjectInfoValues<RocketChatAccountConfiguration>
        {
            ObjectCreator = static () => new RocketChatAccountConfiguration(),
            ObjectWithParameterizedConstructorCreator = null,
            PropertyMetadataInitializer = _ => RocketChatAccountConfigurationPropInit(options),
            ConstructorParameterMetadataInitializer = null,
            ConstructorAttributeProviderFactory = static () => typeof(RocketChatAccountConfiguration).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
            SerializeHandler = RocketChatAccountConfigurationSerializeHandler
        };

        // Setting NumberHandling to null leaves number handling to the options' default.
        jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<RocketChatAccountConfiguration>(options, objectInfo);
        jsonTypeInfo.NumberHandling = null;
    }

    // Both branches record this context as the resolver that produced the returned info.
    jsonTypeInfo.OriginatingResolver = this;
    return jsonTypeInfo;
}
		}
	}
}
