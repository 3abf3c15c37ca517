/*
 * Supplies System.Text.Json metadata for FileSharedEvent, PresenceSubscription and ReactionChange
 * from fixed member lists instead of discovering members at run time. For each type, a public
 * property lazily asks Options for its JsonTypeInfo and caches it. A Create_ method builds object
 * metadata from a parameterless creator, a property initializer and a direct serialize handler,
 * unless a converter registered in the options takes over; it then marks this context as the
 * originating resolver. The property initializers describe each member through getter and setter
 * lambdas, while the serialize handlers write the same members straight to a Utf8JsonWriter, so
 * the two must be kept in step whenever a model changes.
 */
#pragma warning disable CS0618 // Type or member is obsolete
#nullable disable annotations
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Slack.Client
{
    internal partial class JsonSourceGenerationContext
        : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Lists the eight members of FileSharedEvent, grouped by declaring type: one from
        /// FileSharedEvent, three from FileEvent and four from SlackEvent. The FileEvent and
        /// SlackEvent getter casts only succeed on a FileSharedEvent instance because it can be
        /// cast to both types.
        /// </summary>
        private static JsonPropertyInfo[] FileSharedEventPropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of slots filled below, because a slot that is never
            // assigned stays null in the returned array.
            var properties = new JsonPropertyInfo[8];

            // JsonPropertyName is null, so the JSON key comes from PropertyName, subject to any
            // naming policy set in options.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FileSharedEvent),
                Converter = null,
                Getter = static obj => ((FileSharedEvent)obj).channel_id,
                Setter = static (obj, value) => ((FileSharedEvent)obj).channel_id = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "channel_id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FileSharedEvent).GetProperty("channel_id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // DeclaringType is FileEvent, so the getter and setter cast to FileEvent rather than
            // FileSharedEvent; the same holds for user_id and ts below.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FileEvent),
                Converter = null,
                Getter = static obj => ((FileEvent)obj).file_id,
                Setter = static (obj, value) => ((FileEvent)obj).file_id = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "file_id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FileEvent).GetProperty("file_id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // Same shape as file_id: a plain string member with no converter or number handling of
            // its own.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FileEvent),
                Converter = null,
                Getter = static obj => ((FileEvent)obj).user_id,
                Setter = static (obj, value) => ((FileEvent)obj).user_id = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "user_id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FileEvent).GetProperty("user_id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ts is kept as a string, so whatever text the payload holds is passed through without
            // parsing.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FileEvent),
                Converter = null,
                Getter = static obj => ((FileEvent)obj).ts,
                Setter = static (obj, value) => ((FileEvent)obj).ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FileEvent).GetProperty("ts", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // Json has no getter or setter and is ignored always, so it is never read from or
            // written to JSON; the serialize handler below leaves it out too, while the attribute
            // factory can still find the property by reflection.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // The SlackEvent members type, subtype and event_ts are shared through the base type,
            // and the handler below writes them after the FileEvent members.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static obj => ((SlackEvent)obj).type,
                Setter = static (obj, value) => ((SlackEvent)obj).type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // subtype uses default handling, so a missing key leaves the property at the value the
            // constructor gave it.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static obj => ((SlackEvent)obj).subtype,
                Setter = static (obj, value) => ((SlackEvent)obj).subtype = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "subtype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // event_ts is the last slot, index 7, which fills the eight-entry array exactly.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SlackEvent),
                Converter = null,
                Getter = static obj => ((SlackEvent)obj).event_ts,
                Setter = static (obj, value) => ((SlackEvent)obj).event_ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "event_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });

            // The caller receives the array as is; the order here matches the write order in the
            // serialize handler.
            return properties;
        }

        /// <summary>
        /// Writes FileSharedEvent directly without going through the property metadata; key names
        /// come from the PropName_ fields. For example, an event whose channel_id is "C1" and whose
        /// other members are null writes {"channel_id":"C1","file_id":null,...}, because
        /// WriteString emits a JSON null for a null string.
        /// </summary>
        private void FileSharedEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, FileSharedEvent value)
        {
            // A null reference becomes a JSON null literal instead of an object, and nothing else
            // is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Keys are written in a fixed order, from the FileSharedEvent member through the
            // FileEvent members to the SlackEvent members; the Json property is left out to match
            // its Always ignore condition.
            writer.WriteStartObject();
            writer.WriteString(PropName_channel_id, value.channel_id);
            writer.WriteString(PropName_file_id, value.file_id);
            writer.WriteString(PropName_user_id, value.user_id);
            writer.WriteString(PropName_ts, value.ts);
            writer.WriteString(PropName_type, value.type);
            writer.WriteString(PropName_subtype, value.subtype);
            writer.WriteString(PropName_event_ts, value.event_ts);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read resolves the metadata through Options and stores it in
        /// _PresenceSubscription, so later reads skip the lookup. The ??= is not atomic, so two
        /// threads reading it for the first time may each call GetTypeInfo, and the value stored
        /// last is the one kept.
        /// </summary>
        public JsonTypeInfo<PresenceSubscription> PresenceSubscription
        {
            get => _PresenceSubscription ??= (JsonTypeInfo<PresenceSubscription>)Options.GetTypeInfo(typeof(PresenceSubscription));
        }

        /// <summary>
        /// A converter for PresenceSubscription registered at run time in options wins; its type
        /// info is returned and the member list and handler below go unused.
        /// </summary>
        private JsonTypeInfo<PresenceSubscription> Create_PresenceSubscription(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<PresenceSubscription>(options, out JsonTypeInfo<PresenceSubscription> jsonTypeInfo))
            {
                // ObjectCreator needs the parameterless constructor. The initializer ignores its
                // argument and uses the options captured from this call, so the member list is
                // built against the same options as the type info.
                var objectInfo = new JsonObjectInfoValues<PresenceSubscription>
                {
                    ObjectCreator = () => new PresenceSubscription(),
                    PropertyMetadataInitializer = _ => PresenceSubscriptionPropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(PresenceSubscription).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = PresenceSubscriptionSerializeHandler
                };

                // CreateObjectInfo joins the creator, the member list and the serialize handler
                // into one type info bound to these options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PresenceSubscription>(options, objectInfo);
                // A null NumberHandling here means the type adds no number rule of its own and
                // follows whatever the options set.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, so type info that came from a custom converter is also marked as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Two members: the string type and the string array ids.
        /// </summary>
        private static JsonPropertyInfo[] PresenceSubscriptionPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(PresenceSubscription),
                Converter = null,
                Getter = static obj => ((PresenceSubscription)obj).type,
                Setter = static (obj, value) => ((PresenceSubscription)obj).type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(PresenceSubscription).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            });
            // ids is a string array with no converter of its own, so its elements are handled by
            // the string handling in options.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(PresenceSubscription),
                Converter = null,
                Getter = static obj => ((PresenceSubscription)obj).ids,
                Setter = static (obj, value) => ((PresenceSubscription)obj).ids = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ids",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(PresenceSubscription).GetProperty("ids", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string[]), global::System.Array.Empty<global::System.Type>(), null),
            });

            // The two entries come back in the same order the serialize handler writes them.
            return properties;
        }

        /// <summary>
        /// Writes type first and then ids. A null subscription becomes a JSON null literal.
        /// </summary>
        private void PresenceSubscriptionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, PresenceSubscription value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_type, value.type);
            // The property name has to be followed right away by exactly one value, which the
            // string array helper writes; writing anything else first would leave the writer in an
            // invalid state.
            writer.WritePropertyName(PropName_ids);
            StringArraySerializeHandler(writer, value.ids);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Cached in the same way as PresenceSubscription: the first read resolves through Options
        /// and stores the result in _ReactionChange.
        /// </summary>
        public JsonTypeInfo<ReactionChange> ReactionChange
        {
            get => _ReactionChange ??= (JsonTypeInfo<ReactionChange>)Options.GetTypeInfo(typeof(ReactionChange));
        }

        /// <summary>
        /// Follows the same pattern as Create_PresenceSubscription: a runtime custom converter
        /// wins, and otherwise metadata is built from the parameterless constructor,
        /// ReactionChangePropInit and ReactionChangeSerializeHandler.
        /// </summary>
        private JsonTypeInfo<ReactionChange> Create_ReactionChange(JsonSerializerOptions options)
        {
            // When this returns true, jsonTypeInfo already comes from the converter and the object
            // metadata block is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ReactionChange>(options, out JsonTypeInfo<ReactionChange> jsonTypeInfo))
            {
                // The member initializer uses the options passed into this call, so the members
                // and the type info agree on the same options.
                var objectInfo = new JsonObjectInfoValues<ReactionChange>
                {
                    ObjectCreator = () => new ReactionChange(),
                    PropertyMetadataInitializer = _ => ReactionChangePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(ReactionChange).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ReactionChangeSerializeHandler
                };

                // The creator, member list and serialize handler are joined here into the type
                // info for ReactionChange.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ReactionChange>(options, objectInfo);
                // Null leaves number handling to the options, as for PresenceSubscription.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs for both the converter path and the built metadata, so the returned info always
            // names this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
