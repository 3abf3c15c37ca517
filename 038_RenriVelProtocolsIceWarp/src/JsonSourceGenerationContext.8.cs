/*
 * Supplies System.Text.Json metadata for chat event types that carry a nested channel plus two
 * strings, Json and type, taken from their shared base RtmEventBase. For each event type, a cached
 * public property hands out the metadata and a Create_ method builds it from the given options.
 * The Create_ method wires a PropInit method, which lists the property accessors, and a serialize
 * handler, which writes the object straight to a Utf8JsonWriter, into one object description. The
 * library calls the property initializer later, when it needs the properties. Each nested channel
 * is written through this context's RtmChannel metadata member, so channel output follows that
 * metadata rather than anything here.
 */
#nullable enable
#pragma warning disable
namespace RenriVel.Protocols.IceWarp;

internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the metadata for RtmChannelCreatedEvent against the given options. The same steps
    /// repeat below for the deleted and invite events.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent> Create_RtmChannelCreatedEvent(global::System.Text.Json.JsonSerializerOptions options)
    {
        // If TryGetTypeInfoForRuntimeCustomConverter returns true, its out value is used unchanged
        // and nothing below is built, so the accessors and serialize handler here play no part for
        // those options.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent> jsonTypeInfo))
        {
            // ObjectCreator lets deserialization build an empty event with the parameterless
            // constructor and then fill it through the setters. The initializer lambda ignores its
            // argument and closes over options, so property metadata is built against the same
            // options as the type. The constructor lookup runs by reflection only when attributes
            // are asked for.
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent> objectInfo = new()
            {
                ObjectCreator = static () => new global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent(),
                PropertyMetadataInitializer = _ => RtmChannelCreatedEventPropInit(options),
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = RtmChannelCreatedEventSerializeHandler
            };
            // CreateObjectInfo joins the options and the description above into the JsonTypeInfo
            // that both reading and writing of this type use.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent>(options, objectInfo);
            // A null NumberHandling sets no type-level override, so the number handling configured
            // on the options applies.
            jsonTypeInfo.NumberHandling = null;
        }
        // This runs on both branches, so metadata returned by the converter check is also marked
        // as coming from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns the three property descriptions in a fixed order: channel, Json, type. Incoming JSON
    /// names are matched against these, and the order is the same one the serialize handler writes.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RtmChannelCreatedEventPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The array size must equal the number of infoN entries filled below. Adding a property
        // means growing this array and filling the new slot.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

        // channel is declared on the event type itself, so the getter and setter cast to
        // RtmChannelCreatedEvent. With Converter left null, the converter for RtmChannel is
        // resolved from the options.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.IceWarp.Chat.RtmChannel>
        {
            // With JsonPropertyName null, PropertyName is the name used in JSON, subject to any
            // naming policy on the options. The attribute provider looks the property up by name
            // and return type only when attributes are requested.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent)obj).channel,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent)obj).channel = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "channel",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent).GetProperty("channel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannel), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // CreatePropertyInfo binds the description to the options. The slot index fixes the
        // property's position in the list.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

        // Json is declared on RtmEventBase, so its accessors cast to the base class. That is why
        // this description is identical for each event type here.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            // The setter's value! only quiets nullable warnings, so a JSON null for Json can still
            // be stored as null.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).Json,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).Json = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // Slot 1 holds Json.
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

        // type is described the same way as Json: a string on RtmEventBase whose JSON name is its
        // property name.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).type,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).type = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "type",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // Slot 2 holds type, the last of the three.
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

        // The library takes this array as the type's property list the first time it needs the
        // properties.
        return properties;
    }

    /// <summary>
    /// Writes the event without going through the property list. A null event becomes a JSON null;
    /// otherwise the output is an object with channel, Json and type in that order.
    /// </summary>
    private void RtmChannelCreatedEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.IceWarp.Chat.RtmChannelCreatedEvent? value)
    {
        if (value is null)
        {
            // A null event is written as the literal null and no object is started, so the
            // writer's nesting stays balanced.
            writer.WriteNullValue();
            return;
        }

        // WriteStartObject and WriteEndObject must stay paired. Dropping either leaves the writer
        // with an unbalanced object.
        writer.WriteStartObject();
        // The key comes from the PropName_channel member, so it has to agree with the metadata
        // name for output to read back into the same property.
        writer.WritePropertyName(PropName_channel);
        // The nested channel is passed to JsonSerializer with this context's RtmChannel metadata,
        // so that metadata decides the channel's shape. A null channel is written as null.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.channel, RtmChannel);
        // WriteString writes a JSON null when Json is null, so the key is present either way. The
        // key comes from the PropName_json member.
        writer.WriteString(PropName_json, value.Json);
        // type is written last in the same way. The object therefore always carries all three
        // keys.
        writer.WriteString(PropName_type, value.type);
        writer.WriteEndObject();
    }
    /// <summary>
    /// The first read asks Options.GetTypeInfo for RtmChannelDeletedEvent and stores the cast
    /// result in _RtmChannelDeletedEvent. Later reads return the stored instance without another
    /// lookup.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent> RtmChannelDeletedEvent => _RtmChannelDeletedEvent ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent));
    /// <summary>
    /// Follows the same steps as Create_RtmChannelCreatedEvent, for RtmChannelDeletedEvent.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent> Create_RtmChannelDeletedEvent(global::System.Text.Json.JsonSerializerOptions options)
    {
        // When the converter check supplies metadata, it is used as is and the description below
        // is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent> jsonTypeInfo))
        {
            // The description has the same shape as the created event's. It points at the deleted
            // event's constructor, initializer and handler.
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent> objectInfo = new()
            {
                ObjectCreator = static () => new global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent(),
                PropertyMetadataInitializer = _ => RtmChannelDeletedEventPropInit(options),
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = RtmChannelDeletedEventSerializeHandler
            };
            // CreateObjectInfo combines the options with this description.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent>(options, objectInfo);
            // No type-level number handling is set, so the options' setting applies.
            jsonTypeInfo.NumberHandling = null;
        }
        // This is set on both paths, so every result is tied to this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// The deleted event has the same three properties in the same order as the created event. Only
    /// the declaring type and casts for channel differ.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RtmChannelDeletedEventPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // Three slots, one per description below.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

        // The channel accessors cast to RtmChannelDeletedEvent, which declares the property.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.IceWarp.Chat.RtmChannel>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent)obj).channel,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent)obj).channel = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "channel",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent).GetProperty("channel", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannel), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

        // Json comes from RtmEventBase, exactly as for the created event.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).Json,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).Json = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Json",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

        // type also comes from RtmEventBase. Its JSON name is the property name.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).type,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase)obj).type = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "type",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmEventBase).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // Slot 2 completes the list.
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);


        return properties;
    }

    /// <summary>
    /// Writes the deleted event the same way as the created event: null for a null event, otherwise
    /// channel, Json and type in order.
    /// </summary>
    private void RtmChannelDeletedEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.IceWarp.Chat.RtmChannelDeletedEvent? value)
    {
        if (value is null)
        {
            // A null event yields the literal null and returns before any object is opened.
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName(PropName_channel);
        // The channel is delegated to the RtmChannel metadata, so a null channel comes out as
        // null.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.channel, RtmChannel);
        // A null Json still produces its key, with a null value.
        writer.WriteString(PropName_json, value.Json);
        // type is written last, before the object is closed.
        writer.WriteString(PropName_type, value.type);
        writer.WriteEndObject();
    }
    /// <summary>
    /// Caches the invite event metadata in _RtmChannelInviteEvent after the first lookup through
    /// Options.GetTypeInfo.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent> RtmChannelInviteEvent => _RtmChannelInviteEvent ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent));
    /// <summary>
    /// Builds the invite event metadata with the same steps, using RtmChannelInviteEventPropInit
    /// and RtmChannelInviteEventSerializeHandler.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent> Create_RtmChannelInviteEvent(global::System.Text.Json.JsonSerializerOptions options)
    {
        // A true result from the converter check means its out value is returned without building
        // the description below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent> jsonTypeInfo))
        {
            // The ObjectCreator uses the invite event's parameterless constructor, and the
            // initializer again closes over options.
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent> objectInfo = new()
            {
                ObjectCreator = static () => new global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent(),
                PropertyMetadataInitializer = _ => RtmChannelInviteEventPropInit(options),
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = RtmChannelInviteEventSerializeHandler
            };
            // CreateObjectInfo produces the invite event's JsonTypeInfo from these values.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.IceWarp.Chat.RtmChannelInviteEvent>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        // The resolver is marked as this context on both paths before returning.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
