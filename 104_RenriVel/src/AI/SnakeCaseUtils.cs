/*
 * Rewrites tool metadata so tool names, JSON Schema property names, $defs keys and $ref targets
 * become snake_case, string enum values become UPPER_SNAKE_CASE, and identifiers mentioned in
 * descriptions and titles are rewritten to match. Each conversion first builds a
 * source-to-normalized name dictionary from every tool's schemas, then adds one tool's own
 * identifiers. NormalizeJsonSchema then rewrites that tool's schema with the dictionary, throwing
 * InvalidOperationException when identifiers or definitions would map to conflicting names.
 * AIFunction tools come back wrapped in SnakeCaseAIFunction, which can also render the return
 * schema into the description; MCP tools are changed in place. At call time the wrapper turns
 * string-encoded JSON arguments back into structured JSON for properties that expect arrays or
 * objects.
 */
using Microsoft.Extensions.AI;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

namespace RenriVel.AI;

// ReSharper disable once InconsistentNaming
internal static partial class SnakeCaseUtils
{
	/// <summary>
	/// The bare form is used when the whole description is just the schema. The form with a leading
	/// space separates the schema from preceding text, as in "Lists files. output_schema:
	/// string[]".
	/// </summary>
	private const string OutputSchemaDescription = "output_schema: ";
	private const string OutputSchemaDescriptionPrefix = " output_schema: ";
	/// <summary>
	/// An iterator, so nothing runs until the result is enumerated. Collision exceptions from the
	/// mapping and normalization helpers therefore surface during enumeration, not at this call.
	/// Each enumeration rebuilds the mappings and yields new wrappers around the original
	/// functions.
	/// </summary>
	public static IEnumerable<AIFunction> ConvertToolsToSnakeCase(IEnumerable<AIFunction> tools,
		IReadOnlyList<string> pascalCaseToolNames,
		bool includeReturnSchemaInDescription = false,
		ToolResultSchemaFormat resultSchemaFormat = ToolResultSchemaFormat.Notation)
	{
		// Materialized once because the tools are walked twice: first to gather identifiers from
		// every schema, then to convert each tool.
		var convertedTools = tools.ToArray();
		var toolNameMappings = CreateKnownIdentifierMappings(pascalCaseToolNames);
		// Definition names, nested property names and enum values from all tools' input and return
		// schemas go into one shared map, so a type used by several tools gets the same normalized
		// name everywhere.
		var typeIdentifierMappings = CreateTypeIdentifierMappings(convertedTools.SelectMany(tool =>
			tool.ReturnJsonSchema is { } returnSchema ? [tool.JsonSchema, returnSchema] : new[] { tool.JsonSchema }));
		foreach (var tool in convertedTools)
		{
			// Parameter descriptions reference their member names in snake_case too. The externally
			// facing result schemas are included in the action descriptions, so they receive the
			// same rewrite as property, an enum member references in the notation can be converted.
			var knownNames = CreateKnownIdentifierMappings(toolNameMappings, typeIdentifierMappings,
				tool.JsonSchema, tool.ReturnJsonSchema);
			var name = ConvertPascalCaseToSnakeCase(tool.Name);
			// An output_schema suffix that is already present is stripped before names are
			// replaced. This keeps it from being rewritten as prose and lets it be appended again
			// below in its normalized form.
			var description = includeReturnSchemaInDescription
				? RemoveReturnSchemaFromDescription(tool.Description)
				: tool.Description;
			description = ReplaceKnownNames(description, knownNames);
			var jsonSchema = NormalizeJsonSchema(tool.JsonSchema, knownNames, makeNullableOutputPropertiesOptional: false);
			// A return schema that is absent, undefined or JSON null is treated as none. Only
			// return schemas get nullable properties dropped from required; input schemas keep
			// every required entry.
			var returnJsonSchema = tool.ReturnJsonSchema is null or { ValueKind: JsonValueKind.Undefined or JsonValueKind.Null }
				? (JsonElement?)null
				: NormalizeJsonSchema(tool.ReturnJsonSchema.Value, knownNames, makeNullableOutputPropertiesOptional: true);
			if (includeReturnSchemaInDescription)
			{
				// Appended after normalization, so the rendered schema shows the snake_case names
				// and UPPER_SNAKE_CASE enum values that the normalized return schema uses.
				description = AppendReturnSchemaToDescription(description, returnJsonSchema, resultSchemaFormat);
			}
			// The wrapper delegates invocation to the original function; only its metadata is
			// replaced.
			yield return new SnakeCaseAIFunction(tool, name, description, jsonSchema, returnJsonSchema);
		}
	}

	/// <summary>
	/// Removes a trailing output_schema section only when the text after the marker parses as JSON,
	/// so notation-format text is left in place unless it also happens to parse as JSON. A
	/// description that starts with the bare marker is treated as all schema and yields an empty
	/// string. Example: "Gets items. output_schema: {\"type\":\"array\"}" becomes "Gets items.".
	/// </summary>
	private static string RemoveReturnSchemaFromDescription(string description)
	{
		// The last occurrence is used, so an earlier mention of the marker inside the prose is not
		// taken as the split point.
		var descriptionStart = description.LastIndexOf(OutputSchemaDescriptionPrefix, StringComparison.Ordinal);
		var separatorLength = OutputSchemaDescriptionPrefix.Length;
		if (description.StartsWith(OutputSchemaDescription, StringComparison.Ordinal))
		{
			descriptionStart = 0;
			separatorLength = OutputSchemaDescription.Length;
		}
		if (descriptionStart < 0)
		{
			return description;
		}

		var schemaDescription = description[(descriptionStart + separatorLength)..];
		try
		{
			// The parsed document only serves as a check and is disposed at once. A JsonException
			// means the tail is not a schema, so the description is returned unchanged.
			using var schemaDocument = JsonDocument.Parse(schemaDescription);
			return description[..descriptionStart].TrimEnd();
		}
		catch (JsonException)
		{
			return description;
		}
	}

