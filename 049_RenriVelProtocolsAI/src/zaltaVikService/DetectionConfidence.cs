/*
 * Low, Medium or High rating, written to and read from JSON as name strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.DetectionConfidence>))]
public enum DetectionConfidence
{
    Low,
    Medium,
    High
}
