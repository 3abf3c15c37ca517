using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The date and time that the instance of the iCalendar object was created, in UTC.
	/// </summary>
	public class DtStamp : UtcDateTimeProperty
	{
		/// <summary>
		/// Constructs a timestamp
		/// </summary>
		/// <param name="dateTime">The timestamp value</param>
		public DtStamp(DateTime dateTime)
			: base("DTSTAMP", dateTime)
		{
		}

		/// <summary>
		/// Constructs a timestamp from a given date and time
		/// </summary>
		/// <param name="parameters">The timestamp parameters</param>
		/// <param name="dateTime">The timestamp value</param>
		public DtStamp(ParameterCollection parameters, DateTime dateTime)
			: base("DTSTAMP", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs a timestamp from a given date and time value
		/// </summary>
		/// <param name="parameters">The timestamp parameters</param>
		/// <param name="value">The timestamp value</param>
		public DtStamp(ParameterCollection parameters, Value value)
			: base("DTSTAMP", parameters, value)
		{
		}
	}
}
