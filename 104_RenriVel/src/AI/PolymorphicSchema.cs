using System.Text.Json.Nodes;

namespace RenriVel.AI.Tools;

/// <summary>
/// Builds the hand-written polymorphic schemas of the tools' parameters: the generated schema of a
/// type is replaced by its alternative shapes ("anyOf"), each of which the tools write with its own
/// required key and additionalProperties false, so a value fits one of them only.
/// </summary>
internal static class PolymorphicSchema
{
    /// <summary>
    /// Returns a schema offering the given alternatives in place of the generated one; the generated
    /// schema's description is kept.
    /// </summary>
    internal static JsonNode CreateGeneratedPolymorphicSchema(JsonNode schema, params JsonNode[] variants)
    {
        var polymorphicSchema = new JsonObject();
        if (schema is JsonObject schemaObject && schemaObject["description"] is JsonNode description)
        {
            polymorphicSchema["description"] = description.DeepClone();
        }

        polymorphicSchema["anyOf"] = new JsonArray(variants);
        return polymorphicSchema;
    }

    /// <summary>
    /// Replaces the items schema of a generated array schema with the given alternatives.
    /// </summary>
    internal static JsonNode CreateGeneratedPolymorphicArraySchema(JsonObject arraySchema, JsonNode itemsSchema, params JsonNode[] variants)
    {
        arraySchema["items"] = CreateGeneratedPolymorphicSchema(itemsSchema, variants);
        return arraySchema;
    }
}
