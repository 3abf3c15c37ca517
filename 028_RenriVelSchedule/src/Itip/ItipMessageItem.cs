using System.Collections.Generic;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.Comparison;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// One component of an iTIP message (the master or an instance) with the local object it
	/// matches, what the message does to it and how it differs from the local copy.
	/// </summary>
	public class ItipMessageItem
	{
		public ItipMessageItem(ScheduleComponent component, IScheduleObject? matchingObject, ItipMessageItemType type,
			ScheduleUserRole role, Attendee.Attendee? attendee, ItipMessageItemFlags flags, List<Difference>? differences)
		{
			Component = component;
			MatchingObject = matchingObject;
			Type = type;
			Role = role;
			Attendee = attendee;
			Flags = flags;
			Differences = differences;
		}

		public ScheduleComponent Component { get; }

		/// <summary>
		/// Gets or sets the local schedule object the component matches; set once the object is created or re-read.
		/// </summary>
		public IScheduleObject? MatchingObject { get; set; }

		public ItipMessageItemType Type { get; set; }

		public ScheduleUserRole Role { get; }

		public RenriVel.Schedule.Attendee.Attendee? Attendee { get; }

		public ItipMessageItemFlags Flags { get; set; }

		public List<Difference>? Differences { get; }
	}
}
