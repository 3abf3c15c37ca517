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
