using System;
using System.Collections.Generic;

using RenriVel.iCalendar;
using RenriVel.Storage;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// Classification of a received iTIP item; Outdated and Identical mark items whose sequence or
	/// stamp adds nothing new.
	/// </summary>
	public enum ItipMessageItemType
	{
		PublishAdd,
		PublishUpdate,
		RequestInvite,
		RequestReschedule,
		RequestUpdate,
		Cancel,
		Add,
		Reply,
		ReplyDelegated,
		Refresh,
		Counter,
		DeclineCounter,
		Outdated,
		Identical,
		Invalid
	}
	/// <summary>
	/// Describes available types of iTIP/iMIP messages.
	/// </summary>
	public enum ItipActionType
	{
		/// <summary>
		/// Defines an iTIP request whose result is ignored by agents that do not
		/// recognize the specified method.
		/// </summary>
		Request,
		/// <summary>
		/// Defines a REQUEST to add a new ATTENDEE to the one, or all, instances
		/// of a calendar component.
		/// </summary>
		RequestAttendee,
		/// <summary>
		/// Defines an iTIP REQUEST whose result imports a calendar component into
		/// the existing calendar.
		/// </summary>
		ImportRequest,
		/// <summary>
		/// Defines an iTIP REPLY in which the organizer accepts the event request
		/// sent by the client, including the possibility of indicating a change in
		/// the participation status of a given attendee.
		/// </summary>
		ReplyAccept,
		/// <summary>
		/// Defines an iTIP REPLY in which the organizer declines the event request
		/// sent by the client, including the possibility of indicating a change in
		/// the participation status of a given attendee.
		/// </summary>
		ReplyDecline,
		/// <summary>
		/// Defines an iTIP REPLY in which the organizer tentatively accepts the
		/// event request sent by the client, including the possibility of indicating
		/// a change in the participation status of a given attendee.
		/// </summary>
		ReplyTentative,
		/// <summary>
		/// Defines an iTIP REPLY for the purposes of delegation of an event request.
		/// </summary>
		ReplyDelegate,
		/// <summary>
		/// Defines an iTIP REPLY for the purposes of reporting on the progress of
		/// a TODO calendar component.
		/// </summary>
		ReplyCompleted,
		/// <summary>
		/// Defines an iTIP REPLY for the purposes of reporting on the progress of
		/// a TODO calendar component.
		/// </summary>
		ReplyInProcess,
		/// <summary>
		/// Defines a REPLY to a calendar component that allows an attendee to propose
		/// an alternative calendar property value to a property in the calendar component.
		/// </summary>
		Counter,
		/// <summary>
		/// Defines a REPLY to a calendar component that rejects any proposed alternative
		/// calendar property values provided by an attendee in a previously received
		/// COUNTER.
		/// </summary>
		DeclineCounter,
		/// <summary>
		/// Defines a CANCEL to remove a calendar object, or instance(s) of a calendar object
		/// from a calendar user's calendar.
		/// </summary>
		Cancel,
		/// <summary>
		/// Defines a CANCEL to remove an ATTENDEE from the one, or all, instances of the
		/// calendar component.
		/// </summary>
		CancelAttendee,
		/// <summary>
		/// Defines a REQUEST to send an updated calendar component back to the ATTENDEE.
		/// </summary>
		Refresh,
		/// <summary>
		/// Defines a reply to remove an event from attendee calendar.
		/// </summary>
		Remove,
		/// <summary>
		/// Accepts a party member's counter proposal.
		/// </summary>
		AcceptCounter,
	}

	/// <summary>
	/// Describes what actions are message defined to.
	/// </summary>
	public enum ItipMessageObject
	{
		/// <summary>
		/// event
		/// </summary>
		Event,
		/// <summary>
		/// task
		/// </summary>
		Task,
		/// <summary>
		/// unknown
		/// </summary>
		UnsupportedObject,
	}

	/// <summary>
	/// Context flags defining context of message processing.
	/// </summary>
	[Flags]
	public enum ItipContextFlags
	{
		/// <summary>
		/// Defines, whether store should be updated by object changes from message or not.
		/// </summary>
		NoStoreUpdate = 0x0001,
	}

	/// <summary>
	/// Defines message context flags.
	/// </summary>
	[Flags]
	public enum ItipMessageFlags
	{
		/// <summary>
		/// Defines whether message is Outlook originated message or not. Outlook messages have slightly different properties (for reccurrence exceptions)
		/// that need to be respected.
		/// </summary>
		OutlookOriginated = 0x0001
	}
	/// <summary>
	/// Defines iTip item flags.
	/// </summary>
	[Flags]
	public enum ItipMessageItemFlags
	{
		/// <summary>
		/// Defines whether message is delegated to different address.
		/// </summary>
		Delegation = 0x0002,
		/// <summary>
		/// Set once the item was applied to the store, so it is not processed twice.
		/// </summary>
		SchedulingProcessed = 0x0008,
		/// <summary>
		/// Set when processing created a new schedule object rather than updating one.
		/// </summary>
		ObjectCreated = 0x0010,
	}

	/// <summary>
	/// iTIP method combined with its scope: All covers the whole series, Instance a single
	/// recurrence.
	/// </summary>
	public enum ItipType
	{
		PublishAll,
		PublishInstance,
		RequestAll,
		RequestInstance,
		RefreshAll,
		RefreshInstance,
		CancelAll,
		CancelInstance,
		Add,
		Reply,
		CounterAll,
		CounterInstance,
		DeclineCounterAll,
		DeclineCounterInstance,
		UnsupportedItipMessage
	}

	/// <summary>
	/// Schedule object store.
	/// </summary>
	public interface ItipStore
	{
		/// <summary>
		/// Looks up the master object; the overload with a UTC recurrence id finds a single
		/// instance.
		/// </summary>
		IScheduleObject FindScheduleObject(string uid);

		IScheduleObject FindScheduleObject(string uid, DateTime recurrenceIdUtc);

		/// <summary>
		/// Gets item with specified unique ID and all it's overridden items.
		/// </summary>
		/// <param name="uid"></param>
		/// <returns></returns>
		IEnumerable<IScheduleObject> FindAll(string uid);

		/// <remarks>
		/// After attachments are set (optional), store object is called to attach attachments
		/// from scheduling message that are of type event or task.
		/// </remarks>
		IScheduleObject AddScheduleObject(IScheduleObject item);

		/// <remarks>
		/// This method is called when item status is updated. Items that have updated status
		/// are completed and cancelled.
		/// </remarks>
		void RemoveScheduleObject(IScheduleObject item);
	}
}
