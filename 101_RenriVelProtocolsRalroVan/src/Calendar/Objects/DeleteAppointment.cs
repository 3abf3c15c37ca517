/*
 * Request body for deleting an appointment, identified by invite id, revision and component
 * number; optional exception date and time zone pick one occurrence, and an optional recipient
 * list and owner email travel with it.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class DeleteAppointment
{
    [JsonPropertyName("invite_id")]
    public string InviteId { get; set; } = string.Empty;

    [JsonPropertyName("rev_id")]
    public string RevisionId { get; set; } = string.Empty;

    /// <summary>
    /// Component 0 unless the caller sets another.
    /// </summary>
    [JsonPropertyName("comp_number")]
    public int ComponentNumber { get; set; } = 0;

    [JsonPropertyName("subject")]
    public string Subject { get; set; } = string.Empty;

    [JsonPropertyName("except_id_date")]
    public string? ExceptionId { get; set; }

    [JsonPropertyName("except_id_timezone")]
    public string? ExceptionTimeZone { get; set; }

    [JsonPropertyName("to")]
    public List<EmailNamePair>? To { get; set; }

    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }
}
