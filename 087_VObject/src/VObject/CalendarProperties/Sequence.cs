using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The revision sequence number of the calendar component within a sequence of revisions.
	/// </summary>
	public class Sequence : IntegerProperty
	{
		/// <summary>
		/// Constructs a sequence number
		/// </summary>
		/// <param name="sequenceNumber">The sequence number</param>
		public Sequence(int sequenceNumber)
			: base("SEQUENCE", sequenceNumber)
		{
		}

		/// <summary>
		/// Constructs a sequence number
		/// </summary>
		/// <param name="parameters">The sequence number parameters</param>
		/// <param name="sequenceNumber">The sequence number</param>
		public Sequence(ParameterCollection parameters, int sequenceNumber)
			: base("SEQUENCE", parameters, sequenceNumber)
		{
		}

		/// <summary>
		/// Constructs a sequence number
		/// </summary>
		/// <param name="parameters">The sequence number parameters</param>
		/// <param name="value">The sequence number value</param>
		public Sequence(ParameterCollection parameters, Value value)
			: base("SEQUENCE", parameters, value)
		{
		}

		/// <summary>
		/// The sequence number
		/// </summary>
		public int SequenceNumber
		{
			// No check that the sequence number is non-negative or increasing; any int is stored.
			get { return IntegerValue; }
			set { IntegerValue = value; }
		}
	}
}
