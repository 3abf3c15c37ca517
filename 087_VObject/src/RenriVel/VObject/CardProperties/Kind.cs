using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// Represents the KIND property of a vCard 4.0: "individual", "group", "org" or "location".
	/// </summary>
	public class Kind : TextProperty
	{
		public Kind(string value)
			: base("KIND", value)
		{
		}

		public Kind(ParameterCollection parameters, string value)
			: base("KIND", parameters, value)
		{
		}

		public Kind(ParameterCollection parameters, Value value)
			: base("KIND", parameters, value)
		{
		}
	}
}
