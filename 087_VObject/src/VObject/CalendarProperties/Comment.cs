using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A calendar event comment
	/// </summary>
	public class Comment : TextProperty
	{
		/// <summary>
		/// Constructs an event comment
		/// </summary>
		/// <param name="comment">The comment value</param>
		public Comment(string comment)
			: base("COMMENT", comment)
		{
		}

		/// <summary>
		/// Constructs an event comment
		/// </summary>
		/// <param name="parameters">The comment parameters</param>
		/// <param name="comment">The comment value</param>
		public Comment(ParameterCollection parameters, string comment)
			: base("COMMENT", parameters, comment)
		{
		}

		/// <summary>
		/// Constructs an event comment from a given value
		/// </summary>
		/// <param name="parameters">The comment parameters</param>
		/// <param name="value">The comment value</param>
		public Comment(ParameterCollection parameters, Value value)
			: base("COMMENT", parameters, value)
		{
		}
	}
}
