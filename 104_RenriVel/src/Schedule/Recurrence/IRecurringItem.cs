namespace RenriVel.Schedule.Recurrence
{
	using System;
	using System.Linq;
	using System.Collections.Generic;

	using RenriVel.ComponentModel;
	using RenriVel.iCalendar;


	///  <remarks>
	/// 
	/// Interface used for most types of events. e.g. message, part, post, agenda.
	///  
	/// Reccurring item interface provides property "Recurrence" containing definition of repetition used with reccurring items.
	/// In addition to reccurring items, some items can be marked as occurrences or exceptions. Occurrence must not contain their
	/// own reccurency rules; they are stored in exception object.
	/// 
	/// Non-reccuring items contain single values in Start, End, RecurrenceId.
	/// 
	/// Reccuring items provide their recurrency rules in object "Recurrence", implementing IRecurrenceRule interface.
	/// 
	/// Item exceptions provide values for "start", "end" and "recurrenceId". They also contain reference to their parent item in ParentItem property.
	/// Parent items also contain collection of children items in their "Children" property (List<ISchedulable>). Exceptions should
	/// not contain their own recurring rules. All recurring rules should be stored directly in parent item.
	/// 
	/// All these properties are used by Schedule component (ITask and IEvent). The common logic shared for ITask and IEvent is stored in
	/// RecurringItem component, that is used for containing actual values and has all logic for handling them correctly. RecurringItem
	/// also handles serialization and deserialization of these items to and from iCalendar.
	/// 
	/// Each item has different, time to time identical set of properties. For example task adds property "Over Due" and specific rules
	/// for date calculation. This is why it is so important to keep chain of original component of the recurrency and use it when
	/// generation SchedulableData which is being used for iCalendar generation. This an important step in iCalendar generation.
	///  
	/// 
	/// </remarks>
	public interface IRecurringItem
    {
		/// <summary>
		/// Gets or sets the UTC start date time of the item.
		/// </summary>
		DateTime Start { get; set; }
		/// <summary>
		/// Gets or sets the UTC start date time of the item.
		/// </summary>
		DateTime StartUtc { get; set; }
		/// <summary>
		/// Gets or sets the start date time as local.
		/// </summary>
		DateTime StartLocal { get; set; }
		/// <summary>
		/// The start time zone is kept apart from the end zone, since they may differ.
		/// </summary>
		TimeZoneInfo StartTimeZone { get; set; }
		/// <summary>
		/// Gets or sets the UTC end date time of the item.
		/// </summary>
        DateTime End { get; set; }
		/// <summary>
		/// Gets or sets the UTC end date time of the item.
		/// </summary>
		DateTime EndUtc { get; set; }
		/// <summary>
		/// Gets or sets the end date time as local;
		/// </summary>
		DateTime EndLocal { get; set; }
		TimeZoneInfo EndTimeZone { get; set; }

		/// <summary>
		/// Gets parent item for exception or overridden occurrences. Parent item should not
		/// contain recurring properties and should not contain SCHEDULING-SENT-BY properties indicating
		/// delegation of the event. Parent item is used for calculating derivative values (computed fields).
		/// </summary>
		IRecurringItem ParentItem { get; }
		/// <summary>
		/// Gets item type.
		/// </summary>
		RecurringItemType Type { get; }
		/// <summary>
		/// Gets the item's recurrence rule; null if item does not recur.
		/// </summary>
        IRecurrenceRule Recurrence { get; }
		/// <summary>
		/// Gets or sets recurrence identificator of the item. If the item is an overridden item,
		/// identifies the overridden item.
		/// </summary>
		DateTime RecurrenceId { get; set; }
		/// <summary>
		/// Gets or sets UTC date time-value of the item; used when a certain time period is represented.
		/// </summary>
		DateTime RecurrenceIdUtc { get; set; }
		/// <summary>
		/// Zone in which RecurrenceId was expressed; it is needed to match instances across
		/// time-zone changes.
		/// </summary>
		TimeZoneInfo RecurrenceIdTimeZone { get; set; }
    }

    /// <summary>
    /// Type of the item.
    /// </summary>
    public enum RecurringItemType
    {
        /// <summary>
        /// Single/Non-reccuring item.
        /// </summary>
        Single,
        /// <summary>
        /// Recurring item.
        /// </summary>
        Recurring,
        /// <summary>
        /// RecurrenceItem occurrence containing calculated record values.
        /// </summary>
        Occurrence,
        /// <summary>
        /// Recurring exception item. Contains custom record values.
        /// </summary>
        Overridden
    }
}
