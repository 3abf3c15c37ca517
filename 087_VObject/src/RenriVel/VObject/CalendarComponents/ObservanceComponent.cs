
/*
 * Base for time zone observances such as Daylight. It adds read-only lookups for the zone name,
 * the UTC offsets and the comment on top of RecurringComponent's start and recurrence accessors.
 */
namespace RenriVel.VObject.CalendarComponents;

public abstract class ObservanceComponent : RecurringComponent
{
	#region Constructors
	protected ObservanceComponent(string name)
		: base(name)
	{
	}

	protected ObservanceComponent(string name, PropertyCollection properties)
		: base(name, properties)
	{
	}
	#endregion

	#region Properties
	/// <summary>
	/// These four have no setters, so changes to them must go through Properties.
	/// </summary>
	public CalendarProperties.TzName? TimezoneName => Properties.Find<CalendarProperties.TzName>();

	public CalendarProperties.TzOffsetFrom? OffsetFrom => Properties.Find<CalendarProperties.TzOffsetFrom>();

	public CalendarProperties.TzOffsetTo? OffsetTo => Properties.Find<CalendarProperties.TzOffsetTo>();

	public CalendarProperties.Comment? Comment => Properties.Find<CalendarProperties.Comment>();
	#endregion
}
