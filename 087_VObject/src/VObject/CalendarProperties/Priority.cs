using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the relative priority for a calendar component.
	/// </summary>
	public class Priority : IntegerProperty
	{
		/// <summary>
		/// Constructs a priority
		/// </summary>
		/// <param name="priorityValue">The priority value</param>
		public Priority(int priorityValue)
			: base("PRIORITY", priorityValue)
		{
		}

		/// <summary>
		/// Constructs a priority
		/// </summary>
		/// <param name="parameters">The priority parameters</param>
		/// <param name="priorityValue">The priority value</param>
		public Priority(ParameterCollection parameters, int priorityValue)
			: base("PRIORITY", parameters, priorityValue)
		{
		}

		/// <summary>
		/// Constructs a priority from a given value
		/// </summary>
		/// <param name="parameters">The priority parameters</param>
		/// <param name="value">The priority value</param>
		public Priority(ParameterCollection parameters, Value value)
			: base("PRIORITY", parameters, value)
		{
		}

		/// <summary>
		/// The priority value
		/// </summary>
		public int PriorityValue
		{
			// No range check here, so any int is stored as given.
			get { return IntegerValue; }
			set { IntegerValue = value; }
		}
	}
}
