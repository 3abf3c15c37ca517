/*
 * Body format, html or text, serialized as lowercase member names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Mail.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<ContentType>))]
public enum ContentType
{
    html,
    text,
}
