/*
 * Zoom meeting and recurrence kinds with explicit numeric values; the meeting types jump from 3 to
 * 8.
 */
using System.Text.Json.Serialization;

#nullable disable

namespace RenriVel.Protocols.OnlineMeeting.Zoom.Objects;

internal enum MeetingType
{
	InstantMeeting = 1,
	ScheduledMeeting = 2,
	RecurringMeetingWithNoFixedTime = 3,
	RecurringMeetingWithFixedTime = 8
}

internal enum RecurrenceType
{
	Daily = 1,
	Weekly = 2,
	Monthly = 3
}
