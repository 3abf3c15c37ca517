using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Percent completion of a to-do.
	/// </summary>
	public class PercentComplete : IntegerProperty
	{
		/// <summary>
		/// Constructs a percent complete
		/// </summary>
		/// <param name="percent">The percentage value</param>
		public PercentComplete(int percent)
			: base("PERCENT-COMPLETE", percent)
		{
		}

		/// <summary>
		/// Constructs a percent complete
		/// </summary>
		/// <param name="parameters">The percent complete parameters</param>
		/// <param name="percent">The percentage value</param>
		public PercentComplete(ParameterCollection parameters, int percent)
			: base("PERCENT-COMPLETE", parameters, percent)
		{
		}

		/// <summary>
		/// Constructs a percent complete from a given value
		/// </summary>
		/// <param name="parameters">The percent complete parameters</param>
		/// <param name="value">Teh percentage value</param>
		public PercentComplete(ParameterCollection parameters, Value value)
			: base("PERCENT-COMPLETE", parameters, value)
		{
		}

		/// <summary>
		/// The percentage value
		/// </summary>
		public int Percent
		{
			// Delegates to the integer value; the range is not checked here, so values outside 0
			// to 100 are accepted.
			get { return IntegerValue; }
			set { IntegerValue = value; }
		}
	}
}
