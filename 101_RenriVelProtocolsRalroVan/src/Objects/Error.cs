/*
 * Error payload whose JSON "message" field carries the server's error text.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class Error
	{
        [JsonPropertyName("message")]
        public string Message { get; set; } = string.Empty;
	}
}
