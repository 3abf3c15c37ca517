/*
 * Kinds of stored secret; JSON uses the member names, so renaming a member changes it.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

[JsonConverter(typeof(JsonStringEnumConverter<SecretType>))]
public enum SecretType
{
    None,
    Password,
    OAuthRefreshToken
}
