/*
 * Walks a mutable JSON value alongside its schema and removes trailing array elements beyond
 * maxItems. For each value, Trim applies in order: the $ref target, every allOf branch, the one
 * anyOf or oneOf alternative that matches the value's type, then either the object's properties or
 * the array's own limit and items. Several schemas can hit the same array, and each cut only
 * removes, so the tightest maxItems wins. The root element is kept for resolving local references,
 * and RemovedItems sums removals across all calls on one instance.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenriVel.Protocols.AI
{
    // Cuts arrays down to their schema's maxItems, for providers whose
    // structured output mode doesn't enforce the limit.
    internal sealed class MaxItemsTrimmer
    {
        // Guards against recursive schemas overflowing the stack. Trimming simply
        // stops below this depth, so no data is lost, only unenforced further down.
        private const int MaxDepth = 64;

        /// <summary>
        /// Local "#/..." pointers are resolved against this element; other references are not
        /// followed.
        /// </summary>
        private readonly JsonElement root;

        public MaxItemsTrimmer(JsonElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// Never reset, so a fresh instance per response gives a per-response count, as
        /// TrimToMaxItems uses it.
        /// </summary>
        public int RemovedItems { get; private set; }

        /// <summary>
        /// Depth counts schema hops, including $ref hops, so a self-referencing schema stops after
        /// 64 levels. Example: allOf [{maxItems:5},{maxItems:3}] on six items cuts to 5, then 3,
        /// giving RemovedItems 3.
        /// </summary>
        public void Trim(JsonNode? value, JsonElement schema, int depth = 0)
        {
            if (schema.ValueKind != JsonValueKind.Object || depth > MaxDepth)
            {
                return;
            }

            TrimByReference(value, schema, depth);
            TrimByAllOf(value, schema, depth);
            TrimByOnlyAllowedAlternative(value, schema, "anyOf", depth);
            TrimByOnlyAllowedAlternative(value, schema, "oneOf", depth);

            // Objects return here, so maxItems or items on the same schema never touch an object
            // value.
            if (value is JsonObject properties)
            {
                TrimProperties(properties, schema, depth);
                return;
            }

            if (value is not JsonArray items)
            {
                return;
            }

            // Cutting first means removed elements are never visited by TrimItems.
            CutToMaxItems(items, schema);
            TrimItems(items, schema, depth);
        }

        private void TrimByReference(JsonNode? value, JsonElement schema, int depth)
        {
            if (ResolveReference(schema) is JsonElement resolved)
            {
                Trim(value, resolved, depth + 1);
            }
        }

        private void TrimByAllOf(JsonNode? value, JsonElement schema, int depth)
        {
            if (TryGetArray(schema, "allOf", out JsonElement allOf) == false)
            {
                return;
            }

            foreach (JsonElement constraint in allOf.EnumerateArray())
            {
                Trim(value, constraint, depth + 1);
            }
        }

        // Only when a single anyOf/oneOf alternative allows the value's type is it
        // clear which alternative applies, so only then is that alternative used.
        private void TrimByOnlyAllowedAlternative(JsonNode? value, JsonElement schema, string keyword, int depth)
        {
            if (TryGetArray(schema, keyword, out JsonElement alternatives) &&
                FindOnlyAllowedAlternative(value, alternatives) is JsonElement alternative)
            {
                Trim(value, alternative, depth + 1);
            }
        }

        private JsonElement? FindOnlyAllowedAlternative(JsonNode? value, JsonElement alternatives)
        {
            // Take(2) stops as soon as ambiguity is known. With anyOf
            // [{"type":"string"},{"type":"array","maxItems":2}], an array value matches only the
            // second alternative, which is then applied. If two alternatives allow arrays, null is
            // returned and neither is applied.
            List<JsonElement> matches = alternatives.EnumerateArray()
                .Where(alternative => AllowsType(value, alternative))
                .Take(2)
                .ToList();

            return matches.Count == 1 ? matches[0] : null;
        }

        /// <summary>
        /// A reference is resolved one level. Boolean false disallows, while true and other
        /// non-object kinds allow. A missing type, or one that is neither string nor array, allows
        /// any value.
        /// </summary>
        private bool AllowsType(JsonNode? value, JsonElement schema)
        {
            JsonElement resolved = ResolveReference(schema) ?? schema;

            if (resolved.ValueKind != JsonValueKind.Object)
            {
                return resolved.ValueKind != JsonValueKind.False;
            }

            if (resolved.TryGetProperty("type", out JsonElement type) == false)
            {
                return true;
            }

            return type.ValueKind switch
            {
                JsonValueKind.String => IsOfType(value, type.GetString()!),
                JsonValueKind.Array => type.EnumerateArray()
                    .Any(item => item.ValueKind == JsonValueKind.String && IsOfType(value, item.GetString()!)),
                _ => true,
            };
        }

        /// <summary>
        /// Unknown type names allow anything. "integer" accepts numbers with no fractional part, so
        /// 3.0 passes and 3.5 fails. A number outside decimal range fails TryGetValue and counts as
        /// not an integer. JSON null inside a node tree appears as a C# null, hence the null check.
        /// </summary>
        private static bool IsOfType(JsonNode? value, string type) => type switch
        {
            "null" => value is null || value.GetValueKind() == JsonValueKind.Null,
            "object" => value is JsonObject,
            "array" => value is JsonArray,
            "string" => value is JsonValue && value.GetValueKind() == JsonValueKind.String,
            "boolean" => value is JsonValue && value.GetValueKind() is JsonValueKind.True or JsonValueKind.False,
            "number" => value is JsonValue && value.GetValueKind() == JsonValueKind.Number,
            "integer" => value is JsonValue integer && integer.GetValueKind() == JsonValueKind.Number &&
                integer.TryGetValue(out decimal number) && decimal.Truncate(number) == number,
            _ => true,
        };

        private void TrimProperties(JsonObject properties, JsonElement schema, int depth)
        {
            // Only names listed under "properties" are visited; children that are absent or JSON
            // null are skipped.
            if (schema.TryGetProperty("properties", out JsonElement propertySchemas) == false ||
                propertySchemas.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            foreach (JsonProperty property in propertySchemas.EnumerateObject())
            {
                if (properties[property.Name] is JsonNode child)
                {
                    Trim(child, property.Value, depth + 1);
                }
            }
        }

        private void CutToMaxItems(JsonArray items, JsonElement schema)
        {
            // maxItems must read as a non-negative Int32. Removal is from the end, so [a,b,c,d]
            // with maxItems 2 keeps [a,b] and adds 2 to RemovedItems.
            if (schema.TryGetProperty("maxItems", out JsonElement maxItems) == false ||
                maxItems.TryGetInt32(out int maxItemCount) == false ||
                maxItemCount < 0)
            {
                return;
            }

            while (items.Count > maxItemCount)
            {
                items.RemoveAt(items.Count - 1);
                RemovedItems++;
            }
        }

        private void TrimItems(JsonArray items, JsonElement schema, int depth)
        {
            // Every remaining element is checked against the one items schema. An array-valued
            // items is not an object, so Trim returns immediately for it.
            if (schema.TryGetProperty("items", out JsonElement itemSchema) == false)
            {
                return;
            }

            foreach (JsonNode? item in items)
            {
                Trim(item, itemSchema, depth + 1);
            }
        }

        private static bool TryGetArray(JsonElement schema, string keyword, out JsonElement array)
        {
            return schema.TryGetProperty(keyword, out array) && array.ValueKind == JsonValueKind.Array;
        }

        /// <summary>
        /// Only pointers starting with '#' are followed. Each segment is percent-decoded, then ~1
        /// becomes "/" and ~0 becomes "~", so "#/$defs/a~1b" looks up key "a/b". Empty segments are
        /// dropped, so "#" is the root itself. Array indices and missing keys yield null.
        /// </summary>
        private JsonElement? ResolveReference(JsonElement schema)
        {
            if (schema.ValueKind != JsonValueKind.Object ||
                schema.TryGetProperty("$ref", out JsonElement reference) == false ||
                reference.GetString() is not { } pointer ||
                pointer.StartsWith('#') == false)
            {
                return null;
            }

            JsonElement current = root;

            foreach (string unescaped in pointer[1..].Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                string segment = Uri.UnescapeDataString(unescaped)
                    .Replace("~1", "/")
                    .Replace("~0", "~");

                if (current.ValueKind != JsonValueKind.Object || current.TryGetProperty(segment, out current) == false)
                {
                    return null;
                }
            }

            return current;
        }
    }
}
