/*
 * Maps the JSON "room_link" field onto RoomLinkUri as a plain string.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class RoomLink
    {
        [JsonPropertyName("room_link")]
        public string RoomLinkUri { get; set; } = string.Empty;
    }
}
