using System.Text.Json.Nodes;
using Microsoft.Extensions.AI;


namespace RenriVel.AI.Tools;


/// <summary>
/// Tools for the email
/// </summary>
[AIFunctionsType]
[ModelContextProtocol.Server.McpServerToolType]
[RenriVel.MCP.McpLocalizationResource<RenriVel.Resources.MCP>]
internal static partial class EmailTools
{
	/// <summary>
	/// The grammar of a nested search condition, repeated in each branch of the search query schemas.
	/// </summary>
	private const string SearchQueryConditionDescription = "A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}";

	/// <summary>
	/// Rejects a string array parameter holding a null item, or (unless empty items are allowed) an
	/// empty or blank one; a missing array passes.
	/// </summary>
	private static void ValidateStringArrayItems(ValidationUtils utils, IEnumerable<string?>? values, string parameterName, bool allowEmptyItems)
	{
		if (values == null)
			return;

		foreach (var value in values)
		{
			if (value == null || (!allowEmptyItems && string.IsNullOrWhiteSpace(value)))
				throw utils.CreateException($"The {parameterName} array must not contain null or empty items.");
		}
	}

	/// <summary>
	/// Schema hook for the search-emails tool, run after the parameter schema is generated.
	/// </summary>
	private static JsonNode TransformSearchEmailsSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, JsonNode schema)
	{
		// Marks sort list items non-null, matching the parameter under either "sortBy" or
		// "sort_by".
		schema = CustomParameterBinding.TransformNonNullableCollectionItemsSchemaNode(context, schema, "sortBy", "sort_by");
		return schema;
	}
}
