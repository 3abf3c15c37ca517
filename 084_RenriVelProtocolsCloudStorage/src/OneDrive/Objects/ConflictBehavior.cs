/*
 * Enum of conflict behaviors, serialized to JSON as member names like "rename" rather than
 * numbers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OneDrive.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<ConflictBehavior>))]
internal enum ConflictBehavior
{
    rename,
    fail,
    replace
}
