/*
 * Request outcome codes, serialized as names; Unknown is the zero default.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<StatusResponseCode>))]
public enum StatusResponseCode {
    Unknown, Rejected, Accepted
}
