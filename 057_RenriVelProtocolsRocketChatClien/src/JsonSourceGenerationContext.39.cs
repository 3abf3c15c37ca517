/*
 * Builds System.Text.Json source-generated metadata for two response types: property and
 * constructor-parameter tables plus a hand-written writer for SettingsPublicResponse, and a
 * type-info factory for StarredMessagesResponse. SettingsPublicResponsePropInit supplies the nine
 * property descriptors that the serializer uses when it reads JSON.
 * SettingsPublicResponseSerializeHandler writes the same members straight to a Utf8JsonWriter
 * without going through those descriptors. The constructor-parameter table tells the deserializer
 * to collect the settings value and pass it into the creator delegate. The StarredMessagesResponse
 * property caches the type info it gets from Options, and Create_StarredMessagesResponse assembles
 * that metadata and links it back to this context.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.RocketChat.Client.Markdown;
namespace RenriVel.Protocols.RocketChat.Client
{
    /// <summary>
    /// Source-generated System.Text.Json metadata context for the RocketChat models.
    /// Provides zero-reflection serialization/deserialization code.
    /// </summary>
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Describes the members of a SettingsPublicResponse. The getters and setters cast the
        /// object to SettingsPublicResponse, RocketChatResponseWithPage or RocketChatResponse, the
        /// type given as DeclaringType for each entry. The array order here sets the metadata order
        /// only, while the fast-path writer below has its own fixed order.
        /// </summary>
        private static JsonPropertyInfo[] SettingsPublicResponsePropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of slots filled below (indexes 0 to 8). Adding or
            // removing a member means changing this count and every later index together.
            var properties = new JsonPropertyInfo[9];
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<SettingResponse[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SettingsPublicResponse),
                Converter = null,
                Getter = static obj => ((SettingsPublicResponse)obj).Settings,
                Setter = static (obj, value) => ((SettingsPublicResponse)obj).@Settings = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Settings",
                JsonPropertyName = "settings",
                AttributeProviderFactory = static () => typeof(SettingsPublicResponse).GetProperty("Settings", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(SettingResponse[]), Array.Empty<Type>(), null),
            });
            // Because the property is required, deserialization throws a JsonException when the
            // payload has no "settings" key. The two nullability flags make null unacceptable for
            // this member when the options respect nullable annotations; otherwise they change
            // nothing.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            // Count, Offset and Total are plain ints mapped to camelCase names. NumberHandling is
            // null, so the options' number handling applies, and by default a quoted number such
            // as "5" is rejected.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((RocketChatResponseWithPage)obj).Count,
                Setter = static (obj, value) => ((RocketChatResponseWithPage)obj).Count = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Count",
                JsonPropertyName = "count",
                AttributeProviderFactory = static () => typeof(RocketChatResponseWithPage).GetProperty("Count", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null),
            });
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((RocketChatResponseWithPage)obj).Offset,
                Setter = static (obj, value) => ((RocketChatResponseWithPage)obj).Offset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Offset",
                JsonPropertyName = "offset",
                AttributeProviderFactory = static () => typeof(RocketChatResponseWithPage).GetProperty("Offset", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null),
            });
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((RocketChatResponseWithPage)obj).Total,
                Setter = static (obj, value) => ((RocketChatResponseWithPage)obj).Total = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Total",
                JsonPropertyName = "total",
                AttributeProviderFactory = static () => typeof(RocketChatResponseWithPage).GetProperty("Total", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null),
            });
            // Status is marked non-nullable for both reading and writing. Error and ErrorType
            // below do not get these flags, so null is allowed for them even under strict nullable
            // handling.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RocketChatResponse)obj).Status,
                Setter = static (obj, value) => ((RocketChatResponse)obj).Status = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = "status",
                AttributeProviderFactory = static () => typeof(RocketChatResponse).GetProperty("Status", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            });
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RocketChatResponse)obj).Error,
                Setter = static (obj, value) => ((RocketChatResponse)obj).Error = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = "error",
                AttributeProviderFactory = static () => typeof(RocketChatResponse).GetProperty("Error", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            });
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RocketChatResponse)obj).ErrorType,
                Setter = static (obj, value) => ((RocketChatResponse)obj).ErrorType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ErrorType",
                JsonPropertyName = "errorType",
                AttributeProviderFactory = static () => typeof(RocketChatResponse).GetProperty("ErrorType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            });
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponse),
                Converter = null,
                Getter = static obj => ((RocketChatResponse)obj).Success,
                Setter = static (obj, value) => ((RocketChatResponse)obj).Success = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Success",
                JsonPropertyName = "success",
                AttributeProviderFactory = static () => typeof(RocketChatResponse).GetProperty("Success", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null),
            });
            // Json has no getter or setter and an Always ignore condition, so it is never read
            // from or written to JSON. It appears here only as a known, skipped member, and a
            // "Json" key in the input will not populate it.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RocketChatResponse),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(RocketChatResponse).GetProperty("Json", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
            });
            // These flags cover the declared non-nullable string type even though the member is
            // ignored, so they have no visible effect on reading or writing.
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Fast-path serializer used instead of the descriptor table. It writes all eight JSON
        /// members in a fixed order: settings, count, offset, total, status, error, errorType,
        /// success. Json is left out. For example, two settings with offset 0 produce
        /// {"settings":[...],"count":2,"offset":0,"total":2,"status":...,"error":...,"errorType":...,"success":true}.
        /// </summary>
        private void SettingsPublicResponseSerializeHandler(Utf8JsonWriter writer, SettingsPublicResponse? value)
        {
            // A null response becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_settings);
            // The array body, including a null array, is handled by the element-array handler. If
            // this call is skipped, the property name written above has no value and the writer is
            // left invalid.
            SettingResponseArraySerializeHandler(writer, value.@Settings);
            writer.WriteNumber(PropName_count, value.@Count);
            writer.WriteNumber(PropName_offset, value.@Offset);
            writer.WriteNumber(PropName_total, value.@Total);
            // Utf8JsonWriter.WriteString emits JSON null for a null string. As a result, status,
            // error and errorType are always present as keys, even when they have no value.
            writer.WriteString(PropName_status, value.@Status);
            writer.WriteString(PropName_error, value.@Error);
            writer.WriteString(PropName_errorType, value.@ErrorType);
            // Success is written even when it is false, so consumers always see the key.
            writer.WriteBoolean(PropName_success, value.@Success);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lists the values the deserializer must gather before it can create the object. Settings
        /// is flagged as a member initializer rather than a real constructor argument, so the
        /// creator delegate assigns it through an object initializer.
        /// </summary>
        private static JsonParameterInfoValues[] SettingsPublicResponseCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // The name must match the property name so the value read for "settings" is routed
                // into this slot. Position 0 is the index in the args array that the creator
                // reads.
                Name = "Settings",
                ParameterType = typeof(SettingResponse[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            }
        };
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<StarredMessagesResponse> StarredMessagesResponse => _StarredMessagesResponse ??= (JsonTypeInfo<StarredMessagesResponse>)Options.GetTypeInfo(typeof(StarredMessagesResponse));
        /// <summary>
        /// Builds the contract for StarredMessagesResponse from the supplied options. Its
        /// objectInfo follows the same pattern as the SettingsPublicResponse pieces above: a
        /// property table, a constructor-parameter table and a fast-path handler.
        /// </summary>
        private JsonTypeInfo<StarredMessagesResponse> Create_StarredMessagesResponse(JsonSerializerOptions options)
        {
            // When the helper succeeds, the jsonTypeInfo it returns is used as is, and none of the
            // generated metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<StarredMessagesResponse>(options, out JsonTypeInfo<StarredMessagesResponse> jsonTypeInfo))
            {
                // ObjectCreator is null, so there is no parameterless creation path.
                // Deserialization always goes through the parameterized creator once all members
                // have been read.
                var objectInfo = new JsonObjectInfoValues<StarredMessagesResponse>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new StarredMessagesResponse(){ Messages = (ChatMessage[])args[0] },
                    PropertyMetadataInitializer = _ => StarredMessagesResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = StarredMessagesResponseCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(StarredMessagesResponse).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = StarredMessagesResponseSerializeHandler
                };
                // CreateObjectInfo combines the creator, the tables and the fast-path handler into
                // a single JsonTypeInfo bound to these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<StarredMessagesResponse>(options, objectInfo);
                // Null means the options' number handling applies instead of a per-type override.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both branches, so even type info returned by the helper is marked as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
