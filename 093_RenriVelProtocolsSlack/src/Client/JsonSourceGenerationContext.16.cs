/*
 * Describes to System.Text.Json how SlackMessageEvent and SlackMessageSend map to JSON, so they
 * can be serialized without runtime reflection over their members. SlackMessageEventPropInit lists
 * each JSON property with typed getter and setter delegates, and the serializer uses that list to
 * read and write the type's properties. SlackMessageEventSerializeHandler is a direct writer that
 * puts the same properties into a Utf8JsonWriter in a fixed order. For SlackMessageSend, the
 * SlackMessageSend property resolves type info through Options and keeps it. Options in turn can
 * call Create_SlackMessageSend, which either takes a converter registered at runtime or builds
 * object metadata with a parameterless constructor, lazily built properties and a fast-path
 * writer.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
namespace RenriVel.Protocols.Slack.Client
{
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns metadata for the ten SlackMessageEvent properties. The first six are declared on
        /// SlackMessageEvent and the last four on its base SlackEvent. Each entry names its CLR
        /// member and lets the options pick the default converter and number handling, because
        /// Converter and NumberHandling are null.
        /// </summary>
        private static JsonPropertyInfo[] SlackMessageEventPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of entries filled below. Adding or removing a
            // property means changing this count and the indexes together, or a slot is left null
            // or the write falls outside the array.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[10];

            // JsonPropertyName is null, so the JSON key is taken from PropertyName, subject to any
            // naming policy on the options. The getter and setter cast the boxed object to
            // SlackMessageEvent, so they only work on instances of that type or a subclass.
            JsonPropertyInfoValues<SlackCommunicationHistory.Message> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).message,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).message = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "message",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("message", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(SlackCommunicationHistory.Message), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // previous_message uses the same element type as message, so both nested objects are
            // read and written by the same Message metadata.
            JsonPropertyInfoValues<SlackCommunicationHistory.Message> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).previous_message,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).previous_message = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "previous_message",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("previous_message", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(SlackCommunicationHistory.Message), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).channel,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).channel = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "channel",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("channel", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // hidden is a non-nullable bool. It always has a value to write, and an instance that
            // never set it writes false.
            JsonPropertyInfoValues<bool> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).hidden,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).hidden = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "hidden",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("hidden", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            JsonPropertyInfoValues<string> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).deleted_ts,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).deleted_ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "deleted_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("deleted_ts", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // ts is a separate key from event_ts, which is declared on SlackEvent further down.
            // The two are kept as distinct string properties.
            JsonPropertyInfoValues<string> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackMessageEvent),
                Converter = null,
                Getter = static (obj) => ((SlackMessageEvent)obj).ts,
                Setter = static (obj, value) => ((SlackMessageEvent)obj).ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackMessageEvent).GetProperty("ts", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // Json is declared on SlackEvent but is set to JsonIgnoreCondition.Always and has no
            // getter or setter. It keeps its metadata slot, yet it is never written and is skipped
            // when reading.
            JsonPropertyInfoValues<string> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // The remaining entries come from the base type. Their getters and setters cast to
            // SlackEvent, so they work for any SlackEvent-derived instance stored here.
            JsonPropertyInfoValues<string> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static (obj) => ((SlackEvent)obj).type,
                Setter = static (obj, value) => ((SlackEvent)obj).type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            JsonPropertyInfoValues<string> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static (obj) => ((SlackEvent)obj).subtype,
                Setter = static (obj, value) => ((SlackEvent)obj).subtype = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "subtype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            JsonPropertyInfoValues<string> info11 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static (obj) => ((SlackEvent)obj).event_ts,
                Setter = static (obj, value) => ((SlackEvent)obj).event_ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "event_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // The order of this array follows the declaration order above, with subclass members
            // first and base-class members after.
            return properties;
        }

        /// <summary>
        /// Writes a SlackMessageEvent straight to the writer, without walking the property
        /// metadata. It must stay in step with SlackMessageEventPropInit: a property added there
        /// and not here is left out whenever this handler is used.
        /// </summary>
        private void SlackMessageEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, SlackMessageEvent? value)
        {
            // A null event becomes the JSON literal null, not an empty object, and nothing further
            // is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Properties are written in the same order as the metadata array. Json is left out,
            // which matches its Always ignore condition.
            writer.WriteStartObject();
            // Each nested message is written by calling MessageSerializeHandler after its property
            // name. Whatever that handler does with a null message decides what follows the name
            // here.
            writer.WritePropertyName(PropName_message);
            this.MessageSerializeHandler(writer, value.message);
            writer.WritePropertyName(PropName_previous_message);
            this.MessageSerializeHandler(writer, value.previous_message);
            // For the string properties, Utf8JsonWriter.WriteString writes a JSON null when the
            // value is null. The key is always present, so { "channel": null } appears rather than
            // the key being left out.
            writer.WriteString(PropName_channel, value.channel);
            // The bool is written as true or false with no conversion.
            writer.WriteBoolean(PropName_hidden, value.hidden);
            writer.WriteString(PropName_deleted_ts, value.deleted_ts);
            writer.WriteString(PropName_ts, value.ts);
            writer.WriteString(PropName_type, value.type);
            writer.WriteString(PropName_subtype, value.subtype);
            // event_ts is the last property, and WriteEndObject closes the object that
            // WriteStartObject opened. The two calls must stay paired or the writer is left in an
            // invalid state.
            writer.WriteString(PropName_event_ts, value.event_ts);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the SlackMessageSend type info and stores it in
        /// _SlackMessageSend through ??=. Later reads return the stored value until it is null
        /// again.
        /// </summary>
        public JsonTypeInfo<SlackMessageSend> SlackMessageSend
        {
            get => _SlackMessageSend ??= (JsonTypeInfo<SlackMessageSend>)Options.GetTypeInfo(typeof(SlackMessageSend));
        }

        /// <summary>
        /// Builds the type info for SlackMessageSend when the options ask this resolver for it.
        /// </summary>
        private JsonTypeInfo<SlackMessageSend> Create_SlackMessageSend(JsonSerializerOptions options)
        {
            // If the options already carry a custom converter for SlackMessageSend, that
            // converter's type info is used as it is, and the object metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SlackMessageSend>(options, out JsonTypeInfo<SlackMessageSend> jsonTypeInfo))
            {
                // PropertyMetadataInitializer holds a lambda, so SlackMessageSendPropInit runs
                // only when the properties are first needed. It uses the options captured here and
                // ignores the argument it is passed.
                JsonObjectInfoValues<SlackMessageSend> objectInfo = new()
                {
                    ObjectCreator = static () => new SlackMessageSend(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SlackMessageSendPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(SlackMessageSend).GetConstructor(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = SlackMessageSendSerializeHandler
                };

                // CreateObjectInfo combines the constructor, the lazy property list and
                // SerializeHandler into one JsonTypeInfo. The serializer can use the handler as a
                // fast path or fall back to the per-property metadata.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling means this type adds no number rule of its own and follows
                // the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both branches, so the type info records this context as its resolver
            // even when it came from a runtime converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
