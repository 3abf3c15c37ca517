using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines an access classification for a calendar event.
	/// </summary>
	public class Class : TextProperty
	{
		/// <summary>
		/// The event is publicly accessible.
		/// </summary>
		public static readonly Class Public = new ImmutableClass("PUBLIC");

		/// <summary>
		/// The event is private (for limited access).
		/// </summary>
		public static readonly Class Private = new ImmutableClass("PRIVATE");

		/// <summary>
		/// The event is private but confidential details may be publicly accessible.
		/// </summary>
		public static readonly Class Confidential = new ImmutableClass("CONFIDENTIAL");

		/// <summary>
		/// Constructs an event classification
		/// </summary>
		/// <param name="value">The classification value</param>
		public Class(string value)
			: base("CLASS", value)
		{
		}

		/// <summary>
		/// Constructs an event classification
		/// </summary>
		/// <param name="parameters">The classification parameters</param>
		/// <param name="value">The classification value</param>
		public Class(ParameterCollection parameters, string value)
			: base("CLASS", parameters, value)
		{
		}

		/// <summary>
		/// Constructs an event classification from a given value
		/// </summary>
		/// <param name="parameters">The classification parameters</param>
		/// <param name="value">The classification value</param>
		public Class(ParameterCollection parameters, Value value)
			: base("CLASS", parameters, value)
		{
		}

		/// <summary>
		/// A base class for non-editable event classifications
		/// </summary>
		private class ImmutableClass : Class
		{
			/// <summary>
			/// Backs the shared Public, Private and Confidential instances, which every caller
			/// sees.
			/// </summary>
			public ImmutableClass(string value) : base(value) { }

			/// <summary>
			/// Returns true so edits to these static constants are refused; build a new Class to
			/// get an editable copy.
			/// </summary>
			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
