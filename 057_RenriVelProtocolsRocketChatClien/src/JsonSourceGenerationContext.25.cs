/*
 * Supplies System.Text.Json metadata and direct writers for three markdown node types, Quote,
 * Strike and Task, so their members are read and written without reflection. Each type follows one
 * pattern. A cached public JsonTypeInfo property asks Options for the metadata. A Create_ method
 * builds object info unless a runtime custom converter takes over. A PropInit method describes the
 * JSON properties, a CtorParamInit method lists the positional arguments used to build an
 * instance, and a SerializeHandler writes the object straight to the writer as a "value" member
 * followed by a "type" member.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable IDE0059 // Unnecessary assignment of a value

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client
{
    internal partial class JsonSourceGenerationContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the two property descriptors for Quote; the array order matters because the flags
        /// set below address the entries by index 0 and 1.
        /// </summary>
        private static JsonPropertyInfo[] QuotePropInit(JsonSerializerOptions options)
        {
            // MarkdownType is declared on MarkdownNode and its setter throws, so a value read from
            // JSON can only reach it through the argument-array construction path, not through
            // this property descriptor.
            JsonPropertyInfo[] properties =
            [
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Markdown.Paragraph[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(Markdown.Quote),
                    Converter = null,
                    Getter = static (obj) => ((Markdown.Quote)obj).Value,
                    Setter = static (obj, value) => ((Markdown.Quote)obj).Value = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null!,
                    PropertyName = "Value",
                    JsonPropertyName = "value",
                    AttributeProviderFactory = static () => typeof(Markdown.Quote).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Markdown.Paragraph[]), types: [], modifiers: null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(Markdown.MarkdownNode),
                    Converter = null,
                    Getter = static (obj) => ((Markdown.MarkdownNode)obj).MarkdownType,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null!,
                    PropertyName = "MarkdownType",
                    JsonPropertyName = "type",
                    AttributeProviderFactory = static () => typeof(Markdown.MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: [], modifiers: null)
                })
            ];

            // Both members are marked required, so input lacking "value" or "type" fails to
            // deserialize; the nullability flags declare that neither may be null when the options
            // enforce nullable annotations.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes a Quote straight to the writer without a converter lookup; the member order here,
        /// value then type, is the order that appears in the output.
        /// </summary>
        private void QuoteSerializeHandler(Utf8JsonWriter writer, Markdown.Quote? value)
        {
            // A null Quote becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The paragraph array is handed to its own handler, which writes the nested nodes in
            // place under this property name.
            writer.WritePropertyName(PropName_value);
            ParagraphArraySerializeHandler(writer, value.Value);

            // The "type" member comes from the inherited MarkdownType, so the emitted object
            // carries the node's kind string next to its content.
            writer.WriteString(PropName_type, value.MarkdownType);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Lists the arguments for building a Quote; IsMemberInitializer marks them as assignments
        /// in an object initializer rather than real constructor parameters, and Position must
        /// equal the index into the argument array, as args[0] and args[1] in the Strike creator
        /// show.
        /// </summary>
        private static JsonParameterInfoValues[] QuoteCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Value",
                ParameterType = typeof(Markdown.Paragraph[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new()
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            }
        };

        /// <summary>
        /// The first read calls Options.GetTypeInfo and stores the cast result in _Strike, and
        /// later reads return the stored instance without another lookup.
        /// </summary>
        public JsonTypeInfo<Markdown.Strike> Strike
        {
            get => _Strike ??= (JsonTypeInfo<Markdown.Strike>)Options.GetTypeInfo(typeof(Markdown.Strike));
        }

        /// <summary>
        /// Produces Strike metadata for the given options; the result is tagged with this context
        /// whichever branch supplies it.
        /// </summary>
        private JsonTypeInfo<Markdown.Strike> Create_Strike(JsonSerializerOptions options)
        {
            // When the options carry a custom converter for Strike, that converter's type info is
            // used as is and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<Markdown.Strike>(options, out JsonTypeInfo<Markdown.Strike> jsonTypeInfo))
            {
                // ObjectCreator is null because Strike is only created through the argument-array
                // lambda: for input {"value":[m],"type":"t"} args[0] holds [m] and args[1] holds
                // "t", and the lambda runs new Strike { Value = [m], MarkdownType = "t" }, which
                // is how the init-only MarkdownType gets set; the property initializer captures
                // options and ignores its own parameter.
                var objectInfo = new JsonObjectInfoValues<Markdown.Strike>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (args) => new Markdown.Strike { Value = (Markdown.IMarkup[])args[0], MarkdownType = (string)args[1] },
                    PropertyMetadataInitializer = (_) => StrikePropInit(options),
                    ConstructorParameterMetadataInitializer = StrikeCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(Markdown.Strike).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, types: [], modifiers: null),
                    SerializeHandler = StrikeSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Markdown.Strike>(options, objectInfo);
                // Null number handling leaves numeric behaviour to whatever the options define.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the resolver that produced the metadata, including when the
            // custom-converter branch supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same two descriptors as for Quote, except that Value is typed IMarkup[] and declared on
        /// Strike; the index order again backs the flag settings below.
        /// </summary>
        private static JsonPropertyInfo[] StrikePropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties =
            [
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<Markdown.IMarkup[]>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(Markdown.Strike),
                    Converter = null,
                    Getter = static (obj) => ((Markdown.Strike)obj).Value,
                    Setter = static (obj, value) => ((Markdown.Strike)obj).Value = value!,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null!,
                    PropertyName = "Value",
                    JsonPropertyName = "value",
                    AttributeProviderFactory = static () => typeof(Markdown.Strike).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Markdown.IMarkup[]), types: [], modifiers: null)
                }),
                JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(Markdown.MarkdownNode),
                    Converter = null,
                    Getter = static (obj) => ((Markdown.MarkdownNode)obj).MarkdownType,
                    Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null!,
                    PropertyName = "MarkdownType",
                    JsonPropertyName = "type",
                    AttributeProviderFactory = static () => typeof(Markdown.MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: [], modifiers: null)
                })
            ];

            // Required and non-nullable on both members, as for Quote: an object lacking either
            // key is rejected.
            properties[0].IsRequired = true;
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            properties[1].IsRequired = true;
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Mirrors the Quote writer, emitting null for a null Strike and otherwise value then type.
        /// </summary>
        private void StrikeSerializeHandler(Utf8JsonWriter writer, Markdown.Strike? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_value);
            // The content is an IMarkup array, so it goes through the IMarkup array handler
            // instead of the paragraph one.
            IMarkupArraySerializeHandler(writer, value.Value);

            writer.WriteString(PropName_type, value.MarkdownType);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Positions 0 and 1 line up with args[0] cast to IMarkup[] and args[1] cast to string in
        /// the Strike creator; swapping them would make those casts fail.
        /// </summary>
        private static JsonParameterInfoValues[] StrikeCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Value",
                ParameterType = typeof(Markdown.IMarkup[]),
                Position = 0,
                IsNullable = false,
                IsMemberInitializer = true
            },
            new()
            {
                Name = "MarkdownType",
                ParameterType = typeof(string),
                Position = 1,
                IsNullable = false,
                IsMemberInitializer = true
            }
        };

        /// <summary>
        /// Cached accessor for Task metadata, resolved through Options on first read and held in
        /// _Task afterwards.
        /// </summary>
        public JsonTypeInfo<Markdown.Task> Task
        {
            get => _Task ??= (JsonTypeInfo<Markdown.Task>)Options.GetTypeInfo(typeof(Markdown.Task));
        }

        /// <summary>
        /// Builds Task metadata the same way as Create_Strike, with an inline array as content.
        /// </summary>
        private JsonTypeInfo<Markdown.Task> Create_Task(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Markdown.Task>(options, out JsonTypeInfo<Markdown.Task> jsonTypeInfo))
            {
                // Task is also built only through the argument array: args[0] becomes the
                // IInline[] Value and args[1] the MarkdownType, so the order given by
                // TaskCtorParamInit has to match.
                var objectInfo = new JsonObjectInfoValues<Markdown.Task>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (args) => new Markdown.Task { Value = (Markdown.IInline[])args[0], MarkdownType = (string)args[1] },
                    PropertyMetadataInitializer = (_) => TaskPropInit(options),
                    ConstructorParameterMetadataInitializer = TaskCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(Markdown.Task).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, types: [], modifiers: null),
                    SerializeHandler = TaskSerializeHandler
                };

                // Property and constructor descriptors are passed as delegates, not invoked here,
                // so they are only produced when the library calls them.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Markdown.Task>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Tagged with this context in both branches, as in Create_Strike.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
