/*
 * Parameter named ENCODING holding a free string value, with predefined instances for 8BIT and
 * BASE64 and implicit string conversions that map null to null; any other string is stored
 * unchecked.
 */
namespace VObject.CalendarParameters
{
	public class Encoding : Parameter
	{
		public static readonly Encoding EightBit = new Encoding("8BIT");
		public static readonly Encoding Base64 = new Encoding("BASE64");

		private string value;

		public Encoding(string value) : base("ENCODING")
		{
			this.value = value;
		}

		public static implicit operator Encoding(string value)
		{
			return value != null ? new Encoding(value) : null;
		}

		public static implicit operator string(Encoding encoding)
		{
			return encoding != null ? encoding.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
