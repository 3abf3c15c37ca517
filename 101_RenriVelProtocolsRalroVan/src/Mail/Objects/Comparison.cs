/*
 * Comparison operators for a mail condition, serialized as their member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<Comparison>))]
public enum Comparison
{
    contains,
    not_contains,
    matches,
    under,
    over
}
