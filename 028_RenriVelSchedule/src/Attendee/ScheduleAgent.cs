/*
 * Schedule agent values. Server is 0 and is the default the shorter Attendee constructors use.
 */
namespace RenriVel.Schedule.Attendee
{
    public enum ScheduleAgent
    {
        Server,
        Client,
        None,
    }
}
