/*
 * Supplies System.Text.Json metadata for three Markdown node types, LineBreak, Link and
 * Link.LinkValue, as part of the partial JsonSerializerContext. Each type follows the same shape.
 * A lazily cached JsonTypeInfo property resolves through Options, and a Create_ method builds
 * object info from a property initializer, a constructor-parameter initializer and a direct
 * serialize handler. Deserialization builds each object in one step from an argument array whose
 * positions come from the matching CtorParamInit. Serialization writes JSON members in the same
 * order the property arrays declare them.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;


#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds property metadata for LineBreak, which exposes only the MarkdownType member
        /// inherited from MarkdownNode, mapped to the JSON key "type".
        /// </summary>
        private static JsonPropertyInfo[] LineBreakPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            // Creating the info binds the getter and setter above to these options, so the
            // resulting metadata belongs to one options instance.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // A required member makes deserialization throw JsonException when "type" is absent
            // from the object.
            properties[0].IsRequired = true;
            // Marking both directions non-nullable lets options that respect nullable annotations
            // reject a null "type" on read and write.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a LineBreak directly as {"type": ...} without going through per-property
        /// metadata, and writes a JSON null for a null reference.
        /// </summary>
        private void LineBreakSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.LineBreak? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // PropName_type is reused here as the key, so the written name always matches the
            // "type" key used when reading.
            writer.WriteString(PropName_type, value.MarkdownType);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The setter for MarkdownType throws because the property is init-only, so reading must
        /// supply it as constructor-style argument 0 instead.
        /// </summary>
        private static JsonParameterInfoValues[] LineBreakCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // Name matches the CLR property rather than the JSON key, and IsMemberInitializer
                // means the value is assigned in an object initializer, not passed to a real
                // constructor parameter.
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link> Link
        {
            // The first access resolves the contract through Options and stores it in _Link. Later
            // accesses return the cached instance without another lookup.
            get => _Link ??= (JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link));
        }

        /// <summary>
        /// Returns metadata for Link, preferring a converter registered on the options at runtime
        /// over the object contract built below.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link> Create_Link(JsonSerializerOptions options)
        {
            // When the options already hold a converter for Link, that converter's metadata is
            // used and none of the object setup runs.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link>? jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.Link{
                        Value = (global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue)args[0],
                        MarkdownType = (string)args[1],
                    },
                    PropertyMetadataInitializer = _ => LinkPropInit(options),
                    ConstructorParameterMetadataInitializer = LinkCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,  new Type[] {}),
                    SerializeHandler = LinkSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link>(options, objectInfo);
                // A null number handling setting defers to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
    }
            // Set on both branches so either kind of metadata reports this context as its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Order matters: "value" comes at index 0 and "type" at index 1, matching the order
        /// LinkSerializeHandler writes them.
        /// </summary>
        private static JsonPropertyInfo[] LinkPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link)obj).Value,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = "value",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Both members are required, so a Link object missing either "value" or "type" fails
            // to deserialize.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes Link as {"value":{...},"type":...}, or a JSON null when the reference is null.
        /// </summary>
        private void LinkSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.Link? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The key is written first, then the nested handler emits the object. A null Value is
            // written as JSON null by that handler's own null check.
            writer.WritePropertyName(PropName_value);
            LinkValueSerializeHandler(writer, value.Value);
            writer.WriteString(PropName_type, value.MarkdownType);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Positions 0 and 1 must line up with the args indexes cast in the Create_Link creator.
        /// Swapping them would cast a string to LinkValue and throw.
        /// </summary>
        private static JsonParameterInfoValues[] LinkCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Value",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true,
            },
            new()
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true,
            },
        };

        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue> LinkValue
        {
            // Lazily cached like Link. The Link serializer calls LinkValueSerializeHandler
            // directly, without going through this property.
            get => _LinkValue ??= (JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue));
        }

        /// <summary>
        /// Same flow as Create_Link. A runtime converter for LinkValue takes precedence over the
        /// object contract.
        /// </summary>
        private JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue> Create_LinkValue(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>? jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue{
                        // args[0] is the "src" Plain node and args[1] is the "label" array of
                        // IMarkup, following LinkValueCtorParamInit.
                        Source = (global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain)args[0],
                        Label = (global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[])args[1],
                    },
                    PropertyMetadataInitializer = _ => LinkValuePropInit(options),
                    ConstructorParameterMetadataInitializer = LinkValueCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,  new Type[] {}),
                    SerializeHandler = LinkValueSerializeHandler
                };

                // Object metadata is created only when no runtime converter was found.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
    }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds metadata for the two members of LinkValue, Source as "src" and Label as "label".
        /// Both are required and non-nullable.
        /// </summary>
        private static JsonPropertyInfo[] LinkValuePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            // Source is typed as Plain, so "src" is read and written through Plain's own contract.
            var info0 = new JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue)obj).Source,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue)obj).Source = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Source",
                JsonPropertyName = "src",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue).GetProperty("Source", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain), Array.Empty<Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Missing "src" makes deserialization of the enclosing link fail.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Label is an array of the IMarkup interface. How each element is read depends on the
            // metadata the options hold for IMarkup.
            var info1 = new JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue)obj).Label,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue)obj).Label = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Label",
                JsonPropertyName = "label",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue).GetProperty("Label", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]), Array.Empty<Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Required even when empty, so "label": [] is accepted but an absent "label" is not.
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // The array order, Source then Label, is the order these members are handled in the
            // property-based path.
            return properties;
        }
    }
}
