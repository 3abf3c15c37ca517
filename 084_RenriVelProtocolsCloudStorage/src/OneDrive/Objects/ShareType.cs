/*
 * Share kinds, serialized as the JSON strings "view", "edit" or "embed", not numbers.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OneDrive.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<ShareType>))]
internal enum ShareType
{
    view, edit, embed
}
