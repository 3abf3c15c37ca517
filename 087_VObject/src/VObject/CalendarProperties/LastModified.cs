using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The date and time the information associated with the calendar component was last revised, in UTC.
	/// </summary>
	public class LastModified : UtcDateTimeProperty
	{
		/// <summary>
		/// Constructs the last modified property
		/// </summary>
		/// <param name="dateTime">The last modification date/time</param>
		public LastModified(DateTime dateTime)
			: base("LAST-MODIFIED", dateTime)
		{
		}

		/// <summary>
		/// Constructs the last modified property
		/// </summary>
		/// <param name="parameters">The modification date/time parameters</param>
		/// <param name="dateTime">The last modification date/time</param>
		public LastModified(ParameterCollection parameters, DateTime dateTime)
			: base("LAST-MODIFIED", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs the last modified property
		/// </summary>
		/// <param name="parameters">The modification date/time parameters</param>
		/// <param name="value">The last modification value</param>
		public LastModified(ParameterCollection parameters, Value value)
			: base("LAST-MODIFIED", parameters, value)
		{
		}
	}
}
