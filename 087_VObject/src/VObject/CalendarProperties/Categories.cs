using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Lists event categories or subtypes for a given calendaring component.
	/// </summary>
	public class Categories : MultiTextProperty
	{
		/// <summary>
		/// Constructs a list of categories
		/// </summary>
		/// <param name="categories">The list of categories</param>
		public Categories(string[] categories)
			: base("CATEGORIES", categories)
		{
		}

		/// <summary>
		/// Constructs a list of categories
		/// </summary>
		/// <param name="parameters">The category parameters</param>
		/// <param name="categories">The list of categories</param>
		public Categories(ParameterCollection parameters, string[] categories)
			: base("CATEGORIES", parameters, categories)
		{
		}

		/// <summary>
		/// Constructs a list of categories
		/// </summary>
		/// <param name="parameters">The category parameters</param>
		/// <param name="values">The list of categories</param>
		public Categories(ParameterCollection parameters, Value[] values)
			: base("CATEGORIES", parameters, values)
		{
		}
	}
}
