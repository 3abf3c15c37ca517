/*
 * Kinds of email analysis, exchanged in JSON as name strings rather than integer values.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.EmailAnalysisType>))]
public enum EmailAnalysisType
{
    QuickReplySuggestions,
    TaskDetection,
    EventDetection
}
