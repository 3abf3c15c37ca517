namespace RenriVel.Protocols.AI;

/// <summary>
/// Composes chat messages from prompt templates and normalized action input.
/// </summary>
public interface IChatPromptComposer
{
    /// <summary>
    /// Composes chat messages for an AI action and normalized input.
    /// </summary>
    Task<ComposedChatPrompt> ComposeAsync(string actionId, System.Text.Json.JsonElement normalizedInput, CancellationToken cancellationToken);
}
