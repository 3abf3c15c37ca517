/*
 * Wraps a list of per-member sharing updates together with a meeting-message setting. A new
 * instance serializes an empty list and "only_send_to_owner".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects
{
    public class SharedCalendarsUpdate
    {
        [JsonPropertyName("shared_calendar")]
        public List<SharedCalendarUpdate> SharedCalendar { get; set; } = new List<SharedCalendarUpdate>();

        [JsonPropertyName("send_meeting_related_messages")]
        public string SendMeetingRelatedMessages { get; set; } = "only_send_to_owner";
    }
}
