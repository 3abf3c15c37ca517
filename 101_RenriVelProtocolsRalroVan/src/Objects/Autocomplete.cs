/*
 * JSON shape of one address-autocomplete suggestion; is_forgettable arrives as an integer rather
 * than a boolean.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
	internal class Autocomplete
	{
		public string Email { get; set; } = string.Empty;
        [JsonPropertyName("is_forgettable")]
        public int IsForgettable { get; set; }
        public string Full { get; set; } = string.Empty;
    }
}
