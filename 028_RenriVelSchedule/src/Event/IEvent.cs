namespace RenriVel.Schedule.Event
{
	/// <summary>
	/// A calendar event: a schedule object read from or written to a VEVENT component.
	/// </summary>
	public interface IEvent : IScheduleObject
	{
	}
}
