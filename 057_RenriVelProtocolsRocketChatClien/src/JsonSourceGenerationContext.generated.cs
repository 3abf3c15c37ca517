#pragma warning disable CS0162 // unreachable code
#pragma warning disable CS0219 // variable assigned but never used
#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the six property descriptors for CreateChatResponse in a fixed order: Room, then
        /// Status, Error, ErrorType, Success and Json. Room is declared on CreateChatResponse and
        /// the rest on RocketChatResponse, so their getters and setters cast the instance to the
        /// base type.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] CreateChatResponsePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length must match the number of descriptors filled in below; each slot
            // from 0 to 5 is assigned once.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Room>
            {
                // Room is a public, non-virtual property with no custom converter, so the default
                // converter for Room from the options is used.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse)obj).Room,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse)obj).Room = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Room",
                JsonPropertyName = "room",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse).GetProperty("Room", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::RenriVel.Protocols.RocketChat.Client.Room), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marking Room as required means deserializing an object with no "room" key throws a
            // JsonException instead of leaving Room unset.
            properties[0].IsRequired = true;
            // Room is treated as non-nullable on both read and write, unlike Error and ErrorType
            // below, which keep the default nullability.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Status = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = "status",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Status", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Status is treated as non-nullable even though its value type is string?, so a JSON
            // null here is handled as a nullability violation rather than as an absent status.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Error = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Error",
                JsonPropertyName = "error",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Error gets no nullability overrides, so a null error string is accepted on read and
            // on write.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).ErrorType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ErrorType",
                JsonPropertyName = "errorType",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("ErrorType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // ErrorType is left nullable in the same way as Error.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Success is a bool, so its setter needs no null-forgiving operator and a missing
            // "success" key simply leaves the default false.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse)obj).Success = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Success",
                JsonPropertyName = "success",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Success", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Json",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.RocketChatResponse).GetProperty("Json", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a CreateChatResponse directly; the keys come out in the order room, status,
        /// error, errorType, success, and Json is never emitted.
        /// </summary>
        private void CreateChatResponseSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.CreateChatResponse? value)
        {
            // A null response is written as a JSON null literal instead of an object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_room);
            // Room is written through this context's Room metadata, so the nested object uses the
            // same descriptors instead of falling back to runtime discovery.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Room, this.Room);
            // Status, Error and ErrorType are written as JSON strings through the PropName_ fields
            // rather than re-encoding the key text on each call.
            writer.WriteString(PropName_status, value.Status);
            writer.WriteString(PropName_error, value.Error);
            writer.WriteString(PropName_errorType, value.ErrorType);
            writer.WriteBoolean(PropName_success, value.Success);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes how Room is supplied when an instance is created: it is collected into slot 0
        /// of the argument array and assigned through an object initializer, since
        /// IsMemberInitializer is true, rather than passed to a constructor parameter.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] CreateChatResponseCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues
            {
                Name = "Room",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Room),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// On first access the metadata is fetched from Options and stored in _CreateGroupResponse;
        /// later accesses return the cached instance without another lookup.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse> CreateGroupResponse => _CreateGroupResponse ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse> Create_CreateGroupResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options supply a converter for CreateGroupResponse, the metadata built around
            // that converter is used and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse>
                {
                    // With no parameterless creator, deserialization goes through the
                    // parameterized creator, which builds the instance and sets Room from args[0]
                    // in one step, matching the member-initializer parameter description.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse() { Room = (global::RenriVel.Protocols.RocketChat.Client.Room)args[0] },
                    PropertyMetadataInitializer = _ => CreateGroupResponsePropInit(options),
                    ConstructorParameterMetadataInitializer = CreateGroupResponseCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = CreateGroupResponseSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.CreateGroupResponse>(options, objectInfo);
                // A null value here sets no type-level number handling, so the options' own
                // setting applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // The originating resolver is set on both paths, including when a runtime converter
            // was found, so the metadata is tagged as coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
