/*
 * Works out when a schedule item's next reminder fires. CreateContext copies the item's fields
 * into a context and keeps the recurrence rule only for recurring items. Calculate then dispatches
 * on the item type to the single or the recurring path. Both paths return NoReminder, a UTC
 * DateTime.MaxValue time with no occurrence, when nothing qualifies. The recurring path asks the
 * rule for the first occurrence after a boundary and may rewind that boundary by one period. It
 * then subtracts the advance from the chosen local occurrence and converts the result to UTC
 * through the start time zone.
 */
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;

namespace RenriVel.Schedule;

public static class ScheduleReminderCalculator
{
	private static readonly DateTime NoReminderTime = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

	public static readonly ScheduleReminderCalculationResult NoReminder =
		new ScheduleReminderCalculationResult(NoReminderTime, DateTime.MinValue);

	public static ScheduleReminderCalculationContext CreateContext(IScheduleObject scheduleObject)
	{
		return new ScheduleReminderCalculationContext(
			scheduleObject.Type,
			scheduleObject.Status,
			scheduleObject.StartUtc,
			scheduleObject.StartLocal,
			scheduleObject.StartTimeZone,
			scheduleObject.Type == RecurringItemType.Recurring ? scheduleObject.Recurrence : null);
	}

	public static ScheduleReminderCalculationResult Calculate(
		in ScheduleReminderCalculationContext context,
		TimeSpan reminderAdvance,
		DateTime boundary,
		ReminderBoundaryType boundaryType,
		ScheduleReminderCalculationOptions options = ScheduleReminderCalculationOptions.None)
	{
		// An advance of -1 ticks marks a disabled reminder, so no time is computed.
		if (reminderAdvance.Ticks == -1)
		{
			return NoReminder;
		}

		if (options.HasFlag(ScheduleReminderCalculationOptions.SuppressWhenCompleted) &&
		    context.Status == ScheduleStatus.Completed)
		{
			return NoReminder;
		}

		switch (context.Type)
		{
			case RecurringItemType.Single or RecurringItemType.Overridden:
				return CalculateForSingle(in context, reminderAdvance, boundary, boundaryType);
			case RecurringItemType.Recurring when context.Recurrence is { } recurrence:
				return CalculateForRecurring(in context, recurrence, reminderAdvance, boundary, boundaryType, options);
			default:
				return NoReminder;
		}
	}

	private static ScheduleReminderCalculationResult CalculateForSingle(
		in ScheduleReminderCalculationContext context,
		TimeSpan reminderAdvance,
		DateTime boundary,
		ReminderBoundaryType boundaryType)
	{
		// Example: with start 10:00, advance 15 minutes and boundary 09:50, the reminder at 09:45
		// falls before the boundary. Only the start test passes, so only Start, RecurringUpdate or
		// Any produce a reminder.
		bool matchesReminder = context.StartLocal
			.DateTimeSafeSubtractTimeSpan(reminderAdvance) >= boundary;
		bool matchesStart = context.StartLocal >= boundary;

		bool shouldRemind = boundaryType switch
		{
			ReminderBoundaryType.Reminder => matchesReminder,
			ReminderBoundaryType.Start or ReminderBoundaryType.RecurringUpdate => matchesStart,
			ReminderBoundaryType.Any => matchesReminder || matchesStart,
			_ => false
		};

		if (!shouldRemind)
		{
			return NoReminder;
		}

		// The time is taken from the UTC start. Occurrence stays MinValue because a single item
		// has no occurrence to record.
		return new ScheduleReminderCalculationResult(
			context.StartUtc.DateTimeSafeSubtractTimeSpan(reminderAdvance),
			DateTime.MinValue);
	}

