/*
 * Describes to System.Text.Json how ListItem, arrays of ListItem, the MarkdownNode base and a
 * link's LinkValue are read and written, as part of a serializer context. Each public property
 * shown caches a JsonTypeInfo that it obtains from Options. The matching Create_ method builds
 * that metadata, unless the options supply a custom converter for the type, and marks it with this
 * context as its originating resolver. Property and constructor-parameter initializers tell the
 * reader which JSON names map to which members and which members must be present. The serialize
 * handlers write JSON directly in a fixed member order and call each other for nested values.
 */
using RenriVel.Protocols.RocketChat.Client.Markdown;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json.Serialization;
namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem> ListItem => _ListItem ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem));

        /// <summary>
        /// Builds the ListItem contract. A runtime custom converter in the options takes
        /// precedence; otherwise object metadata is assembled from the creator, property
        /// initializer and constructor-parameter list below.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem> Create_ListItem(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a converter for ListItem, jsonTypeInfo comes from that
            // converter and the object metadata below is skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem> jsonTypeInfo))
            {
                // ObjectCreator is null, so reading a ListItem always goes through the
                // parameterized creator. It receives Value and MarkdownType as args[0] and
                // args[1], matching the positions in ListItemCtorParamInit. Number is not an
                // argument and is assigned afterwards through its property setter.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem { Value = (global::RenriVel.Protocols.RocketChat.Client.Markdown.IInline[])args[0], MarkdownType = (global::System.String)args[1] },
                    PropertyMetadataInitializer = _ => ListItemPropInit(options),
                    ConstructorParameterMetadataInitializer = ListItemCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ListItemSerializeHandler
                };

                // A null NumberHandling means this type adds no override, so the options' own
                // number handling applies to its members.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even converter-backed metadata is attributed to this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns the three members in the order value, number, type. Each entry pairs a CLR
        /// property with its JSON name and with getter and setter delegates that cast the boxed
        /// object.
        /// </summary>
        private static JsonPropertyInfo[] ListItemPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array size must match the number of entries filled below. A slot left null or an
            // index past 2 would break metadata creation.
            var properties = new JsonPropertyInfo[3];

            // Maps ListItem.Value, an IInline array, to the JSON name "value". Converter is null,
            // so the element type's own metadata is used.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.IInline[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem)obj).Value,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem)obj).Value = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = "value",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IInline[]), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Required means that JSON lacking "value" fails to deserialize. The two nullability
            // flags mark the member as non-nullable, which matters under options that respect
            // nullable annotations, where a JSON null is then rejected.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Number is an int? with no required or nullability flags. "number" may therefore be
            // absent or null in the input, and it is left null when absent.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem)obj).Number,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem)obj).Number = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = "number",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);


            // MarkdownType is declared on MarkdownNode and reached on a ListItem through that
            // base. Its setter throws because the property is init-only, so a value for "type" can
            // only enter through args[1] of the parameterized creator, never through this setter.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Same rule as "value": JSON without "type" is rejected, and under
            // nullable-annotation-aware options a null "type" is rejected too.
            properties[2].IsRequired = true;
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;


            return properties;
        }
        /// <summary>
        /// Writes a ListItem without going through converters. For example, an item with Number
        /// null and MarkdownType "x" yields "value" (written by the IInline array handler), then
        /// "number": null, then "type": "x".
        /// </summary>
        private void ListItemSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem? value)
        {
            // A null item becomes a JSON null rather than an empty object. The array handler
            // relies on this for null elements.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_value);
            IInlineArraySerializeHandler(writer, value.Value);
            // "number" is written even when Number is null, in which case the NullableInt32
            // metadata emits null.
            writer.WritePropertyName(PropName_number);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Number, NullableInt32);
            writer.WriteString(PropName_type, value.MarkdownType);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Describes the two values passed to the parameterized creator. Name must equal the
        /// property name and Position must equal the args index used there. IsMemberInitializer
        /// marks them as object-initializer assignments rather than real constructor parameters.
        /// </summary>
        private static JsonParameterInfoValues[] ListItemCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                Name = "Value",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IInline[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            }
        };

        /// <summary>
        /// Lazily caches the metadata for ListItem[] from Options. After the first successful
        /// lookup the cached instance is returned.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]> ListItemArray => _ListItemArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]));

        /// <summary>
        /// Builds array metadata for ListItem[], deferring to a runtime custom converter when the
        /// options provide one.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]> Create_ListItemArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]> arrayInfo))
            {
                var arrayInfoValues = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]>
                {
                    // No ObjectCreator is given. Reading an array is left to the library's array
                    // handling, which uses the ListItem metadata for each element.
                    ObjectCreator = null,
                    SerializeHandler = ListItemArraySerializeHandler
                };

                arrayInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, arrayInfoValues);
                arrayInfo.NumberHandling = null;
            }

            // Attributes the array metadata to this context on both branches, as for ListItem.
            arrayInfo.OriginatingResolver = this;

            return arrayInfo;
        }

        /// <summary>
        /// Writes a JSON array by serializing each element with ListItemSerializeHandler in index
        /// order. An empty array gives [] and a null array gives null.
        /// </summary>
        private void ListItemArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.ListItem[]? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            for (int i = 0; i < value.Length; i++)
            {
                ListItemSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Lazily caches the metadata for the MarkdownNode base type from Options.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode> MarkdownNode => _MarkdownNode ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode));

        /// <summary>
        /// Builds MarkdownNode metadata with its single "type" member, unless a runtime custom
        /// converter for MarkdownNode is present.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode> Create_MarkdownNode(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode>
                {
                    // Both creators are null, so this metadata gives the serializer no way to
                    // construct a MarkdownNode when reading. It only describes the member and the
                    // write path.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MarkdownNodePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = MarkdownNodeSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns one member, MarkdownType as "type", with the same required and non-nullable
        /// rules used for ListItem.
        /// </summary>
        private static JsonPropertyInfo[] MarkdownNodePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode),
                Converter = null,
                Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode)obj).MarkdownType,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MarkdownType",
                JsonPropertyName = "type",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;


            return properties;
        }
        /// <summary>
        /// Writes only the "type" member. A derived instance passed here as MarkdownNode loses its
        /// other members, for example a ListItem's "value" and "number".
        /// </summary>
        private void MarkdownNodeSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_type, value.MarkdownType);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes a LinkValue as an object holding "src", the Plain source written by its own
        /// handler, and then "label", the IMarkup array written by the array handler. A null
        /// LinkValue becomes JSON null.
        /// </summary>
        private void LinkValueSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.Link.LinkValue? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_src);
            PlainSerializeHandler(writer, value.Source);
            writer.WritePropertyName(PropName_label);
            IMarkupArraySerializeHandler(writer, value.Label);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Lists the two initializer values for building a LinkValue: Source at position 0 and
        /// Label at position 1. Both are non-nullable and set as member initializers; a creator
        /// must read its args in this same order.
        /// </summary>
        private static JsonParameterInfoValues[] LinkValueCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                Name = "Source",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new JsonParameterInfoValues
            {
                Name = "Label",
                ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            }
        };

    }
}
