/*
 * Serialization metadata and fast-path writers used by the account manager's System.Text.Json
 * context to save and load account configurations. The Jabber handler writes every configuration
 * field in a fixed order as one JSON object. Nested values go through this context's cached
 * type-info properties, such as `ServerType`, and through sibling handlers. Each `Create_` method
 * builds metadata for one type, which the matching property caches on first access. `KeyPair` and
 * `MatrixAccountConfiguration` get full object metadata with property lists, while the two enums
 * get value metadata only.
 */
using RenriVel.Protocols.Jabber;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Accounts {

    public sealed partial class DesktopAccountManager : AccountManager {
        private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext {
            /// <summary>
            /// Writes a Jabber account configuration straight to the writer, without going through
            /// reflection-based property discovery. Property names come from the precomputed
            /// `PropName_` values. Keys appear in the output in exactly the order of these
            /// statements.
            /// </summary>
            private void JabberAccountConfigurationSerializeHandler(Utf8JsonWriter writer, JabberAccountConfiguration value) {
                // A null configuration becomes a JSON `null` literal rather than an empty object,
                // so readers must accept a null in place of the object.
                if (value is null) {
                    writer.WriteNullValue();
                    return;
                }
                writer.WriteStartObject();
                writer.WriteString(PropName_AccountName, value.AccountName);
                writer.WriteString(PropName_Host, value.Host);
                writer.WriteString(PropName_ServerDomain, value.ServerDomain);
                writer.WriteNumber(PropName_Port, value.Port);
                writer.WriteBoolean(PropName_UseSSL, value.UseSSL);
                // `WritePropertyName` only opens the key; the `Serialize` call that follows must
                // write exactly one value, or the writer's object state breaks.
                writer.WritePropertyName(PropName_UserStatus);
                JsonSerializer.Serialize(writer, value.UserStatus, OnlineStatus);
                writer.WriteString(PropName_UserStatusText, value.UserStatusText);
                writer.WriteString(PropName_BindingConfigurationUID, value.BindingConfigurationUID);
                writer.WritePropertyName(PropName_AccountCredentialsModel);
                JsonSerializer.Serialize(writer, value.AccountCredentialsModel, CredentialsModelTypes);
                writer.WritePropertyName(PropName_IgnoredContacts);
                // The ignored-contacts sequence is written by a sibling handler in this context,
                // which keeps the array on the same fast path.
                IEnumerableStringSerializeHandler(writer, value.IgnoredContacts);
                writer.WritePropertyName(PropName_NotificationSettings);
                JsonSerializer.Serialize(writer, value.NotificationSettings, NotificationSettingCollection);
                writer.WritePropertyName(PropName_ServerType);
                JsonSerializer.Serialize(writer, value.ServerType, ServerType);
                writer.WritePropertyName(PropName_DisableMessageArchiveManagement);
                // Routing through `NullableBoolean` lets an unset value come out as JSON `null`
                // instead of being forced to `false`.
                JsonSerializer.Serialize(writer, value.DisableMessageArchiveManagement, NullableBoolean);
                writer.WritePropertyName(PropName_ArchiveStatus);
                // The archive-status dictionary is delegated to its own handler, which writes it
                // as a nested object.
                IDictionaryStringArchiveFetchResultSerializeHandler(writer, value.ArchiveStatus);
                writer.WritePropertyName(PropName_Credentials);
                // Credentials are written by their own handler as a nested object at this position
                // in the key order.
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
                // The avatar bytes are written as a single Base64 text value, not as an array of
                // numbers.
                writer.WriteBase64String(PropName_Avatar, value.Avatar);
                writer.WriteString(PropName_AccountGroup, value.AccountGroup);
                writer.WriteNumber(PropName_SyncServerVersion, value.SyncServerVersion);
                writer.WritePropertyName(PropName_EmSyncPayloadFormatVersion);
                // `NullableInt32` lets a missing payload format version come out as JSON `null`
                // rather than 0.
                JsonSerializer.Serialize(writer, value.EmSyncPayloadFormatVersion, NullableInt32);
                writer.WriteBoolean(PropName_IsModifiedOnClient, value.IsModifiedOnClient);
                writer.WriteString(PropName_SyncServerId, value.SyncServerId);
                // Closes the object opened by `WriteStartObject`; every path after the null check
                // must reach this call.
                writer.WriteEndObject();
            }

            /// <summary>
            /// On first access this asks `Options` for the metadata and stores it in `_ServerType`.
            /// Later reads return the stored instance, so the options are consulted only while the
            /// field is still null.
            /// </summary>
            public JsonTypeInfo<ServerType> ServerType => _ServerType ??= (JsonTypeInfo<ServerType>)Options.GetTypeInfo(typeof(ServerType));

            private JsonTypeInfo<ServerType> Create_ServerType(JsonSerializerOptions options) {
                // A converter for this type registered on the options at runtime takes precedence,
                // so the string-enum fallback below is used only when no such converter exists.
                if (!TryGetTypeInfoForRuntimeCustomConverter<ServerType>(options, out JsonTypeInfo<ServerType> jsonTypeInfo))
                {
                    // `ServerType` is given a string enum converter, so its values are written as
                    // member names rather than numbers.
                    JsonConverter converter = ExpandConverter(typeof(ServerType), new JsonStringEnumConverter<ServerType>(), options, true);
                    jsonTypeInfo = JsonMetadataServices.CreateValueInfo<ServerType>(options, converter);
                }
                // Records that this context produced the metadata, including when it came from a
                // runtime custom converter.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }

            /// <summary>
            /// Same lazy caching pattern as `ServerType`, backed by `_DeviceTrustState`.
            /// </summary>
            public JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState> DeviceTrustState => _DeviceTrustState ??= (JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState));

            private JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState> Create_DeviceTrustState(JsonSerializerOptions options) {
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState>(options, out JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState> jsonTypeInfo))
                {
                    // Unlike `ServerType`, this enum uses the default enum converter from the
                    // metadata services instead of the string enum converter.
                    jsonTypeInfo = JsonMetadataServices.CreateValueInfo<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState>(options, JsonMetadataServices.GetEnumConverter<global::RenriVel.Protocols.Matrix.Encryption.DeviceTrustState>(options));
                }
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }

            /// <summary>
            /// Lazily resolves and caches `KeyPair` metadata in `_KeyPair` on first read.
            /// </summary>
            public JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.KeyPair> KeyPair => _KeyPair ??= (JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.KeyPair>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair));

            private JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.KeyPair> Create_KeyPair(JsonSerializerOptions options) {
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Matrix.Encryption.KeyPair>(options, out JsonTypeInfo<global::RenriVel.Protocols.Matrix.Encryption.KeyPair> jsonTypeInfo))
                {
                    // Describes how to build a `KeyPair`: the parameterless constructor creates
                    // it, `KeyPairPropInit` supplies its properties, and `KeyPairSerializeHandler`
                    // is the fast writer.
                    JsonObjectInfoValues<global::RenriVel.Protocols.Matrix.Encryption.KeyPair> objectInfo = new()
                    {
                        ObjectCreator = static () => new global::RenriVel.Protocols.Matrix.Encryption.KeyPair(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => KeyPairPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                        SerializeHandler = KeyPairSerializeHandler
                    };

                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.Matrix.Encryption.KeyPair>(options, objectInfo);
                    // A null setting means no type-level override, so number handling falls back
                    // to whatever the options specify.
                    jsonTypeInfo.NumberHandling = null;
                }
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }

            /// <summary>
            /// Builds the property list for `KeyPair`, with `PrivateKey` at index 0 and `PublicKey`
            /// at index 1. The serializer uses this list for reading and whenever it cannot use the
            /// fast writer.
            /// </summary>
            private static JsonPropertyInfo[] KeyPairPropInit(JsonSerializerOptions options) {
                var properties = new JsonPropertyInfo[2];
                var info0 = new JsonPropertyInfoValues<global::System.Buffers.Secret<global::System.Char>>
                {
                    // The getter and setter are static lambdas that cast the boxed object to
                    // `KeyPair`. Because `JsonPropertyName` is null, the JSON key is the C# name
                    // `PrivateKey`. The attribute provider looks up the property by reflection
                    // only when its attributes are asked for.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair),
                    Converter = null,
                    Getter = static obj => ((global::RenriVel.Protocols.Matrix.Encryption.KeyPair)obj).PrivateKey,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Matrix.Encryption.KeyPair)obj).PrivateKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PrivateKey",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair).GetProperty("PrivateKey", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Buffers.Secret<global::System.Char>), global::System.Array.Empty<global::System.Type>(), null),
                };

                var property0 = JsonMetadataServices.CreatePropertyInfo<global::System.Buffers.Secret<global::System.Char>>(
                    options,
                    info0);

                // Marking both directions as non-nullable means that, when the options enforce
                // nullable annotations, a null value for this key is rejected.
                property0.IsGetNullable = false;
                property0.IsSetNullable = false;
                properties[0] = property0;

                // Same shape as the `PrivateKey` entry, pointing at `PublicKey`; its JSON key is
                // likewise the C# property name.
                var info1 = new JsonPropertyInfoValues<global::System.Buffers.Secret<global::System.Char>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair),
                    Converter = null,
                    Getter = static obj => ((global::RenriVel.Protocols.Matrix.Encryption.KeyPair)obj).PublicKey,
                    Setter = static (obj, value) => ((global::RenriVel.Protocols.Matrix.Encryption.KeyPair)obj).PublicKey = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PublicKey",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Matrix.Encryption.KeyPair).GetProperty("PublicKey", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Buffers.Secret<global::System.Char>), global::System.Array.Empty<global::System.Type>(), null),
                };

                var property1 = JsonMetadataServices.CreatePropertyInfo<global::System.Buffers.Secret<global::System.Char>>(
                    options,
                    info1);

                // Same non-nullable marking as `PrivateKey`, so both keys receive the same null
                // treatment.
                property1.IsGetNullable = false;
                property1.IsSetNullable = false;
                properties[1] = property1;

                return properties;
            }

            /// <summary>
            /// Fast writer for a key pair. Both keys pass through `SecretCharSerializeHandler`, so
            /// any change to how secrets are written affects both keys. The key names and order
            /// must stay consistent with `KeyPairPropInit`, or written and read shapes will differ.
            /// </summary>
            private void KeyPairSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.Matrix.Encryption.KeyPair value) {
                // A null key pair is written as JSON `null`, matching the Jabber handler's null
                // case.
                if (value is null)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStartObject();
                writer.WritePropertyName(PropName_PrivateKey);
                SecretCharSerializeHandler(writer, value.PrivateKey);
                writer.WritePropertyName(PropName_PublicKey);
                SecretCharSerializeHandler(writer, value.PublicKey);
                writer.WriteEndObject();
            }

            /// <summary>
            /// Lazily resolves and caches the Matrix configuration metadata in
            /// `_MatrixAccountConfiguration`.
            /// </summary>
            public JsonTypeInfo<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration> MatrixAccountConfiguration => _MatrixAccountConfiguration ??= (JsonTypeInfo<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration));

            private JsonTypeInfo<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration> Create_MatrixAccountConfiguration(JsonSerializerOptions options) {
                // A runtime custom converter on the options wins here too; otherwise object
                // metadata is built below.
                if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration>(options, out JsonTypeInfo<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration> jsonTypeInfo))
                {
                    // Same construction as `KeyPair`, with properties from
                    // `MatrixAccountConfigurationPropInit` and
                    // `MatrixAccountConfigurationSerializeHandler` as the fast writer.
                    JsonObjectInfoValues<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration> objectInfo = new()
                    {
                        ObjectCreator = static () => new global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration(),
                        ObjectWithParameterizedConstructorCreator = null,
                        PropertyMetadataInitializer = _ => MatrixAccountConfigurationPropInit(options),
                        ConstructorParameterMetadataInitializer = null,
                        ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                        SerializeHandler = MatrixAccountConfigurationSerializeHandler
                    };

                    // With no type-level number handling, numbers follow the options' setting, as
                    // for `KeyPair`.
                    jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.Matrix.MatrixAccountConfiguration>(options, objectInfo);
                    jsonTypeInfo.NumberHandling = null;
                }
                // Stamped after either branch, so the resolver is recorded even when a runtime
                // converter supplied the metadata.
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }
        }
    }
}
