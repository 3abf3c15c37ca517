using System;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Contains information about calendar item attendee.
	/// </summary>
	public class Attendee : RepositoryItem
	{
		#region Class variables
		private ulong contactId;
		private string displayName;
		private Uri attendeeAddress;
		private AttendeeType type;
		private AttendeeRole role;
		private AttendeePartStatus partStatus;
		private Uri[] delegatedTo;
		private Uri[] delegatedFrom;
		private Uri sentBy;
		private int lastSequence;
		private DateTime lastDtStamp;
		private string scheduleStatus;
		private ScheduleAgent scheduleAgent;
		private AttendeeObjectFlags flags;
		#endregion

		#region Contructors and initializers
		/// <summary>
		/// Constructs a new instance of <see cref="Attendee"/>.
		/// </summary>
		/// <param name="oid">Item object id.</param>
		/// <param name="item">Source item</param>
		public Attendee(ulong oid, Attendee item)
			: this(oid, item.Flags, item.ContactId, item.DisplayName, item.AttendeeAddress, item.Type, item.Role,
					item.PartStatus, item.DelegatedTo, item.DelegatedFrom, item.SentBy, item.LastSequence,
					item.LastDtStamp, item.ScheduleStatus, item.ScheduleAgent)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="Attendee"/>.
		/// </summary>
		/// <param name="oid">Item object id.</param>
		/// <param name="item">Source item</param>
		public Attendee(ulong oid, IAttendee item)
			: base(oid)
		{
			flags = item.Rsvp ? AttendeeObjectFlags.Rsvp : AttendeeObjectFlags.None;

			// Only a ContactItem gives a stored contact oid; for any other contact type the
			// contact id stays 0.
			ContactItem contactItem = item.Contact as ContactItem;

			if (contactItem != null) {
				contactId = contactItem.DataObject.Oid;
			}

			displayName = item.DisplayName;
			attendeeAddress = item.AttendeeAddress;
			type = item.Type;
			role = item.Role;
			partStatus = item.PartStatus;
			// The delegation arrays are stored by reference, so later changes to them show up in
			// this item.
			delegatedTo = item.DelegatedTo;
			delegatedFrom = item.DelegatedFrom;
			sentBy = item.SentBy;
			lastSequence = item.LastSequence;
			lastDtStamp = item.LastDtStamp;
			scheduleStatus = item.ScheduleStatus;
			scheduleAgent = item.ScheduleAgent;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="Attendee"/>.
		/// </summary>
		public Attendee(ulong oid, AttendeeObjectFlags flags,
					ulong contactId, string displayName, Uri attendeeAddress,
					AttendeeType type, AttendeeRole role, AttendeePartStatus partStatus,
					Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy,
					int lastSequence, DateTime lastDtStamp, string scheduleStatus,
					ScheduleAgent scheduleAgent)
			: base(oid)
		{
			this.flags = flags;
			this.contactId = contactId;
			this.displayName = displayName;
			this.attendeeAddress = attendeeAddress;
			this.type = type;
			this.role = role;
			this.partStatus = partStatus;
			this.delegatedTo = delegatedTo;
			this.delegatedFrom = delegatedFrom;
			this.sentBy = sentBy;
			this.lastSequence = lastSequence;
			this.lastDtStamp = lastDtStamp;
			this.scheduleStatus = scheduleStatus;
			this.scheduleAgent = scheduleAgent;
		}
		#endregion

		/// <summary>
		/// Flags.
		/// </summary>
		public AttendeeObjectFlags Flags {
			get { return flags; }
			set { flags = value; }
		}

		/// <summary>
		/// Contact id.
		/// </summary>
		public ulong ContactId {
			get { return contactId; }
			set { contactId = value; }
		}

		/// <summary>
		/// Display name.
		/// </summary>
		public string DisplayName {
			get { return displayName; }
			set { displayName = value; }
		}

		/// <summary>
		/// Address of the attendee.
		/// </summary>
		public Uri AttendeeAddress {
			get { return attendeeAddress; }
			set { attendeeAddress = value; }
		}

		/// <summary>
		/// Attendee type.
		/// </summary>
		public AttendeeType Type {
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Attendee role.
		/// </summary>
		public AttendeeRole Role {
			get { return role; }
			set { role = value; }
		}

		/// <summary>
		/// Attendee participation status.
		/// </summary>
		public AttendeePartStatus PartStatus {
			get { return partStatus; }
			set { partStatus = value; }
		}

		/// <summary>
		/// Delegated to.
		/// </summary>
		public Uri[] DelegatedTo {
			get { return delegatedTo; }
			set { delegatedTo = value; }
		}

		/// <summary>
		/// Delegated from.
		/// </summary>
		public Uri[] DelegatedFrom {
			get { return delegatedFrom; }
			set { delegatedFrom = value; }
		}

		/// <summary>
		/// Sent by.
		/// </summary>
		public Uri SentBy {
			get { return sentBy; }
			set { sentBy = value; }
		}

		/// <summary>
		/// Last sequence.
		/// </summary>
		public int LastSequence {
			get { return lastSequence; }
			set { lastSequence = value; }
		}

		/// <summary>
		/// Time last responded.
		/// </summary>
		public DateTime LastDtStamp {
			get { return lastDtStamp; }
			set { lastDtStamp = value; }
		}

		/// <summary>
		/// Schedule status.
		/// </summary>
		public string ScheduleStatus {
			get { return scheduleStatus; }
			set { scheduleStatus = value; }
		}

		/// <summary>
		/// Scheduling agent.
		/// </summary>
		public ScheduleAgent ScheduleAgent {
			get { return scheduleAgent; }
			set { scheduleAgent = value; }
		}

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			return new Attendee(0, Flags, ContactId, DisplayName, AttendeeAddress, Type, Role, PartStatus,
								DelegatedTo, DelegatedFrom, SentBy, LastSequence, LastDtStamp, ScheduleStatus,
								ScheduleAgent);
		}
	}
}
