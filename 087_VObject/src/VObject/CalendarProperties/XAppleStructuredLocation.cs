using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A Apple structured location.
	/// </summary>
	public class XAppleStructuredLocation : XProperty
	{
		/// <summary>
		/// Constructs the X-Apple structured location.
		/// </summary>
		/// <param name="value">The value.</param>
		public XAppleStructuredLocation(string value)
			: base("X-APPLE-STRUCTURED-LOCATION", new Text(value))
		{
			
		}

		/// <summary>
		/// Constructs the X-Apple structured location.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="value">The value.</param>
		public XAppleStructuredLocation(ParameterCollection parameters, string value)
			: base("X-APPLE-STRUCTURED-LOCATION", parameters, new Text(value))
		{
		}

		/// <summary>
		/// Constructs the X-Apple structured location from a given value
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="value">The value.</param>
		public XAppleStructuredLocation(ParameterCollection parameters, Value value)
			: base("X-APPLE-STRUCTURED-LOCATION", parameters, value)
		{
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override Property Clone()
		{
			// Shares the same Parameters and Value instances with the clone rather than building
			// new ones; the clone is therefore only as independent as those objects are.
			return new XAppleStructuredLocation(Parameters, Value);
		}
	}
}
