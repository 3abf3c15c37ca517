/*
 * Parameter named TZID holding a time-zone identifier string as given, with implicit string
 * conversions in both directions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class TzId : Parameter
	{
		private string value;

		public TzId(string value) : base("TZID")
		{
			this.value = value;
		}

		public static implicit operator TzId(string value)
		{
			return value != null ? new TzId(value) : null;
		}

		public static implicit operator string(TzId tzId)
		{
			return tzId != null ? tzId.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
