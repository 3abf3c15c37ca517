/*
 * Supplies System.Text.Json contract metadata for SlackDndEvent, SlackEvent and
 * SlackFileInfo.Rootobject, so these types can be serialized and deserialized without
 * reflection-based discovery. Each public type property fills a lazy cache from
 * Options.GetTypeInfo, which ends up in the matching Create_ method. That method builds object
 * metadata from a parameterless-constructor factory and a PropInit array of property descriptors.
 * It also wires a fast-path serialize handler that writes the JSON directly. Both the descriptor
 * arrays and the handlers leave out the Json property, and SlackDndEvent's metadata also lists the
 * four properties declared on SlackEvent.
 */
namespace RenriVel.Protocols.Slack.Client {
    internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
        /// <summary>
        /// Builds the property descriptors for SlackDndEvent: its own user and dnd_status, followed
        /// by the four properties declared on SlackEvent. The library calls this lazily through a
        /// PropertyMetadataInitializer delegate rather than when the type info is first created.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SlackDndEventPropInit(global::System.Text.Json.JsonSerializerOptions options) {
            // The length must equal the number of slots filled below; with six slots, an extra
            // descriptor would throw IndexOutOfRangeException, and a missing one would leave a
            // null entry.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];
            // Getter and Setter are static lambdas that cast the boxed object. Passing an instance
            // of another type would throw InvalidCastException, so the delegates only work with
            // the declaring type named here.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackDndEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackDndEvent)obj).user,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackDndEvent)obj).user = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "user",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackDndEvent).GetProperty("user", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo binds the descriptor to these options, so naming policy and
            // converters from the options apply to "user". The AttributeProviderFactory above
            // reruns a reflection lookup by name and type only when attribute data is requested.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // With Converter left null, the converter for the DndStatus type is resolved from the
            // options when the property is used, not fixed here.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.Slack.Client.DndStatus> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackDndEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackDndEvent)obj).dnd_status,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackDndEvent)obj).dnd_status = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "dnd_status",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackDndEvent).GetProperty("dnd_status", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::RenriVel.Protocols.Slack.Client.DndStatus), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Json is listed so the contract is complete, but JsonIgnoreCondition.Always with a
            // null getter and setter means it is never read from or written to JSON. DeclaringType
            // is SlackEvent, so the property comes from that type.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // The getter casts to SlackEvent, not SlackDndEvent, so the same accessor works for
            // any object whose type derives from SlackEvent, including the SlackDndEvent instances
            // handled here.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "subtype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "event_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
            // Slot order sets the property order used by metadata-driven serialization: the
            // SlackDndEvent properties first, then the ones declared on SlackEvent.
            return properties;
        }
        /// <summary>
        /// Writes a SlackDndEvent straight to the writer without consulting the property
        /// descriptors. The key order is user, dnd_status, type, subtype, event_ts, and Json is
        /// never written. A change to the properties must be mirrored both here and in
        /// SlackDndEventPropInit.
        /// </summary>
        private void SlackDndEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.SlackDndEvent value) {
            // A null instance becomes a JSON null literal instead of an empty object, which lets
            // the handler be used for nested or top-level null values.
            if (value == null) {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_user, value.user);
            // dnd_status is not a string, so the property name is written on its own and the value
            // is delegated to DndStatusSerializeHandler. That handler must write exactly one JSON
            // value, or the object will be malformed.
            writer.WritePropertyName(PropName_dnd_status);
            DndStatusSerializeHandler(writer, value.dnd_status);
            // Utf8JsonWriter.WriteString writes a JSON null for a null string, so a null property
            // is still emitted: with subtype null, the output contains a subtype key whose value
            // is null, rather than leaving the key out.
            writer.WriteString(PropName_type, value.type);
            writer.WriteString(PropName_subtype, value.subtype);
            writer.WriteString(PropName_event_ts, value.event_ts);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<SlackEvent> SlackEvent {
            // ??= stores the resolved info in _SlackEvent on first access; later reads return the
            // cached instance without calling GetTypeInfo. Resolution goes through the context's
            // Options, so the result reflects any resolver chain configured there.
            get => _SlackEvent ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackEvent>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent));
        }
        /// <summary>
        /// Produces the JsonTypeInfo for SlackEvent. It is used when Options.GetTypeInfo asks this
        /// context for that type.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackEvent> Create_SlackEvent(global::System.Text.Json.JsonSerializerOptions options) {
            // If the options carry a converter registered at runtime for SlackEvent, the info
            // built around that converter is used. The object metadata below, including the
            // fast-path handler, is then skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.SlackEvent>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackEvent> jsonTypeInfo)) {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.SlackEvent> {
                    // New instances come from the parameterless constructor, and values are filled
                    // through property setters, since no constructor-parameter metadata is given.
                    // The PropertyMetadataInitializer lambda ignores its argument and uses the
                    // captured options, so the descriptors are built against the same options
                    // passed here.
                    ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.SlackEvent(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SlackEventPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SlackEventSerializeHandler,
                };
                // CreateObjectInfo combines the creator, the lazy property initializer and
                // SerializeHandler. The library can then take the direct-write path for
                // serialization when the options allow it and fall back to the descriptors
                // otherwise.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling means the type adds no override of its own, so number
                // handling comes from the options.
                jsonTypeInfo.NumberHandling = null;
            }
            // This runs in both branches, so the info built from a runtime converter is also
            // marked as coming from this context, not only the one built here.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds the four descriptors for SlackEvent itself. They match the last four entries in
        /// SlackDndEventPropInit, and changes to SlackEvent's properties need to be made in both
        /// places.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SlackEventPropInit(global::System.Text.Json.JsonSerializerOptions options) {
            // Four slots for Json, type, subtype and event_ts, filled in that order below.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];
            // As with SlackDndEvent, Json is described but always ignored. With no getter or
            // setter it cannot take part in reading or writing.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "subtype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "event_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            return properties;
        }
        /// <summary>
        /// The fast path for SlackEvent writes only type, subtype and event_ts, in that order. A
        /// derived instance passed here has only these three base keys written, not its own extra
        /// properties.
        /// </summary>
        private void SlackEventSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.SlackEvent value) {
            if (value == null) {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // Each value is a string written through WriteString, so a null field appears as a
            // JSON null rather than being skipped.
            writer.WriteString(PropName_type, value.type);
            writer.WriteString(PropName_subtype, value.subtype);
            writer.WriteString(PropName_event_ts, value.event_ts);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<SlackFileInfo.Rootobject> FileInfoRootobject {
            // The same lazy caching as the SlackEvent property, applied to the Rootobject type
            // nested in SlackFileInfo and stored in _FileInfoRootobject.
            get => _FileInfoRootobject ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject));
        }
        /// <summary>
        /// Follows the same steps as Create_SlackEvent: a runtime converter from the options takes
        /// priority; otherwise the object metadata is built from the parameterless constructor,
        /// FileInfoRootobjectPropInit and FileInfoRootobjectSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject> Create_FileInfoRootobject(global::System.Text.Json.JsonSerializerOptions options) {
            // When this lookup succeeds, neither FileInfoRootobjectPropInit nor
            // FileInfoRootobjectSerializeHandler is ever used for this options instance.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject> jsonTypeInfo)) {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject> {
                    ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => FileInfoRootobjectPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackFileInfo.Rootobject).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = FileInfoRootobjectSerializeHandler,
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null leaves number handling to the options, as for SlackEvent.
                jsonTypeInfo.NumberHandling = null;
            }
            // The info is tagged with this context whichever branch produced it, before being
            // returned to the caller that started the resolution.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
