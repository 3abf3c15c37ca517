/*
 * Supplies the recurrence accessors that recurring components share: a single start and a single
 * rule that can be set by name, plus multi-valued date lists that are only read.
 */
using System.Collections.Generic;

namespace RenriVel.VObject.CalendarComponents;

public abstract class RecurringComponent : Component
{
	#region Constructors
	protected RecurringComponent(string name)
		: base(name)
	{
	}

	protected RecurringComponent(string name, PropertyCollection properties)
		: base(name, properties)
	{
	}
	#endregion

	#region Properties
	public CalendarProperties.DtStart? Start
	{
		get => Properties.Find<CalendarProperties.DtStart>();
		set => Properties.Replace("DTSTART", value);
	}

	public CalendarProperties.RRule? RecurrenceRule
	{
		get => Properties.Find<CalendarProperties.RRule>();
		set => Properties.Replace("RRULE", value);
	}

	/// <summary>
	/// FindAll yields every RDATE property, because a component may carry several of them;
	/// ExceptionDates below works the same way.
	/// </summary>
	public IEnumerable<CalendarProperties.RDate> RecurrenceDates => Properties.FindAll<CalendarProperties.RDate>();

	public IEnumerable<CalendarProperties.ExDate> ExceptionDates => Properties.FindAll<CalendarProperties.ExDate>();
	#endregion
}
