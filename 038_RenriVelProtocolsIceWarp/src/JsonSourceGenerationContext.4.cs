/*
 * Describes four array and object types from the IceWarp chat model to System.Text.Json, and
 * writes them to JSON directly through handler methods. Each public property fetches its type info
 * once through Options.GetTypeInfo and keeps it in a backing field. Each Create_ method first uses
 * a converter registered on the options for the type, if there is one. Otherwise it builds array
 * or object metadata whose SerializeHandler writes JSON without reflection. The array handlers
 * loop over their elements and call the element's handler, so writing an IceWarpConversations
 * value passes through IceWarpConversationArraySerializeHandler and then
 * IceWarpConversationSerializeHandler for each item.
 */
#pragma warning disable CS0618,CS1591,CS3016,CS8669,SYSLIB1220,SYSLIB1222,SYSLIB1223
namespace RenriVel.Protocols.IceWarp {
    using RenriVel.Protocols.IceWarp.Chat;
    /// <summary>
    /// Source-generated JSON contract metadata, serializer, and context for the containing file types.
    /// </summary>
    internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
        /// <summary>
        /// Builds the metadata for Participant[], using a runtime converter if the options provide
        /// one and array metadata with a fast-path writer otherwise.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant[]> Create_ParticipantArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for Participant[], this returns metadata
            // built around that converter, and the handler below is not used for this type.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant[]> jsonTypeInfo))
            {
                // ObjectCreator stays null because CreateArrayInfo builds the array itself and
                // needs no parameterless creator.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = ParticipantArraySerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant>(options, objectInfo);
                // Null means no number-handling override for this type, so the setting on the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both branches, so the returned info is tagged with this context as its
            // source whether or not a custom converter was found.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a Participant array. A null array becomes JSON null and an empty array becomes
        /// [], and each element is written in index order by ParticipantSerializeHandler. For
        /// example, two participants produce [ {…}, {…} ].
        /// </summary>
        private void ParticipantArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation.Participant[]? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // Each element, including any null element, is passed to the element handler, which
            // decides how to write it.
            for (int i = 0; i < value.Length; i++)
            {
                ParticipantSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]> IceWarpConversationArray {
            
            // The first call asks the options for the metadata, which routes to this context, and
            // then caches it. Later calls return the cached instance without another lookup.
            get => _IceWarpConversationArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]));
        }

        /// <summary>
        /// Follows the same steps as Create_ParticipantArray, but for IceWarpConversation[], with
        /// IceWarpConversationArraySerializeHandler as the fast-path writer.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]> Create_IceWarpConversationArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = IceWarpConversationArraySerializeHandler
                };

                // CreateArrayInfo takes the element type as its generic argument, and the array
                // type is carried by objectInfo.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Used both on its own and from the IceWarpConversations writer. A null array is written
        /// as null, and otherwise each conversation is written in order inside [ ].
        /// </summary>
        private void IceWarpConversationArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[]? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Length; i++)
            {
                IceWarpConversationSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo> IceWarpConversationInfo {
            
            // The result is cached in _IceWarpConversationInfo after the first lookup through
            // Options.GetTypeInfo.
            get => _IceWarpConversationInfo ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo));
        }

        /// <summary>
        /// Builds object metadata for IceWarpConversationInfo. When reading, the serializer gathers
        /// the constructor arguments described by IceWarpConversationInfoCtorParamInit and then
        /// calls ObjectWithParameterizedConstructorCreator.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo> Create_IceWarpConversationInfo(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo() { Conversation = (global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation)args[0] },
                    PropertyMetadataInitializer = _ => IceWarpConversationInfoPropInit(options),
                    ConstructorParameterMetadataInitializer = IceWarpConversationInfoCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = IceWarpConversationInfoSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns three property descriptors, in this order: Conversation, Ok and Json. Ok and
        /// Json have IceWarpChatRoot as their declaring type, so their getters and setters cast the
        /// object to IceWarpChatRoot.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] IceWarpConversationInfoPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            // Conversation is read and written under the JSON name "conversation", while its C#
            // name stays "Conversation".
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation> __Info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo)obj).Conversation,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo)obj).Conversation = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Conversation",
                JsonPropertyName = "conversation",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo).GetProperty("Conversation", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, __Info0);
            // Because the property is required, reading an object that has no "conversation"
            // member fails and does not leave Conversation unset.
            properties[0].IsRequired = true;
            // Marks both reading and writing as non-nullable. This affects null values only when
            // the options are set to enforce nullable annotations.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Ok is a Boolean with JSON name "ok". It has no number-handling override and no
            // ignore condition, so it always takes part in reading and writing.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean> __Info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot)obj).Ok = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Ok",
                JsonPropertyName = "ok",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Ok", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Ok gets no IsRequired flag, so a JSON object without "ok" is still accepted on read.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, __Info1);

            // Json is listed so the serializer knows the member exists. With
            // IgnoreCondition.Always and no getter or setter, it is never read from or written to
            // JSON, and the handler below leaves it out.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String> __Info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpChatRoot).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Json still gets non-nullable flags even though it is never serialized.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, __Info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            return properties;
        }

        // Intentionally not a static method because we create a delegate to it. Invoking delegates to instance
        // methods is almost as fast as virtual calls. Static methods need to go through a shuffle thunk.
        private void IceWarpConversationInfoSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversationInfo? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // PropName_conversation and PropName_ok hold the property names already encoded, so
            // the writer does not escape the names on each call.
            writer.WritePropertyName(PropName_conversation);
            // The nested conversation is written by its own handler directly after the property
            // name, so it becomes that property's value.
            IceWarpConversationSerializeHandler(writer, value.Conversation);

            writer.WriteBoolean(PropName_ok, value.Ok);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the single constructor-style parameter for IceWarpConversationInfo that the
        /// serializer fills before it calls the creator lambda.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] IceWarpConversationInfoCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new()
            {
                // The name matches the C# property "Conversation", and the serializer uses it to
                // pair this parameter with that property.
                Name = "Conversation",
                ParameterType = typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations> IceWarpConversations {
            
            // Cached in _IceWarpConversations after the first call, just like the other type-info
            // properties.
            get => _IceWarpConversations ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations));
        }

        /// <summary>
        /// Builds object metadata for IceWarpConversations with two initializer-bound members.
        /// Property and parameter descriptions come from IceWarpConversationsPropInit and
        /// IceWarpConversationsCtorParamInit.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations> Create_IceWarpConversations(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations() { Conversations = (global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversation[])args[0], Paging = (global::RenriVel.Protocols.IceWarp.Chat.TeamChatPaging)args[1] },
                    PropertyMetadataInitializer = _ => IceWarpConversationsPropInit(options),
                    ConstructorParameterMetadataInitializer = IceWarpConversationsCtorParamInit,
                    ConstructorAttributeProviderFactory = () => typeof(global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = IceWarpConversationsSerializeHandler
                };

                // CreateObjectInfo combines the creators, the lazy property and parameter
                // initializers and the fast-path writer into one metadata object for the type.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.IceWarp.Chat.IceWarpConversations>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // As in the other Create_ methods, this marks the result as produced by this context
            // before it is returned to Options.GetTypeInfo.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0618,CS1591,CS3016,CS8669,SYSLIB1220,SYSLIB1222,SYSLIB1223
