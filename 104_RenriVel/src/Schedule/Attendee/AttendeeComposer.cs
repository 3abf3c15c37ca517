/*
 * Holds one attendee's scheduling details as a mutable object behind IAttendee, with each property
 * a plain get/set over its own private field. The shorter constructor and the copy constructor
 * both chain to the full constructor, so its null check on attendeeAddress runs on every
 * construction path. The AttendeeAddress setter repeats that check, so the address stays non-null
 * for the object's whole life. The copy constructor stores the other attendee's references as they
 * are, so its arrays and value objects are shared with the source rather than cloned.
 */
using System;
using System.Runtime.CompilerServices;
using RenriVel.Contact;

namespace RenriVel.Schedule.Attendee
{
	public class AttendeeComposer : IAttendee
	{
		/// <summary>
		/// Only attendeeAddress is validated here; every other argument, including null arrays, a
		/// null contact or a null scheduleStatus, is stored exactly as given.
		/// </summary>
		public AttendeeComposer( IContact contact,
		                        string displayName,
		                        Uri attendeeAddress,
		                        AttendeeType type,
		                        AttendeeRole role,
		                        AttendeePartStatus partStatus,
		                        bool rsvp,
		                        Uri[] delegatedTo,
		                        Uri[] delegatedFrom,
		                        Uri sentBy,
		                        int lastSequence,
		                        DateTime lastDtStamp,
		                        string scheduleStatus,
		                        ScheduleAgent scheduleAgent )
		{
			if(attendeeAddress == null)
			{
				throw new ArgumentNullException("attendeeAddress");
			}

			this.contact = contact;
			this.displayName = displayName;
			this.attendeeAddress = attendeeAddress;
			this.type = type;
			this.role = role;
			this.partStatus = partStatus;
			this.rsvp = rsvp;
			this.delegatedTo = delegatedTo;
			this.delegatedFrom = delegatedFrom;
			this.sentBy = sentBy;
			this.lastSequence = lastSequence;
			this.lastDtStamp = lastDtStamp;
			this.scheduleStatus = scheduleStatus;
			this.scheduleAgent = scheduleAgent;
		}
		
		/// <summary>
		/// Chains to the full constructor with an empty scheduleStatus and ScheduleAgent.Server as
		/// the agent.
		/// </summary>
		public AttendeeComposer( IContact contact,
		                        string displayName,
		                        Uri attendeeAddress,
		                        AttendeeType type,
		                        AttendeeRole role,
		                        AttendeePartStatus partStatus,
		                        bool rsvp,
		                        Uri[] delegatedTo,
		                        Uri[] delegatedFrom,
		                        Uri sentBy,
		                        int lastSequence,
		                        DateTime lastDtStamp ) : this(contact, displayName,attendeeAddress, type, role, partStatus, rsvp, delegatedTo, delegatedFrom, sentBy, lastSequence, lastDtStamp, string.Empty, ScheduleAgent.Server )
		{}
		
		/// <summary>
		/// A null attendee fails with NullReferenceException while the chained arguments are being
		/// read. A source whose AttendeeAddress is null is rejected with ArgumentNullException by
		/// the full constructor.
		/// </summary>
		public AttendeeComposer( IAttendee attendee ) : this( attendee.Contact, attendee.DisplayName, attendee.AttendeeAddress, attendee.Type, attendee.Role, attendee.PartStatus, attendee.Rsvp, attendee.DelegatedTo, attendee.DelegatedFrom, attendee.SentBy, attendee.LastSequence, attendee.LastDtStamp, attendee.ScheduleStatus, attendee.ScheduleAgent )
		{
			
		}
		
		#region IAttendee Members

		public IContact Contact
		{
			get
			{
				return this.contact;
			}
			set
			{
				this.contact = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				this.displayName = value;
			}
		}

		public Uri AttendeeAddress
		{
			get
			{
				return this.attendeeAddress;
			}
			// Throwing on null keeps the same non-null address rule that the constructor enforces.
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}
				this.attendeeAddress = value;
			}
		}

		public AttendeeType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public AttendeeRole Role
		{
			get
			{
				return this.role;
			}
			set
			{
				this.role = value;
			}
		}

		public AttendeePartStatus PartStatus
		{
			get
			{
				return this.partStatus;
			}
			set
			{
				this.partStatus = value;
			}
		}

		public bool Rsvp
		{
			get
			{
				return this.rsvp;
			}
			set
			{
				this.rsvp = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself, so a caller that changes its elements also
		/// changes this attendee's data.
		/// </summary>
		public Uri[] DelegatedTo
		{
			get
			{
				return this.delegatedTo;
			}
			set
			{
				this.delegatedTo = value;
			}
		}

		public Uri[] DelegatedFrom
		{
			get
			{
				return this.delegatedFrom;
			}
			set
			{
				this.delegatedFrom = value;
			}
		}

		public Uri SentBy
		{
			get
			{
				return this.sentBy;
			}
			set
			{
				this.sentBy = value;
			}
		}

		/// <summary>
		/// No range check is made, so negative sequence numbers are stored unchanged.
		/// </summary>
		public int LastSequence
		{
			get
			{
				return this.lastSequence;
			}
			set
			{
				this.lastSequence = value;
			}
		}

		public DateTime LastDtStamp
		{
			get
			{
				return this.lastDtStamp;
			}
			set
			{
				this.lastDtStamp = value;
			}
		}

		public string ScheduleStatus
		{
			get
			{
				return this.scheduleStatus;
			}
			set
			{
				this.scheduleStatus = value;
			}
		}

		public ScheduleAgent ScheduleAgent
		{
			get
			{
				return this.scheduleAgent;
			}
			set
			{
				this.scheduleAgent = value;
			}
		}

		#endregion
		/// <summary>
		/// These fields are written only by the full constructor and the property setters;
		/// attendeeAddress is the only one guarded against null.
		/// </summary>
		private IContact contact;
		private string displayName;
		private Uri attendeeAddress;
		private AttendeeType type;
		private AttendeeRole role;
		private AttendeePartStatus partStatus;
		private bool rsvp;
		private Uri[] delegatedTo;
		private Uri[] delegatedFrom;
		private Uri sentBy;
		private int lastSequence;
		private DateTime lastDtStamp;
		private string scheduleStatus;
		private ScheduleAgent scheduleAgent;
	}
}
