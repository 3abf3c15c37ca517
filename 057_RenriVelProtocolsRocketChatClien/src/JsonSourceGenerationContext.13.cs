/*
 * Builds System.Text.Json contract metadata for the markdown node types Blockquote and Bold, and
 * exposes cached type-info properties for Bold and ChannelMention. Each Create_ method first
 * defers to any runtime converter registered for the type; otherwise it combines a property
 * initializer, a constructor-parameter initializer and a direct serialize handler into one object
 * contract. Deserialization builds each node by collecting the "value" and "type" JSON properties
 * into a positional argument array. An object initializer then fills them in. Serialization can
 * bypass the metadata and write the two properties directly through the handler.
 */
#pragma warning disable CS1591

namespace RenriVel.Protocols.RocketChat.Client;

using System;
using System.Buffers;
using System.Buffers.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Protocols.RocketChat.Client;
using RenriVel.Protocols.RocketChat.Client.Markdown;

internal partial class JsonSourceGenerationContext : JsonSerializerContext
{
    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for
    /// a given type.
    /// </summary>
    private JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote> Create_Blockquote(JsonSerializerOptions options)
    {
        // A converter for Blockquote found in the options at runtime takes priority. In that case
        // the hand-built contract below is skipped entirely.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote>? jsonTypeInfo))
        {
            // There is no parameterless creator, so deserialization must use the parameterized
            // path. That path is required because MarkdownType is init-only and its property
            // setter below throws.
            var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote>
            {
                // For example, reading {"value":[...],"type":"t"} places the paragraph array in
                // args[0] and "t" in args[1] before the initializer runs. These positions must
                // match Position in BlockquoteCtorParamInit.
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote(){ Value = ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph[])args[0]!), MarkdownType = ((string)args[1]!) },
                PropertyMetadataInitializer = _ => BlockquotePropInit(options),
                ConstructorParameterMetadataInitializer = BlockquoteCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = BlockquoteSerializeHandler
            };

