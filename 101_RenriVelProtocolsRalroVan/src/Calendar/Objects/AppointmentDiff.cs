/*
 * JSON model for one appointment change notice: item and invitation ids, the event kind, and
 * whether a recurring series was deleted.
 */
using System.Text.Json.Serialization;
using RenriVel.Protocols.RalroVan.Objects;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class AppointmentDiff
{
    [JsonPropertyName("itemId")]
    public int Id { get; set; }

    [JsonPropertyName("invitationId")]
    public int InviteId { get; set; }

    [JsonPropertyName("eventType")]
    public EventType EventType { get; set; }

    [JsonPropertyName("isRecurDeleted")]
    public bool IsRecurrenceDeleted { get; set; }
}
