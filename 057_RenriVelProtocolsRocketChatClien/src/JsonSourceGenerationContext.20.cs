/*
 * Builds System.Text.Json metadata and write handlers for an array of IMarkup elements and for the
 * InlineCode and InlineKaTeX markdown nodes, and exposes cached type-info accessors for these node
 * types and for Italic. Each Create_ method first asks for converter-backed info from the options
 * and assembles its own metadata only when none is returned. In both cases it stamps the result
 * with this context as its resolver. Writing cascades: the array handler passes each element to
 * IMarkupSerializeHandler, and the InlineCode handler passes its nested value to
 * PlainSerializeHandler. Reading relies on matched property and constructor-parameter tables that
 * describe the "value" and "type" members.
 */
using RenriVel.Protocols.RocketChat.Client.Markdown;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.RocketChat.Client;

internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
	private JsonTypeInfo<IMarkup[]> Create_IMarkupArray(JsonSerializerOptions options)
	{
		// Metadata is built here only when the runtime-converter lookup fails; otherwise the info
		// it returned is kept as is and only gets the resolver stamp below.
		if (!TryGetTypeInfoForRuntimeCustomConverter<IMarkup[]>(options, out JsonTypeInfo<IMarkup[]> jsonTypeInfo))
		{
			JsonCollectionInfoValues<IMarkup[]> values = new JsonCollectionInfoValues<IMarkup[]>
			{
				ObjectCreator = null,
				SerializeHandler = IMarkupArraySerializeHandler,
			};

			jsonTypeInfo = JsonMetadataServices.CreateArrayInfo(options, values);
			// A null NumberHandling sets no per-type override, so the number handling of the
			// options applies.
			jsonTypeInfo.NumberHandling = null;
		}

		// This runs on both branches, so converter-backed info is also attributed to this context.
		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	/// <summary>
	/// A null array is written as JSON null, and an empty array as []; otherwise elements are
	/// written in index order.
	/// </summary>
	private void IMarkupArraySerializeHandler(Utf8JsonWriter writer, IMarkup[] value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartArray();
		for (int i = 0; i < value.Length; i++)
		{
			// Each element goes through the IMarkup handler, which decides that element's JSON
			// shape.
			IMarkupSerializeHandler(writer, value[i]);
		}

		writer.WriteEndArray();
	}

	/// <summary>
	/// Lazy cache: the first read fetches the info through Options.GetTypeInfo and stores it, and
	/// later reads return the stored field.
	/// </summary>
	public JsonTypeInfo<InlineCode> InlineCode
	{
		get => _InlineCode ?? (_InlineCode = (JsonTypeInfo<InlineCode>)Options.GetTypeInfo(typeof(InlineCode)));
	}

	private JsonTypeInfo<InlineCode> Create_InlineCode(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<InlineCode> jsonTypeInfo))
		{
			// The creator lambda maps args[0] to Value and args[1] to MarkdownType. These indexes
			// must match Position 0 and 1 in InlineCodeCtorParamInit, or the casts would receive
			// the wrong values.
			JsonObjectInfoValues<InlineCode> objectInfo = new JsonObjectInfoValues<InlineCode>
			{
				ObjectCreator = null,
				ObjectWithParameterizedConstructorCreator = static args => new InlineCode()
				{
					Value = (global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain)args[0],
					MarkdownType = (string)args[1]
				},
				PropertyMetadataInitializer = _ => InlineCodePropInit(options),
				ConstructorParameterMetadataInitializer = InlineCodeCtorParamInit,
				ConstructorAttributeProviderFactory = static () => typeof(InlineCode).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
				SerializeHandler = InlineCodeSerializeHandler
			};

			jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<InlineCode>(options, objectInfo);
			jsonTypeInfo.NumberHandling = null;
		}

		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	/// <summary>
	/// Builds two property descriptors, "value" holding a Plain node and "type" holding a string,
	/// in the same order the serialize handler writes them.
	/// </summary>
	private static JsonPropertyInfo[] InlineCodePropInit(JsonSerializerOptions options)
	{
		JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

		JsonPropertyInfoValues<RenriVel.Protocols.RocketChat.Client.Markdown.Plain> info0 = new()
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(InlineCode),
			Converter = null,
			Getter = static obj => ((InlineCode)obj).Value,
			Setter = static (obj, value) => ((InlineCode)obj).Value = value,
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "Value",
			JsonPropertyName = "value",
			AttributeProviderFactory = static () => typeof(InlineCode).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.Plain), global::System.Array.Empty<System.Type>(), null),
		};
		properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
		// IsRequired makes deserialization fail when "value" is absent from the JSON object.
		properties[0].IsRequired = true;
		properties[0].IsGetNullable = false;
		// Both nullability flags are false, so a null here counts as a violation when the options
		// respect nullable annotations.
		properties[0].IsSetNullable = false;

		// MarkdownType is declared on the base MarkdownNode, so the getter casts to MarkdownNode.
		// Its setter always throws, which means a value can only enter through the creator's
		// args[1].
		JsonPropertyInfoValues<string> info1 = new()
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(MarkdownNode),
			Converter = null,
			Getter = static obj => ((MarkdownNode)obj).MarkdownType,
			Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "MarkdownType",
			JsonPropertyName = "type",
			AttributeProviderFactory = static () => typeof(MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<System.Type>(), null),
		};
		properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
		properties[1].IsRequired = true;
		properties[1].IsGetNullable = false;
		properties[1].IsSetNullable = false;

		return properties;
	}

	/// <summary>
	/// Writes the fields in the fixed order "value" then "type", using the PropName_value and
	/// PropName_type names.
	/// </summary>
	private void InlineCodeSerializeHandler(Utf8JsonWriter writer, InlineCode value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		writer.WritePropertyName(PropName_value);
		// The nested Plain is written as a full node by its own handler, not as a string.
		PlainSerializeHandler(writer, value.Value);
		writer.WriteString(PropName_type, value.MarkdownType);
		writer.WriteEndObject();
	}

	/// <summary>
	/// IsMemberInitializer marks both entries as object-initializer members rather than real
	/// constructor arguments. Position gives each entry's index in the args array that the creator
	/// reads.
	/// </summary>
	private static JsonParameterInfoValues[] InlineCodeCtorParamInit() => [
		new()
		{
			Name = "Value",
			ParameterType = typeof(Plain),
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
	];

	/// <summary>
	/// Uses the same lazy caching as the InlineCode accessor.
	/// </summary>
	public JsonTypeInfo<InlineKaTeX> InlineKaTeX
	{
		get => _InlineKaTeX ?? (_InlineKaTeX = (JsonTypeInfo<InlineKaTeX>)Options.GetTypeInfo(typeof(InlineKaTeX)));
	}

	/// <summary>
	/// Has the same shape as Create_InlineCode, except that Value is a plain string, so args[0] is
	/// cast to string.
	/// </summary>
	private JsonTypeInfo<InlineKaTeX> Create_InlineKaTeX(JsonSerializerOptions options)
	{
		if (!TryGetTypeInfoForRuntimeCustomConverter(options, out JsonTypeInfo<InlineKaTeX> jsonTypeInfo))
		{
			JsonObjectInfoValues<InlineKaTeX> objectInfo = new JsonObjectInfoValues<InlineKaTeX>
			{
				ObjectCreator = null,
				ObjectWithParameterizedConstructorCreator = static args => new InlineKaTeX()
				{
					Value = (string)args[0],
					MarkdownType = (string)args[1]
				},
				PropertyMetadataInitializer = _ => InlineKaTeXPropInit(options),
				ConstructorParameterMetadataInitializer = InlineKaTeXCtorParamInit,
				ConstructorAttributeProviderFactory = static () => typeof(InlineKaTeX).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
				SerializeHandler = InlineKaTeXSerializeHandler
			};

			jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<InlineKaTeX>(options, objectInfo);
			jsonTypeInfo.NumberHandling = null;
		}

		jsonTypeInfo.OriginatingResolver = this;
		return jsonTypeInfo;
	}

	/// <summary>
	/// Mirrors InlineCodePropInit, but here "value" is a string rather than a Plain node. Both
	/// properties are required and non-nullable.
	/// </summary>
	private static JsonPropertyInfo[] InlineKaTeXPropInit(JsonSerializerOptions options)
	{
		JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

		JsonPropertyInfoValues<string> info0 = new()
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(InlineKaTeX),
			Converter = null,
			Getter = static obj => ((InlineKaTeX)obj).Value,
			Setter = static (obj, value) => ((InlineKaTeX)obj).Value = value,
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "Value",
			JsonPropertyName = "value",
			AttributeProviderFactory = static () => typeof(InlineKaTeX).GetProperty("Value", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<System.Type>(), null),
		};
		properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
		properties[0].IsRequired = true;
		properties[0].IsGetNullable = false;
		properties[0].IsSetNullable = false;

		// MarkdownType is again declared on MarkdownNode, and its setter throws, so it can only be
		// filled through args[1] of the creator.
		JsonPropertyInfoValues<string> info1 = new()
		{
			IsProperty = true,
			IsPublic = true,
			IsVirtual = false,
			DeclaringType = typeof(MarkdownNode),
			Converter = null,
			Getter = static obj => ((MarkdownNode)obj).MarkdownType,
			Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
			IgnoreCondition = null,
			HasJsonInclude = false,
			IsExtensionData = false,
			NumberHandling = null,
			PropertyName = "MarkdownType",
			JsonPropertyName = "type",
			AttributeProviderFactory = static () => typeof(MarkdownNode).GetProperty("MarkdownType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<System.Type>(), null),
		};
		properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
		properties[1].IsRequired = true;
		properties[1].IsGetNullable = false;
		properties[1].IsSetNullable = false;

		return properties;
	}

	/// <summary>
	/// Unlike InlineCode, the value is written directly as a JSON string. For example, Value "x^2"
	/// produces {"value":"x^2","type":...} with MarkdownType as the type string.
	/// </summary>
	private void InlineKaTeXSerializeHandler(Utf8JsonWriter writer, InlineKaTeX value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();
		writer.WriteString(PropName_value, value.Value);
		writer.WriteString(PropName_type, value.MarkdownType);
		writer.WriteEndObject();
	}

	/// <summary>
	/// The entries must stay in the same order as the args indexes in the InlineKaTeX creator
	/// lambda, since both use positions 0 and 1.
	/// </summary>
	private static JsonParameterInfoValues[] InlineKaTeXCtorParamInit() => [
		new()
		{
			Name = "Value",
			ParameterType = typeof(string),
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
	];

	/// <summary>
	/// Uses the same lazy caching, here for Italic.
	/// </summary>
	public JsonTypeInfo<Italic> Italic
	{
		get => _Italic ?? (_Italic = (JsonTypeInfo<Italic>)Options.GetTypeInfo(typeof(Italic)));
	}
}
