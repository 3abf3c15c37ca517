/*
 * Standard roles. Their ordinals 0 to 4 match the digits that AttendeeRole.FromString parses.
 */
namespace RenriVel.Schedule.Attendee
{
    public enum StandardAttendeeRole
    {
        None,
        Chair,
        RequiredParticipant,
        OptionalParticipant,
        NonParticipant
    }
}
