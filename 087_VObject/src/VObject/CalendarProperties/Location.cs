using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The intended venue for an event.
	/// </summary>
	public class Location : TextProperty
	{
		/// <summary>
		/// Constructs an event location
		/// </summary>
		/// <param name="value">The location value</param>
		public Location(string value)
			: base("LOCATION", value)
		{
		}

		/// <summary>
		/// Constructs an event location
		/// </summary>
		/// <param name="parameters">The location parameters</param>
		/// <param name="value">The location value</param>
		public Location(ParameterCollection parameters, string value)
			: base("LOCATION", parameters, value)
		{
		}

		/// <summary>
		/// Constructs an event location
		/// </summary>
		/// <param name="parameters">The location parameters</param>
		/// <param name="value">The location value</param>
		public Location(ParameterCollection parameters, Value value)
			: base("LOCATION", parameters, value)
		{
		}
	}
}
