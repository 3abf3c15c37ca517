namespace RenriVel.Protocols.RalroVan.Calendar.Objects;

/// <summary>
/// One attendee of an appointment. Role is "REQ" or "OPT", ParticipationStatus a two-letter code
/// ("NE", "TE", "AC", "DE"); RSVP is the numeric flag as the server sends it (1 = reply wanted).
/// </summary>
internal class Attendee
{
    public string Name { get; set; } = string.Empty;

    public string Email { get; set; } = string.Empty;

    public string Role { get; set; } = string.Empty;

    public string ParticipationStatus { get; set; } = string.Empty;

    public int RSVP { get; set; }
}
