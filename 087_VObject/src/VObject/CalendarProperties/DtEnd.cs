using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// An event end date.
	/// </summary>
	public class DtEnd : DateTimeProperty
	{
		/// <summary>
		/// Constructs an end date/time
		/// </summary>
		/// <param name="dateTime">The end date/time value</param>
		public DtEnd(DateTime dateTime)
			: base("DTEND", dateTime)
		{
		}

		/// <summary>
		/// Constructs an end date/time
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The end date/time value</param>
		public DtEnd(CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DTEND", timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs an end date/time from a given value
		/// </summary>
		/// <param name="parameters">The end date/time parameters</param>
		/// <param name="dateTime">The end date/time value</param>
		public DtEnd(ParameterCollection parameters, DateTime dateTime)
			: base("DTEND", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs an end date/time from a given value
		/// </summary>
		/// <param name="parameters">The end date/time parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The end date/time value</param>
		public DtEnd(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DTEND", parameters, timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs an end date/time from a given value
		/// </summary>
		/// <param name="parameters">The end date/time parameters</param>
		/// <param name="value">The end date/time value</param>
		public DtEnd(ParameterCollection parameters, Value value)
			: base("DTEND", parameters, value)
		{
		}
	}
}
