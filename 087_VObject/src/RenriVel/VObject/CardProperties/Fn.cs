using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// Represents the FN (formatted name) property of a vCard.
	/// </summary>
	public class Fn : TextProperty
	{
		public Fn(string value)
			: base("FN", value)
		{
		}

		public Fn(ParameterCollection parameters, string value)
			: base("FN", parameters, value)
		{
		}

		public Fn(ParameterCollection parameters, Value value)
			: base("FN", parameters, value)
		{
		}
	}
}
