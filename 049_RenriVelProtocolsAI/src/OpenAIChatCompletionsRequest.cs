// The request and error bodies of the OpenAI-compatible chat completions endpoint, which the first commit
// names but does not declare, beside the response bodies in OpenAIChatCompletionsClient.cs.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class ChatCompletionRequest
{
    [JsonPropertyName("model")]
    public string Model { get; init; } = string.Empty;

    [JsonPropertyName("messages")]
    public ChatCompletionMessage[] Messages { get; init; } = [];

    [JsonPropertyName("max_completion_tokens")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? MaxCompletionTokens { get; init; }

    [JsonPropertyName("stream")]
    public bool Stream { get; init; }

    [JsonPropertyName("response_format")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public ChatResponseFormat? ResponseFormat { get; init; }
}

internal sealed class ChatResponseFormat
{
    [JsonPropertyName("type")]
    public string Type { get; init; } = "text";

    [JsonPropertyName("json_schema")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public ChatJsonSchema? JsonSchema { get; init; }
}

internal sealed class ChatJsonSchema
{
    [JsonPropertyName("name")]
    public string Name { get; init; } = string.Empty;

    [JsonPropertyName("strict")]
    public bool Strict { get; init; }

    [JsonPropertyName("schema")]
    public JsonElement Schema { get; init; }
}

/// <summary>The "error" member of a provider's error body.</summary>
internal sealed class ChatProviderError
{
    [JsonPropertyName("message")]
    public string? Message { get; init; }

    [JsonPropertyName("type")]
    public string? Type { get; init; }

    [JsonPropertyName("code")]
    public string? Code { get; init; }
}
