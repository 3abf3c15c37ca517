/*
 * Standard part statuses. Their ordinals 0 to 7 match the digits that
 * AttendeePartStatus.FromString parses.
 */
namespace RenriVel.Schedule.Attendee
{
    public enum StandardAttendeePartStatus
    {
        None,
        NeedsAction,
        Accepted,
        Declined,
        Tentative,
        Delegated,
        Completed,
        InProcess,
    }
}
