using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The date and time that the information associated with the calendar component was created, in UTC.
	/// </summary>
	public class Created : UtcDateTimeProperty
	{
		/// <summary>
		/// Constructs a creation date and time
		/// </summary>
		/// <param name="dateTime">The creation date and time</param>
		public Created(DateTime dateTime)
			: base("CREATED", dateTime)
		{
		}

		/// <summary>
		/// Constructs a creation date and time
		/// </summary>
		/// <param name="parameters">The parameters of created</param>
		/// <param name="dateTime">The creation date and time</param>
		public Created(ParameterCollection parameters, DateTime dateTime)
			: base("CREATED", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs a creation date and time
		/// </summary>
		/// <param name="parameters">The parameters of created</param>
		/// <param name="value">The created value</param>
		public Created(ParameterCollection parameters, Value value)
			: base("CREATED", parameters, value)
		{
		}
	}
}
