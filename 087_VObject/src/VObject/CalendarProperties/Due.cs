using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The date or date/time by which a to-do is expected to be completed.
	/// </summary>
	public class Due : DateTimeProperty
	{
		/// <summary>
		/// Constructs a due date/time
		/// </summary>
		/// <param name="dateTime">The due date/time value</param>
		public Due(DateTime dateTime)
			: base("DUE", dateTime)
		{
		}

		/// <summary>
		/// Constructs a due date/time
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The due date/time value</param>
		public Due(CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DUE", timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs a due date/time from a given value
		/// </summary>
		/// <param name="parameters">The due date/time parameters</param>
		/// <param name="dateTime">The due date/time value</param>
		public Due(ParameterCollection parameters, DateTime dateTime)
			: base("DUE", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs a due date/time from a given value
		/// </summary>
		/// <param name="parameters">The due date/time parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTime">The due date/time value</param>
		public Due(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
			: base("DUE", parameters, timeZone, dateTime)
		{
		}

		/// <summary>
		/// Constructs a due date/time from a given value
		/// </summary>
		/// <param name="parameters">The due date/time parameters</param>
		/// <param name="value">The due date/time value</param>
		public Due(ParameterCollection parameters, Value value)
			: base("DUE", parameters, value)
		{
		}
	}
}
