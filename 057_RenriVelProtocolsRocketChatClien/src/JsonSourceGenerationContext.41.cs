/*
 * Supplies System.Text.Json metadata for SubscriptionsResponse and ThreadRepliesResponse, so these
 * types are read and written through typed delegates instead of member discovery by reflection.
 * For SubscriptionsResponse it builds seven property descriptors, a fast-path writer and
 * descriptors for two constructor parameters. The seven properties are its two arrays, four
 * members inherited from RocketChatResponse and one ignored member. ThreadRepliesResponse gets a
 * cached public accessor and a factory that assembles its object metadata from
 * ThreadRepliesResponsePropInit and ThreadRepliesResponseCtorParamInit.
 */
namespace RenriVel.Protocols.RocketChat.Client;

using System;
using System.CodeDom.Compiler;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.RocketChat.Client.Markdown;
using JsonOptions = System.Text.Json.JsonSerializerOptions;
using Reader = System.Text.Json.Utf8JsonReader;
using Writer = System.Text.Json.Utf8JsonWriter;
using Type = System.Type;

partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    #region JsonTypeInfo initializer methods

    /// <summary>
    /// Builds one descriptor per member in a fixed order: the two SubscriptionsResponse arrays
    /// first, then the members declared on RocketChatResponse. Each descriptor carries static
    /// getter and setter lambdas, so member access needs no reflection at run time.
    /// </summary>
    private static JsonPropertyInfo[] SubscriptionsResponsePropInit(JsonSerializerOptions options)
    {
        // The size must equal the number of descriptors filled below; a larger array would leave
        // null slots and a smaller one would throw on the last assignment.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[7];

        // The C# property Updates is bound to the JSON name "update". AttributeProviderFactory
        // only looks up the PropertyInfo by reflection when the attributes are actually requested.
        var info0 = new JsonPropertyInfoValues<RoomSubscription[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SubscriptionsResponse),
            Converter = null,
            Getter = static obj => ((SubscriptionsResponse)obj).Updates,
            Setter = static (obj, value) => ((SubscriptionsResponse)obj).Updates = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Updates",
            JsonPropertyName = "update",
            AttributeProviderFactory = static () => typeof(SubscriptionsResponse).GetProperty("Updates", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(RenriVel.Protocols.RocketChat.Client.RoomSubscription[]), Array.Empty<Type>(), modifiers: null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Because the property is required, deserializing a payload with no "update" key throws a
        // JsonException. With both nullable flags false, a null value is rejected when the options
        // enforce nullable annotations.
        properties[0].IsRequired = true;
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // The elements are typed as object, so on reading each element of "remove" becomes a
        // JsonElement rather than a typed model.
        var info1 = new JsonPropertyInfoValues<object[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SubscriptionsResponse),
            Converter = null,
            Getter = static obj => ((SubscriptionsResponse)obj).RemovedSubscriptions,
            Setter = static (obj, value) => ((SubscriptionsResponse)obj).RemovedSubscriptions = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "RemovedSubscriptions",
            JsonPropertyName = "remove",
            AttributeProviderFactory = static () => typeof(SubscriptionsResponse).GetProperty("RemovedSubscriptions", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Object[]), Array.Empty<Type>(), modifiers: null),
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        // Like "update", a payload without "remove" fails to deserialize.
        properties[1].IsRequired = true;
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        // Status is declared on the RocketChatResponse base, so the getter casts to that type. Its
        // nullable flags are set to false even though the property type is string?.
        var info2 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status,
            Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Status",
            JsonPropertyName = "status",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Status", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), Array.Empty<Type>(), modifiers: null),
        };

        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;

        var info3 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error,
            Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Error",
            JsonPropertyName = "error",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Error", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), Array.Empty<Type>(), modifiers: null),
        };

        // Error and ErrorType keep the default nullable flags, so a null value is accepted in both
        // directions.
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

        var info4 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType,
            Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ErrorType",
            JsonPropertyName = "errorType",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("ErrorType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), Array.Empty<Type>(), modifiers: null),
        };

        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

        // Success is a non-nullable bool, so a JSON null cannot be assigned to it.
        var info5 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success,
            Setter = static (obj, value) => ((RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Success",
            JsonPropertyName = "success",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Success", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Boolean), Array.Empty<Type>(), modifiers: null),
        };

        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

        // Json has no getter or setter and IgnoreCondition Always, so it is never read from or
        // written to JSON. Its descriptor only records that the member exists.
        var info6 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Json", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), Array.Empty<Type>(), modifiers: null),
        };

        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
        properties[6].IsGetNullable = false;
        properties[6].IsSetNullable = false;

        return properties;
    }

    /// <summary>
    /// Fast-path writer that emits properties in a fixed order without consulting the property
    /// metadata above. A null instance becomes a JSON null, and the ignored Json property is never
    /// written.
    /// </summary>
    private void SubscriptionsResponseSerializeHandler(Writer writer, SubscriptionsResponse? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        // The PropName_ fields hold pre-encoded names, which avoids escaping each property name on
        // every write.
        writer.WritePropertyName(PropName_update);
        RoomSubscriptionArraySerializeHandler(writer, value.Updates);
        writer.WritePropertyName(PropName_remove);
        // The element type is object, so each element is written according to its runtime type
        // through the ObjectArray metadata.
        JsonSerializer.Serialize(writer, value.RemovedSubscriptions, ObjectArray);
        // WriteString emits a JSON null when the string is null, so status, error and errorType
        // are always present in the output, even when they have no value.
        writer.WriteString(PropName_status, value.Status);
        writer.WriteString(PropName_error, value.Error);
        writer.WriteString(PropName_errorType, value.ErrorType);
        writer.WriteBoolean(PropName_success, value.Success);

        writer.WriteEndObject();
    }

    /// <summary>
    /// Both entries are marked as member initializers, which means they are required init members
    /// set in an object initializer rather than real constructor arguments. Position is the index
    /// in the argument array that the object creator reads.
    /// </summary>
    private static JsonParameterInfoValues[] SubscriptionsResponseCtorParamInit() => [
        new()
        {
            Name = "Updates",
            ParameterType = typeof(RenriVel.Protocols.RocketChat.Client.RoomSubscription[]),
            Position = 0,
            IsNullable = false,
            IsMemberInitializer = true
        },
        new()
        {
            Name = "RemovedSubscriptions",
            ParameterType = typeof(System.Object[]),
            Position = 1,
            IsNullable = false,
            IsMemberInitializer = true
        }
    ];

    /// <summary>
    /// Resolves the metadata through Options on first access and caches it in
    /// _ThreadRepliesResponse. Later accesses return the cached instance.
    /// </summary>
    public JsonTypeInfo<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse> ThreadRepliesResponse => _ThreadRepliesResponse ??= (JsonTypeInfo<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse>)Options.GetTypeInfo(typeof(RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse));

    private JsonTypeInfo<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse> Create_ThreadRepliesResponse(JsonSerializerOptions options)
    {
        // If the options supply a custom converter for this type at run time, that converter's
        // metadata is used and the generated description below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse>(options, out JsonTypeInfo<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse> jsonTypeInfo))
        {
            // ObjectCreator is null because the type can only be built through the parameterized
            // creator. That creator places args[0], the value gathered for the Messages parameter,
            // into the object initializer.
            JsonObjectInfoValues<RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse> objectInfo = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse() { Messages = (RenriVel.Protocols.RocketChat.Client.ChatMessage[])args[0] },
                PropertyMetadataInitializer = _ => ThreadRepliesResponsePropInit(options),
                ConstructorParameterMetadataInitializer = ThreadRepliesResponseCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.RocketChat.Client.ThreadRepliesResponse).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
                SerializeHandler = ThreadRepliesResponseSerializeHandler,
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // A null NumberHandling means the type inherits number handling from the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // Both branches tag the metadata with this context, so whichever path produced it, the
        // result is attributed to this resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    #endregion
}
