/*
 * Builds the JSON serializer options used to bind AI tool arguments, and rewrites parts of the
 * JSON schemas generated for those tools. The shared snake-case options are built once: several
 * source-generated resolvers are combined, polymorphism metadata is dropped for types that
 * EmailTools.IsKnownPolymorphicType accepts, and string-enum converters are swapped for generated
 * snake-case ones. CreateParameterBinding captures a parameter and hands each call to
 * BindParameter, which converts the named argument through those options. The schema helpers turn
 * enum schemas into plain string enums and strip null alternatives from a matching collection
 * parameter's item schemas, mostly by editing the given JsonObject in place.
 */
using System.Collections.Frozen;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Tools;

/// <summary>
/// Provides helper methods for binding AI function parameters to .NET arguments.
/// </summary>
static partial class CustomParameterBinding
{
    /// <summary>
    /// Gets the snake-case serializer options.
    /// </summary>
    internal static JsonSerializerOptions SnakeCaseSerializerOptions { get; } = CreateSnakeCaseSerializerOptions();

    /// <summary>
    /// Returns transformed serializer options which do not use polymorphic serialization
    /// for the specified custom types.
    /// </summary>
    /// <param name="serializerOptions">The serializer options to modify. This options instance is not modified.</param>
    /// <param name="polymorphicTypes">The types whose polymorphism metadata should be removed.</param>
    /// <returns>Transformed serializer options.</returns>
    internal static JsonSerializerOptions GetSnakeCaseSerializerOptions(JsonSerializerOptions serializerOptions, params Type[] polymorphicTypes)
    {
        // With nothing to strip, the caller's own instance comes back rather than a copy.
        if (polymorphicTypes.Length == 0)
        {
            return serializerOptions;
        }

        HashSet<Type> customPolymorphicTypes = [];
        foreach (Type polymorphicType in polymorphicTypes)
        {
            // Arrays are unwrapped to their innermost element and Nullable<T> to T, because the
            // modifier matches JsonTypeInfo.Type exactly; for example int?[][] is stored as int.
            Type polymorphicTypeToAdd = polymorphicType;
            while (polymorphicTypeToAdd.IsArray)
            {
                polymorphicTypeToAdd = polymorphicTypeToAdd.GetElementType()!;
            }

            polymorphicTypeToAdd = Nullable.GetUnderlyingType(polymorphicTypeToAdd) ?? polymorphicTypeToAdd;
            customPolymorphicTypes.Add(polymorphicTypeToAdd);
        }

        // The copy keeps every other setting, and the modifier wraps the existing resolver, so
        // only the listed types lose their PolymorphismOptions.
        return new JsonSerializerOptions(serializerOptions)
        {
            TypeInfoResolver = JsonTypeInfoResolver.WithAddedModifier(
                serializerOptions.TypeInfoResolver,
                typeInfo =>
                {
                    // Metadata that is already read-only cannot be changed without an exception,
                    // so it is left as it is.
                    if (!typeInfo.IsReadOnly && customPolymorphicTypes.Contains(typeInfo.Type))
                    {
                        typeInfo.PolymorphismOptions = null;
                    }
                }),
        };
    }

    private static JsonSerializerOptions CreateSerializerOptions()
    {
        // Properties come out in lower snake case, so FileName is written as file_name. The
        // resolver is replaced, so only the combined contexts below supply type metadata.
        return new JsonSerializerOptions(AIJsonUtilities.DefaultOptions)
        {
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            TypeInfoResolver = CreateTypeInfoResolver(),
        };
    }

    private static IJsonTypeInfoResolver CreateTypeInfoResolver()
    {
        // Combine asks the resolvers in this order and the first that knows a type wins, so the
        // email and attachment contexts take precedence over the later two.
        ReadOnlySpan<IJsonTypeInfoResolver> contextResolvers =
        [
            Tools.EmailTools.GeneratedSerializerContexts.Email,
            Tools.McpAttachments.GeneratedSerializerContexts.Attachments,
            ToolJsonSerializerContext.Default,
            ExternalContractTypeInfoResolver.Instance,
        ];

        return JsonTypeInfoResolver.WithAddedModifier(
            JsonTypeInfoResolver.Combine(contextResolvers),
            typeInfo =>
            {
                if (!typeInfo.IsReadOnly && Tools.EmailTools.IsKnownPolymorphicType(typeInfo.Type))
                {
                    typeInfo.PolymorphismOptions = null;
                }
            });
    }

