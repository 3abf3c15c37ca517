#pragma warning disable CS0618 // Suppress warnings about obsolete API
#pragma warning disable IDE0060 // Suppress warnings about unused parameters (JsonElement obj)
#nullable enable annotations

namespace RenriVel.Protocols.ZaltaVex
{
    using global::RenriVel.Protocols.ZaltaVex.Chat;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// Provides a <see cref="JsonSerializerContext" /> instance that uses source generation.
    /// </summary>
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonParameterInfoValues[] ZaltaVexPostMessageCtorParamInit()
        {
            return new JsonParameterInfoValues[]
            {
                new()
                {
                    Name = "Timestamp",
                    ParameterType = typeof(string),
                    Position = 0,
                    IsNullable = false,
                    IsMemberInitializer = true,
                },
                new()
                {
                    Name = "Channel",
                    ParameterType = typeof(string),
                    Position = 1,
                    IsNullable = false,
                    IsMemberInitializer = true,
                },
                new()
                {
                    Name = "Message",
                    ParameterType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message),
                    Position = 2,
                    IsNullable = false,
                    IsMemberInitializer = true,
                }
            };
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect> ZaltaVexRtmConnect
        {
            get => _ZaltaVexRtmConnect ??= (JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect));
        }

        private JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect> Create_ZaltaVexRtmConnect(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect>(options, out JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect()
                    {
                        Url = (string)args[0],
                    },
                    PropertyMetadataInitializer = _ => ZaltaVexRtmConnectPropInit(options),
                    ConstructorParameterMetadataInitializer = ZaltaVexRtmConnectCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ZaltaVexRtmConnectSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ZaltaVexRtmConnectPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[3];
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect)obj).Url,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect)obj).Url = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Url",
                JsonPropertyName = "url",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect).GetProperty("Url", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            var info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot)obj).Ok,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot)obj).Ok = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Ok",
                JsonPropertyName = "ok",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot).GetProperty("Ok", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;
            return properties;
        }

        private void ZaltaVexRtmConnectSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexRtmConnect? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_url, value.Url);
            writer.WriteBoolean(PropName_ok, value.Ok);
            writer.WriteEndObject();
        }
        private static JsonParameterInfoValues[] ZaltaVexRtmConnectCtorParamInit()
        {
            return new JsonParameterInfoValues[]
            {
                new()
                {
                    Name = "Url",
                    ParameterType = typeof(string),
                    Position = 0,
                    IsNullable = false,
                    IsMemberInitializer = true,
                }
            };
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory> ZaltaVexThreadHistory
        {
            get => _ZaltaVexThreadHistory ??= (JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory));
        }

        private JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory> Create_ZaltaVexThreadHistory(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory>(options, out JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory()
                    {
                        Messages = (global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message[])args[0],
                    },
                    PropertyMetadataInitializer = _ => ZaltaVexThreadHistoryPropInit(options),
                    ConstructorParameterMetadataInitializer = ZaltaVexThreadHistoryCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ZaltaVexThreadHistorySerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] ZaltaVexThreadHistoryPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[3];
            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory)obj).Messages,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory)obj).Messages = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Messages",
                JsonPropertyName = "messages",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory).GetProperty("Messages", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message[]), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message[]>(options, info0);
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            var info1 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot)obj).Ok,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot)obj).Ok = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Ok",
                JsonPropertyName = "ok",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot).GetProperty("Ok", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexChatRoot).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;
            return properties;
        }

        private void ZaltaVexThreadHistorySerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexThreadHistory? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_messages);
            MessageArraySerializeHandler(writer, value.Messages);
            writer.WriteBoolean(PropName_ok, value.Ok);
            writer.WriteEndObject();
        }
        private static JsonParameterInfoValues[] ZaltaVexThreadHistoryCtorParamInit()
        {
            return new JsonParameterInfoValues[]
            {
                new()
                {
                    Name = "Messages",
                    ParameterType = typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexMessage.Message[]),
                    Position = 0,
                    IsNullable = false,
                    IsMemberInitializer = true,
                }
            };
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexUserInfo> ZaltaVexUserInfo
        {
            get => _ZaltaVexUserInfo ??= (JsonTypeInfo<global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexUserInfo>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.ZaltaVex.Chat.ZaltaVexUserInfo));
        }
    }
}
#pragma warning restore CS0618
