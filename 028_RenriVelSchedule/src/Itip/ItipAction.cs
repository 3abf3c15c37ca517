using System;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// A scheduling action to carry out, with the calendar user it concerns when it concerns one
	/// (an attendee added, removed or answering).
	/// </summary>
	public class ItipAction
	{
		public ItipAction(ItipActionType type, string? calendarUserName = null, Uri? calendarUser = null)
		{
			Type = type;
			CalendarUserName = calendarUserName;
			CalendarUser = calendarUser;
		}

		public ItipActionType Type { get; }

		public string? CalendarUserName { get; }

		public Uri? CalendarUser { get; }

		/// <summary>
		/// Whether the action is an attendee's reply to the organizer (accept, decline, tentative, delegate, completed,
		/// in process).
		/// </summary>
		public bool IsReplyAction() => Type is ItipActionType.ReplyAccept or ItipActionType.ReplyDecline or ItipActionType.ReplyTentative
			or ItipActionType.ReplyDelegate or ItipActionType.ReplyDelegating or ItipActionType.ReplyCompleted or ItipActionType.ReplyInProcess;
	}
}
