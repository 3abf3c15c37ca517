/*
 * Rewrites a JSON Schema into the subset Anthropic structured outputs accept, and trims a response
 * back to the original schema's array limits. Adapt copies the schema into a mutable tree, and
 * AdaptSchema walks it recursively through EnumerateSubschemas. AdaptKeywords strips or lowers
 * constraints on each object node and appends them as notes to its description. TrimToMaxItems
 * must receive the unadapted schema, because Adapt removes maxItems. Both entry points return the
 * input element unchanged when nothing was modified.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI
{
    internal static class AnthropicResponseSchema
    {
        /// <summary>
        /// The same schema is passed as the trimmer's root so local "#/..." references resolve
        /// against it. When no item was removed, the original element is returned and no
        /// re-serialization happens.
        /// </summary>
        public static JsonElement TrimToMaxItems(JsonElement response, JsonElement schema)
        {
            // Parsing the raw text gives an independent mutable tree, so the caller's element is
            // never modified.
            JsonNode value = JsonNode.Parse(response.GetRawText())!;
            MaxItemsTrimmer trimmer = new(schema);

            trimmer.Trim(value, schema);

            if (trimmer.RemovedItems == 0)
            {
                return response;
            }

            return ToElement(value);
        }

        // Anthropic structured outputs accept a restricted JSON Schema subset (no
        // numeric/string/array count bounds, uniqueItems or exclusive bounds).
        // Constraints are demoted into the description and minItems
        // lowered to 1; TrimToMaxItems cuts the response back down and the
        // constraints reach the model through descriptions.
        public static JsonElement Adapt(JsonElement schema)
        {
            JsonNode node = JsonNode.Parse(schema.GetRawText())!;

            // AdaptSchema mutates node in place; false means no keyword was removed or lowered
            // anywhere in the tree.
            if (AdaptSchema(node) == false)
            {
                return schema;
            }

            return ToElement(node);
        }

        /// <summary>
        /// Boolean schemas, arrays and the nulls yielded for absent keywords are not objects, so
        /// they are skipped and report no change. The non-short-circuit |= makes every subschema
        /// get visited even after an earlier one changed.
        /// </summary>
        private static bool AdaptSchema(JsonNode? node)
        {
            if (node is not JsonObject schema)
            {
                return false;
            }

            bool changed = AdaptKeywords(schema);

            foreach (JsonNode? subschema in EnumerateSubschemas(schema))
            {
                changed |= AdaptSchema(subschema);
            }

            return changed;
        }

        /// <summary>
        /// Absent single-subschema keywords yield null, which AdaptSchema ignores. "items" is
        /// listed both as a single and as an array keyword: the object form is adapted directly,
        /// and the array form is rejected there and handled by the array loop.
        /// </summary>
        private static IEnumerable<JsonNode?> EnumerateSubschemas(JsonObject schema)
        {
            foreach (string keyword in subschemaKeywords)
            {
                yield return schema[keyword];
            }

            foreach (string keyword in subschemaArrayKeywords)
            {
                if (schema[keyword] is JsonArray items)
                {
                    foreach (JsonNode? item in items)
                    {
                        yield return item;
                    }
                }
            }

            foreach (string keyword in subschemaMapKeywords)
            {
                if (schema[keyword] is JsonObject map)
                {
                    foreach ((_, JsonNode? subschema) in map)
                    {
                        yield return subschema;
                    }
                }
            }
        }

        private static bool AdaptKeywords(JsonObject schema)
        {
            // Notes keep a fixed order: table constraints first, then format, then minItems. For
            // example, {"type":"array","minItems":3,"maxItems":5} becomes minItems 1 with
            // description "{maxItems: 5, minItems: 3}".
            List<string> notes = RemoveUnsupportedConstraints(schema);

            if (RemoveUnsupportedFormat(schema) is { } note)
            {
                notes.Add(note);
            }

            if (LowerMinItems(schema) is { } minItemsNote)
            {
                notes.Add(minItemsNote);
            }

            if (notes.Count == 0)
            {
                return false;
            }

            AppendToDescription(schema, "{" + string.Join(", ", notes) + "}");

            return true;
        }

        private static List<string> RemoveUnsupportedConstraints(JsonObject schema)
        {
            List<string> notes = new();

            // The removed node is detached but still formats, since FormatConstraint only reads
            // it.
            foreach (string keyword in unsupportedConstraints)
            {
                if (schema.TryGetPropertyValue(keyword, out JsonNode? value))
                {
                    schema.Remove(keyword);
                    notes.Add(FormatConstraint(keyword, value));
                }
            }

            return notes;
        }

        private static string? RemoveUnsupportedFormat(JsonObject schema)
        {
            // Only string formats missing from supportedFormats are removed; the match is ordinal,
            // so "Date-Time" is removed, while a non-string format value is kept.
            if (schema["format"] is not JsonValue format ||
                format.TryGetValue(out string? value) == false ||
                supportedFormats.Contains(value))
            {
                return null;
            }

            schema.Remove("format");

            return FormatConstraint("format", format);
        }

        private static string? LowerMinItems(JsonObject schema)
        {
            // Values 0 and 1 and anything not readable as an int, such as 2.5 or a string, are
            // left as they are.
            if (schema["minItems"] is not JsonValue minItems ||
                minItems.TryGetValue(out int value) == false ||
                value <= 1)
            {
                return null;
            }

            // Anthropic rejects any minItems other than 0 and 1; a single item stays required.
            schema["minItems"] = 1;

            // The detached original node is formatted, so the note records the old value, e.g.
            // "minItems: 3", not 1.
            return FormatConstraint("minItems", minItems);
        }

        private static void AppendToDescription(JsonObject schema, string note)
        {
            // A non-empty string description gets the note after a space, e.g. "Tags" becomes
            // "Tags {maxItems: 5}". A missing, empty or non-string description is replaced by the
            // note alone.
            schema["description"] = schema["description"] is JsonValue description &&
                description.TryGetValue(out string? existing) &&
                existing.Length > 0
                    ? existing + " " + note
                    : note;
        }

        private static string FormatConstraint(string keyword, JsonNode? value)
        {
            // String values are quoted, as in pattern: "^a+$". Numbers, booleans and objects are
            // written as raw JSON, as in uniqueItems: true.
            return value is JsonValue scalar && scalar.TryGetValue(out string? text)
                ? keyword + ": \"" + text + "\""
                : keyword + ": " + (value?.ToJsonString() ?? "null");
        }

        /// <summary>
        /// The tree is round-tripped through text, and the root is cloned so the returned element
        /// outlives the disposed document.
        /// </summary>
        private static JsonElement ToElement(JsonNode node)
        {
            using JsonDocument document = JsonDocument.Parse(node.ToJsonString());

            return document.RootElement.Clone();
        }

        /// <summary>
        /// Each keyword here is removed wherever it occurs; maxItems among them is later enforced
        /// on the response by TrimToMaxItems.
        /// </summary>
        private static readonly string[] unsupportedConstraints = new[]
        {
            "minimum",
            "maximum",
            "exclusiveMinimum",
            "exclusiveMaximum",
            "multipleOf",
            "pattern",
            "minLength",
            "maxLength",
            "maxItems",
            "uniqueItems",
            "minProperties",
            "maxProperties",
        };

        private static readonly HashSet<string> supportedFormats = new(StringComparer.Ordinal)
        {
            "date-time",
            "time",
            "date",
            "duration",
            "email",
            "hostname",
            "uri",
            "ipv4",
            "ipv6",
            "uuid",
        };

        // Keywords whose value is a single subschema.
        private static readonly string[] subschemaKeywords = new[]
        {
            "items",
            "additionalProperties",
            "not",
            "if",
            "then",
            "else",
            "contains",
        };

        // Keywords whose value is an array of subschemas.
        private static readonly string[] subschemaArrayKeywords = new[]
        {
            "items",
            "prefixItems",
            "anyOf",
            "allOf",
            "oneOf",
        };

        // Keywords whose value is a map of named subschemas.
        private static readonly string[] subschemaMapKeywords = new[]
        {
            "properties",
            "$defs",
            "definitions",
        };
    }
}