	internal static string SerializeSchemaForDescription(JsonElement schema)
	{
		var buffer = new ArrayBufferWriter<byte>();
		using (var writer = new Utf8JsonWriter(buffer, new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		}))
		{
			schema.WriteTo(writer);
		}
		return System.Text.Encoding.UTF8.GetString(buffer.WrittenSpan);
	}

	/// <summary>
	/// Renders a schema in a TypeScript-like notation. Example:
	/// {"type":"object","properties":{"id":{"type":"integer"},"name":{"type":["string","null"]}},"required":["id"]}
	/// becomes four lines: "{", "  id: integer", "  name?: string|null" and "}".
	/// </summary>
	internal static string FormatSchemaForDescription(JsonElement schema)
	{
		var builder = new System.Text.StringBuilder();
		AppendSchemaType(builder, schema, 0);
		return builder.ToString();
	}

	// Return schemas are already snake_cased and normalized, so users see the actual field names
	// that will be returned rather than the generator's internal types.
	private static void AppendSchemaType(System.Text.StringBuilder builder, JsonElement schema, int depth)
	{
		// Non-objects render as any. This includes boolean schemas and the default element passed
		// in for an array without items.
		if (schema.ValueKind != JsonValueKind.Object)
		{
			builder.Append("any");
			return;
		}

		// type may be a single string or an array of strings. A missing type yields an empty list,
		// which sends the schema through the structural checks below and finally to any.
		var types = schema.TryGetProperty("type", out var rawType)
			? rawType.ValueKind == JsonValueKind.Array
				? rawType.EnumerateArray().Select(static t => t.GetString() ?? string.Empty).ToList()
				: [rawType.GetString() ?? string.Empty]
			: new List<string>();
		// List.Remove strips the first "null" entry and reports whether it existed. The null comes
		// back once as a |null suffix at the end, so ["string","null"] renders as string|null.
		var nullable = types.Remove("null");
		// Enum values take precedence over type. Strings are single-quoted and other values use
		// raw JSON, so ["a","b",null] renders as 'a'|'b'|null.
		if (schema.TryGetProperty("enum", out var enumValues) && enumValues.ValueKind == JsonValueKind.Array)
		{
			nullable |= enumValues.EnumerateArray().Any(static value => value.ValueKind == JsonValueKind.Null);
			builder.AppendJoin('|', enumValues.EnumerateArray().Where(static value => value.ValueKind != JsonValueKind.Null)
				.Select(static value => value.ValueKind == JsonValueKind.String ? $"'{value.GetString()}'" : value.GetRawText()));
		}
		else if (GetSchemaAlternatives(schema) is { Count: > 0 } alternatives)
		{
			// Branches that are exactly {"type":"null"} are dropped and only mark the result
			// nullable. The rest are joined with " | " at the same depth, so anyOf
			// [{"type":"integer"},{"type":"null"}] renders as integer|null.
			var concreteAlternatives = alternatives.Where(static alternative =>
				!alternative.TryGetProperty("type", out var alternativeType)
				|| alternativeType.ValueKind != JsonValueKind.String
				|| alternativeType.GetString() != "null").ToList();
			nullable |= concreteAlternatives.Count < alternatives.Count;
			for (var i = 0; i < concreteAlternatives.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(" | ");
				}
				AppendSchemaType(builder, concreteAlternatives[i], depth);
			}
		}
		else if (types.Contains("array") || schema.TryGetProperty("items", out var items))
		{
			// Matches on type array or on an items keyword. Without items, the default element is
			// passed on and renders as any, giving any[].
			var item = schema.TryGetProperty("items", out var schemaItems) ? schemaItems : default;
			// A union item type is wrapped in parentheses, so an item with oneOf string or integer
			// renders as (string | integer)[] and is not read as string | integer[].
			var needsParentheses = GetSchemaAlternatives(item) is { Count: > 1 };
			builder.Append(needsParentheses ? "(" : string.Empty);
			AppendSchemaType(builder, item, depth);
			builder.Append(needsParentheses ? ")[]" : "[]");
		}
		else if (schema.TryGetProperty("properties", out var properties)
			&& properties.ValueKind == JsonValueKind.Object
			&& properties.EnumerateObject().Any())
		{
			// Property names absent from required get a ?: marker. A missing or non-array required
			// list makes every property optional.
			var required = schema.TryGetProperty("required", out var requiredProperties)
				&& requiredProperties.ValueKind == JsonValueKind.Array
				? requiredProperties.EnumerateArray().Select(static name => name.GetString()).ToHashSet()
				: new HashSet<string?>();
			builder.Append('{');
			foreach (var property in properties.EnumerateObject())
			{
				// Each property goes on its own line, indented two spaces per nesting level.
				// Nested objects recurse with depth + 1, so their closing brace lines up with the
				// property that owns them.
				builder.Append('\n').Append(' ', (depth + 1) * 2)
					.Append(property.Name)
					.Append(required.Contains(property.Name) ? ": " : "?: ");
				AppendSchemaType(builder, property.Value, depth + 1);
				if (property.Value.ValueKind == JsonValueKind.Object
					&& property.Value.TryGetProperty("description", out var description)
					&& description.GetString() is { Length: > 0 } descriptionText)
				{
					// A non-empty property description is added as a trailing // comment. Line
					// breaks become spaces so the comment stays on the property's line.
					builder.Append(" // ").Append(descriptionText.ReplaceLineEndings(" "));
				}
			}
			builder.Append('\n').Append(' ', depth * 2).Append('}');
		}
		else if (schema.TryGetProperty("additionalProperties", out var additionalProperties)
				 && additionalProperties.ValueKind == JsonValueKind.Object)
		{
			// An object with only a schema-valued additionalProperties renders as a map, for
			// example { [key: string]: integer }.
			builder.Append("{ [key: string]: ");
			AppendSchemaType(builder, additionalProperties, depth);
			builder.Append(" }");
		}
		else if (types.Count > 0)
		{
			// Plain types are joined with | and an optional format is appended, so
			// {"type":["string","null"],"format":"date-time"} renders as string (date-time)|null.
			builder.AppendJoin('|', types);
			if (schema.TryGetProperty("format", out var format)
				&& format.GetString() is { Length: > 0 } formatName)
			{
				builder.Append(" (").Append(formatName).Append(')');
			}
		}
		else
		{
			builder.Append("any");
		}
		// Applied after every branch, so the nullable marker follows the whole rendered type, even
		// an object's closing brace.
		if (nullable)
		{
			builder.Append("|null");
		}
	}

	/// <summary>
	/// Appends the rendered return schema after the description, separated by the marker. Running
	/// it twice with the same schema gives the same text, because an identical existing suffix is
	/// detected and kept. Example: "Lists files" with an array-of-strings schema in notation format
	/// becomes "Lists files. output_schema: string[]".
	/// </summary>
	private static string AppendReturnSchemaToDescription(string description,
		JsonElement? returnJsonSchema,
		ToolResultSchemaFormat format)
	{
		// No schema, or an undefined or JSON null one, leaves the description as it is, untrimmed.
		if (returnJsonSchema is not { ValueKind: not JsonValueKind.Undefined and not JsonValueKind.Null } returnSchema)
		{
			return description;
		}
		var trimmedDescription = description.TrimEnd();
		var schema = format == ToolResultSchemaFormat.Json
			? SerializeSchemaForDescription(returnSchema)
			: FormatSchemaForDescription(returnSchema);
		var schemaDescription = OutputSchemaDescriptionPrefix + schema;
		if (trimmedDescription.EndsWith(schemaDescription, StringComparison.Ordinal)
			|| trimmedDescription == OutputSchemaDescription + schema)
		{
			return trimmedDescription;
		}
		// An empty or whitespace-only description becomes just the bare marker and the schema,
		// with no leading space or period.
		if (trimmedDescription.Length == 0)
		{
			return OutputSchemaDescription + schema;
		}
		// A period is added so the schema reads as a separate sentence. Text that already ends in
		// a period does not get a second one.
		if (!trimmedDescription.EndsWith(".", StringComparison.Ordinal))
		{
			trimmedDescription += ".";
		}
		return trimmedDescription + schemaDescription;
	}

	/// <summary>
	/// MCP tools are not wrapped. Each ProtocolTool's name, description and schemas are overwritten
	/// in place, and the same tool object is yielded. As with the AIFunction overload, the work is
	/// deferred until enumeration, and each enumeration repeats the rewrite on whatever the objects
	/// then hold.
	/// </summary>
	public static IEnumerable<McpServerTool> ConvertToolsToSnakeCase(IEnumerable<McpServerTool> tools,
		IReadOnlyList<string> pascalCaseToolNames)
	{
		var convertedTools = tools.ToArray();
		var toolNameMappings = CreateKnownIdentifierMappings(pascalCaseToolNames);
		var typeIdentifierMappings = CreateTypeIdentifierMappings(convertedTools.SelectMany(tool =>
			tool.ProtocolTool.OutputSchema is { } outputSchema
				? [tool.ProtocolTool.InputSchema, outputSchema]
				: new[] { tool.ProtocolTool.InputSchema }));
		foreach (var tool in convertedTools)
		{
			var protocolTool = tool.ProtocolTool;
			var knownNames = CreateKnownIdentifierMappings(toolNameMappings, typeIdentifierMappings,
				protocolTool.InputSchema, protocolTool.OutputSchema);
			protocolTool.Name = ConvertPascalCaseToSnakeCase(protocolTool.Name);
			// A null description is left null.
			if (protocolTool.Description is { } description)
			{
				protocolTool.Description = ReplaceKnownNames(description, knownNames);
			}
			protocolTool.InputSchema = NormalizeJsonSchema(protocolTool.InputSchema, knownNames, makeNullableOutputPropertiesOptional: false);
			if (protocolTool.OutputSchema is { } outputSchema)
			{
				protocolTool.OutputSchema = NormalizeJsonSchema(outputSchema, knownNames, makeNullableOutputPropertiesOptional: true);
			}
			yield return tool;
		}
	}

	/// <summary>
	/// Rewrites only whole-word tokens that exactly equal one of the listed names. So "Call GetUser
	/// now" becomes "Call get_user now", while GetUserName is a different token and is left alone.
	/// Null, empty or whitespace-only messages are returned as given.
	/// </summary>
	public static string ReplacePascalCaseToolNamesWithSnakeCase(string message, IReadOnlyList<string> pascalCaseToolNames)
	{
		if (string.IsNullOrWhiteSpace(message))
		{
			return message;
		}

		return WholeWordRegex().Replace(message, match => pascalCaseToolNames.Contains(match.Value) ? ConvertPascalCaseToSnakeCase(match.Value) : match.Value);
	}

	/// <summary>
	/// Works like the list overload, but the token lookup goes through the given
	/// SearchValues&lt;string&gt;, whose own matching rules decide which tokens count as tool
	/// names.
	/// </summary>
	public static string ReplacePascalCaseToolNamesWithSnakeCase(string message, SearchValues<string> pascalCaseToolNames)
	{
		if (string.IsNullOrWhiteSpace(message))
		{
			return message;
		}

		return WholeWordRegex().Replace(message, match => pascalCaseToolNames.Contains(match.Value) ? ConvertPascalCaseToSnakeCase(match.Value) : match.Value);
	}

	/// <summary>
	/// Builds one dictionary for the whole tool set: every tool name plus all definition, property
	/// and enum identifiers in each input and output schema. Conflicting spellings are resolved or
	/// rejected by AddKnownName.
	/// </summary>
	internal static IReadOnlyDictionary<string, string> CreateKnownIdentifierMappings(IEnumerable<McpServerTool> tools)
	{
		var knownNames = new Dictionary<string, string>(StringComparer.Ordinal);
		foreach (var protocolTool in tools.Select(static tool => tool.ProtocolTool))
		{
			AddKnownName(knownNames, protocolTool.Name, ConvertPascalCaseToSnakeCase(protocolTool.Name));
			CollectSchemaIdentifiers(protocolTool.InputSchema, knownNames);
			if (protocolTool.OutputSchema is { } outputSchema)
			{
				CollectSchemaIdentifiers(outputSchema, knownNames);
			}
		}

		return knownNames;
	}

	/// <summary>
	/// Returns, keyed by snake_case tool name, the identifier dictionary each tool receives during
	/// conversion. Both arguments are checked for null before any work is done.
	/// </summary>
	internal static IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> CreateToolExceptionIdentifierMappings(
		IEnumerable<AIFunction> tools, IReadOnlyList<string> pascalCaseToolNames)
	{
		ArgumentNullException.ThrowIfNull(tools);
		ArgumentNullException.ThrowIfNull(pascalCaseToolNames);
		return CreateToolExceptionIdentifierMappings(tools.ToArray().Select(static tool => (tool.Name, tool.JsonSchema, tool.ReturnJsonSchema)), pascalCaseToolNames);
	}

	/// <summary>
	/// The tools' own names serve as the list of names to convert, so every tool name is mapped to
	/// its snake_case form.
	/// </summary>
	internal static IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> CreateToolExceptionIdentifierMappings(
		IEnumerable<McpServerTool> tools)
	{
		ArgumentNullException.ThrowIfNull(tools);
		var convertedTools = tools.ToArray();
		return CreateToolExceptionIdentifierMappings(
			convertedTools.Select(static tool => (tool.ProtocolTool.Name, tool.ProtocolTool.InputSchema, tool.ProtocolTool.OutputSchema)),
			convertedTools.Select(static tool => tool.ProtocolTool.Name).ToArray());
	}

	/// <summary>
	/// Repeats the mapping steps of ConvertToolsToSnakeCase over (name, input schema, output
	/// schema) tuples, so both tool kinds share one path.
	/// </summary>
	private static IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> CreateToolExceptionIdentifierMappings(
		IEnumerable<(string Name, JsonElement InputSchema, JsonElement? OutputSchema)> tools, IReadOnlyList<string> pascalCaseToolNames)
	{
		var convertedTools = tools.ToArray();
		var toolNameMappings = CreateKnownIdentifierMappings(pascalCaseToolNames);
		var typeIdentifierMappings = CreateTypeIdentifierMappings(convertedTools.SelectMany(tool =>
			tool.OutputSchema is { } outputSchema
				? [tool.InputSchema, outputSchema]
				: new[] { tool.InputSchema }));
		var mappings = new Dictionary<string, IReadOnlyDictionary<string, string>>(StringComparer.Ordinal);
		foreach (var tool in convertedTools)
		{
			var name = ConvertPascalCaseToSnakeCase(tool.Name);
			// Dictionary.Add throws ArgumentException if two tools convert to the same snake_case
			// name, for example GetUser and get_user.
			mappings.Add(name, CreateKnownIdentifierMappings(toolNameMappings, typeIdentifierMappings,
				tool.InputSchema, tool.OutputSchema));
		}
		return mappings;
	}

	/// <summary>
	/// Maps each tool name to its snake_case form. A repeated name with the same result is ignored
	/// by AddKnownName.
	/// </summary>
	internal static IReadOnlyDictionary<string, string> CreateKnownIdentifierMappings(IReadOnlyList<string> toolNames)
	{
		var knownNames = new Dictionary<string, string>(StringComparer.Ordinal);
		foreach (var toolName in toolNames)
		{
			AddKnownName(knownNames, toolName, ConvertPascalCaseToSnakeCase(toolName));
		}

		return knownNames;
	}

	/// <summary>
	/// Tokens are either backtick-quoted words or bare words. A token is first looked up as
	/// written, which lets backtick keys registered for enum values match. Otherwise a quoted
	/// token's inner word is looked up and re-wrapped in backticks. With UserId mapped to user_id,
	/// "Pass `UserId` or UserId" becomes "Pass `user_id` or user_id"; unknown tokens stay as they
	/// are.
	/// </summary>
	internal static string ReplaceKnownNames(string value, IReadOnlyDictionary<string, string> knownNames)
	{
		return KnownNameTokenRegex().Replace(value, match =>
			knownNames.TryGetValue(match.Value, out var knownName) ? knownName
			: match.Groups["quoted"] is { Success: true } quotedName
				&& knownNames.TryGetValue(quotedName.Value, out var knownQuotedName)
			? Backtick(knownQuotedName) : match.Value);
	}

	/// <summary>
	/// Produces a new schema and leaves the input element untouched. Nested $defs are moved to the
	/// root, then the tree is rewritten with snake_case property and definition names,
	/// UPPER_SNAKE_CASE enum values, and updated $ref targets and descriptions.
	/// </summary>
	private static JsonElement NormalizeJsonSchema(JsonElement jsonSchema,
		IReadOnlyDictionary<string, string> initialKnownNames,
		bool makeNullableOutputPropertiesOptional = false)
	{
		// A mutable JsonNode copy is needed because hoisting removes and re-adds $defs, which a
		// read-only JsonElement cannot do.
		var schemaNode = JsonNode.Parse(jsonSchema.GetRawText())!;
		var hoistedDefinitions = new JsonObject();
		HoistDefinitions(schemaNode, hoistedDefinitions);
		// The merged definitions can only be attached when the root is an object.
		if (hoistedDefinitions.Count > 0 && schemaNode is JsonObject rootSchemaObject)
		{
			rootSchemaObject["$defs"] = hoistedDefinitions;
		}
		// Re-parsed so the remaining passes can work on JsonElement. The document is disposed when
		// the method returns, which is why the result is cloned at the end.
		using var schemaDocument = JsonDocument.Parse(schemaNode.ToJsonString());
		var schema = schemaDocument.RootElement;

		var sourceDefinitionNames = new Dictionary<string, string>(StringComparer.Ordinal);
		// Maps each $defs key to its normalized local name and throws if two keys would share one.
		CollectDefinitionNames(schema, sourceDefinitionNames);
		// A private copy, so the definition, property and enum names added for this schema do not
		// leak into the caller's dictionary.
		var knownNames = initialKnownNames.ToDictionary(p => p.Key, p => p.Value, StringComparer.Ordinal);
		foreach (var (sourceName, normalizedName) in sourceDefinitionNames)
		{
			AddKnownName(knownNames, sourceName, normalizedName);
			AddSchemaIdentifier(knownNames, normalizedName);
		}
		// Property and enum names are collected from the caller's schema, whose content matches
		// the hoisted one apart from where $defs sit. These calls also throw on sibling properties
		// or enum values that collide after conversion.
		CollectPropertyNames(jsonSchema, knownNames);
		CollectEnumNames(jsonSchema, knownNames);

		using var stream = new MemoryStream();
		using (var writer = new Utf8JsonWriter(stream))
		{
			// The writer must be disposed, which flushes it, before the stream bytes are read.
			WriteJsonSchemaElement(writer, schema, sourceDefinitionNames, knownNames,
				makeNullableOutputPropertiesOptional);
		}

		using var normalizedDocument = JsonDocument.Parse(stream.ToArray());
		// Clone detaches the element from normalizedDocument, which is disposed when the method
		// returns.
		return normalizedDocument.RootElement.Clone();
	}

	// Some tool generators emit nested object schemas as local JSON Schema definitions. Keep them
	// callable by copying those definitions to the root tool schema before writing the snake_case
	// shape. A conflicting duplicate would otherwise silently change the generated schema.
	private static void HoistDefinitions(JsonNode node, JsonObject targetDefinitions)
	{
		// Walks the node tree depth first. Once an object's $defs is removed and merged, the
		// property loop below no longer sees it, so definitions nested inside a definition stay
		// where they are in the copied value.
		switch (node)
		{
			case JsonObject obj:
				if (obj["$defs"] is JsonObject definitions)
				{
					obj.Remove("$defs");
					foreach (var definition in definitions)
					{
						var existing = targetDefinitions[definition.Key];
						if (existing is not null)
						{
							// An identical repeat, compared by its serialized JSON, is skipped;
							// any difference throws.
							if (!string.Equals(existing.ToJsonString(), definition.Value?.ToJsonString(),
								StringComparison.Ordinal))
							{
								throw new InvalidOperationException($"Schema definition '{definition.Key}' was generated more than once.");
							}
							continue;
						}
						// DeepClone is required because a JsonNode can have only one parent, and
						// the original is still attached to the removed definitions object.
						targetDefinitions[definition.Key] = definition.Value?.DeepClone();
					}
				}
				// Enumerates a snapshot of the object's properties before recursing into each
				// value.
				foreach (var property in obj.ToArray())
				{
					if (property.Value is { } value)
					{
						HoistDefinitions(value, targetDefinitions);
					}
				}
				break;
			case JsonArray array:
				foreach (var item in array)
				{
					if (item is not null)
					{
						HoistDefinitions(item, targetDefinitions);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Copies a schema element to the writer, rewriting only certain keywords. Every other property
	/// name is written unchanged and its value rewritten recursively. Because the properties and
	/// $defs branches write their map keys themselves, a user property named description or enum is
	/// not mistaken for the keyword.
	/// </summary>
	private static void WriteJsonSchemaElement(Utf8JsonWriter writer, JsonElement element,
		IReadOnlyDictionary<string, string> definitionNames,
		IReadOnlyDictionary<string, string> knownNames,
		bool makeNullableOutputPropertiesOptional)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				writer.WriteStartObject();
				foreach (var property in element.EnumerateObject())
				{
					writer.WritePropertyName(property.Name);
					if (property.NameEquals("$defs") && property.Value.ValueKind == JsonValueKind.Object)
					{
						// JSON Schema generators emit bare local definition keys, but Gemini
						// rejects definition keys that match the Object.prototype property
						// pattern, e.g. constructor, toString. The property name is the
						// definition map key itself, not schema user data.
						writer.WriteStartObject();
						foreach (var definition in property.Value.EnumerateObject())
						{
							// Keys without an entry keep their name, and NormalizeReference
							// likewise leaves references to them unchanged.
							var definitionName = definitionNames.TryGetValue(definition.Name, out var normalizedDefinitionName)
								? normalizedDefinitionName : definition.Name;
							writer.WritePropertyName(definitionName);
							WriteJsonSchemaElement(writer, definition.Value, definitionNames, knownNames,
								makeNullableOutputPropertiesOptional);
						}
						writer.WriteEndObject();
					}
					else if (property.NameEquals("properties") && property.Value.ValueKind == JsonValueKind.Object)
					{
						writer.WriteStartObject();
						foreach (var childProperty in property.Value.EnumerateObject())
						{
							// PascalCase or camelCase keys become snake_case, so UserId becomes
							// user_id. Keys that already contain an underscore or another
							// non-alphanumeric character are kept.
							writer.WritePropertyName(NormalizeSchemaPropertyName(childProperty.Name));
							WriteJsonSchemaElement(writer, childProperty.Value, definitionNames, knownNames,
								makeNullableOutputPropertiesOptional);
						}
						writer.WriteEndObject();
					}
					else if (property.NameEquals("required") && property.Value.ValueKind == JsonValueKind.Array)
					{
						writer.WriteStartArray();
						// Entries stay in step with the renamed property keys; non-string entries
						// are copied as they are.
						foreach (var required in property.Value.EnumerateArray())
						{
							if (required.ValueKind == JsonValueKind.String)
							{
								var requiredName = required.GetString()!;
								// Python action wrappers expose Optional params as omittable. The
								// backend already emits every output field; keeping nullable output
								// fields in `required` forces OpenAI GPT to send phantom `null`
								// args for those wrappers.
								if (makeNullableOutputPropertiesOptional
									&& element.TryGetProperty("properties", out var outputProperties)
									&& outputProperties.ValueKind == JsonValueKind.Object
									&& outputProperties.TryGetProperty(requiredName, out var outputProperty)
									&& AllowsNull(outputProperty))
								{
									continue;
								}
								// The check above looks up the original name, since element still
								// holds the source schema; only the written entry is normalized.
								writer.WriteStringValue(NormalizeSchemaPropertyName(requiredName));
							}
							else
							{
								required.WriteTo(writer);
							}
						}
						writer.WriteEndArray();
					}
					else if (property.NameEquals("additionalProperties")
						&& property.Value.ValueKind == JsonValueKind.Object
						&& !property.Value.EnumerateObject().Any())
					{
						// An empty additionalProperties object accepts any value, the same as
						// true, so it is written as true. Non-empty objects go through the normal
						// rewrite.
						writer.WriteBooleanValue(true);
					}
					else if (property.NameEquals("$ref") && property.Value.ValueKind == JsonValueKind.String)
					{
						// Only local #/$defs/ references are renamed, matching the renamed
						// definition keys.
						writer.WriteStringValue(NormalizeReference(property.Value.GetString()!, definitionNames));
					}
					else if ((property.NameEquals("description") || property.NameEquals("title"))
						&& property.Value.ValueKind == JsonValueKind.String)
					{
						// Identifiers in description and title prose are rewritten through
						// ReplaceKnownNames, so the text names the same properties and values as
						// the rewritten schema.
						writer.WriteStringValue(ReplaceKnownNames(property.Value.GetString()!, knownNames));
					}
					else if (property.NameEquals("enum") && property.Value.ValueKind == JsonValueKind.Array)
					{
						writer.WriteStartArray();
						foreach (var enumValue in property.Value.EnumerateArray())
						{
							if (enumValue.ValueKind == JsonValueKind.String)
							{
								var sourceValue = enumValue.GetString()!;
								// A value found in knownNames uses that mapping. Otherwise it is
								// converted directly, so in_progress and InProgress both become
								// IN_PROGRESS.
								writer.WriteStringValue(knownNames.TryGetValue(sourceValue, out var normalizedValue)
									? normalizedValue
									: ConvertEnumValueToUpperSnakeCase(sourceValue));
							}
							else
							{
								enumValue.WriteTo(writer);
							}
						}
						writer.WriteEndArray();
					}
					else if (property.NameEquals("default")
						&& property.Value.ValueKind == JsonValueKind.String
						&& IsEnumValue(element, property.Value.GetString()!))
					{
						// A string default is mapped only when it is one of this same object's
						// enum values, which keeps it valid against the rewritten enum. Other
						// defaults fall through to the plain copy below. An enum value missing
						// from knownNames is written unchanged here.
						var defaultValue = property.Value.GetString()!;
						writer.WriteStringValue(knownNames.TryGetValue(defaultValue, out var normalizedDefault)
							? normalizedDefault
							: defaultValue);
					}
					else
					{
						// Any other keyword, such as items, anyOf or type, is copied with its
						// value rewritten recursively, so nested schemas inside it are normalized
						// too.
						WriteJsonSchemaElement(writer, property.Value, definitionNames, knownNames,
							makeNullableOutputPropertiesOptional);
					}
				}
				writer.WriteEndObject();
				break;
			
			case JsonValueKind.Array:
				writer.WriteStartArray();
				foreach (var item in element.EnumerateArray())
				{
					WriteJsonSchemaElement(writer, item, definitionNames, knownNames,
						makeNullableOutputPropertiesOptional);
				}
				writer.WriteEndArray();
				break;
			
			// Strings, numbers, booleans and null are copied verbatim.
			default:
				element.WriteTo(writer);
				break;
		}
	}

	/// <summary>
	/// A schema admits null if it is the boolean schema true, its type is "null" or contains
	/// "null", an anyOf or oneOf branch admits null, or nullable is true. $ref targets and allOf
	/// are not inspected.
	/// </summary>
	private static bool AllowsNull(JsonElement schema)
	{
		if (schema.ValueKind == JsonValueKind.True)
		{
			return true;
		}
		if (schema.ValueKind != JsonValueKind.Object)
		{
			return false;
		}
		if (schema.TryGetProperty("type", out var type))
		{
			if (type.ValueKind == JsonValueKind.String && type.GetString() == "null")
			{
				return true;
			}
			if (type.ValueKind == JsonValueKind.Array
				&& type.EnumerateArray().Any(value => value.ValueKind == JsonValueKind.String && value.GetString() == "null"))
			{
				return true;
			}
		}
		foreach (var combinator in new[] { "anyOf", "oneOf" })
		{
			if (schema.TryGetProperty(combinator, out var alternatives)
				&& alternatives.ValueKind == JsonValueKind.Array
				&& alternatives.EnumerateArray().Any(AllowsNull))
			{
				return true;
			}
		}
		return schema.TryGetProperty("nullable", out var nullable) && nullable.ValueKind == JsonValueKind.True;
	}

	/// <summary>
	/// Builds one tool's dictionary: the shared type identifiers first, then the tool names, then
	/// every identifier in this tool's input and output schemas. Everything after the shared
	/// entries goes through AddKnownName. A conflicting spelling throws, except that an
	/// UPPER_SNAKE_CASE form replaces one that differs only in case.
	/// </summary>
	private static IReadOnlyDictionary<string, string> CreateKnownIdentifierMappings(
		IReadOnlyDictionary<string, string> initialKnownNames,
		IReadOnlyDictionary<string, string> typeIdentifierMappings,
		JsonElement inputSchema,
		JsonElement? outputSchema)
	{
		var knownNames = typeIdentifierMappings.ToDictionary(p => p.Key, p => p.Value, StringComparer.Ordinal);
		foreach (var (sourceName, normalizedName) in initialKnownNames)
		{
			AddKnownName(knownNames, sourceName, normalizedName);
		}
		CollectSchemaIdentifiers(inputSchema, knownNames);
		if (outputSchema is { } schemaOutput)
		{
			CollectSchemaIdentifiers(schemaOutput, knownNames);
		}

		return knownNames;
	}

	/// <summary>
	/// Gathers identifiers from every schema of every tool, walking each one as a root.
	/// </summary>
	private static IReadOnlyDictionary<string, string> CreateTypeIdentifierMappings(IEnumerable<JsonElement> schemas)
	{
		var knownNames = new Dictionary<string, string>(StringComparer.Ordinal);
		foreach (var schema in schemas)
		{
			CollectTypeIdentifiers(schema, knownNames, rootSchema: true);
		}

		return knownNames;
	}

	/// <summary>
	/// rootSchema is true only for the top-level call, so a schema's own top-level properties stay
	/// out of the shared map. Nested properties, definition names and string enum values are added.
	/// CreateKnownIdentifierMappings later adds each tool's top-level properties through
	/// CollectSchemaIdentifiers.
	/// </summary>
	private static void CollectTypeIdentifiers(JsonElement element, IDictionary<string, string> knownNames,
		bool rootSchema)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in element.EnumerateObject())
			{
				if (property.NameEquals("$defs") && property.Value.ValueKind == JsonValueKind.Object)
				{
					foreach (var definition in property.Value.EnumerateObject())
					{
						AddSchemaDefinitionIdentifier(knownNames, definition.Name);
						CollectTypeIdentifiers(definition.Value, knownNames, rootSchema: false);
					}
				}
				else if (property.NameEquals("properties") && property.Value.ValueKind == JsonValueKind.Object)
				{
					foreach (var childProperty in property.Value.EnumerateObject())
					{
						if (!rootSchema)
						{
							AddSchemaPropertyIdentifier(knownNames, childProperty.Name);
						}
						CollectTypeIdentifiers(childProperty.Value, knownNames, rootSchema: false);
					}
				}
				else if (property.NameEquals("enum") && property.Value.ValueKind == JsonValueKind.Array)
				{
					// Enum arrays hold values, not schemas, so they are not walked further.
					foreach (var enumValue in property.Value.EnumerateArray().Where(static value => value.ValueKind == JsonValueKind.String))
					{
						AddEnumSchemaIdentifier(knownNames, enumValue.GetString()!);
					}
				}
				else
				{
					CollectTypeIdentifiers(property.Value, knownNames, rootSchema: false);
				}
			}
		}
		else if (element.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in element.EnumerateArray())
			{
				CollectTypeIdentifiers(item, knownNames, rootSchema: false);
			}
		}
	}

	/// <summary>
	/// Ordinal match of value against the string entries of schema's own enum; a schema without an
	/// enum array gives false.
	/// </summary>
	private static bool IsEnumValue(JsonElement schema, string value) =>
		schema.ValueKind == JsonValueKind.Object
		&& schema.TryGetProperty("enum", out var enumProperty)
		&& enumProperty.ValueKind == JsonValueKind.Array
		&& enumProperty.EnumerateArray().Any(enumValue => enumValue.ValueKind == JsonValueKind.String
			&& string.Equals(enumValue.GetString(), value, StringComparison.Ordinal));

	/// <summary>
	/// Records each $defs key, at any depth, with its normalized local name. Example:
	/// MyApp.Models.Order and MyApp.Other.Order both reduce to order, so the second one throws.
	/// </summary>
	private static void CollectDefinitionNames(JsonElement element, IDictionary<string, string> definitionNames)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in element.EnumerateObject())
			{
				if (property.NameEquals("$defs") && property.Value.ValueKind == JsonValueKind.Object)
				{
					foreach (var definition in property.Value.EnumerateObject())
					{
						var normalizedName = GetLocalDefinitionName(definition.Name);
						// Reject two definitions that convert to the same identifier, otherwise one
						// definition and its references could silently point at the wrong schema.
						if (definitionNames.Values.Any(value => string.Equals(value, normalizedName, StringComparison.Ordinal)
							&& !definitionNames.ContainsKey(definition.Name)))
						{
							throw new InvalidOperationException($"Schema definitions collide after snake_case conversion to '{normalizedName}'.");
						}

						// Meeting the same key again is allowed, because it maps to the same
						// value.
						definitionNames[definition.Name] = normalizedName;
						CollectDefinitionNames(definition.Value, definitionNames);
					}
				}
				else
				{
					CollectDefinitionNames(property.Value, definitionNames);
				}
			}
		}
		else if (element.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in element.EnumerateArray())
			{
				CollectDefinitionNames(item, definitionNames);
			}
		}
	}

	/// <summary>
	/// Registers every property name under every properties map and rejects siblings that normalize
	/// alike. UserId and userId both become user_id, so a schema with both throws. The same name
	/// may appear in different properties maps.
	/// </summary>
	private static void CollectPropertyNames(JsonElement element, IDictionary<string, string> knownNames)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in element.EnumerateObject())
			{
				if (property.NameEquals("properties") && property.Value.ValueKind == JsonValueKind.Object)
				{
					var normalizedPropertyNames = new Dictionary<string, string>(StringComparer.Ordinal);
					foreach (var childProperty in property.Value.EnumerateObject())
					{
						// The snake_case schema exposes the same name Python wrappers use, but the
						// nested call value must still be associated with the original C# parameter name.
						var normalizedName = NormalizeSchemaPropertyName(childProperty.Name);
						if (normalizedPropertyNames.TryGetValue(normalizedName, out var existingName)
							&& !string.Equals(existingName, childProperty.Name, StringComparison.Ordinal))
						{
							throw new InvalidOperationException($"Schema properties '{existingName}' and '{childProperty.Name}' collide after snake_case conversion to '{normalizedName}'.");
						}
						normalizedPropertyNames[normalizedName] = childProperty.Name;
						AddSchemaPropertyIdentifier(knownNames, childProperty.Name);
					}
				}

				// Recursion runs for every property, including properties maps and their values,
				// so nested object schemas are covered.
				CollectPropertyNames(property.Value, knownNames);
			}
		}
		else if (element.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in element.EnumerateArray())
			{
				CollectPropertyNames(item, knownNames);
			}
		}
	}

	/// <summary>
	/// Registers string enum values and rejects values within one enum that normalize alike.
	/// Example: InProgress becomes In_Progress and then IN_PROGRESS, the same result as
	/// in_progress, so an enum holding both throws.
	/// </summary>
	private static void CollectEnumNames(JsonElement element, IDictionary<string, string> knownNames)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in element.EnumerateObject())
			{
				if (property.NameEquals("enum") && property.Value.ValueKind == JsonValueKind.Array)
				{
					var normalizedEnumValues = new Dictionary<string, string>(StringComparer.Ordinal);
					foreach (var enumValue in property.Value.EnumerateArray().Where(static value => value.ValueKind == JsonValueKind.String))
					{
						var sourceValue = enumValue.GetString()!;
						var normalizedValue = ConvertEnumValueToUpperSnakeCase(sourceValue);
						// Reject colliding enum values instead of emitting an ambiguous schema.
						if (normalizedEnumValues.TryGetValue(normalizedValue, out var existingSource)
							&& !string.Equals(existingSource, sourceValue, StringComparison.Ordinal))
						{
							throw new InvalidOperationException($"Enum values collide after snake_case conversion to '{normalizedValue}'.");
						}
						normalizedEnumValues[normalizedValue] = sourceValue;
						AddEnumSchemaIdentifier(knownNames, sourceValue);
					}
				}

				CollectEnumNames(property.Value, knownNames);
			}
		}
		else if (element.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in element.EnumerateArray())
			{
				CollectEnumNames(item, knownNames);
			}
		}
	}

	/// <summary>
	/// Adds a source-to-normalized mapping, and re-adding the same pair does nothing. If the two
	/// forms differ only by letter case, the UPPER_SNAKE_CASE one wins. So Active registered both
	/// as a property (active) and as an enum value (ACTIVE) ends up mapped to ACTIVE, whichever
	/// came first. Any other difference throws.
	/// </summary>
	private static void AddKnownName(IDictionary<string, string> knownNames, string sourceName, string normalizedName)
	{
		if (knownNames.TryGetValue(sourceName, out var existingName))
		{
			if (!string.Equals(existingName, normalizedName, StringComparison.Ordinal))
			{
				if (string.Equals(existingName, normalizedName, StringComparison.OrdinalIgnoreCase))
				{
					if (IsUpperSnakeCase(normalizedName))
					{
						knownNames[sourceName] = normalizedName;
					}

					return;
				}
				throw new InvalidOperationException(
					$"Schema identifiers '{sourceName}' have conflicting snake_case names '{existingName}' and '{normalizedName}'.");
			}

			return;
		}

		knownNames[sourceName] = normalizedName;
	}

	/// <summary>
	/// Takes the text after the last . or +, drops backticks and converts the result to snake_case.
	/// A name with neither separator is used whole. Example: MyApp.Models.Outer+LineItem gives
	/// LineItem, then line_item.
	/// </summary>
	private static string GetLocalDefinitionName(string definitionName)
	{
		var localName = definitionName[(Math.Max(definitionName.LastIndexOf('.'), definitionName.LastIndexOf('+')) + 1)..]
			.Replace("`", string.Empty, StringComparison.Ordinal);
		return ConvertPascalCaseToSnakeCase(localName);
	}

	/// <summary>
	/// Example: #/$defs/LineItem becomes #/$defs/line_item when LineItem is mapped. Other
	/// references and unmapped names are returned unchanged.
	/// </summary>
	private static string NormalizeReference(string reference, IReadOnlyDictionary<string, string> definitionNames)
	{
		const string definitionReferencePrefix = "#/$defs/";
		if (!reference.StartsWith(definitionReferencePrefix, StringComparison.Ordinal))
		{
			return reference;
		}

		var definitionName = reference[definitionReferencePrefix.Length..];
		return definitionReferencePrefix + (definitionNames.TryGetValue(definitionName, out var normalizedName) ? normalizedName : definitionName);
	}

	/// <summary>
	/// Adds the definition keys, property names at every level and string enum values of one
	/// schema. Unlike CollectTypeIdentifiers, it includes top-level properties. Definition bodies
	/// are reached by the general recursion below.
	/// </summary>
	private static void CollectSchemaIdentifiers(JsonElement element, IDictionary<string, string> knownNames)
	{
		if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in element.EnumerateObject())
			{
				if (property.NameEquals("$defs") && property.Value.ValueKind == JsonValueKind.Object)
				{
					foreach (var definition in property.Value.EnumerateObject())
					{
						AddSchemaDefinitionIdentifier(knownNames, definition.Name);
					}
				}
				else if (property.NameEquals("properties") && property.Value.ValueKind == JsonValueKind.Object)
				{
					foreach (var childProperty in property.Value.EnumerateObject())
					{
						AddSchemaPropertyIdentifier(knownNames, childProperty.Name);
					}
				}
				else if (property.NameEquals("enum") && property.Value.ValueKind == JsonValueKind.Array)
				{
					foreach (var enumValue in property.Value.EnumerateArray().Where(static value => value.ValueKind == JsonValueKind.String))
					{
						AddEnumSchemaIdentifier(knownNames, enumValue.GetString()!);
					}
				}

				CollectSchemaIdentifiers(property.Value, knownNames);
			}
		}
		else if (element.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in element.EnumerateArray())
			{
				CollectSchemaIdentifiers(item, knownNames);
			}
		}
	}

	/// <summary>
	/// Maps a name to lower snake_case with non-alphanumeric runs collapsed to underscores, and
	/// registers its PascalCase and camelCase aliases.
	/// </summary>
	private static void AddSchemaIdentifier(IDictionary<string, string> knownNames, string externalName)
	{
		var normalizedName = ConvertEnumValueToSnakeCase(externalName);
		AddSchemaIdentifier(knownNames, externalName, normalizedName);
	}

	/// <summary>
	/// Maps the raw value to UPPER_SNAKE_CASE. It also maps the backtick-quoted PascalCase spelling
	/// to the backtick-quoted result, so `InProgress` in a description is rewritten even when the
	/// schema holds in_progress. Example: in_progress gives in_progress to IN_PROGRESS and
	/// `InProgress` to `IN_PROGRESS`.
	/// </summary>
	private static void AddEnumSchemaIdentifier(IDictionary<string, string> knownNames, string externalName)
	{
		var normalizedName = ConvertEnumValueToUpperSnakeCase(externalName);
		AddKnownName(knownNames, externalName, normalizedName);
		var pascalName = ConvertSnakeCaseToPascalCase(externalName);
		AddKnownName(knownNames, Backtick(pascalName), Backtick(normalizedName));
	}

	private static string Backtick(string value) => $"`{value}`";

	private static void AddSchemaIdentifier(IDictionary<string, string> knownNames, string externalName, string normalizedName)
	{
		AddKnownName(knownNames, externalName, normalizedName);
		AddPascalAndCamelCaseAliases(knownNames, normalizedName);
	}

	/// <summary>
	/// Names without an underscore get no aliases. Example: order_line adds OrderLine and
	/// orderLine, both mapping back to order_line.
	/// </summary>
	private static void AddPascalAndCamelCaseAliases(IDictionary<string, string> knownNames, string normalizedName)
	{
		if (!normalizedName.Contains('_'))
		{
			return;
		}

		var pascalName = ConvertSnakeCaseToPascalCase(normalizedName);
		AddKnownName(knownNames, pascalName, normalizedName);
		AddKnownName(knownNames, $"{char.ToLowerInvariant(pascalName[0])}{pascalName[1..]}", normalizedName);
	}

	/// <summary>
	/// Maps the full definition key to its local snake_case name, then registers that name with its
	/// aliases.
	/// </summary>
	private static void AddSchemaDefinitionIdentifier(IDictionary<string, string> knownNames, string definitionName)
	{
		var normalizedName = GetLocalDefinitionName(definitionName);
		AddKnownName(knownNames, definitionName, normalizedName);
		AddSchemaIdentifier(knownNames, normalizedName);
	}

	/// <summary>
	/// Registers a property's normalized name plus the PascalCase and camelCase aliases of that
	/// name.
	/// </summary>
	private static void AddSchemaPropertyIdentifier(IDictionary<string, string> knownNames, string propertyName)
	{
		var normalizedName = NormalizeSchemaPropertyName(propertyName);
		AddKnownName(knownNames, propertyName, normalizedName);
		AddPascalAndCamelCaseAliases(knownNames, normalizedName);
	}

	/// <summary>
	/// Example: userId becomes user_id, while first_name and first-name are returned unchanged.
	/// </summary>
	private static string NormalizeSchemaPropertyName(string propertyName) =>
		propertyName.Any(static character => character == '_' || !char.IsLetterOrDigit(character))
			// Some schemas already use their final public property name. Do not alter names
			// with underscores or non-alphanumeric characters when converting PascalCase schema keys.
			? propertyName
			: ConvertPascalCaseToSnakeCase(propertyName);

	/// <summary>
	/// Non-alphanumeric characters are dropped and start a new capitalized word. All-uppercase
	/// input is lowercased first, so IN_PROGRESS gives InProgress; otherwise existing case is kept,
	/// so order_line gives OrderLine.
	/// </summary>
	private static string ConvertSnakeCaseToPascalCase(string value)
	{
		var allLettersAreUpper = IsUpperSnakeCase(value);
		var result = new System.Text.StringBuilder(value.Length);
		var capitalizeNext = true;
		foreach (var character in value)
		{
			if (!char.IsLetterOrDigit(character))
			{
				capitalizeNext = true;
				continue;
			}

			var normalizedCharacter = allLettersAreUpper ? char.ToLowerInvariant(character) : character;
			result.Append(capitalizeNext ? char.ToUpperInvariant(normalizedCharacter) : normalizedCharacter);
			capitalizeNext = false;
		}
		return result.ToString();
	}

	/// <summary>
	/// The first pass splits an acronym from the word after it, the second splits a lowercase
	/// letter or digit from a following capital, and then everything is lowercased. Example:
	/// GetHTTPResponse becomes GetHTTP_Response, then Get_HTTP_Response, then get_http_response.
	/// Lowercase snake_case input comes back unchanged.
	/// </summary>
	internal static string ConvertPascalCaseToSnakeCase(string value)
	{
		var withAcronymBoundaries = PascalCaseAcronymBoundaryRegex().Replace(value, "$1_$2");
		return PascalCaseWordBoundaryRegex().Replace(withAcronymBoundaries, "$1_$2").ToLowerInvariant();
	}

	/// <summary>
	/// After snake_case conversion, each run of characters outside a-z and 0-9 becomes one
	/// underscore and edge underscores are trimmed. So Read-Only gives read_only and __x__ gives x.
	/// </summary>
	internal static string ConvertEnumValueToSnakeCase(string value) =>
		InvalidEnumValueCharacterRegex().Replace(ConvertPascalCaseToSnakeCase(value), "_").Trim('_');

	/// <summary>
	/// Upper-case form of the above, used for every enum value.
	/// </summary>
	internal static string ConvertEnumValueToUpperSnakeCase(string value) => ConvertEnumValueToSnakeCase(value).ToUpperInvariant();

	/// <summary>
	/// True only when there is at least one letter and every letter is uppercase; digits and
	/// underscores are ignored.
	/// </summary>
	private static bool IsUpperSnakeCase(string value) => value.Any(char.IsLetter)
		&& value.Where(char.IsLetter).All(char.IsUpper);

	/// <summary>
	/// Each pattern is built on first use and cached in a static field. Concurrent first calls may
	/// each build one, and the last one stored is kept.
	/// </summary>
	private static Regex? wholeWordRegexInstance;
	private static Regex WholeWordRegex() => wholeWordRegexInstance ??= new Regex(@"(?<!\w)\w+(?!\w)", RegexOptions.CultureInvariant);

	private static Regex? knownNameTokenRegexInstance;
	/// <summary>
	/// The backtick alternative is tried first at each position, so a quoted word is matched
	/// together with its backticks.
	/// </summary>
	private static Regex KnownNameTokenRegex() => knownNameTokenRegexInstance ??= new Regex(@"`(?<quoted>\w+)`|(?<!\w)\w+(?!\w)", RegexOptions.CultureInvariant);

	private static Regex? pascalCaseAcronymBoundaryRegexInstance;
	/// <summary>
	/// Matches an uppercase run followed by an uppercase letter and then a lowercase one, so
	/// HTTPResponse gives HTTP_Response.
	/// </summary>
	private static Regex PascalCaseAcronymBoundaryRegex() => pascalCaseAcronymBoundaryRegexInstance ??= new Regex("([A-Z]+)([A-Z][a-z])", RegexOptions.CultureInvariant);

	private static Regex? pascalCaseWordBoundaryRegexInstance;
	/// <summary>
	/// Matches a lowercase letter or digit followed by a capital, so V2Api gives V2_Api.
	/// </summary>
	private static Regex PascalCaseWordBoundaryRegex() => pascalCaseWordBoundaryRegexInstance ??= new Regex("([a-z0-9])([A-Z])", RegexOptions.CultureInvariant);

	private static Regex? invalidEnumValueCharacterRegexInstance;
	/// <summary>
	/// Applied after lowercasing, so anything other than a-z and 0-9, including non-ASCII letters,
	/// is replaced.
	/// </summary>
	private static Regex InvalidEnumValueCharacterRegex() => invalidEnumValueCharacterRegexInstance ??= new Regex("[^a-z0-9]+", RegexOptions.CultureInvariant);

	// Microsoft.Extensions.AI.OpenAI falls back to raw text when incoming tool-call arguments
	// aren't JSON. Azure OpenAI sometimes emits JSON-string text for array/object parameters, so
	// recover only those schema-structured arguments before ordinary snake-to-Pascal mapping.
	internal static AIFunctionArguments ParseJsonTextArguments(AIFunctionArguments arguments, JsonElement jsonSchema)
	{
		// Without a properties map there is nothing to compare against, so the arguments are
		// returned as given.
		if (jsonSchema.ValueKind != JsonValueKind.Object
			|| !jsonSchema.TryGetProperty("properties", out var properties)
			|| properties.ValueKind != JsonValueKind.Object)
		{
			return arguments;
		}

		List<(string Name, JsonElement Value)>? parsedValues = null;
		foreach (var (name, value) in arguments)
		{
			// Plain strings and JSON string elements are both candidates; any other value is
			// skipped.
			var text = value switch
			{
				string s => s,
				JsonElement { ValueKind: JsonValueKind.String } jsonText => jsonText.GetString(),
				_ => null
			};
			// Parsing is tried only when the first non-whitespace character opens an array or
			// object, and only for arguments whose schema expects structured data. Example: tags
			// with type array and value "[\"a\",\"b\"]" becomes a JSON array element.
			if (text is not null
				&& text.TrimStart() is [var delimiter, ..]
				&& delimiter is '[' or '{'
				&& properties.TryGetProperty(name, out var propertySchema)
				&& ExpectsStructuredValue(propertySchema))
			{
				try
				{
					using var document = JsonDocument.Parse(text);
					// Clone keeps the element valid after document is disposed at the end of this
					// block.
					if (document.RootElement.ValueKind is JsonValueKind.Array or JsonValueKind.Object)
					{
						(parsedValues ??= []).Add((name, document.RootElement.Clone()));
					}
				}
				catch (JsonException)
				{
					// Preserve the raw string for downstream validation if it is not valid JSON.
				}
			}
		}

		// When nothing was parsed, the caller's own instance is returned.
		if (parsedValues is null)
		{
			return arguments;
		}

		// Services and Context are set separately because they are not part of the name-value
		// entries. The parsed values then overwrite the string ones under the same names.
		var result = new AIFunctionArguments(arguments)
		{
			Services = arguments.Services,
			Context = arguments.Context
		};
		foreach (var parsedValue in parsedValues)
		{
			result[parsedValue.Name] = parsedValue.Value;
		}
		return result;
	}

	/// <summary>
	/// Decides whether a property should hold an array or object. A type list containing string
	/// returns false so a raw string stays valid, and object or array returns true. Otherwise the
	/// first oneOf or anyOf present decides, and failing that, the presence of properties or items.
	/// </summary>
	private static bool ExpectsStructuredValue(JsonElement schema)
	{
		if (schema.ValueKind != JsonValueKind.Object)
		{
			return false;
		}
		if (schema.TryGetProperty("type", out var typeProperty))
		{
			var types = typeProperty.ValueKind == JsonValueKind.Array
				? typeProperty.EnumerateArray().Select(static t => t.GetString()).ToList()
				: [typeProperty.GetString()];
			if (types.Contains("string"))
			{
				return false;
			}
			if (types.Contains("object") || types.Contains("array"))
			{
				return true;
			}
		}
		foreach (var combinator in new[] { "oneOf", "anyOf" })
		{
			if (schema.TryGetProperty(combinator, out var branches) && branches.ValueKind == JsonValueKind.Array)
			{
				// Only unwrap when every non-null branch is structured. A mix like
				// `anyOf: [{"type": "string"}, {"type": "object", ...}]` may deliberately
				// accept a raw string alongside an object shape, so defer to the backend.
				return branches.EnumerateArray()
					.Where(static alternative => !SnakeCaseUtils.IsNullTypeSchema(alternative))
					.All(ExpectsStructuredValue);
			}
		}
		return schema.TryGetProperty("properties", out _) || schema.TryGetProperty("items", out _);
	}

	/// <summary>
	/// Returns the oneOf branches if present, otherwise the anyOf branches, never both. Gives null
	/// when neither is an array or the schema is not an object, and an empty list for an empty
	/// array.
	/// </summary>
	internal static List<JsonElement>? GetSchemaAlternatives(JsonElement schema)
	{
		if (schema.ValueKind != JsonValueKind.Object)
		{
			return null;
		}
		foreach (var combinator in new[] { "oneOf", "anyOf" })
		{
			if (schema.TryGetProperty(combinator, out var branches) && branches.ValueKind == JsonValueKind.Array)
			{
				var list = new List<JsonElement>();
				foreach (var branch in branches.EnumerateArray())
				{
					list.Add(branch);
				}
				return list;
			}
		}
		return null;
	}

	/// <summary>
	/// True only for the single-string form {"type":"null"}; a type array containing null does not
	/// count.
	/// </summary>
	internal static bool IsNullTypeSchema(JsonElement alternative) =>
		alternative.ValueKind == JsonValueKind.Object
		&& alternative.TryGetProperty("type", out var nullType)
		&& nullType.ValueKind == JsonValueKind.String
		&& nullType.GetString() == "null";

	/// <summary>
	/// Overrides the wrapped function's metadata with the converted name, description and schemas;
	/// invocation still goes to the wrapped function.
	/// </summary>
	private sealed class SnakeCaseAIFunction : DelegatingAIFunction
	{
		private readonly string _name;
		private readonly string _description;
		/// <summary>
		/// Holds the normalized schema, so argument names are matched against its snake_case
		/// property names.
		/// </summary>
		private readonly JsonElement _jsonSchema;
		private readonly JsonElement? _returnJsonSchema;

		public SnakeCaseAIFunction(AIFunction innerFunction, string name, string description, JsonElement jsonSchema,
			JsonElement? returnJsonSchema) : base(innerFunction)
		{
			_name = name;
			_description = description;
			_jsonSchema = jsonSchema;
			_returnJsonSchema = returnJsonSchema;
		}

		public override string Name => _name;

		public override string Description => _description;

		public override JsonElement JsonSchema => _jsonSchema;

		public override JsonElement? ReturnJsonSchema => _returnJsonSchema;

		/// <summary>
		/// String-encoded array or object arguments are parsed against the normalized schema before
		/// the call is passed on. Argument names are not changed here.
		/// </summary>
		protected override ValueTask<object?> InvokeCoreAsync(AIFunctionArguments arguments, CancellationToken cancellationToken)
		{
			return base.InvokeCoreAsync(SnakeCaseUtils.ParseJsonTextArguments(arguments, _jsonSchema), cancellationToken);
		}
	}
}
