/*
 * Supplies JSON metadata and direct write routines for two chat payloads, IceWarpPostFile and
 * IceWarpPostMessage, inside a partial serializer context. For each type a Create_ method either
 * accepts a converter registered on the options or assembles object metadata from a property
 * initializer, a constructor-parameter initializer and a serialize handler. The property lists
 * also carry Ok and Json, which the getters reach by casting to IceWarpChatRoot. The serialize
 * handlers write the same JSON names the metadata declares, in the same order, so a renamed or
 * added property must be changed in both the metadata and the handler.
 */
namespace RenriVel.Protocols.IceWarp;

internal partial class JsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the type info that the options request for IceWarpPostFile, choosing between a
    /// converter supplied at run time and metadata assembled here.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile> Create_IceWarpPostFile(System.Text.Json.JsonSerializerOptions options)
    {
        // If the options carry a custom converter for IceWarpPostFile, that converter's type info
        // is returned and none of the metadata below is built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile> jsonTypeInfo))
        {
            // There is no parameterless creator, so deserialization always goes through the
            // parameterized creator, which receives the collected values in an array ordered by
            // parameter Position.
            System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile> objectInfo = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile() { Message = (RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message)args[0] },
                PropertyMetadataInitializer = _ => IceWarpPostFilePropInit(options),
                ConstructorParameterMetadataInitializer = IceWarpPostFileCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, [], modifiers: null),
                SerializeHandler = IceWarpPostFileSerializeHandler
            };

            // Binds the delegates above to these options; the property and parameter initializers
            // run when the library first needs them, not here.
            jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile>(options, objectInfo);
            // A null value means number handling comes from the options rather than being fixed
            // for this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both paths so the type info records this context as its source, including when
        // the custom-converter branch supplied it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns three property descriptors in the order Message, Ok, Json, which is the order used
    /// for metadata-driven reading and writing.
    /// </summary>
    private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] IceWarpPostFilePropInit(System.Text.Json.JsonSerializerOptions options)
    {
        System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] props = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

        // Message is written and read as "message" through the IceWarpPostFile property.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile)obj).Message,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile)obj).Message = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Message",
            JsonPropertyName = "message",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile).GetProperty("Message", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message), types: [], modifiers: null),
        };
        // Marked required, so reading JSON that lacks "message" fails with a JsonException instead
        // of leaving Message unset.
        props[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message>(options, info0);
        props[0].IsRequired = true;
        // Marked non-nullable in both directions; options that enforce nullable annotations reject
        // a null for this property.
        props[0].IsGetNullable = false;
        props[0].IsSetNullable = false;

        // Ok is reached by casting to IceWarpChatRoot, is named "ok" and is not required, so input
        // without "ok" leaves it at false.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info1 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Ok",
            JsonPropertyName = "ok",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Ok", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), types: [], modifiers: null),
        };
        // Ok keeps the nullability defaults, which is fine for a bool because it can never be
        // null.
        props[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);
        // Json has no getter or setter and is ignored always, so it is listed only to describe the
        // type and is never read from or written to JSON.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info2 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Json", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: [], modifiers: null),
        };
        props[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
        props[2].IsGetNullable = false;
        props[2].IsSetNullable = false;

        // The array length is fixed at 3; adding a property means growing it and adding the
        // matching slot.
        return props;
    }
    /// <summary>
    /// Writes an IceWarpPostFile straight to the writer without consulting the property array,
    /// emitting the same names in the same order.
    /// </summary>
    private void IceWarpPostFileSerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Protocols.IceWarp.Chat.IceWarpPostFile? value)
    {
        // A null instance becomes a JSON null rather than an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        // For example, an instance with Ok true becomes {"message":…,"ok":true}, where the nested
        // part is whatever MessageSerializeHandler writes; Json is never emitted.
        writer.WriteStartObject();
        writer.WritePropertyName(PropName_message);
        // The nested Message object is handed to its own handler, which writes it right after the
        // property name.
        MessageSerializeHandler(writer, value.Message);
        writer.WriteBoolean(PropName_ok, value.Ok);

        writer.WriteEndObject();
    }
    /// <summary>
    /// Describes the single value passed to the parameterized creator, matching args[0] there.
    /// </summary>
    private static System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] IceWarpPostFileCtorParamInit() => new System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
    {
        new()
        {
            // IsMemberInitializer marks this as a required member set through an object
            // initializer, not as a real constructor argument.
            Name = "Message",
            ParameterType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message),
            Position = 0,
            IsNullable = false,
            IsMemberInitializer = true,
            DefaultValue = null
        }
    };
    /// <summary>
    /// Public accessor for the IceWarpPostMessage type info, resolved through the options so that
    /// any converter or modifier registered there applies.
    /// </summary>
    public System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage> IceWarpPostMessage
    {
        // The ??= stores the first resolved value in _IceWarpPostMessage; later reads return that
        // cached instance without asking the options again.
        get => _IceWarpPostMessage ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage>)Options.GetTypeInfo(typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage));
    }

    /// <summary>
    /// Same structure as Create_IceWarpPostFile, but for IceWarpPostMessage, which has three
    /// required members instead of one.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage> Create_IceWarpPostMessage(System.Text.Json.JsonSerializerOptions options)
    {
        // A run-time custom converter registered for IceWarpPostMessage takes precedence over
        // everything built below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage> jsonTypeInfo))
        {
            // The creator casts args[0], args[1] and args[2] to Timestamp, Channel and Message, so
            // the parameter metadata must give those members positions 0, 1 and 2.
            System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage> objectInfo = new()
            {
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage() { Timestamp = (string)args[0], Channel = (string)args[1], Message = (RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message)args[2] },
                PropertyMetadataInitializer = _ => IceWarpPostMessagePropInit(options),
                ConstructorParameterMetadataInitializer = IceWarpPostMessageCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, [], modifiers: null),
                SerializeHandler = IceWarpPostMessageSerializeHandler
            };

            // As with IceWarpPostFile, the delegates are stored here and called lazily by the
            // library.
            jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Recorded on both branches, so the type info always reports this context as its origin.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns five descriptors in the order Timestamp, Channel, Message, Ok, Json.
    /// </summary>
    private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] IceWarpPostMessagePropInit(System.Text.Json.JsonSerializerOptions options)
    {
        System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] props = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

        // The Timestamp property is exchanged under the short JSON name "ts", not under its
        // property name.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Timestamp,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Timestamp = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Timestamp",
            JsonPropertyName = "ts",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage).GetProperty("Timestamp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: [], modifiers: null),
        };
        props[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        // Required, so a payload missing "ts" fails to deserialize with a JsonException.
        props[0].IsRequired = true;
        props[0].IsGetNullable = false;
        props[0].IsSetNullable = false;

        // Channel maps to "channel" and follows the same required, non-nullable rules as
        // Timestamp.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info1 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Channel,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Channel = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Channel",
            JsonPropertyName = "channel",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage).GetProperty("Channel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: [], modifiers: null),
        };
        props[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
        // Required, so a payload missing "channel" fails to deserialize with a JsonException.
        props[1].IsRequired = true;
        props[1].IsGetNullable = false;
        props[1].IsSetNullable = false;

        // Message maps to "message" and, as in IceWarpPostFile, is required and non-nullable.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message> info2 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Message,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage)obj).Message = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Message",
            JsonPropertyName = "message",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage).GetProperty("Message", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message), types: [], modifiers: null),
        };
        props[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<RenriVel.Protocols.IceWarp.Chat.IceWarpMessage.Message>(options, info2);
        props[2].IsRequired = true;
        props[2].IsGetNullable = false;
        props[2].IsSetNullable = false;

        // Ok is again reached by casting to IceWarpChatRoot and is optional, defaulting to false
        // when "ok" is absent.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info3 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
            Converter = null,
            Getter = static obj => ((RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok,
            Setter = static (obj, value) => ((RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Ok",
            JsonPropertyName = "ok",
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Ok", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), types: [], modifiers: null),
        };
        props[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);
        // Json is described but ignored always, with no accessors, so it never appears in input or
        // output.
        System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info4 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Json", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: [], modifiers: null),
        };
        props[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        props[4].IsGetNullable = false;
        props[4].IsSetNullable = false;

        // The array length is fixed at 5 and must match the number of slots filled above.
        return props;
    }
    /// <summary>
    /// Writes an IceWarpPostMessage directly, in the same member order the metadata declares.
    /// </summary>
    private void IceWarpPostMessageSerializeHandler(System.Text.Json.Utf8JsonWriter writer, RenriVel.Protocols.IceWarp.Chat.IceWarpPostMessage? value)
    {
        // Returns after writing JSON null so that no object braces are opened for a missing
        // instance.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        // For example, Timestamp "1.5", Channel "c" and Ok false produce
        // {"ts":"1.5","channel":"c","message":…,"ok":false}.
        writer.WriteStartObject();
        // Strings are written as they are; if Timestamp or Channel held null despite being
        // non-nullable, WriteString would emit a JSON null.
        writer.WriteString(PropName_ts, value.Timestamp);
        writer.WriteString(PropName_channel, value.Channel);
        // The property name is written first and the nested object follows from
        // MessageSerializeHandler, so that call has to come right after this one.
        writer.WritePropertyName(PropName_message);
        MessageSerializeHandler(writer, value.Message);
        // Ok is always written, including when it is false, because no ignore condition applies to
        // it.
        writer.WriteBoolean(PropName_ok, value.Ok);

        // Closes the object opened by WriteStartObject; Json is left out, matching its
        // always-ignore metadata.
        writer.WriteEndObject();
    }
}