    private static JsonSerializerOptions CreateSnakeCaseSerializerOptions()
    {
        JsonSerializerOptions serializerOptions = new(CreateSerializerOptions());

        // The loop runs backwards so RemoveAt does not shift entries not yet visited. It removes
        // any JsonStringEnumConverter so the generated snake-case converters added below handle
        // the enums.
        for (int i = serializerOptions.Converters.Count - 1; i >= 0; i--)
        {
            if (serializerOptions.Converters[i] is JsonStringEnumConverter)
            {
                serializerOptions.Converters.RemoveAt(i);
            }
        }

        Tools.EmailTools.GeneratedSnakeCaseEnumConverters.Configure(serializerOptions);
        Tools.Time.GeneratedSnakeCaseEnumConverters.Configure(serializerOptions);
        return serializerOptions;
    }

    /// <summary>
    /// The factory's own parameter is ignored, and the captured parameter, argument name and
    /// options are used instead, so the external argument name may differ from the .NET parameter
    /// name.
    /// </summary>
    internal static AIFunctionFactoryOptions.ParameterBindingOptions CreateParameterBinding(
        ParameterInfo parameter,
        string argumentName,
        JsonSerializerOptions serializerOptions)
    {
        return new AIFunctionFactoryOptions.ParameterBindingOptions
        {
            BindParameter = (_, arguments) => BindParameter(
                parameter,
                argumentName,
                arguments,
                serializerOptions),
        };
    }

    internal static JsonNode TransformGeneratedSnakeCaseEnumSchemaNode(
        JsonNode schema,
        params JsonNode[] enumValues)
    {
        // A true schema, which accepts anything, becomes a new object. A false schema or any other
        // non-object node is returned untouched. An existing object keeps its other keys, but its
        // type and enum are overwritten.
        if (schema is not JsonObject schemaObject)
        {
            if (schema.GetValueKind() is not JsonValueKind.True)
            {
                return schema;
            }

            schemaObject = new JsonObject();
        }

        schemaObject["type"] = "string";
        schemaObject["enum"] = new JsonArray(enumValues);
        return schemaObject;
    }

    internal static JsonNode TransformGeneratedSnakeCaseEnumCollectionSchemaNode(
        JsonNode schema,
        params JsonNode[] enumValues)
    {
        // Only an object schema with an items node is changed; anything else is returned as given.
        if (schema is not JsonObject schemaObject
            || schemaObject["items"] is not JsonNode items)
        {
            return schema;
        }

        JsonNode transformedItems = TransformGeneratedSnakeCaseEnumSchemaNode(items, enumValues);
        // Object items were already edited in place, so items is reassigned only when a new object
        // replaced a true schema.
        if (!ReferenceEquals(transformedItems, items))
        {
            schemaObject["items"] = transformedItems;
        }

        return schemaObject;
    }

    internal static JsonNode TransformNonNullableCollectionItemsSchemaNode(
        this AIJsonSchemaTransformContext context,
        JsonNode schema,
        string parameterName,
        string externalParameterName)
    {
        // Removes null alternatives from the item schemas of the matching top-level collection parameter.
        if (context is not { IsCollectionElementSchema: false, Path: ["properties", var propertyName], PropertyName: var contextParameterName }
            || (!string.Equals(propertyName, parameterName, StringComparison.Ordinal)
                && !string.Equals(propertyName, externalParameterName, StringComparison.Ordinal))
            || (!string.Equals(contextParameterName, parameterName, StringComparison.Ordinal)
                && !string.Equals(contextParameterName, externalParameterName, StringComparison.Ordinal))
            || schema is not JsonObject schemaObject)
        {
            // Only the top-level property schema at properties/<name> is changed, and only when
            // both the path segment and the property name equal the .NET or external name. Element
            // schemas pass through.
            return schema;
        }

        if (schemaObject["items"] is JsonNode items)
        {
            schemaObject["items"] = RemoveNullFromSchema(items);
        }

        // The same cleanup runs inside each anyOf and oneOf branch, covering collections that are
        // expressed as a union of schemas.
        foreach (string schemaKeyword in new[] { "anyOf", "oneOf" })
        {
            if (schemaObject[schemaKeyword] is JsonArray schemas)
            {
                foreach (JsonObject branch in schemas.OfType<JsonObject>())
                {
                    if (branch["items"] is JsonNode branchItems)
                    {
                        branch["items"] = RemoveNullFromSchema(branchItems);
                    }
                }
            }
        }

        return schemaObject;
    }

