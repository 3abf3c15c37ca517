using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.DravaNor;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Json;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.WebCal;
using RenriVel.Sync.Crypto;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#nullable disable

namespace RenriVel.Accounts;

public sealed partial class DesktopAccountManager : AccountManager
{
    [JsonSerializable(typeof(IAccountConfiguration))]
    [JsonSerializable(typeof(DravaNorAccountConfiguration))]
    [JsonSerializable(typeof(MailAccountConfiguration))]
    [JsonSerializable(typeof(DataFileAccountConfiguration))]
    [JsonSerializable(typeof(AirSyncAccountConfiguration))]
    [JsonSerializable(typeof(CalDavAccountConfiguration))]
    [JsonSerializable(typeof(ExchangeAccountConfiguration))]
    [JsonSerializable(typeof(GdataCalendarAccountConfiguration))]
    [JsonSerializable(typeof(GdataContactsAccountConfiguration))]
    [JsonSerializable(typeof(GdataSettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpSettingsAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatAccountConfiguration))]
    [JsonSerializable(typeof(ImageWaySettingsAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpArchiveImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpDelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpPublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(DelegatedImapAccountConfiguration))]
    [JsonSerializable(typeof(PublicFolderImapAccountConfiguration))]
    [JsonSerializable(typeof(ImapAccountConfiguration))]
    [JsonSerializable(typeof(JabberAccountConfiguration))]
    [JsonSerializable(typeof(MDaemonSettingsAccountConfiguration))]
    [JsonSerializable(typeof(MSGraphAccountConfiguration))]
    [JsonSerializable(typeof(OabAccountConfiguration))]
    [JsonSerializable(typeof(Pop3AccountConfiguration))]
    [JsonSerializable(typeof(RocketChatAccountConfiguration))]
    [JsonSerializable(typeof(SlackAccountConfiguration))]
    [JsonSerializable(typeof(SmarterMailSettingsAccountConfiguration))]
    [JsonSerializable(typeof(SmtpAccountConfiguration))]
    [JsonSerializable(typeof(TeamsAccountConfiguration))]
    [JsonSerializable(typeof(WebCalAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.OnlineMeeting.SmarterMail.SmarterMailAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Protocols.Matrix.MatrixAccountConfiguration))]
    [JsonSerializable(typeof(RenriVel.Contact.UnsupportedFields), TypeInfoPropertyName = "ContactUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Event.UnsupportedFields), TypeInfoPropertyName = "EventUnsupportedFields")]
    [JsonSerializable(typeof(RenriVel.Schedule.Task.UnsupportedFields), TypeInfoPropertyName = "TaskUnsupportedFields")]
    [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.15.3008")]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext
    {
        private void WebCalAccountConfigurationSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.WebCal.WebCalAccountConfiguration? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
            writer.WriteString(PropName_AccountName, value.AccountName);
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
            JsonSerializer.Serialize(writer, value.AvatarType, NullableInt32);
            writer.WriteBase64String(PropName_Avatar, value.Avatar);
            writer.WriteString(PropName_AccountGroup, value.AccountGroup);
            writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
            writer.WritePropertyName(PropName_DravaNorPayloadFormatVersion);
            JsonSerializer.Serialize(writer, value.DravaNorPayloadFormatVersion, NullableInt32);
            writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
            writer.WriteString(PropName_SyncServerId, value.SyncServerId);

            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::RenriVel.Schedule.Event.UnsupportedFields> EventUnsupportedFields
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            get => _EventUnsupportedFields ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Event.UnsupportedFields>)Options.GetTypeInfo(typeof(global::RenriVel.Schedule.Event.UnsupportedFields));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Event.UnsupportedFields> Create_EventUnsupportedFields(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Schedule.Event.UnsupportedFields>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Event.UnsupportedFields> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::RenriVel.Schedule.Event.UnsupportedFields), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::RenriVel.Schedule.Event.UnsupportedFields>(), options, isNonNestedConverter: true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Schedule.Event.UnsupportedFields>(options,converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties> OnlineMeetingProperties
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            get => _OnlineMeetingProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>)Options.GetTypeInfo(typeof(global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties> Create_OnlineMeetingProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::RenriVel.Schedule.OnlineMeeting.OnlineMeetingProperties>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<global::RenriVel.Schedule.Task.UnsupportedFields> TaskUnsupportedFields
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            get => _TaskUnsupportedFields ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Task.UnsupportedFields>)Options.GetTypeInfo(typeof(global::RenriVel.Schedule.Task.UnsupportedFields));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Task.UnsupportedFields> Create_TaskUnsupportedFields(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Schedule.Task.UnsupportedFields>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Schedule.Task.UnsupportedFields> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::RenriVel.Schedule.Task.UnsupportedFields), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::RenriVel.Schedule.Task.UnsupportedFields>(), options, isNonNestedConverter: true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Schedule.Task.UnsupportedFields>(options,converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<global::RenriVel.Security.SigningEncryptionPreset> SigningEncryptionPreset
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            get => _SigningEncryptionPreset ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Security.SigningEncryptionPreset>)Options.GetTypeInfo(typeof(global::RenriVel.Security.SigningEncryptionPreset));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Security.SigningEncryptionPreset> Create_SigningEncryptionPreset(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Security.SigningEncryptionPreset>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Security.SigningEncryptionPreset> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::RenriVel.Security.SigningEncryptionPreset), new global::RenriVel.Json.JsonSigningEncryptionPresetConverter(), options, isNonNestedConverter: true);
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Security.SigningEncryptionPreset>(options,converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<global::RenriVel.Sync.Client.Generated.Models.EntityType> EntityType
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Converter added statically to JsonSerializerOptions.")]
            get => _EntityType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Client.Generated.Models.EntityType>)Options.GetTypeInfo(typeof(global::RenriVel.Sync.Client.Generated.Models.EntityType));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Client.Generated.Models.EntityType> Create_EntityType(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Sync.Client.Generated.Models.EntityType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Client.Generated.Models.EntityType> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Sync.Client.Generated.Models.EntityType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::RenriVel.Sync.Client.Generated.Models.EntityType>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto> ProtectedAsymmetricKeyDto
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Members referenced by the source generator are preserved by the generator.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Members referenced by the source generator are preserved by the generator.")]
            get => _ProtectedAsymmetricKeyDto ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto>)Options.GetTypeInfo(typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto> Create_ProtectedAsymmetricKeyDto(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto((string)args[0], (string)args[1], (int)args[2]),
                    PropertyMetadataInitializer = _ => ProtectedAsymmetricKeyDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = ProtectedAsymmetricKeyDtoCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, [typeof(string), typeof(string), typeof(int)], modifiers: null),
                    SerializeHandler = ProtectedAsymmetricKeyDtoSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ProtectedAsymmetricKeyDtoPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto)obj).Version,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Version",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto).GetProperty("Version", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), [], modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto)obj).PublicKey,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "PublicKey",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto).GetProperty("PublicKey", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), [], modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].Order = 1;
            properties[1].IsGetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto)obj).EncryptedAsymmetricKey,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "EncryptedAsymmetricKey",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto).GetProperty("EncryptedAsymmetricKey", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), [], modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].Order = 2;
            properties[2].IsGetNullable = false;

            return properties;
        }
        private void ProtectedAsymmetricKeyDtoSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteNumber(PropName_Version, value.Version);
            writer.WriteString(PropName_PublicKey, value.PublicKey);
            writer.WriteString(PropName_EncryptedAsymmetricKey, value.EncryptedAsymmetricKey);

            writer.WriteEndObject();
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ProtectedAsymmetricKeyDtoCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                Name = "encryptedAsymmetricKey",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "publicKey",
                ParameterType = typeof(string),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false,
            },
            new()
            {
                Name = "version",
                ParameterType = typeof(int),
                Position = 2,
                HasDefaultValue = true,
                DefaultValue = (int)1,
                IsNullable = false,
            },
        };

        public JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto> ProtectedSymmetricKeyDto
        {
            [UnconditionalSuppressMessage("AotAnalysis", "IL3050:RequiresDynamicCode", Justification = "Members referenced by the source generator are preserved by the generator.")]
            [UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Members referenced by the source generator are preserved by the generator.")]
            get => _ProtectedSymmetricKeyDto ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto>)Options.GetTypeInfo(typeof(global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto));
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto> Create_ProtectedSymmetricKeyDto(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto((string)args[0], (int)args[1]),
                    PropertyMetadataInitializer = _ => ProtectedSymmetricKeyDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = ProtectedSymmetricKeyDtoCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, [typeof(string), typeof(int)], modifiers: null),
                    SerializeHandler = ProtectedSymmetricKeyDtoSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Sync.Crypto.ProtectedSymmetricKeyDto>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
