/*
 * Supplies System.Text.Json source-generation metadata and direct writers for several Slack client
 * models, as one part of a partial serializer context. Each type follows the same path: a public
 * property caches the type info it gets from Options.GetTypeInfo, a Create_ method builds that
 * info (unless a runtime custom converter supplies its own), and a PropInit method describes every
 * serializable property with its getter, setter, declaring type and ignore rule. Each
 * SerializeHandler writes an instance straight to a Utf8JsonWriter. Nested Member values go
 * through MemberSerializeHandler. Property descriptors are built lazily, against the same options
 * instance the type info was created with.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#nullable disable annotations // Disable nullability analysis.

namespace RenriVel.Protocols.Slack.Client
{
    /// <summary>
    /// Source generated JsonSerializerContext.
    /// </summary>
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the five property descriptors for SlackUserChangeEvent: its own user, plus Json,
        /// type, subtype and event_ts declared on SlackEvent. The array length must equal the
        /// number of slots filled below, so adding or removing a property means changing both.
        /// </summary>
        private static JsonPropertyInfo[] SlackUserChangeEventPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[5];

            // No converter is set, so the serializer resolves the converter for SlackUser.Member
            // from the options when this property is first used.
            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.Slack.Client.SlackUser.Member>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserChangeEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserChangeEvent)obj).user!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserChangeEvent)obj).user = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "user",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserChangeEvent).GetProperty("user", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::RenriVel.Protocols.Slack.Client.SlackUser.Member), [], null),
            };

            // CreatePropertyInfo binds the descriptor to these options, so any naming policy or
            // ignore settings in the options apply to the name "user".
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Json has no getter or setter and is ignored always, so it is neither read from nor
            // written to JSON. The serialize handler below also leaves it out.
            var info1 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // type, subtype and event_ts are declared on SlackEvent, so their accessors cast the
            // object to that type rather than to SlackUserChangeEvent.
            var info2 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).subtype = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "subtype",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("subtype", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // The null-forgiving operator in these accessors only silences nullability warnings; a
            // null event_ts is still stored and written as JSON null.
            var info4 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackEvent)obj).event_ts = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "event_ts",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackEvent).GetProperty("event_ts", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            return properties;
        }

        /// <summary>
        /// Fast path that writes a SlackUserChangeEvent without going through property metadata. A
        /// null value becomes JSON null. Otherwise it writes user, type, subtype and event_ts in
        /// that order, and leaves out Json. For example, type "user_change", subtype null and
        /// event_ts "1" produce "type":"user_change","subtype":null,"event_ts":"1" after the user
        /// entry.
        /// </summary>
        private void SlackUserChangeEventSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.SlackUserChangeEvent? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The property name must be written first, because MemberSerializeHandler writes only
            // the value that follows it.
            writer.WritePropertyName(PropName_user);
            this.MemberSerializeHandler(writer, value.user);

            // WriteString with a null string writes a JSON null, so unset string fields appear as
            // null rather than being omitted.
            writer.WriteString(PropName_type, value.type);
            writer.WriteString(PropName_subtype, value.subtype);
            writer.WriteString(PropName_event_ts, value.event_ts);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolves the type info on first access and stores it in the backing field; later reads
        /// return the cached instance without asking the options again.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject> UserInfoRootobject
        {
            get => _UserInfoRootobject ??= (JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject));
        }

        /// <summary>
        /// Builds the type info for SlackUserInfo.Rootobject. If the options hold a custom
        /// converter for this type, the converter-backed info from
        /// TryGetTypeInfoForRuntimeCustomConverter is used as is. Otherwise object metadata is
        /// built from the parameterless constructor, the lazy property initializer and the
        /// fast-path handler. On both paths the info is tagged with this context as its resolver.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject> Create_UserInfoRootobject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject>(options, out JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject>()
                {
                    // Deserialization uses only the parameterless constructor, then assigns each
                    // property found in the JSON. Properties missing from the input keep whatever
                    // value the constructor gave them.
                    ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => UserInfoRootobjectPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, [], null),
                    SerializeHandler = UserInfoRootobjectSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Default number handling adds no per-type override; numbers follow whatever the
                // options specify.
                jsonTypeInfo.NumberHandling = default;
            }

            // Set after the if block, so converter-backed info is also marked as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds four descriptors for Rootobject: user on Rootobject itself, ok and error declared
        /// on SlackRoot, and Json declared on SlackJson. As in SlackUserChangeEventPropInit, the
        /// array size must match the slots filled.
        /// </summary>
        private static JsonPropertyInfo[] UserInfoRootobjectPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // The user property reuses SlackUser.Member, the same type the change event carries,
            // so both payloads are read with one Member contract.
            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.Slack.Client.SlackUser.Member>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject)obj).user!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject)obj).user = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "user",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject).GetProperty("user", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::RenriVel.Protocols.Slack.Client.SlackUser.Member), [], null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // ok is a bool, so its accessors need no null-forgiving operator. A response without
            // "ok" leaves the value set by the constructor.
            var info1 = new JsonPropertyInfoValues<bool>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackRoot),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackRoot)obj).ok,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackRoot)obj).ok = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ok",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackRoot).GetProperty("ok", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(bool), [], null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // error is stored as a plain string, with no converter or number handling. A missing
            // or null "error" is assigned as null through the setter.
            var info2 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackRoot),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.Slack.Client.SlackRoot)obj).error!,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.Slack.Client.SlackRoot)obj).error = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "error",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackRoot).GetProperty("error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // This Json descriptor comes from SlackJson rather than SlackEvent but has the same
            // always-ignore rule, so the raw text is never serialized here either.
            var info3 = new JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.Slack.Client.SlackJson),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackJson).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), [], null),
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            return properties;
        }

        /// <summary>
        /// Writes a Rootobject directly: the user object, then ok and error, with Json omitted. A
        /// null value becomes JSON null. For example, ok false and error "user_not_found" add
        /// "ok":false,"error":"user_not_found" after the user entry.
        /// </summary>
        private void UserInfoRootobjectSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.Slack.Client.SlackUserInfo.Rootobject? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // As in the change-event writer, the name goes first and the nested handler supplies
            // only the value.
            writer.WritePropertyName(PropName_user);
            this.MemberSerializeHandler(writer, value.user);

            // WriteBoolean emits the literal true or false; error follows as a string or null.
            writer.WriteBoolean(PropName_ok, value.ok);
            writer.WriteString(PropName_error, value.error);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Same lazy caching as UserInfoRootobject, for SlackUserPrefs.Channel.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel> UserPrefsChannel
        {
            get => _UserPrefsChannel ??= (JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel));
        }

        /// <summary>
        /// Mirrors Create_UserInfoRootobject for Channel: a custom converter in the options takes
        /// precedence; otherwise the parameterless constructor, the lazy PropInit and the fast-path
        /// handler make up the metadata.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel> Create_UserPrefsChannel(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel>(options, out JsonTypeInfo<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel>()
                {
                    // Channel is created empty and filled through its property setters during
                    // deserialization.
                    ObjectCreator = static () => new global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => UserPrefsChannelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.Slack.Client.SlackUserPrefs.Channel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, [], null),
                    SerializeHandler = UserPrefsChannelSerializeHandler
                };

                // The object info records the handler for the fast path; metadata-driven
                // serialization uses the property descriptors instead.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            // The resolver is assigned on both branches, so converter-backed and generated Channel
            // info alike report this context as their origin.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
