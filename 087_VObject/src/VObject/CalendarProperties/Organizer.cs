using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the organizer for a calendar event
	/// </summary>
	public class Organizer : CalAddressProperty
	{
		/// <summary>
		/// Constructs an event organizer
		/// </summary>
		/// <param name="address">The organizer address value</param>
		public Organizer(System.Uri address)
			: base("ORGANIZER", address)
		{
		}

		/// <summary>
		/// Constructs an event organizer
		/// </summary>
		/// <param name="parameters">The organizer parameters</param>
		/// <param name="address">The organizer address value</param>
		public Organizer(ParameterCollection parameters, System.Uri address)
			: base("ORGANIZER", parameters, address)
		{
		}

		/// <summary>
		/// Constructs an event organizer from a given value
		/// </summary>
		/// <param name="parameters">The organizer parameters</param>
		/// <param name="value">The organizer value</param>
		public Organizer(ParameterCollection parameters, Value value)
			: base("ORGANIZER", parameters, value)
		{
		}
	}
}
