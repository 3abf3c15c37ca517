/*
 * Holds the join URL of an event's online meeting, which may be null.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class EventOnlineMeeting
{
    public string? JoinUrl { get; set; }
}
