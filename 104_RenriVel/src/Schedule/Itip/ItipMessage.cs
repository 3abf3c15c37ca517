using System;
using RenriVel.VObject;
using System.Collections.Generic;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// Holds one received scheduling message: its type, flags, object kind, uid, the parsed master
	/// item and child items, and the calendar they were parsed from. Only code in this assembly can
	/// build one or change its type and flags.
	/// </summary>
	public class ItipMessage
	{
		private ItipContext context;
		private ItipType type;
		private ItipMessageFlags flags;
		private ItipMessageObject objectType;
		private string uid;
		private ItipMessageItem masterItem;
		private ICollection<ItipMessageItem> items;
		private Calendar calendar;

		/// <summary>
		/// Stores every argument as given, with no null checks; the items collection is kept by
		/// reference, so changes to it by the caller show through Items.
		/// </summary>
		internal ItipMessage( ItipContext context,
		                     ItipType type,
		                     ItipMessageFlags flags,
		                     ItipMessageObject objectType,
		                     string uid,
		                     ItipMessageItem masterItem,
		                     ICollection<ItipMessageItem> items,
		                     Calendar calendar )
		{
			this.context = context;
			this.type = type;
			this.flags = flags;
			this.objectType = objectType;
			this.uid = uid;
			this.masterItem = masterItem;
			this.items = items;
			this.calendar = calendar;
		}

		/// <summary>
		/// Gets the context in which this message was received. This is only relevant for messages that were already handled
		/// and includes backreferences to items in the users calendar.
		/// </summary>
		/// <value>The context.</value>
		public ItipContext Context
		{
			get { return this.context; }
		}

		/// <summary>
		/// Gets the type of the message received and internally handled.
		/// </summary>
		/// <value>The type.</value>
		public ItipType Type
		{
			get { return this.type; }
			// Internal setters on Type and Flags let the handling code record how the message was
			// processed after construction.
			internal set { this.type = value; }
		}

		/// <summary>
		/// Gets the flags for this message.
		/// </summary>
		/// <value>The flags.</value>
		public ItipMessageFlags Flags
		{
			get { return this.flags; }
			internal set { this.flags = value; }
		}

		/// <summary>
		/// Gets the type of the object that was received.
		/// </summary>
		/// <value>The type of the object.</value>
		public ItipMessageObject ObjectType
		{
			get { return this.objectType; }
		}

		/// <summary>
		/// Gets the uid of the incoming message.
		/// </summary>
		/// <value>The uid.</value>
		public string Uid
		{
			get { return this.uid; }
		}

		/// <summary>
		/// Gets the master item as declared in message. This has to be parsed from
		/// <see cref="Calendar"/> and always reflects the current state of the handled
		/// message. While <see cref="Calendar"/> hold the entire calendar from the message,
		/// this object just holds the parsed information we are interested in.
		/// </summary>
		/// <value>The master item.</value>
		public ItipMessageItem MasterItem
		{
			get { return this.masterItem; }
		}

		/// <summary>
		/// Gets all children for this item. As far as the itip message received is a attendee update
		/// there could be something to update and these changes must be applyed.
		/// </summary>
		/// <value>The items.</value>
		public ICollection<ItipMessageItem> Items
		{
			get { return this.items; }
		}

		/// <summary>
		/// Gets the calendar for this itip message received. The <see cref="Calendar"/> holds
		/// all information handled. The itip message received is completly stored into the calendar
		/// and then parsed. The calendar is always the base and holds the changes resulting into the message.
		/// </summary>
		/// <value>The calendar.</value>
		public Calendar Calendar
		{
			get { return this.calendar; }
		}

		/// <summary>
		/// Builds a new instance on every read, with an empty uid and null context, master item,
		/// items and calendar; callers must check Type before touching those members.
		/// </summary>
		public static ItipMessage UnsupportedMessageResult
		{
			get 
			{
				// Event is passed as the object type only because the constructor needs a value.
				return new ItipMessage( null,
				                       ItipType.UnsupportedItipMessage,
				                       ItipMessageFlags.None,
				                       ItipMessageObject.Event,
				                       "",
				                       null,
				                       null,
				                       null );
			}
		}
	}
}
