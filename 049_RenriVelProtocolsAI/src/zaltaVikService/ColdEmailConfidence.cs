/*
 * Three-level confidence scale, serialized in JSON as its member names, not numbers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.ColdEmailConfidence>))]
public enum ColdEmailConfidence
{
    Low,
    Medium,
    High
}
