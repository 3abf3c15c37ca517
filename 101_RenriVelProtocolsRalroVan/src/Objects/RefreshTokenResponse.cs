/*
 * Deserialization target for a token refresh reply: new access and refresh tokens plus the
 * "expires" value, held as a 64-bit integer.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class RefreshTokenResponse
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; } = string.Empty;

        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; } = string.Empty;

        [JsonPropertyName("expires")]
        public long ExpiresAt { get; set; }
    }
}
