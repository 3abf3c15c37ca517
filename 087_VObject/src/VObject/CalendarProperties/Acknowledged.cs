using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	// NOT OFFICIALLY PART OF RFC

	/// <summary>
	/// A proprietary Microsoft alarm acknowledgement property.
	/// </summary>
	public class Acknowledged : UtcDateTimeProperty
	{
		/// <summary>
		/// Constructs an acknowledged property
		/// </summary>
		/// <param name="dateTime">The acknowledgement date</param>
		public Acknowledged(DateTime dateTime)
			: base("ACKNOWLEDGED", dateTime)
		{
		}

		/// <summary>
		/// Constructs an acknowledged property
		/// </summary>
		/// <param name="parameters">The acknowledgement parameters</param>
		/// <param name="dateTime">The acknowledgement date</param>
		public Acknowledged(ParameterCollection parameters, DateTime dateTime)
			: base("ACKNOWLEDGED", parameters, dateTime)
		{
		}

		/// <summary>
		/// Constructs an acknowledged property from a given value
		/// </summary>
		/// <param name="parameters">The acknowledgement parameters</param>
		/// <param name="value">The acknowledgement value</param>
		public Acknowledged(ParameterCollection parameters, Value value)
			: base("ACKNOWLEDGED", parameters, value)
		{
		}
	}
}
