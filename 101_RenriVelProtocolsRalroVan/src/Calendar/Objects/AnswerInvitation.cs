/*
 * JSON request body for answering a calendar invitation, naming the invite, its revision and
 * component number, with optional exception date and time zone for a single occurrence, an
 * optional message and an owner email.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

internal class AnswerInvitation
{
    [JsonPropertyName("comp_num")]
    public int ComponentNumber { get; set; }

    [JsonPropertyName("id")]
    public string InviteId { get; set; } = string.Empty;

    [JsonPropertyName("rev_id")]
    public string RevisionId { get; set; } = string.Empty;

    [JsonPropertyName("except_id_date")]
    public string? ExceptionId { get; set; }

    [JsonPropertyName("except_id_timezone")]
    public string? ExceptionTimeZone { get; set; }

    [JsonPropertyName("update_organizer")]
    public bool UpdateOrganizer { get; set; }

    [JsonPropertyName("message")]
    public string? Comment { get; set; }

    [JsonPropertyName("owner_email")]
    public string? OwnerEmail { get; set; }

    /// <summary>
    /// Left unset, the request declines.
    /// </summary>
    [JsonPropertyName("answer")]
    public string Answer { get; set; } = "DECLINE";
}
