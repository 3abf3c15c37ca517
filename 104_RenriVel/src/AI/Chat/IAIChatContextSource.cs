using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// The host of an AI chat (the chat side panel) that supplies the system instructions for each
/// prompt and applies the current UI culture.
/// </summary>
internal interface IAIChatContextSource
{
    string GetInstructions(string model, ReasoningEffort effort, AIProviderProfile profile, ToolResultSchemaFormat resultSchemaFormat);

    void ApplyCulture();
}
