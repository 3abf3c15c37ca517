using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The number of times an alarm should be repeated.
	/// </summary>
	public class Repeat : IntegerProperty
	{
		/// <summary>
		/// Constructs a repeat count
		/// </summary>
		public Repeat(int count)
			: base("REPEAT", count)
		{
		}

		/// <summary>
		/// Constructs a repeat count
		/// </summary>
		/// <param name="parameters">The count parameters</param>
		/// <param name="count">The repeat count</param>
		public Repeat(ParameterCollection parameters, int count)
			: base("REPEAT", parameters, count)
		{
		}

		/// <summary>
		/// Constructs a repeat count from a given value
		/// </summary>
		/// <param name="parameters">The count parameters</param>
		/// <param name="value">The count value</param>
		public Repeat(ParameterCollection parameters, Value value)
			: base("REPEAT", parameters, value)
		{
		}

		/// <summary>
		/// The repeat count
		/// </summary>
		public int Count
		{
			// No range check here, so negative counts are stored as given.
			get { return IntegerValue; }
			set { IntegerValue = value; }
		}
	}
}
