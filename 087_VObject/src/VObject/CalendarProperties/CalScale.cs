using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// A calendar scale.
	/// </summary>
	public class CalScale : TextProperty
	{
		/// <summary>
		/// The Gregorian calendar scale
		/// </summary>
		public static readonly CalScale Gregorian = new ImmutableCalScale("GREGORIAN");

		/// <summary>
		/// Constructs a calendar scale
		/// </summary>
		/// <param name="scale">The scale value</param>
		public CalScale(string scale)
			: base("CALSCALE", scale)
		{
		}

		/// <summary>
		/// Constructs a calendar scale
		/// </summary>
		/// <param name="parameters">The scale parameters</param>
		/// <param name="scale">The scale value</param>
		public CalScale(ParameterCollection parameters, string scale)
			: base("CALSCALE", parameters, scale)
		{
		}

		/// <summary>
		/// Constructs a calendar scale from a given value
		/// </summary>
		/// <param name="parameters">The scale parameters</param>
		/// <param name="value">The scale value</param>
		public CalScale(ParameterCollection parameters, Value value)
			: base("CALSCALE", parameters, value)
		{
		}

		/// <summary>
		/// A base class for non-editable calendar scales
		/// </summary>
		private class ImmutableCalScale : CalScale
		{
			/// <summary>
			/// Backs the shared Gregorian instance; flagging it immutable stops callers from
			/// changing a static value seen by every user.
			/// </summary>
			public ImmutableCalScale(string value) : base(value) { }

			/// <summary>
			/// The base property checks this flag, so the shared constant cannot be edited through
			/// any reference.
			/// </summary>
			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
