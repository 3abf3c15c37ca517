using RenriVel.Schedule;
using RenriVel.Utils;
using Attendee = RenriVel.Schedule.Attendee.Attendee;

namespace RenriVel.Accounts;

/// <summary>
/// The part an account's user plays in an event or task: its organizer, one of its attendees, or neither
/// (Independent).
/// </summary>
public static class AccountScheduleRole
{
    public static ScheduleUserRole GetRoleForAccount(IScheduleObject scheduleObject, ISchedulingAccount account, out Attendee? matchedAttendee)
        => GetRoleForAddress(scheduleObject, account.UserAddresses, out matchedAttendee);

    /// <summary>
    /// The user is the organizer when an address of the user is the organizer's, or when the user is an attendee of
    /// an item without organizer; an attendee when one of the attendees has an address of the user.
    /// </summary>
    public static ScheduleUserRole GetRoleForAddress(IScheduleObject scheduleObject, IEnumerable<Uri> userAddresses, out Attendee? matchedAttendee)
    {
        matchedAttendee = null;
        bool isOrganizer = false;

        foreach (Uri userAddress in userAddresses)
        {
            matchedAttendee ??= scheduleObject.Attendees.FirstOrDefault(attendee => UriCompare.UriEquals(userAddress, attendee.AttendeeAddress));
            isOrganizer |= scheduleObject.OrganizerAddress != null && UriCompare.UriEquals(userAddress, scheduleObject.OrganizerAddress);
        }

        if (isOrganizer)
            return ScheduleUserRole.Organizer;
        if (matchedAttendee != null)
            return scheduleObject.OrganizerAddress == null ? ScheduleUserRole.Organizer : ScheduleUserRole.Attendee;
        return ScheduleUserRole.Independent;
    }
}
