/*
 * Holds one reminder on a schedule item: its type, how far before the event it fires, the next
 * firing time and the occurrence it targets. Setters normalize values as they store them. The type
 * is trimmed and folded to the DISPLAY spelling. NextReminder is marked UTC and
 * NextRemindedOccurrence is marked unspecified, without shifting either clock value. An advance of
 * -1 ticks together with a NextReminder of DateTime.MinValue or MaxValue means the reminder is
 * off, and both IsActive and FromLegacy use this rule.
 */
namespace RenriVel.Schedule;

public sealed class ScheduleReminder
{
	public const string DisplayType = "DISPLAY";

	private string type;
	private DateTime nextReminder;
	private DateTime nextRemindedOccurrence;

	public ScheduleReminder(string type, TimeSpan reminderAdvance, DateTime nextReminder, string action = null, string description = null, DateTime acknowledged = default, DateTime nextRemindedOccurrence = default)
	{
		this.type = NormalizeType(type);
		ReminderAdvance = reminderAdvance;
		NextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
		Action = action;
		Description = description;
		Acknowledged = acknowledged;
		NextRemindedOccurrence = nextRemindedOccurrence;
	}

	public string Type
	{
		get
		{
			return type;
		}
		set
		{
			type = NormalizeType(value);
		}
	}

	public TimeSpan ReminderAdvance { get; set; }

	public DateTime NextReminder
	{
		get
		{
			return nextReminder;
		}
		set
		{
			nextReminder = DateTime.SpecifyKind(value, DateTimeKind.Utc);
		}
	}

	public string Action { get; set; }

	public string Description { get; set; }

	public DateTime Acknowledged { get; set; }

	/// <summary>
	/// Original event time (non-UTC)
	/// </summary>
	public DateTime NextRemindedOccurrence
	{
		get
		{
			return nextRemindedOccurrence;
		}
		set
		{
			nextRemindedOccurrence = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
		}
	}

	public bool IsDisplay => string.Equals(Type, DisplayType, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Example: an advance of -1 ticks with NextReminder at 09:00 is still active, because it has a
	/// concrete firing time.
	/// </summary>
	public bool IsActive => ReminderAdvance.Ticks != -1 || (NextReminder != DateTime.MaxValue && NextReminder != DateTime.MinValue);

	public ScheduleReminder Copy()
	{
		return new ScheduleReminder(Type, ReminderAdvance, NextReminder, Action, Description, Acknowledged, NextRemindedOccurrence);
	}

	/// <summary>
	/// Null, empty or whitespace input becomes DISPLAY, " display " becomes DISPLAY, and any other
	/// text is only trimmed.
	/// </summary>
	public static string NormalizeType(string type)
	{
		if (string.IsNullOrWhiteSpace(type))
		{
			return DisplayType;
		}

		string normalizedType = type.Trim();
		return string.Equals(normalizedType, DisplayType, StringComparison.OrdinalIgnoreCase) ? DisplayType : normalizedType;
	}

	public static ScheduleReminder FromLegacy(TimeSpan reminderAdvance, DateTime nextReminder)
	{
		if (reminderAdvance.Ticks == -1 && (nextReminder == DateTime.MaxValue || nextReminder == DateTime.MinValue))
		{
			return null;
		}

		return new ScheduleReminder(DisplayType, reminderAdvance, nextReminder, DisplayType);
	}
}
