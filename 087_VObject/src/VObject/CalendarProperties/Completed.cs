using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Represents the date and time that a to-do was actually completed, in Coordinated Universal Time (UTC).
	/// </summary>
	public class Completed : UtcDateTimeProperty
	{
		/// <summary>
		/// Constructs a Completed property
		/// </summary>
		/// <param name="dateTime">The completed date and time</param>
		public Completed(DateTime dateTime)
			: base("COMPLETED", dateTime)
		{
		}

		/// <summary>
		/// Constructs a Completed property
		/// </summary>
		/// <param name="parameters">The completed date and time parameters</param>
		/// <param name="dateTime">The completed date and time</param>
		public Completed(ParameterCollection parameters, DateTime dateTime)
			: base("COMPLETED", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs a Completed property from a given value
		/// </summary>
		/// <param name="parameters">The property parameters</param>
		/// <param name="value">The completed property value</param>
		public Completed(ParameterCollection parameters, Value value)
			: base("COMPLETED", parameters, value)
		{
		}
	}
}
