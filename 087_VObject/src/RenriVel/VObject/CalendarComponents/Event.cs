
/*
 * Models a VEVENT, adding end time and transparency to the scheduling properties it inherits; both
 * are read by type from the property collection and written by name.
 */
namespace RenriVel.VObject.CalendarComponents;

public class Event : ScheduleComponent
{
	#region Constructors
	public Event()
		: base("VEVENT")
	{
	}

	public Event(PropertyCollection properties)
		: base("VEVENT", properties)
	{
	}
	#endregion

	#region Methods

	#region Component Overrides
	/// <summary>
	/// Yields an empty Event of the same kind.
	/// </summary>
	protected override Component CloneComponent() => new Event();
	#endregion

	#endregion

	#region Properties
	public CalendarProperties.DtEnd? End
	{
		get => Properties.Find<CalendarProperties.DtEnd>();
		set => Properties.Replace("DTEND", value);
	}

	public CalendarProperties.Transp? Transparency
	{
		get => Properties.Find<CalendarProperties.Transp>();
		set => Properties.Replace("TRANSP", value);
	}
	#endregion
}
