/*
 * Reply carrying a login URL and an is_on_prem flag sent as an integer.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class WebUrlResponse
    {
        [JsonPropertyName("is_on_prem")]
        public int IsOnPrem { get; set; }

        [JsonPropertyName("login_url")]
        public string LoginUrl { get; set; } = string.Empty; 
    }
}
