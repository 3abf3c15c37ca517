using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A brief description of a calendar event.
	/// </summary>
	public class Summary : TextProperty
	{
		/// <summary>
		/// Constructs an event summary
		/// </summary>
		/// <param name="summary">The summary value</param>
		public Summary(string summary)
			: base("SUMMARY", summary)
		{
		}

		/// <summary>
		/// Constructs an event summary
		/// </summary>
		/// <param name="parameters">The summary parameters</param>
		/// <param name="summary">The summary value</param>
		public Summary(ParameterCollection parameters, string summary)
			: base("SUMMARY", parameters, summary)
		{
		}

		/// <summary>
		/// Constructs an summary from a given value
		/// </summary>
		/// <param name="parameters">The summary parameters</param>
		/// <param name="value">The summary value</param>
		public Summary(ParameterCollection parameters, Value value)
			: base("SUMMARY", parameters, value)
		{
		}
	}
}
