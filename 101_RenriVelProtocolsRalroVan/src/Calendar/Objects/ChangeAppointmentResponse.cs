/*
 * JSON model for the reply after changing an appointment: invite id, numeric revision and
 * sequence.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class ChangeAppointmentResponse
{
    [JsonPropertyName("invite_idd")]
    public string InviteId { get; set; } = string.Empty;

    [JsonPropertyName("rev")]
    public int RevisionId { get; set; }

    [JsonPropertyName("sequence")]
    public int Sequence { get; set; }
}
