/*
 * Holds a list of Event results that starts as an empty array, not null.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class EventSearch
{
    public Event[] Value { get; set; } = [];
}
