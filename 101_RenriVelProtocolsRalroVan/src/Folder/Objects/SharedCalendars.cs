/*
 * Holds a list of shared calendars and a meeting-message setting, which is only_send_to_owner
 * unless set or present in the input.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Folder.Objects;

public class SharedCalendars
{
    [JsonPropertyName("shared_calendar")]
    public List<SharedCalendar> SharedCalendar { get; set; } = new List<SharedCalendar>();
    [JsonPropertyName("send_meeting_related_messages")]
    public string SendMeetingRelatedMessages { get; set; } = "only_send_to_owner";
}
