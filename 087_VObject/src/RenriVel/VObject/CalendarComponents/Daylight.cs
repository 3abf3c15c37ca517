
/*
 * Names a DAYLIGHT observance; its time zone and recurrence accessors all come from
 * ObservanceComponent and RecurringComponent.
 */
namespace RenriVel.VObject.CalendarComponents;

public class Daylight : ObservanceComponent
{
	#region Constructors
	public Daylight()
		: base("DAYLIGHT")
	{
	}

	public Daylight(PropertyCollection properties)
		: base("DAYLIGHT", properties)
	{
	}
	#endregion

	#region Methods

	#region Component Overrides
	protected override Component CloneComponent() => new Daylight();
	#endregion

	#endregion
}
