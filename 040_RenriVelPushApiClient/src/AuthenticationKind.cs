using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Represents the authentication protocol used by that <see cref="BasePushServerClient"/>.
/// </summary>
[JsonConverterAttribute( typeof( JsonStringEnumConverter<AuthenticationKind> ) )]
public enum AuthenticationKind
{
    /// <summary>
    /// JSON Web Token authentication.<br/>
    /// Include the credentials in every request using the HTTP header <c>Authorization: Bearer &lt;jwt&gt;</c>.
    /// </summary>
    Jwt
}
