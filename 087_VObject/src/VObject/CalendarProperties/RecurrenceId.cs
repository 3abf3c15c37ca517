using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Represents the original value of the DTSTART property of the recurrence instance.
	/// </summary>
	public class RecurrenceId : DateTimeProperty
	{
		/// <summary>
		/// Constructs a recurrence ID
		/// </summary>
		/// <param name="dateTime">The recurrence ID date/time</param>
		public RecurrenceId(DateTime dateTime)
			: base("RECURRENCE-ID", dateTime)
		{
		}

		/// <summary>
		/// Constructs a recurrence ID
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The recurrence ID date/time</param>
		public RecurrenceId(CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("RECURRENCE-ID", timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs a recurrence ID from a given value
		/// </summary>
		/// <param name="parameters">The recurrence ID parameters</param>
		/// <param name="dateTime">The recurrence ID date/time</param>
		public RecurrenceId(ParameterCollection parameters, DateTime dateTime)
			: base("RECURRENCE-ID", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs a recurrence ID from a given value
		/// </summary>
		/// <param name="parameters">The recurrence ID parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The recurrence ID date/time</param>
		public RecurrenceId(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("RECURRENCE-ID", parameters, timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs a recurrence ID from a given value
		/// </summary>
		/// <param name="parameters">The recurrence ID parameters</param>
		/// <param name="value">The recurrence ID value</param>
		public RecurrenceId(ParameterCollection parameters, Value value)
			: base("RECURRENCE-ID", parameters, value)
		{
		}
	}
}
