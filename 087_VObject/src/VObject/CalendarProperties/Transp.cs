using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines whether or not an event is transparent to busy time searches.
	/// </summary>
	public class Transp : TextProperty
	{
		/// <summary>
		/// Indicates the event is opaque
		/// </summary>
		public static readonly Transp Opaque = new ImmutableTransp("OPAQUE");

		/// <summary>
		/// Indicates the event is transparent
		/// </summary>
		public static readonly Transp Transparent = new ImmutableTransp("TRANSPARENT");

		/// <summary>
		/// Constructs an event's time transparency
		/// </summary>
		/// <param name="value">The transparency value</param>
		public Transp(string value)
			: base("TRANSP", value)
		{
		}

		/// <summary>
		/// Constructs an event's time transparency
		/// </summary>
		/// <param name="parameters">The transparency parameters</param>
		/// <param name="value">The transparency value</param>
		public Transp(ParameterCollection parameters, string value)
			: base("TRANSP", parameters, value)
		{
		}

		/// <summary>
		/// Constructs an event's time transparency from a given value
		/// </summary>
		/// <param name="parameters">The transparency parameters</param>
		/// <param name="value">The transparency value</param>
		public Transp(ParameterCollection parameters, Value value)
			: base("TRANSP", parameters, value)
		{
		}

		#region Overrides

		/// <summary>
		/// Determines whether a value is allowed by this property
		/// </summary>
		/// <param name="value">The property value to evaluate</param>
		/// <returns>True if the value is allowed; otherwise, false</returns>
		protected override bool IsAllowedValue(Value value)
		{
			// Only Text values are allowed, narrowing whatever the base property would accept.
			return value is Text;
		}

		#endregion

		/// <summary>
		/// A base class for non-editable event transparencies
		/// </summary>
		private class ImmutableTransp : Transp
		{
			/// <summary>
			/// Backs the shared Opaque and Transparent instances.
			/// </summary>
			public ImmutableTransp(string value) : base(value) { }

			/// <summary>
			/// Makes these shared constants read-only; create a new Transp for an editable copy.
			/// </summary>
			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
