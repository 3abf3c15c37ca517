/*
 * Declares a scheduling attendee's contract: contact link, address, role, participation status,
 * delegation addresses and the last sequence and stamp seen, plus enums for schedule agent, part
 * status and role.
 */
namespace RenriVel.Schedule.Attendee
{
	using System;

	using RenriVel.Contact;

	public interface IAttendee
	{
		IContact Contact { get; set; }
		string DisplayName { get; set; }
		Uri AttendeeAddress { get; set; }
		AttendeeType Type { get; set; }
		AttendeeRole Role { get; set; }
		AttendeePartStatus PartStatus { get; set; }
		bool Rsvp { get; set; }
		Uri[] DelegatedTo { get; set; }
		Uri[] DelegatedFrom { get; set; }
		Uri SentBy { get; set; }
		int LastSequence { get; set; }
		DateTime LastDtStamp { get; set; }
		string ScheduleStatus { get; set; }
		ScheduleAgent ScheduleAgent { get; set; }
	}

	public enum ScheduleAgent
	{
		Server,
		Client,
		None
	}
	public enum StandardAttendeePartStatus
	{
		/// <summary>
		/// None is the zero member, so an unset status field defaults to it.
		/// </summary>
		None,
		NeedsAction,
		Accepted,
		Declined,
		Tentative,
		Delegated,
		Completed,
		InProcess,
	}
	public enum StandardAttendeeRole
	{
		/// <summary>
		/// Unknown
		/// </summary>
		None,
		Chair,
		RequiredParticipant,
		OptionalParticipant,
		NonParticipant,
	}
}
