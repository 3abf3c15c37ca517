/*
 * Text transformation request body: a message plus instruction, length, tone, code language and
 * personalization settings.
 */
using System.Text.Json.Serialization;
using RenriVel.Protocols.AI;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal class TransformRequest
{
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Each enum property carries its own converter, so these values travel as names rather than
    /// numbers.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<AIInstruction>))]
    public AIInstruction Instruction { get; set; }

    [JsonConverter(typeof(JsonStringEnumConverter<TextLength>))]
    public TextLength Length { get; set; }

    [JsonConverter(typeof(JsonStringEnumConverter<Tone>))]
    public Tone Tone { get; set; }

    public string CodeLanguage { get; set; } = string.Empty;

    public AIPersonalization Personalization { get; set; }
}