	private static ScheduleReminderCalculationResult CalculateForRecurring(
		in ScheduleReminderCalculationContext context,
		IRecurrenceRule recurrence,
		TimeSpan reminderAdvance,
		DateTime boundary,
		ReminderBoundaryType boundaryType,
		ScheduleReminderCalculationOptions options)
	{
		DateTime earliestOccurrence = DateTime.MinValue;

		// Searching from boundary plus advance finds the first occurrence whose reminder time is
		// not before the boundary.
		if (boundaryType is ReminderBoundaryType.Reminder or ReminderBoundaryType.Any)
		{
			earliestOccurrence = FirstOccurrenceFrom(
				recurrence,
				boundary.DateTimeSafeAddTimeSpan(reminderAdvance));

			if (options.HasFlag(ScheduleReminderCalculationOptions.RewindSnoozedOccurrence) &&
			    TryRewindBoundary(in context, recurrence, earliestOccurrence, reminderAdvance, ref boundary))
			{
				earliestOccurrence = FirstOccurrenceFrom(
					recurrence,
					boundary.DateTimeSafeAddTimeSpan(reminderAdvance));
			}
		}

		// This search starts at the boundary itself. The earlier of the two candidates wins, and
		// MinValue marks a search that found nothing.
		if (boundaryType is ReminderBoundaryType.Start or ReminderBoundaryType.Any or ReminderBoundaryType.RecurringUpdate)
		{
			DateTime startOccurrence = FirstOccurrenceFrom(recurrence, boundary);
			if (startOccurrence != DateTime.MinValue && (earliestOccurrence == DateTime.MinValue || startOccurrence < earliestOccurrence))
			{
				earliestOccurrence = startOccurrence;
			}
		}

		if (earliestOccurrence == DateTime.MinValue)
		{
			return NoReminder;
		}

		return new ScheduleReminderCalculationResult(
			DateTime.SpecifyKind(
				earliestOccurrence
					.DateTimeSafeSubtractTimeSpan(reminderAdvance)
					.ConvertTimeToUtc(context.StartTimeZone),
				DateTimeKind.Utc),
			earliestOccurrence);
	}

	private static bool TryRewindBoundary(
		in ScheduleReminderCalculationContext context,
		IRecurrenceRule recurrence,
		DateTime occurrence,
		TimeSpan reminderAdvance,
		ref DateTime boundary)
	{
		DateTime reminderBase;

		try
		{
			// This is one minute before the occurrence's reminder time. An out-of-range result
			// aborts the rewind.
			reminderBase = occurrence - reminderAdvance - TimeSpan.FromMinutes(1);
		}
		catch (ArgumentOutOfRangeException)
		{
			return false;
		}

		// The boundary is rewound only when it lies before that time, as converted by
		// TimeZoneConvert, so an earlier occurrence can still be picked.
		if (boundary >= TimeZoneConvert.ConvertTimeToLocalTimeZone(context.StartTimeZone, reminderBase))
		{
			return false;
		}

		int interval = recurrence.Interval;
		// Steps back one recurrence period, for example 14 days for a weekly rule with interval 2.
		// Other frequencies leave the boundary unchanged, yet the method still returns true.
		boundary = recurrence.Frequency switch
		{
			RecurrenceFrequency.Daily => boundary.AddDays(-interval),
			RecurrenceFrequency.Weekly => boundary.AddDays(-7 * interval),
			RecurrenceFrequency.Monthly => boundary.AddMonths(-interval),
			RecurrenceFrequency.Yearly => boundary.AddYears(-interval),
			_ => boundary
		};

		return true;
	}

	private static DateTime FirstOccurrenceFrom(IRecurrenceRule recurrence, DateTime from)
	{
		// Asks the rule for at most one occurrence from the given time onward and passes its
		// overridden recurrence ids. FirstOrDefault yields DateTime.MinValue when none exists.
		return recurrence.GenerateOccurrences(
				new[] { new TimeInterval(from, DateTime.MaxValue) },
				recurrence.OverriddenRecurrenceIds,
				1,
				false,
				true)
			.FirstOrDefault();
	}
}
