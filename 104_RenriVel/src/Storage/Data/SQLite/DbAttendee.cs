using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Contains information about calendar item attendee. Thin wrapper upon <see cref="Attendee"/>.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Reviewed")]
	internal class DbAttendee : Attendee
	{
		/// <summary>
		/// Left null if a constructor is given null; nothing here checks it.
		/// </summary>
		internal DbScheduleRepositoryItem parentItem;

		/// <summary>
		/// Constructs a new instance of <see cref="DbAttendee"/>
		/// </summary>
		/// <param name="oid">Item object id.</param>
		/// <param name="parentItem">Parent item (schedule item)</param>
		/// <param name="item">Source item</param>
		public DbAttendee(ulong oid, DbScheduleRepositoryItem parentItem, IAttendee item)
			:base(oid, item)
		{
			this.parentItem = parentItem;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="DbAttendee"/>
		/// </summary>
		/// <param name="oid">Item object id.</param>
		/// <param name="parentItem">Parent item (schedule item)</param>
		/// <param name="item">Source item</param>
		public DbAttendee(ulong oid, DbScheduleRepositoryItem parentItem, Attendee item)
			: base(oid, item)
		{
			this.parentItem = parentItem;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="DbAttendee"/>
		/// </summary>
		/// <param name="oid">Item object id.</param>
		/// <param name="parentItem">Parent item (schedule item)</param>
		/// <param name="flags">Flags</param>
		/// <param name="contactId">Contact id</param>
		/// <param name="displayName">Display name</param>
		/// <param name="attendeeAddress">Address</param>
		/// <param name="type">Attendee type</param>
		/// <param name="role">Attendee role</param>
		/// <param name="partStatus">Attendee participation status</param>
		/// <param name="delegatedTo">Delegated to (URI of all attendees)</param>
		/// <param name="delegatedFrom">Delegated from (URI of all atteendees)</param>
		/// <param name="sentBy">Sent by (URI of attendee)</param>
		/// <param name="lastSequence">Last sequence</param>
		/// <param name="lastDtStamp">Time last responded</param>
		/// <param name="scheduleStatus">Schedule status</param>
		/// <param name="scheduleAgent">Scheduling agent</param>
		public DbAttendee(ulong oid, DbScheduleRepositoryItem parentItem, AttendeeObjectFlags flags,
					ulong contactId, string displayName, Uri attendeeAddress,
					AttendeeType type, AttendeeRole role, AttendeePartStatus partStatus,
					Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy,
					int lastSequence, DateTime lastDtStamp, string scheduleStatus,
					ScheduleAgent scheduleAgent)
			: base(oid, flags, contactId, displayName, attendeeAddress, type, role, partStatus, delegatedTo,
					delegatedFrom, sentBy, lastSequence, lastDtStamp, scheduleStatus, scheduleAgent)
		{
			this.parentItem = parentItem;
		}
	}
}
