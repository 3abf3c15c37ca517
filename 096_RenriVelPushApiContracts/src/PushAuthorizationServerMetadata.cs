using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// Authorization server metadata with the client's own OAuth values, handed to the Push service
/// (encrypted) so that it can refresh the account's token.
/// </summary>
public class PushAuthorizationServerMetadata : AuthorizationServerMetadata {
    [JsonPropertyName("client_id")]
    public string ClientId { get; set; } = string.Empty;

    [JsonPropertyName("client_secret")]
    public string ClientSecret { get; set; } = string.Empty;

    [JsonPropertyName("redirect_uri")]
    public string RedirectUri { get; set; } = string.Empty;

    [JsonPropertyName("refresh_token")]
    public string RefreshToken { get; set; } = string.Empty;
}
