/*
 * Parameter named RELATED with START and END predefined. Any string is stored unchecked, and the
 * implicit string conversions in both directions map null to null.
 */
namespace VObject.CalendarParameters
{
	public class Related : Parameter
	{
		public static readonly Related Start = new Related("START");
		public static readonly Related End = new Related("END");

		private string value;

		public Related(string value) : base("RELATED")
		{
			this.value = value;
		}

		public static implicit operator Related(string value)
		{
			return value != null ? new Related(value) : null;
		}

		public static implicit operator string(Related related)
		{
			return related != null ? related.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
