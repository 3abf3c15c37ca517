using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A rule describing how a recurring event repeates.
	/// </summary>
	public class RRule : Property
	{
		/// <summary>
		/// Constructs a recurrence rule
		/// </summary>
		/// <param name="value">The recurrence value</param>
		public RRule(Recur value)
			: base("RRULE", value)
		{
		}

		/// <summary>
		/// Constructs a recurrence rule
		/// </summary>
		/// <param name="parameters">The recurrence parameters</param>
		/// <param name="value">The recurrence value</param>
		public RRule(ParameterCollection parameters, Recur value)
			: base("RRULE", parameters, value)
		{
		}

		/// <summary>
		/// Constructs a recurrence rule from a given value
		/// </summary>
		/// <param name="parameters">The recurrence parameters</param>
		/// <param name="value">The recurrence value</param>
		public RRule(ParameterCollection parameters, Value value)
			: base("RRULE", parameters, value)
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
			// Only a Recur value is accepted; the Rule getter casts on that basis.
			return value is Recur;
		}

		#endregion

		/// <summary>
		/// The recurrence rule
		/// </summary>
		public Recur Rule
		{
			// The cast holds because IsAllowedValue admits only Recur.
			get { return (Recur)Value; }
			// Goes through the Value setter, so the Recur check above applies.
			set { Value = value; }
		}
	}
}
