/*
 * Authentication kinds, read and written in JSON as member-name strings.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<AuthType>))]
public enum AuthType {
    None, Password, OAuth, OAuthDynamic
}
