using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// An event start date.
	/// </summary>
	public class DtStart : DateTimeProperty
	{
		/// <summary>
		/// Constructs an start date/time
		/// </summary>
		/// <param name="dateTime">The start date/time value</param>
		public DtStart(DateTime dateTime)
			: base("DTSTART", dateTime)
		{
		}

		/// <summary>
		/// Constructs an start date/time
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The start date/time value</param>
		public DtStart(CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DTSTART", timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs an start date/time from a given value
		/// </summary>
		/// <param name="parameters">The start date/time parameters</param>
		/// <param name="dateTime">The start date/time value</param>
		public DtStart(ParameterCollection parameters, DateTime dateTime)
			: base("DTSTART", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs an start date/time from a given value
		/// </summary>
		/// <param name="parameters">The start date/time parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The start date/time value</param>
		public DtStart(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DTSTART", parameters, timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs an start date/time from a given value
		/// </summary>
		/// <param name="parameters">The start date/time parameters</param>
		/// <param name="value">The start date/time value</param>
		public DtStart(ParameterCollection parameters, Value value)
			: base("DTSTART", parameters, value)
		{
		}
	}
}
