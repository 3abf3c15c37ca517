namespace RenriVel.AI;

/// <summary>
/// How a tool's return-value schema is appended to its description for the model: as a compact
/// notation or as the JSON schema itself.
/// </summary>
public enum ToolResultSchemaFormat
{
	Notation,
	Json,
}
