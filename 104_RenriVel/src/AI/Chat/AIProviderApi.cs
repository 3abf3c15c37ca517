namespace RenriVel.AI.Chat;

/// <summary>
/// The transport that carries conversations to an AI endpoint (see <see cref="AIProviderProfile.Api"/>):
/// OpenAI-style chat completions, the OpenAI Responses API or the Anthropic Messages API.
/// </summary>
public enum AIProviderApi
{
    ChatCompletions,
    Responses,
    Messages,
}
