/*
 * Pairs a calendar name with its id for JSON. Both start as empty strings, so neither serializes
 * as null unless assigned null.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects
{
    public class UpdateCalendar
    {
        [JsonPropertyName("calendar_name")]
        public string CalendarName { get; set; } = string.Empty;

        [JsonPropertyName("calendar_id")]
        public string CalendarId { get; set; } = string.Empty;
    }
}