            // NumberHandling is cleared so the contract inherits number handling from the options
            // rather than overriding it.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both branches, so even a converter-backed contract reports this context as the
        // resolver that produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns exactly two entries in serialization order: "value" first, then "type". The index in
    /// each slot has to stay aligned with the constructor-parameter positions.
    /// </summary>
    private static JsonPropertyInfo[] BlockquotePropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        // Value is declared on Blockquote itself and maps to the JSON name "value". Its setter
        // assigns directly, and the null-forgiving operator suppresses only the compiler warning,
        // not null input.
        JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph[]> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote)obj).Value,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote)obj).Value = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = "value",
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // A missing "value" in the input causes deserialization to fail because the property is
        // required. The nullability flags mark it as non-nullable in both directions for
        // serializers that enforce nullable annotations.
        properties[0] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph[]>(options, info0);
        properties[0].IsRequired = true;
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // MarkdownType comes from the MarkdownNode base type and is written as "type". Its setter
        // always throws, so the value can only arrive through the parameterized creator.
        JsonPropertyInfoValues<string?> info4 = new()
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
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        // Stored at index 1 despite the local's name. It is required and non-nullable just like
        // "value".
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        properties[1].IsRequired = true;
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        return properties;
    }

    /// <summary>
    /// Handles serialization directly against the writer without consulting the property metadata.
    /// This means changes to names or order in BlockquotePropInit must be mirrored here by hand.
    /// </summary>
    private void BlockquoteSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.Blockquote? value)
    {
        // A null Blockquote becomes the JSON literal null, not an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // Writing the paragraph array is delegated to the shared paragraph-array handler, which
        // emits the array that follows the "value" name.
        writer.WritePropertyName(PropName_value);
        ParagraphArraySerializeHandler(writer, value.Value);
        // "type" is written after "value", matching the metadata order. A Blockquote therefore
        // serializes as {"value":[...],"type":"..."}.
        writer.WriteString(PropName_type, value.MarkdownType);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Describes the two pseudo-parameters consumed by the parameterized creator.
    /// IsMemberInitializer marks them as object-initializer members rather than real constructor
    /// arguments.
    /// </summary>
    private static JsonParameterInfoValues[] BlockquoteCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            // The name matches the CLR property name rather than the JSON name. Position 0 ties it
            // to args[0] in the creator lambda.
            Name = "Value",
            ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Paragraph[]),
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
    /// The Bold contract is resolved lazily through Options on first access and then cached in the
    /// backing field. Later reads return the same instance without another lookup.
    /// </summary>
    public JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold> Bold
    {
        get => _Bold ?? (_Bold = (JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold)));
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for
    /// a given type.
    /// </summary>
    private JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold> Create_Bold(JsonSerializerOptions options)
    {
        // Follows the same steps as Create_Blockquote: a runtime converter for Bold wins, and only
        // otherwise is the object contract assembled.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold>(options, out JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold>? jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold>
            {
                // Bold's Value holds IMarkup elements instead of paragraphs. Apart from that,
                // args[0] and args[1] feed Value and MarkdownType in the same positional way.
                ObjectCreator = null,
                ObjectWithParameterizedConstructorCreator = static args => new global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold(){ Value = ((global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[])args[0]!), MarkdownType = ((string)args[1]!) },
                PropertyMetadataInitializer = _ => BoldPropInit(options),
                ConstructorParameterMetadataInitializer = BoldCtorParamInit,
                ConstructorAttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = BoldSerializeHandler
            };

            // Here too, number handling is left to whatever the options specify.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Mirrors BlockquotePropInit with the same two-slot layout and the same required, non-nullable
    /// rules. The only difference is that the element type of "value" is the IMarkup interface.
    /// </summary>
    private static JsonPropertyInfo[] BoldPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

        // Value is declared on Bold and typed as an IMarkup array. The elements themselves are
        // handled by the serializer for that interface type, not by this entry.
        JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]> info0 = new()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold),
            Converter = null,
            Getter = static obj => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold)obj).Value,
            Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold)obj).Value = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Value",
            JsonPropertyName = "value",
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold).GetProperty("Value", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]>(options, info0);
        properties[0].IsRequired = true;
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // The same init-only MarkdownType entry from the base node appears again. Its throwing
        // setter forces values through the creator.
        JsonPropertyInfoValues<string?> info4 = new()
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
            AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode).GetProperty("MarkdownType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        properties[1].IsRequired = true;
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        return properties;
    }

    /// <summary>
    /// Writes null for a null Bold. Otherwise it emits "value" and then "type", bypassing the
    /// metadata exactly as the Blockquote handler does.
    /// </summary>
    private void BoldSerializeHandler(Utf8JsonWriter writer, global::RenriVel.Protocols.RocketChat.Client.Markdown.Bold? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WritePropertyName(PropName_value);
        // The IMarkup array handler writes the nested markup elements. Each element's shape
        // depends on how that handler treats the interface.
        IMarkupArraySerializeHandler(writer, value.Value);
        writer.WriteString(PropName_type, value.MarkdownType);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Uses the same positional layout as BlockquoteCtorParamInit, with index 0 for Value and index
    /// 1 for MarkdownType. Only the parameter type differs.
    /// </summary>
    private static JsonParameterInfoValues[] BoldCtorParamInit() => new JsonParameterInfoValues[]
    {
        new()
        {
            Name = "Value",
            ParameterType = typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.IMarkup[]),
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
    /// Resolved lazily and cached in the same way as the Bold property, by asking Options for the
    /// ChannelMention contract on first access.
    /// </summary>
    public JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ChannelMention> ChannelMention
    {
        get => _ChannelMention ?? (_ChannelMention = (JsonTypeInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.ChannelMention>)Options.GetTypeInfo(typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.ChannelMention)));
    }
}
