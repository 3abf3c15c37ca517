using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A detailed description.
	/// </summary>
	public class Description : TextProperty
	{
		/// <summary>
		/// Constructs the description
		/// </summary>
		/// <param name="description">The description value</param>
		public Description(string description)
			: base("DESCRIPTION", description)
		{
		}

		/// <summary>
		/// Constructs the description
		/// </summary>
		/// <param name="parameters">The description parameters</param>
		/// <param name="description">The description value</param>
		public Description(ParameterCollection parameters, string description)
			: base("DESCRIPTION", parameters, description)
		{
		}

		/// <summary>
		/// Constructs an description from a given value
		/// </summary>
		/// <param name="parameters">The description parameters</param>
		/// <param name="value">The description value</param>
		public Description(ParameterCollection parameters, Value value)
			: base("DESCRIPTION", parameters, value)
		{
		}
	}
}
