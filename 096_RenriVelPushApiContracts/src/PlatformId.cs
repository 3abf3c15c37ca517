/*
 * Client platform kinds, serialized as names; Unknown is the zero default.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<PlatformId>))]
public enum PlatformId {
    Unknown , Android, Ios, Desktop
}
