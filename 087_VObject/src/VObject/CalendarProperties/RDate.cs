using System;
using System.Linq;
using VObject.Parameters;
using VObject.CalendarParameters;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the list of date/times for a recurring calendar component.
	/// </summary>
	public class RDate : MultiDateTimeProperty
	{
		/// <summary>
		/// Constructs a recurrence day
		/// </summary>
		/// <param name="dateTimes">The recurrence day date/times</param>
		public RDate(params DateTime[] dateTimes)
			: base("RDATE", dateTimes)
		{
		}

		/// <summary>
		/// Constructs a recurrence day
		/// </summary>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTimes">The recurrence day date/times</param>
		public RDate(CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
			: base("RDATE", timeZone, dateTimes)
		{
		}

		/// <summary>
		/// Constructs a recurrence day
		/// </summary>
		/// <param name="parameters">The parameters</param>
		/// <param name="dateTimes">The recurrence day date/times</param>
		public RDate(ParameterCollection parameters, params DateTime[] dateTimes)
			: base("RDATE", parameters, dateTimes)
		{
		}

		/// <summary>
		/// Constructs a recurrence day
		/// </summary>
		/// <param name="parameters">The parameters</param>
		/// <param name="timeZone">The event time zone</param>
		/// <param name="dateTimes">The recurrence day date/times</param>
		public RDate(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
			: base("RDATE", parameters, timeZone, dateTimes)
		{
		}

		/// <summary>
		/// Constructs a recurrence day
		/// </summary>
		/// <param name="parameters">The recurrence day parameters</param>
		/// <param name="values">The recurrence day values</param>
		public RDate(ParameterCollection parameters, Value[] values)
			: base("RDATE", parameters, values)
		{
		}

		#region Overrides

		/// <summary>
		/// Determines whether a value is allowed by this property
		/// </summary>
		/// <param name="value">The property value to evaluate</param>
		/// <returns>True if the value is allowed; otherwise, false</returns>
		protected override bool IsAllowedValue(Value value)
		{
			// Periods are accepted on top of the date/time values the base allows, so one RDATE
			// may hold either kind.
			if (value is Period) return true;

			// Anything other than a Period falls back to the base date/time rules.
			return base.IsAllowedValue(value);
		}

		/// <summary>
		/// Indicates whether the property is specifing a date/time or periods
		/// </summary>
		public bool IsPeriods
		{
			// Only the first value is examined, so the result depends on what kind that value is.
			get { return Value is Period; }
		}

		/// <summary>
		/// The recurrence date/time periods. An exception is thrown if
		/// this property is not specifying periods.
		/// </summary>
		public Period[] Periods
		{
			get
			{
				// When the first value is a Period, OfType drops any non-Period values rather than
				// throwing.
				if (IsPeriods) return Values.OfType<Period>().ToArray();
				// Date/time RDATEs throw here instead of returning an empty array.
				throw new NotSupportedException();
			}
			set
			{
				// The Period[] converts to Value[] through array covariance before it is stored.
				var values = value;
				Values = values;
			}
		}

		#endregion
	}
}
