/*
 * Defines the JSON shapes for chat completions: a role-and-content message, a full response,
 * streamed chunks and an error envelope. Each property is bound to its lower-case wire name
 * through JsonPropertyName.
 */
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Text.Json;

namespace RenriVel.Protocols.AI;

internal sealed record ChatCompletionMessage(
    [property: System.Text.Json.Serialization.JsonPropertyName("role")] string Role,
    [property: System.Text.Json.Serialization.JsonPropertyName("content")] string Content
);

/// <summary>
/// In a non-streamed reply, the generated text is found at Choices[i].Message.Content.
/// </summary>
internal sealed class ChatCompletionResponse
{
    [System.Text.Json.Serialization.JsonPropertyName("choices")]
    public ChatCompletionChoice[] Choices { get; init; }
}

internal sealed class ChatCompletionChoice
{
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public ChatCompletionMessageResponse Message { get; init; }
}

internal sealed class ChatCompletionMessageResponse
{
    [System.Text.Json.Serialization.JsonPropertyName("content")]
    public string Content { get; init; }
}

/// <summary>
/// In a streamed reply, each chunk carries only a delta of new text per choice, so the caller must
/// join the deltas to rebuild the message.
/// </summary>
internal sealed class ChatCompletionChunk
{
    [System.Text.Json.Serialization.JsonPropertyName("choices")]
    public ChatCompletionChunkChoice[] Choices { get; init; }
}

internal sealed class ChatCompletionChunkChoice
{
    [System.Text.Json.Serialization.JsonPropertyName("delta")]
    public ChatCompletionDelta Delta { get; init; }
}

internal sealed class ChatCompletionDelta
{
    /// <summary>
    /// Nullable because a chunk can carry no text, for example one that only signals a role or the
    /// end of the stream.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("content")]
    public string? Content { get; init; }
}

internal sealed class ChatErrorResponse
{
    /// <summary>
    /// Stays null when the body has no "error" property.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("error")]
    public ChatProviderError? Error { get; init; }
}
