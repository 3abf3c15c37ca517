
/*
 * Represents a VALARM calendar component whose typed properties are views onto the inherited
 * property collection rather than separate fields. Each getter looks a property up by its CLR
 * type, and each setter replaces it by its name string, so the type and the literal in each pair
 * must refer to the same property.
 */
namespace RenriVel.VObject.CalendarComponents;

public class Alarm : Component
{
	#region Constructors
	public Alarm()
		: base("VALARM")
	{
	}

	public Alarm(PropertyCollection properties)
		: base("VALARM", properties)
	{
	}
	#endregion

	#region Methods

	#region Component Overrides
	/// <summary>
	/// Returns a new, empty Alarm so that a clone keeps the VALARM kind; no properties are copied
	/// here.
	/// </summary>
	protected override Component CloneComponent() => new Alarm();
	#endregion

	#endregion

	#region Properties
	public CalendarProperties.Action? Action
	{
		get => Properties.Find<CalendarProperties.Action>();
		set => Properties.Replace("ACTION", value);
	}

	public CalendarProperties.Trigger? Trigger
	{
		get => Properties.Find<CalendarProperties.Trigger>();
		set => Properties.Replace("TRIGGER", value);
	}

	public CalendarProperties.Duration? Duration
	{
		get => Properties.Find<CalendarProperties.Duration>();
		set => Properties.Replace("DURATION", value);
	}

	public CalendarProperties.Repeat? Repeat
	{
		get => Properties.Find<CalendarProperties.Repeat>();
		set => Properties.Replace("REPEAT", value);
	}

	public CalendarProperties.Description? Description
	{
		get => Properties.Find<CalendarProperties.Description>();
		set => Properties.Replace("DESCRIPTION", value);
	}

	public CalendarProperties.Acknowledged? Acknowledged
	{
		get => Properties.Find<CalendarProperties.Acknowledged>();
		set => Properties.Replace("ACKNOWLEDGED", value);
	}
	#endregion
}
