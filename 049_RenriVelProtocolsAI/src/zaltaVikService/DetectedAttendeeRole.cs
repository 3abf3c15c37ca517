/*
 * Declares the two attendee roles, serialized through the converter named in its attribute.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

[JsonConverter(typeof(DetectedAttendeeRoleJsonConverter))]
public enum DetectedAttendeeRole
{
    Required,
    Optional
}
