/*
 * Supplies System.Text.Json metadata so that ComposeReplyFromSuggestionRequest,
 * ConvertSearchQueryFolder, the ConvertSearchQueryFolderType enum and ConvertSearchQueryRequest
 * can be serialized through this context. For each object type, a PropInit method builds one
 * JsonPropertyInfo per member, with a getter, a setter, a JSON name and nullability flags. A
 * CtorParamInit method lists the values that the object creator receives in its argument array,
 * and a SerializeHandler writes an instance straight to a Utf8JsonWriter in a fixed member order.
 * Create_ methods combine these pieces into a JsonTypeInfo unless the options already hold a
 * runtime converter for the type. The public properties fetch each type info once through Options
 * and keep it in a backing field, and the enum is read and written as a string.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.AI
{
    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the six property descriptors for ComposeReplyFromSuggestionRequest in declaration
        /// order: EmailText, Suggestion, CodeLanguage, ContextEmails, SendingAddress,
        /// Personalization. Each slot pairs a typed getter and setter with the name and nullability
        /// rules that the metadata-based reader and writer apply to that member.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ComposeReplyFromSuggestionRequestPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length must equal the number of descriptors filled in below; any slot left
            // unassigned would stay null in the returned array.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).EmailText,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).EmailText = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EmailText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("EmailText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marking both directions as non-nullable lets the serializer reject a null EmailText
            // when the options enforce nullable annotations.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).Suggestion,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).Suggestion = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Suggestion",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("Suggestion", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).CodeLanguage,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).CodeLanguage = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeLanguage",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("CodeLanguage", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Unlike the members around it, CodeLanguage gets no nullability flags. The library
            // defaults therefore apply, and for a string those defaults allow null.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).ContextEmails,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).ContextEmails = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ContextEmails",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("ContextEmails", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // ContextEmails is typed as a string array, so its nested values are handled by the
            // string-array metadata, not inline here.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string[]>(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).SendingAddress,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).SendingAddress = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SendingAddress",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("SendingAddress", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // SendingAddress is the only required member of this type. Reading a payload that
            // omits it fails with a JsonException, even when the other five members are present.
            properties[4].IsRequired = true;
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.AI.AIPersonalization>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).Personalization,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest)obj).Personalization = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Personalization",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest).GetProperty("Personalization", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::RenriVel.Protocols.AI.AIPersonalization), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Personalization also gets no nullability flags, so the defaults for a reference type
            // decide whether null is accepted.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.AI.AIPersonalization>(options, info5);

            return properties;
        }

        /// <summary>
        /// Writes a ComposeReplyFromSuggestionRequest directly, without going through the property
        /// descriptors. Members are written in the same order as in PropInit, under the precomputed
        /// PropName_ names. A null request becomes a JSON null, not an empty object.
        /// </summary>
        private void ComposeReplyFromSuggestionRequestSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.AI.zaltaVikService.ComposeReplyFromSuggestionRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // WriteString writes a JSON null when the string is null, so an empty member still
            // produces its key.
            writer.WriteString(PropName_emailText, value.EmailText);
            writer.WriteString(PropName_suggestion, value.Suggestion);
            writer.WriteString(PropName_codeLanguage, value.CodeLanguage);
            // The property name has to be written first because the nested handler writes only a
            // value. Without this call, the array would land directly inside the object with no
            // key.
            writer.WritePropertyName(PropName_contextEmails);
            StringArraySerializeHandler(writer, value.ContextEmails);
            writer.WriteString(PropName_sendingAddress, value.SendingAddress);
            // Personalization is delegated to its own handler in the same way, so this object's
            // closing brace is written only after the nested value is complete.
            writer.WritePropertyName(PropName_personalization);
            AIPersonalizationSerializeHandler(writer, value.Personalization);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lists SendingAddress as the single creator argument at position 0. IsMemberInitializer
        /// marks it as a member that is set in an object initializer, not a true constructor
        /// parameter.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ComposeReplyFromSuggestionRequestCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues
            {
                Name = "SendingAddress",
                ParameterType = typeof(string),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// The first access resolves the type info through Options.GetTypeInfo, which calls back
        /// into this context. Later accesses return the instance stored in the backing field.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder> ConvertSearchQueryFolder => _ConvertSearchQueryFolder ??= (JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder));

        /// <summary>
        /// Assembles the JsonTypeInfo for ConvertSearchQueryFolder. Its two members can be set only
        /// through the creator, because both setters below throw.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder> Create_ConvertSearchQueryFolder(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a converter for this type that was added at runtime, the type
            // info built from it is used, and none of the object metadata below is created.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder>(options, out JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder>
                {
                    // ObjectCreator is null, so every read goes through this parameterized
                    // creator. Its args array follows the Position values in
                    // ConvertSearchQueryFolderCtorParamInit. For example, reading {"type":…,
                    // "display_name":"Inbox"} yields args[0] as the enum value and args[1] as
                    // "Inbox", and the creator sets both in one object initializer.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder() { Type = (global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType)args[0], DisplayName = (string?)args[1] },
                    PropertyMetadataInitializer = _ => ConvertSearchQueryFolderPropInit(options),
                    ConstructorParameterMetadataInitializer = ConvertSearchQueryFolderCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ConvertSearchQueryFolderSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder>(options, objectInfo);
                // A null NumberHandling leaves the number handling taken from the options
                // unchanged for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This assignment runs on both branches, so type info taken from a runtime converter
            // is also marked as coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the two descriptors for ConvertSearchQueryFolder. Each one carries an explicit
        /// JSON name in snake case and a setter that cannot be used.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ConvertSearchQueryFolderPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder)obj).Type,
                Setter = static (_, _) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>(options, info0);
            // A payload without "type" fails to deserialize. DisplayName has no such flag, so when
            // "display_name" is missing, args[1] keeps its default of null.
            properties[0].IsRequired = true;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder)obj).DisplayName,
                Setter = static (_, _) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisplayName",
                JsonPropertyName = "display_name",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder).GetProperty("DisplayName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a ConvertSearchQueryFolder as an object with the keys type and display_name, in
        /// that order. A null instance becomes a JSON null.
        /// </summary>
        private void ConvertSearchQueryFolderSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolder? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The name is written separately because the enum value is produced by a full
            // serializer call, not by a typed writer method.
            writer.WritePropertyName(PropName_type);
            // The serializer call uses the ConvertSearchQueryFolderType type info from this
            // context, so the enum goes through the string enum converter and is written as its
            // name, not as a number.
            JsonSerializer.Serialize(writer, value.Type, ConvertSearchQueryFolderType);
            // A null DisplayName is written as a JSON null, so the display_name key is always
            // present in the output.
            writer.WriteString(PropName_display_name, value.DisplayName);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The Position values here must stay in line with the args indices used by the creator
        /// lambda. Swapping them would cast the string argument to the enum type and fail at
        /// runtime.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[] ConvertSearchQueryFolderCtorParamInit() => new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues[]
        {
            new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues
            {
                Name = "Type",
                ParameterType = typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new global::System.Text.Json.Serialization.Metadata.JsonParameterInfoValues
            {
                Name = "DisplayName",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = true,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// Cached in the same way as the other type-info properties. The folder handler reads this
        /// property, so the enum's type info is resolved the first time a folder is written.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType> ConvertSearchQueryFolderType => _ConvertSearchQueryFolderType ??= (JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType));

        /// <summary>
        /// Builds value-type metadata for the enum. It has no properties or creator, only a
        /// converter.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType> Create_ConvertSearchQueryFolderType(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>(options, out JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType> jsonTypeInfo))
            {
                // JsonStringEnumConverter makes the enum appear in JSON as member names.
                // ExpandConverter adapts that converter factory to this specific enum type under
                // the given options.
                var converter = ExpandConverter(typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>(), options, true);
                // CreateValueInfo treats the enum as a single value handled entirely by the
                // converter, so no property metadata is attached.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryFolderType>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// ConvertSearchQueryRequest follows the same pattern: it is resolved through Options on
        /// first access and stored in its backing field after that.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryRequest> ConvertSearchQueryRequest => _ConvertSearchQueryRequest ??= (JsonTypeInfo<global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryRequest>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.AI.zaltaVikService.ConvertSearchQueryRequest));
    }
}
