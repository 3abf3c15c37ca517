using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// Represents the TZ property of a vCard: a time zone name, a UTC offset or a URI.
	/// </summary>
	public class Tz : Property
	{
		public Tz(string value)
			: base("TZ", new Values.Text(value))
		{
		}

		public Tz(ParameterCollection parameters, Value value)
			: base("TZ", parameters, value)
		{
		}

		protected override bool IsAllowedValue(Value value)
		{
			return value is Values.Text || value is Values.UtcOffset || value is Values.Uri;
		}
	}
}
