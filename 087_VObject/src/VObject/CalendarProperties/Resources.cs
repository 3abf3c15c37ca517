using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the equipment or resources anticipated for a calendar component.
	/// </summary>
	public class Resources : MultiTextProperty
	{
		/// <summary>
		/// Constructs a resource list
		/// </summary>
		/// <param name="resources">The resources</param>
		public Resources(string[] resources)
			: base("RESOURCES", resources)
		{
		}

		/// <summary>
		/// Constructs a resource list
		/// </summary>
		/// <param name="parameters">The resource parameters</param>
		/// <param name="resources">The resources</param>
		public Resources(ParameterCollection parameters, string[] resources)
			: base("RESOURCES", parameters, resources)
		{
		}

		/// <summary>
		/// Constructs a resource list
		/// </summary>
		/// <param name="parameters">The resource parameters</param>
		/// <param name="values">The resource values</param>
		public Resources(ParameterCollection parameters, Value[] values)
			: base("RESOURCES", parameters, values)
		{
		}
	}
}
