/*
 * Supplies System.Text.Json metadata and writers for account configuration types inside the
 * meeting manager's nested serializer context. The SmarterMail handler writes a configuration as
 * one JSON object in a fixed property order. It hands nested credential and meeting-property
 * values to other type infos or handlers. The Webex type info is fetched once through the context
 * options and then cached. Its creation method builds object metadata only when no runtime custom
 * converter applies, and then marks this context as the resolver that produced it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Collections;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.OnlineMeeting.Webex;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Settings.Client;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager
{
    public partial class OnlineMeetingManager : IOnlineMeetingManager, IDisposable
    {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
        {
            private void SmarterMailAccountConfigurationSerializeHandler(Utf8JsonWriter writer, SmarterMailAccountConfiguration? value)
            {
                // A null configuration is written as the JSON literal null, not as an empty
                // object, so readers of this output must accept null here.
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
                // The property name has to be written first, because JsonSerializer.Serialize
                // writes only a value at the writer's current position.
                writer.WritePropertyName(PropName_AccountCredentialsModel);
                JsonSerializer.Serialize(writer, value.AccountCredentialsModel, CredentialsModelTypes);
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);
                writer.WritePropertyName(PropName_Credentials);
                // Credentials go straight to the sibling handler instead of through
                // JsonSerializer, so that handler decides what a null value produces.
                CredentialsConfigurationSerializeHandler(writer, value.Credentials);
                writer.WriteString(PropName_ConfigurationUID, value.ConfigurationUID);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                writer.WritePropertyName(PropName_LastUsedMeetingProperties);
                JsonSerializer.Serialize(writer, value.LastUsedMeetingProperties, OnlineMeetingProperties);
                writer.WriteEndObject();
            }

            public JsonTypeInfo<WebexAccountConfiguration> WebexAccountConfiguration
            {
                get
                {
                    // Copies the cached field into a local so the null check and the return use
                    // the same reference.
                    JsonTypeInfo<WebexAccountConfiguration>? jsonTypeInfo = _WebexAccountConfiguration;
                    if (jsonTypeInfo == null)
                    {
                        jsonTypeInfo = _WebexAccountConfiguration = (JsonTypeInfo<WebexAccountConfiguration>)Options.GetTypeInfo(typeof(WebexAccountConfiguration));
                    }

                    return jsonTypeInfo;
                }
            }

            private JsonTypeInfo<WebexAccountConfiguration> Create_WebexAccountConfiguration(JsonSerializerOptions options)
            {
                // If the options supply a converter for this type at runtime, the type info that
                // comes with it is used, and the object metadata below is not built.
                if (!TryGetTypeInfoForRuntimeCustomConverter<WebexAccountConfiguration>(options, out JsonTypeInfo<WebexAccountConfiguration> jsonTypeInfo))
                {
                    JsonObjectInfoValues<WebexAccountConfiguration> objectInfo = new JsonObjectInfoValues<WebexAccountConfiguration>
                    {
                        ObjectCreator = () => new WebexAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = (JsonSerializerContext _) => WebexAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = () => typeof(WebexAccountConfiguration).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null),
                        SerializeHandler = WebexAccountConfigurationSerializeHandler
                    };
                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                    // A null value means the options-wide number handling applies to this type.
                    jsonTypeInfo.NumberHandling = null;
                }

                // This is set on both paths, so the returned type info always names this context
                // as its originating resolver.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
