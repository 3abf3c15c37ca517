/*
 * Drive kinds, read and written as JSON strings matching member names such as "documentLibrary".
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.OneDrive.Objects;

[JsonConverter(typeof(JsonStringEnumConverter<DriveType>))]
internal enum DriveType
{
    personal,
    business,
    documentLibrary
}