    /// <summary>
    /// For example, {"anyOf":[{"type":"string"},{"type":"null"}]} collapses to {"type":"string"}. A
    /// non-object schema is returned unchanged.
    /// </summary>
    private static JsonNode RemoveNullFromSchema(JsonNode schema)
    {
        if (schema is not JsonObject schemaObject)
        {
            return schema;
        }

        if (schemaObject["anyOf"] is JsonArray anyOfSchemas)
        {
            RemoveNullSchemas(anyOfSchemas);
            // The schema collapses only when the union is the object's sole keyword; otherwise the
            // sibling keywords would be lost.
            if (anyOfSchemas.Count == 1 && schemaObject.Count == 1)
            {
                JsonNode schemaToReplace = anyOfSchemas[0]!;
                // The node is detached from its array so it can be attached under items, because a
                // JsonNode can have only one parent.
                anyOfSchemas.RemoveAt(0);
                return schemaToReplace;
            }
        }

        if (schemaObject["oneOf"] is JsonArray oneOfSchemas)
        {
            RemoveNullSchemas(oneOfSchemas);
            if (oneOfSchemas.Count == 1 && schemaObject.Count == 1)
            {
                JsonNode schemaToReplace = oneOfSchemas[0]!;
                oneOfSchemas.RemoveAt(0);
                return schemaToReplace;
            }
        }

        // ["string","null"] becomes "string", while ["string","integer","null"] stays an array as
        // ["string","integer"].
        if (schemaObject["type"] is JsonArray schemaTypes)
        {
            for (int i = schemaTypes.Count - 1; i >= 0; i--)
            {
                if (schemaTypes[i] is JsonValue schemaType
                    && schemaType.TryGetValue<string>(out string? typeValue)
                    && typeValue is "null")
                {
                    schemaTypes.RemoveAt(i);
                }
            }

            if (schemaTypes.Count == 1
                && schemaTypes[0] is JsonValue remainingSchemaType
                && remainingSchemaType.TryGetValue<string>(out string? remainingTypeValue))
            {
                schemaObject["type"] = remainingTypeValue;
            }
        }

        // Only nullable: true is removed; nullable: false is kept.
        if (schemaObject["nullable"] is JsonValue nullableSchema
            && nullableSchema.TryGetValue<bool>(out bool nullable)
            && nullable)
        {
            schemaObject.Remove("nullable");
        }

        return schemaObject;
    }

    private static void RemoveNullSchemas(JsonArray schemas)
    {
        for (int i = schemas.Count - 1; i >= 0; i--)
        {
            // JSON null entries in the union are dropped along with schemas that allow only null.
            if (schemas[i] is null || IsNullSchema(schemas[i]!))
            {
                schemas.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Only an object whose type is "null" or ["null"] counts; any other way of allowing only null
    /// is not recognized.
    /// </summary>
    private static bool IsNullSchema(JsonNode schema)
    {
        if (schema is not JsonObject schemaObject)
        {
            return false;
        }

        if (schemaObject["type"] is JsonValue schemaType
            && schemaType.TryGetValue<string>(out string? typeValue))
        {
            return typeValue is "null";
        }

        if (schemaObject["type"] is JsonArray schemaTypes
            && schemaTypes.Count == 1
            && schemaTypes[0] is JsonValue remainingSchemaType
            && remainingSchemaType.TryGetValue<string>(out string? remainingTypeValue))
        {
            return remainingTypeValue is "null";
        }

        return false;
    }

    private static object? BindParameter(
        ParameterInfo parameter,
        string argumentName,
        AIFunctionArguments arguments,
        JsonSerializerOptions serializerOptions)
    {
        // A missing argument falls back to the parameter's default value. Without a default, an
        // ArgumentException names the argument.
        if (!arguments.TryGetValue(argumentName, out object? value))
        {
            if (parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }

            throw new ArgumentException($"Required argument '{argumentName}' was not provided.", argumentName);
        }

        // Null, and values already of the parameter's type, are returned without conversion.
        if (value is null || parameter.ParameterType.IsInstanceOfType(value))
        {
            return value;
        }

        // JSON input is read with type info from the given options, so the snake-case names and
        // the generated enum converters apply.
        if (value is JsonElement jsonElement)
        {
            return JsonSerializer.Deserialize(jsonElement, serializerOptions.GetTypeInfo(parameter.ParameterType));
        }

        if (value is JsonNode jsonNode)
        {
            return jsonNode.Deserialize(serializerOptions.GetTypeInfo(parameter.ParameterType));
        }

        // Any other value is serialized using metadata for its runtime type and then read back as
        // the parameter type, for example a dictionary turned into a record.
        JsonElement element = JsonSerializer.SerializeToElement(value, serializerOptions.GetTypeInfo(value.GetType()));
        return element.Deserialize(serializerOptions.GetTypeInfo(parameter.ParameterType));
    }
}
