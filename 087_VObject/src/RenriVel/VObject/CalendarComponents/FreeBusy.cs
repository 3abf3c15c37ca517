
/*
 * Models a VFREEBUSY component with stamp, identifier, start and end accessors over its property
 * collection, each read by type and replaced by name.
 */
namespace RenriVel.VObject.CalendarComponents;

public class FreeBusy : Component
{
	#region Constructors
	public FreeBusy()
		: base("VFREEBUSY")
	{
	}

	public FreeBusy(PropertyCollection properties)
		: base("VFREEBUSY", properties)
	{
	}
	#endregion

	#region Methods

	#region Component Overrides
	/// <summary>
	/// Returns an empty FreeBusy; nothing is copied here.
	/// </summary>
	protected override Component CloneComponent() => new FreeBusy();
	#endregion

	#endregion

	#region Properties
	public CalendarProperties.DtStamp? Stamp
	{
		get => Properties.Find<CalendarProperties.DtStamp>();
		set => Properties.Replace("DTSTAMP", value);
	}

	public CalendarProperties.Uid? Uid
	{
		get => Properties.Find<CalendarProperties.Uid>();
		set => Properties.Replace("UID", value);
	}

	/// <summary>
	/// FreeBusy derives straight from Component, so DTSTART is declared here instead of coming from
	/// RecurringComponent.
	/// </summary>
	public CalendarProperties.DtStart? Start
	{
		get => Properties.Find<CalendarProperties.DtStart>();
		set => Properties.Replace("DTSTART", value);
	}

	public CalendarProperties.DtEnd? End
	{
		get => Properties.Find<CalendarProperties.DtEnd>();
		set => Properties.Replace("DTEND", value);
	}
	#endregion
}
