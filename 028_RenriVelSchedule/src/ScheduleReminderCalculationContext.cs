/*
 * A snapshot of the schedule item fields that reminder calculation reads.
 */
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Schedule;

public readonly record struct ScheduleReminderCalculationContext(
	RecurringItemType Type,
	ScheduleStatus Status,
	DateTime StartUtc,
	DateTime StartLocal,
	TimeZoneInfo StartTimeZone,
	IRecurrenceRule Recurrence);
