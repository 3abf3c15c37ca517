using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the list of date/times exceptions for a recurring calendar component.
	/// </summary>
	public class ExDate : MultiDateTimeProperty
	{
		/// <summary>
		/// Constructs an exception day
		/// </summary>
		/// <param name="dateTimes">The exception day date/times</param>
		public ExDate(params DateTime[] dateTimes)
			: base("EXDATE", dateTimes)
		{
		}

		/// <summary>
		/// Constructs an exception day
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTimes">The exception day date/times</param>
		public ExDate(CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
			: base("EXDATE", timeZone, dateTimes)
		{
		}

		/// <summary>
		/// Constructs an exception day
		/// </summary>
		/// <param name="parameters">The parameters</param>
		/// <param name="dateTimes">The exception day date/times</param>
		public ExDate(ParameterCollection parameters, params DateTime[] dateTimes)
			: base("EXDATE", parameters, dateTimes)
		{
		}

		/// <summary>
		/// Constructs an exception day
		/// </summary>
		/// <param name="parameters">The parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTimes">The exception day date/times</param>
		public ExDate(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
			: base("EXDATE", parameters, timeZone, dateTimes)
		{
		}

		/// <summary>
		/// Constructs an exception day
		/// </summary>
		/// <param name="parameters">The exception day parameters</param>
		/// <param name="values">The exception day values</param>
		public ExDate(ParameterCollection parameters, Value[] values)
			: base("EXDATE", parameters, values)
		{
		}
	}
}
