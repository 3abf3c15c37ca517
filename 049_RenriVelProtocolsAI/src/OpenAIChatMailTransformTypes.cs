/*
 * Shapes the JSON request for rewriting a piece of text. The parameters hold the instruction,
 * target length and tone as the prompt strings from OpenAIChatPromptValueExtensions, plus the
 * output language. The content holds the text and optional personalization.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class TransformTextPromptInput
{
    [JsonPropertyName("parameters")]
    public required TransformTextPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required TransformTextPromptContent Content { get; init; }
}

internal sealed class TransformTextPromptParameters
{
    /// <summary>
    /// Holds one of the kebab-case instruction values, for example "rewrite-in-my-voice".
    /// </summary>
    [JsonPropertyName("instruction")]
    public required string Instruction { get; init; }

    [JsonPropertyName("length")]
    public required string Length { get; init; }

    [JsonPropertyName("tone")]
    public required string Tone { get; init; }

    [JsonPropertyName("output_language")]
    public required string OutputLanguage { get; init; }
}

internal sealed class TransformTextPromptContent
{
    [JsonPropertyName("text")]
    public required string Text { get; init; }

    [JsonPropertyName("personalization")]
    public required PromptPersonalizationInput? Personalization { get; init; }
}
