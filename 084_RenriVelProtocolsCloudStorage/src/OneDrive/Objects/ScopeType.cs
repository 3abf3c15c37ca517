/*
 * Scope values, serialized as the JSON strings "anonymous" or "organization" rather than integers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OneDrive.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<ScopeType>))]
internal enum ScopeType
{
    anonymous,
    organization
}
