using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A period of time.
	/// </summary>
	public class Duration : Property
	{
		/// <summary>
		/// Constructs a time period
		/// </summary>
		/// <param name="duration">The duration of the time period</param>
		public Duration(TimeSpan duration)
			: base("DURATION", new VObject.Values.Duration(duration))
		{
		}

		/// <summary>
		/// Constructs a time period
		/// </summary>
		/// <param name="parameters">The duration parameters</param>
		/// <param name="duration">The duration of the time period</param>
		public Duration(ParameterCollection parameters, TimeSpan duration)
			: base("DURATION", parameters, new VObject.Values.Duration(duration))
		{
		}

		/// <summary>
		/// Constructs a time period
		/// </summary>
		/// <param name="parameters">The duration parameters</param>
		/// <param name="value">The duration value</param>
		public Duration(ParameterCollection parameters, Value value)
			: base("DURATION", parameters, value)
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
			// Only a Duration value is accepted, which lets DurationValue cast without a type
			// check.
			return value is VObject.Values.Duration;
		}

		#endregion

		/// <summary>
		/// The duration of the time period
		/// </summary>
		public TimeSpan DurationValue
		{
			// The cast holds because IsAllowedValue admits nothing but Duration.
			get { return ((VObject.Values.Duration)Value).Value; }
			// Replaces the whole value object instead of changing the old one in place.
			set { Value = new VObject.Values.Duration(value); }
		}
	}
}
