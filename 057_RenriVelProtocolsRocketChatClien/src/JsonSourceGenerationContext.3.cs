/*
 * Describes to System.Text.Json how two RocketChat response types map to JSON.
 * ChannelsResponsePropInit lists each ChannelsResponse property with its JSON name, accessors and
 * nullability, in the same order that ChannelsResponseSerializeHandler writes them by hand.
 * ChannelsResponseCtorParamInit marks Channels as a value supplied at creation time. The
 * ChannelThreadsListResponse property resolves its type info once through Options and caches it.
 * Create_ChannelThreadsListResponse builds that type info unless a converter registered at run
 * time takes over.
 */
#pragma warning disable CA1870
using System.Net.WebSockets;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using RenriVel.Protocols.RocketChat.Client.Models;
using RenriVel.Protocols.RocketChat.Client.Markdown;
using System.Buffers.Text;
using RenriVel.Protocols.RocketChat.Client.Utils;
using System.Collections.Concurrent;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Formats.Asn1;

namespace RenriVel.Protocols.RocketChat.Client;

internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Fills one slot per property, nine in all. The list covers Channels from ChannelsResponse,
    /// Count, Offset and Total from RocketChatResponseWithPage, and the status fields from
    /// RocketChatResponse. Each getter and setter casts the incoming object to the type that
    /// declares the property, so the object passed in must be an instance of that type. Slot order
    /// fixes the order in which metadata-driven serialization visits the properties.
    /// </summary>
    private static JsonPropertyInfo[] ChannelsResponsePropInit(JsonSerializerOptions options)
    {
            // Nine is the exact number of entries written below, indexes 0 through 8. The ignored
            // Json property is counted too, so adding or removing a property means changing this
            // size and every later index.
            var info = new JsonPropertyInfo[9];
            // Channels is read and written under the JSON name "channels".
            // AttributeProviderFactory looks the property up by reflection only when its
            // attributes are asked for, and not while the metadata is being built.
            var propInfo = new JsonPropertyInfoValues<Protocols.RocketChat.Client.Room[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.ChannelsResponse),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.ChannelsResponse)obj).Channels,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.ChannelsResponse)obj).Channels = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Channels",
                JsonPropertyName = "channels",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.ChannelsResponse).GetProperty("Channels", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Protocols.RocketChat.Client.Room[]), types: System.Array.Empty<Type>(), modifiers: null),
            };
            info[0] = JsonMetadataServices.CreatePropertyInfo<Protocols.RocketChat.Client.Room[]>(options, propInfo);
            // Marked required, so deserializing a payload with no "channels" key throws instead of
            // leaving the array unset. This matches the constructor-parameter entry further down,
            // which also treats Channels as non-nullable.
            info[0].IsRequired = true;
            // Both directions are flagged non-nullable. When the options respect nullable
            // annotations, writing or reading a null Channels raises an error. Otherwise these
            // flags are not enforced.
            info[0].IsGetNullable = false;
            info[0].IsSetNullable = false;
            // Count is an int, so it needs no nullability flags. A missing "count" key simply
            // leaves the property at its default of 0.
            var propInfo1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Count,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Count = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Count",
                JsonPropertyName = "count",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage).GetProperty("Count", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            info[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo1);
            var propInfo2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Offset,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Offset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Offset",
                JsonPropertyName = "offset",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage).GetProperty("Offset", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Offset is wired the same way as Count, through the RocketChatResponseWithPage cast
            // and under the camel-case JSON name "offset".
            info[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo2);
            var propInfo3 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Total,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponseWithPage)obj).Total = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Total",
                JsonPropertyName = "total",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponseWithPage).GetProperty("Total", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Total follows the same pattern as Count and Offset. All three paging numbers are
            // optional and are not marked required.
            info[3] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo3);
            var propInfo4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Status,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Status = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = "status",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Status", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            info[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo4);
            // Status is flagged non-nullable like Channels, but it is not required. A payload
            // without "status" is accepted, while an explicit null can be rejected under
            // annotation-respecting options.
            info[4].IsGetNullable = false;
            info[4].IsSetNullable = false;
            var propInfo5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Error,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Error = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = "error",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Error", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Error has no nullability flags set, unlike Status, so a null value for "error"
            // passes in both directions.
            info[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo5);
            var propInfo6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ErrorType",
                JsonPropertyName = "errorType",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponse).GetProperty("ErrorType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // ErrorType is likewise left nullable and is exchanged under the JSON name
            // "errorType".
            info[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo6);
            var propInfo7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Success,
                Setter = static (obj, value) => ((Protocols.RocketChat.Client.RocketChatResponse)obj).Success = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Success",
                JsonPropertyName = "success",
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Success", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Success is a plain bool. If "success" is absent on input, it stays false.
            info[7] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo7);
            // The Json property is registered with no getter, no setter and
            // IgnoreCondition.Always. It is known to the metadata but is never read from or
            // written to JSON. With JsonPropertyName null, no custom JSON name is attached to it.
            var propInfo8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Json", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            info[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo8);
            info[8].IsGetNullable = false;
            info[8].IsSetNullable = false;
            // The array is returned with all nine slots filled, in the order the slot indexes
            // give.
            return info;
    }

    /// <summary>
    /// Writes a ChannelsResponse straight to the writer without going through the property array.
    /// Property names and order must therefore be kept in step with ChannelsResponsePropInit by
    /// hand. Json is left out here, consistent with its Always-ignore setting.
    /// </summary>
    private void ChannelsResponseSerializeHandler(Utf8JsonWriter writer, Protocols.RocketChat.Client.ChannelsResponse value)
    {
        // A null response produces the JSON literal null rather than an empty object, and nothing
        // else is written.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        // The PropName_ members supply the names, which must match the JsonPropertyName values
        // above. Channels is handed to RoomArraySerializeHandler, which writes the array value
        // right after the name.
        writer.WritePropertyName(PropName_channels);
        RoomArraySerializeHandler(writer, value.Channels);
        // The numbers are written unconditionally with no ignore checks. A response with Count 0,
        // Offset 0 and Total 12 still emits "count":0,"offset":0,"total":12.
        writer.WriteNumber(PropName_count, value.Count);
        writer.WriteNumber(PropName_offset, value.Offset);
        writer.WriteNumber(PropName_total, value.Total);
        writer.WriteString(PropName_status, value.Status);
        // Error and ErrorType are nullable strings. When either is null, Utf8JsonWriter writes the
        // key with a JSON null, for example "error":null, rather than dropping it.
        writer.WriteString(PropName_error, value.Error);
        writer.WriteString(PropName_errorType, value.ErrorType);
        // Success is always present in the output, as true or false, before the closing brace.
        writer.WriteBoolean(PropName_success, value.Success);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Declares a single creation-time parameter at position 0. IsMemberInitializer true means the
    /// value is assigned as an object-initializer member after construction rather than passed to a
    /// real constructor argument. It also means "channels" must be collected from the payload
    /// before the object is created.
    /// </summary>
    private static JsonParameterInfoValues[] ChannelsResponseCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            // The name matches the property name "Channels", which lets incoming "channels" values
            // be bound to this parameter.
            Name = "Channels",
            ParameterType = typeof(Protocols.RocketChat.Client.Room[]),
            Position = 0,
            IsNullable = false,
            IsMemberInitializer = true,
        },
    };

    /// <summary>
    /// The first access asks Options for the type info and stores it in _ChannelThreadsListResponse
    /// through ??=. Later accesses return the stored value without another lookup. The cast assumes
    /// Options hands back a typed JsonTypeInfo for ChannelThreadsListResponse.
    /// </summary>
    public JsonTypeInfo<Protocols.RocketChat.Client.ChannelThreadsListResponse> ChannelThreadsListResponse => _ChannelThreadsListResponse ??= (JsonTypeInfo<Protocols.RocketChat.Client.ChannelThreadsListResponse>)Options.GetTypeInfo(typeof(Protocols.RocketChat.Client.ChannelThreadsListResponse));

    /// <summary>
    /// Builds type info for ChannelThreadsListResponse from the given options. If a run-time custom
    /// converter is registered for this type in those options, the type info obtained for that
    /// converter is used instead, and no object metadata is built.
    /// </summary>
    private JsonTypeInfo<Protocols.RocketChat.Client.ChannelThreadsListResponse> Create_ChannelThreadsListResponse(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Protocols.RocketChat.Client.ChannelThreadsListResponse>(options, out JsonTypeInfo<Protocols.RocketChat.Client.ChannelThreadsListResponse> jsonTypeInfo))
        {
            // ObjectCreator is null, so there is no parameterless creation path. Deserialization
            // goes through the parameterized creator, which needs every parameter value gathered
            // first.
            var objectInfo = new JsonObjectInfoValues<Protocols.RocketChat.Client.ChannelThreadsListResponse>
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new Protocols.RocketChat.Client.ChannelThreadsListResponse {Messages = ((Protocols.RocketChat.Client.ChatMessage[])args[0])},
                PropertyMetadataInitializer = (JsonSerializerContext _) => ChannelThreadsListResponsePropInit(options),
                ConstructorParameterMetadataInitializer = ChannelThreadsListResponseCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(Protocols.RocketChat.Client.ChannelThreadsListResponse).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, types: System.Array.Empty<Type>(), modifiers: null),
                SerializeHandler = ChannelThreadsListResponseSerializeHandler,
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Protocols.RocketChat.Client.ChannelThreadsListResponse>(options, objectInfo);
            // Setting NumberHandling to default means this type adds no number-handling rule of
            // its own, such as reading numbers from quoted strings.
            jsonTypeInfo.NumberHandling = default;
        }
        // This runs on both branches, so even converter-backed type info records this context as
        // the resolver that produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
