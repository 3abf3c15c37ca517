/*
 * Service states, serialized to JSON as names; Ok is the zero default.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<ServiceStatus>))]
public enum ServiceStatus {
    Ok, Closing
}
