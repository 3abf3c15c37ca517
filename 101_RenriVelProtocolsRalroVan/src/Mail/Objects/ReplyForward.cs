/*
 * One-letter codes r and w, serialized as exactly those strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<ReplyForward>))]
public enum ReplyForward
{
    r,
    w
}
