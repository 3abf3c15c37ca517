/*
 * Holds the computed UTC reminder time and the occurrence it fires for.
 */
namespace RenriVel.Schedule;

public readonly record struct ScheduleReminderCalculationResult(
	DateTime NextReminder,
	DateTime Occurrence);
