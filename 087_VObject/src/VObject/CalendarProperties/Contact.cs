using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Represents contact information or alternately a reference to contact information
	/// associated with the calendar component.
	/// </summary>
	public class Contact : TextProperty
	{
		/// <summary>
		/// Constructs a contact
		/// </summary>
		/// <param name="contact">The contact address</param>
		public Contact(string contact)
			: base("CONTACT", contact)
		{
		}

		/// <summary>
		/// Constructs a contact
		/// </summary>
		/// <param name="parameters">The contact parameters</param>
		/// <param name="contact">The contact address</param>
		public Contact(ParameterCollection parameters, string contact)
			: base("CONTACT", parameters, contact)
		{
		}

		/// <summary>
		/// Constructs a contact from a given value
		/// </summary>
		/// <param name="parameters">The contact parameters</param>
		/// <param name="value">The contact value</param>
		public Contact(ParameterCollection parameters, Value value)
			: base("CONTACT", parameters, value)
		{
		}
	}
}
