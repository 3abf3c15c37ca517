/*
 * Where credentials come from, stored or SSO, serialized by name.
 */
using System.Text.Json.Serialization;

namespace RenriVel;

[JsonConverter(typeof(JsonStringEnumConverter<AuthenticationSource>))]
public enum AuthenticationSource
{
    Stored,
    SSO
}
