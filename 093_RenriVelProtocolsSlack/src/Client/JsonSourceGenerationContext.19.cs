/*
 * Supplies System.Text.Json source-generated metadata for two types: the Slack user-list root
 * object and the user-change event. Each Create_ method first asks
 * TryGetTypeInfoForRuntimeCustomConverter whether a converter in the options takes over the type.
 * Only when none does, it builds object metadata from a parameterless constructor, a lazy property
 * initializer and a fast-path serialize handler. The public cached properties obtain their info
 * through Options.GetTypeInfo and keep it in a backing field after the first call. The root
 * object's property list also covers members declared on SlackRootWithPage, SlackRoot and
 * SlackJson, which the getters reach by casting the same instance.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Slack.Client;

internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Metadata for
    /// <see cref="SlackUser.Rootobject" />
    /// .
    /// </summary>
    public JsonTypeInfo<SlackUser.Rootobject> UserRootobject => _UserRootobject ??= (JsonTypeInfo<SlackUser.Rootobject>)Options.GetTypeInfo(typeof(SlackUser.Rootobject));
    /// <summary>
    /// Builds the type info for SlackUser.Rootobject, the response that carries the members array
    /// and the cache timestamp.
    /// </summary>
    private JsonTypeInfo<SlackUser.Rootobject> Create_UserRootobject(JsonSerializerOptions options)
    {
        // When the options hold a converter for this type, that converter's info is returned as it
        // is, and no property list or fast-path handler is built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<SlackUser.Rootobject>(options, out JsonTypeInfo<SlackUser.Rootobject> jsonTypeInfo))
        {
            // PropertyMetadataInitializer is a lambda, so the seven-entry property array is built
            // only when the serializer first needs property metadata, not when this info is
            // created.
            JsonObjectInfoValues<SlackUser.Rootobject> objectInfo = new JsonObjectInfoValues<SlackUser.Rootobject>
            {
                ObjectCreator = () => new SlackUser.Rootobject(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (JsonSerializerContext _) => UserRootobjectPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(SlackUser.Rootobject).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                SerializeHandler = UserRootobjectSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // A null NumberHandling leaves number handling to whatever the options say, instead of
            // setting a rule for this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // This runs on both branches, so even converter-backed info records this context as the
        // resolver it came from.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Returns one JsonPropertyInfo per member the serializer should know about: two from
    /// Rootobject, one from SlackRootWithPage, two from SlackRoot, and HasMore and Json, which are
    /// marked ignored.
    /// </summary>
    private static JsonPropertyInfo[] UserRootobjectPropInit(JsonSerializerOptions options)
    {
        // The size 7 must match the number of properties[i] assignments below; adding a member
        // means growing the array and using the next index.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[7];

        // Converter is null, so the array and its SlackUser.Member elements are handled by
        // whatever the options resolve for SlackUser.Member[].
        JsonPropertyInfoValues<SlackUser.Member[]> info0 = new JsonPropertyInfoValues<SlackUser.Member[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackUser.Rootobject),
            Converter = null,
            Getter = static obj => ((SlackUser.Rootobject)obj).members,
            Setter = static (obj, value) => ((SlackUser.Rootobject)obj).members = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "members",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackUser.Rootobject).GetProperty("members", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(SlackUser.Member[]), Array.Empty<Type>(), null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // cache_ts uses the shared Timestamp type from the accounts namespace, so its JSON shape
        // is whatever the options resolve for Timestamp.
        JsonPropertyInfoValues<RenriVel.Accounts.IM.Timestamp> info1 = new JsonPropertyInfoValues<RenriVel.Accounts.IM.Timestamp>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackUser.Rootobject),
            Converter = null,
            Getter = static obj => ((SlackUser.Rootobject)obj).cache_ts,
            Setter = static (obj, value) => ((SlackUser.Rootobject)obj).cache_ts = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "cache_ts",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackUser.Rootobject).GetProperty("cache_ts", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(RenriVel.Accounts.IM.Timestamp), Array.Empty<Type>(), null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // HasMore is listed with no getter or setter and JsonIgnoreCondition.Always, so it is
        // known to the metadata but never read from or written to JSON.
        JsonPropertyInfoValues<bool> info2 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackRootWithPage),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "HasMore",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackRootWithPage).GetProperty("HasMore", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        // The getter casts the Rootobject instance to SlackRootWithPage, so paging data read
        // through this entry lives on the same object.
        JsonPropertyInfoValues<ResponseMetadata> info3 = new JsonPropertyInfoValues<ResponseMetadata>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackRootWithPage),
            Converter = null,
            Getter = static obj => ((SlackRootWithPage)obj).response_metadata,
            Setter = static (obj, value) => ((SlackRootWithPage)obj).response_metadata = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "response_metadata",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackRootWithPage).GetProperty("response_metadata", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(ResponseMetadata), Array.Empty<Type>(), null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

        // ok is a plain bool, so a missing "ok" in the input leaves it at the default false.
        JsonPropertyInfoValues<bool> info4 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackRoot),
            Converter = null,
            Getter = static obj => ((SlackRoot)obj).ok,
            Setter = static (obj, value) => ((SlackRoot)obj).ok = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ok",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackRoot).GetProperty("ok", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

        // error is nullable; reading JSON null or an absent "error" leaves it null.
        JsonPropertyInfoValues<string?> info5 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackRoot),
            Converter = null,
            Getter = static obj => ((SlackRoot)obj).error,
            Setter = static (obj, value) => ((SlackRoot)obj).error = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "error",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackRoot).GetProperty("error", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

        // Json is ignored in the same way as HasMore: no accessors and JsonIgnoreCondition.Always,
        // so it never takes part in reading or writing.
        JsonPropertyInfoValues<string?> info6 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(SlackJson),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(SlackJson).GetProperty("Json", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Array.Empty<Type>(), null),
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

        return properties;
    }
    /// <summary>
    /// Fast-path writer that emits five properties in a fixed order: members, cache_ts,
    /// response_metadata, ok, error. HasMore and Json are left out, which matches their ignore
    /// setting in the metadata. Property names come from the prebuilt PropName_ values, so nothing
    /// is re-encoded per call.
    /// </summary>
    private void UserRootobjectSerializeHandler(Utf8JsonWriter writer, SlackUser.Rootobject? value)
    {
        // A null root is written as a JSON null literal rather than as an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        // Nested values are handed to the handler for their own type after the name is written, so
        // their null handling is decided there.
        writer.WritePropertyName(PropName_members);
        MemberArraySerializeHandler(writer, value.members);
        writer.WritePropertyName(PropName_cache_ts);
        TimestampSerializeHandler(writer, value.cache_ts);
        writer.WritePropertyName(PropName_response_metadata);
        ResponseMetadataSerializeHandler(writer, value.response_metadata);
        // ok is written as a name/value pair in one call because it is a bool and needs no nested
        // handler.
        writer.WriteBoolean(PropName_ok, value.ok);
        // If error is null, Utf8JsonWriter writes "error": null, so the key is always present in
        // the output.
        writer.WriteString(PropName_error, value.error);
        writer.WriteEndObject();
    }
    /// <summary>
    /// Metadata for
    /// <see cref="SlackUserChangeEvent" />
    /// .
    /// </summary>
    public JsonTypeInfo<SlackUserChangeEvent> SlackUserChangeEvent => _SlackUserChangeEvent ??= (JsonTypeInfo<SlackUserChangeEvent>)Options.GetTypeInfo(typeof(SlackUserChangeEvent));
    /// <summary>
    /// Builds the type info for SlackUserChangeEvent in the same way as Create_UserRootobject, with
    /// its own property initializer and serialize handler.
    /// </summary>
    private JsonTypeInfo<SlackUserChangeEvent> Create_SlackUserChangeEvent(JsonSerializerOptions options)
    {
        // A converter registered in the options for SlackUserChangeEvent wins here too, and the
        // object metadata below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<SlackUserChangeEvent>(options, out JsonTypeInfo<SlackUserChangeEvent> jsonTypeInfo))
        {
            JsonObjectInfoValues<SlackUserChangeEvent> objectInfo = new JsonObjectInfoValues<SlackUserChangeEvent>
            {
                ObjectCreator = () => new SlackUserChangeEvent(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = (JsonSerializerContext _) => SlackUserChangeEventPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(SlackUserChangeEvent).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                SerializeHandler = SlackUserChangeEventSerializeHandler
            };
            // The object info is made from the values above; the SlackUserChangeEventPropInit
            // callback runs only later, when properties are first needed.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // The resolver is set after either branch, so converter-backed info is also tied to this
        // context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
