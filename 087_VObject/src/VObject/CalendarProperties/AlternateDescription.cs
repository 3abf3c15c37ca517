using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// An alternate event description.
	/// </summary>
	public class AlternateDescription : TextProperty
	{
		/// <summary>
		/// Constructs the alternate description
		/// </summary>
		/// <param name="description">The description value</param>
		public AlternateDescription(string description)
			: base("X-ALT-DESC", description)
		{
		}

		/// <summary>
		/// Constructs the alternate description
		/// </summary>
		/// <param name="parameters">The description parameters</param>
		/// <param name="description">The description value</param>
		public AlternateDescription(ParameterCollection parameters, string description)
			: base("X-ALT-DESC", parameters, description)
		{
		}

		/// <summary>
		/// Constructs the alternate description from a given value
		/// </summary>
		/// <param name="parameters">The description parameters</param>
		/// <param name="value">The description value</param>
		public AlternateDescription(ParameterCollection parameters, Value value)
			: base("X-ALT-DESC", parameters, value)
		{
		}
	}
}
