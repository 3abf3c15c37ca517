/*
 * Queries and updates a list of reminders, centered on the primary display reminder.
 * GetPrimaryDisplayReminder picks that reminder from the active DISPLAY reminders. The other
 * helpers filter the list, find the earliest firing time, or keep the primary in step with a
 * single legacy pair of advance and next-reminder values. A NextReminder of DateTime.MinValue or
 * MaxValue counts as unset throughout.
 */
namespace RenriVel.Schedule;

public static class ScheduleReminderExtensions
{
	public static IEnumerable<ScheduleReminder> Active(this IEnumerable<ScheduleReminder> reminders)
	{
		return reminders.Where(reminder => reminder.IsActive);
	}

	public static ScheduleReminder GetPrimaryDisplayReminder(this IEnumerable<ScheduleReminder> reminders)
	{
		// Reminders with a real advance come before those with -1 ticks, then larger advances come
		// first, then the earliest valid NextReminder. Example: advances of 15 minutes and 1 hour
		// pick the 1-hour reminder. Returns null when no active display reminder exists.
		return reminders
			.Where(reminder => reminder.IsDisplay && reminder.IsActive)
			.OrderBy(reminder => reminder.ReminderAdvance.Ticks == -1 ? 1 : 0)
			.ThenByDescending(reminder => reminder.ReminderAdvance)
			.ThenBy(reminder => reminder.GetSortNextReminder())
			.FirstOrDefault();
	}

	public static IEnumerable<ScheduleReminder> ActiveDisplayReminders(this IEnumerable<ScheduleReminder> reminders)
	{
		return reminders.Where(reminder => reminder.IsDisplay && reminder.IsActive);
	}

	public static bool HasActiveDisplayReminder(this IEnumerable<ScheduleReminder> reminders)
	{
		return reminders.ActiveDisplayReminders().Any();
	}

	public static IEnumerable<ScheduleReminder> DueDisplayReminders(this IEnumerable<ScheduleReminder> reminders, DateTime now)
	{
		return reminders
			.ActiveDisplayReminders()
			.Where(reminder => reminder.HasValidNextReminder() && reminder.NextReminder <= now);
	}

	public static DateTime GetNextReminder(this IEnumerable<ScheduleReminder> reminders)
	{
		// Returns DateTime.MaxValue marked UTC when no active display reminder has a valid time.
		DateTime nextReminder = DateTime.MaxValue;
		foreach (ScheduleReminder reminder in reminders.ActiveDisplayReminders())
		{
			DateTime sortNextReminder = reminder.GetSortNextReminder();
			if (sortNextReminder < nextReminder)
			{
				nextReminder = sortNextReminder;
			}
		}

		return DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
	}

	public static ScheduleReminder GetPrimaryRelativeDisplayReminder(this IEnumerable<ScheduleReminder> reminders)
	{
		ScheduleReminder reminder = reminders.GetPrimaryDisplayReminder();
		// Returns null unless the primary has a non-negative advance and a set NextReminder.
		return reminder is { ReminderAdvance.Ticks: >= 0 } && reminder.HasValidNextReminder()
			? reminder
			: null;
	}

	public static bool HasValidNextReminder(this ScheduleReminder reminder)
	{
		return reminder.NextReminder != DateTime.MinValue && reminder.NextReminder != DateTime.MaxValue;
	}

	public static ScheduleReminder SyncPrimaryDisplayReminderFromLegacy(
		this IList<ScheduleReminder> reminders,
		TimeSpan reminderAdvance,
		DateTime nextReminder)
	{
		ScheduleReminder primary = reminders.GetPrimaryDisplayReminder();
		ScheduleReminder legacy = ScheduleReminder.FromLegacy(reminderAdvance, nextReminder);

		// A disabled legacy pair removes the primary reminder rather than storing an inactive one.
		if (legacy == null)
		{
			if (primary != null)
			{
				reminders.Remove(primary);
			}

			return null;
		}

		if (primary == null)
		{
			reminders.Add(legacy);
			return legacy;
		}

		// Only the advance and the next time are copied, so the primary's Action, Description and
		// other fields stay as they were.
		primary.ReminderAdvance = legacy.ReminderAdvance;
		primary.NextReminder = legacy.NextReminder;
		return primary;
	}

	public static ScheduleReminder SyncPrimaryDisplayNextReminderFromLegacy(
		this IList<ScheduleReminder> reminders,
		TimeSpan reminderAdvance,
		DateTime nextReminder)
	{
		ScheduleReminder primary = reminders.GetPrimaryDisplayReminder();
		if (primary == null)
		{
			return reminders.SyncPrimaryDisplayReminderFromLegacy(reminderAdvance, nextReminder);
		}

		// Only the next time changes here, and the existing advance is kept.
		primary.NextReminder = nextReminder;
		return primary;
	}

	public static IEnumerable<ScheduleReminder> SecondaryDisplayReminders(
		this IEnumerable<ScheduleReminder> reminders,
		ScheduleReminder primary)
	{
		// Inactive display reminders are included; only the given primary instance is excluded, by
		// reference.
		return reminders.Where(reminder => reminder.IsDisplay && !ReferenceEquals(reminder, primary));
	}

	private static DateTime GetSortNextReminder(this ScheduleReminder reminder)
	{
		return reminder.HasValidNextReminder()
			? reminder.NextReminder
			: DateTime.MaxValue;
	}
}
