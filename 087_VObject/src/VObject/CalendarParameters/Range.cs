/*
 * Parameter named RANGE holding a string value. THISANDFUTURE is the only predefined instance, but
 * any string is accepted, and the implicit conversions map null to null.
 */
namespace VObject.CalendarParameters
{
	public class Range : Parameter
	{
		public static readonly Range ThisAndFuture = new Range("THISANDFUTURE");

		private string value;

		public Range(string value) : base("RANGE")
		{
			this.value = value;
		}

		public static implicit operator Range(string value)
		{
			return value != null ? new Range(value) : null;
		}

		public static implicit operator string(Range range)
		{
			return range != null ? range.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
