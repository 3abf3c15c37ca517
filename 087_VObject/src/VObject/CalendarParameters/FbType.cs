/*
 * Parameter named FBTYPE holding a string value. The four predefined instances cover the free and
 * busy states, and the implicit string conversions map null to null while accepting any other
 * string unchecked.
 */
namespace VObject.CalendarParameters
{
	public class FbType : Parameter
	{
		public static readonly FbType Free = new FbType("FREE");
		public static readonly FbType Busy = new FbType("BUSY");
		public static readonly FbType BusyUnavailable = new FbType("BUSY-UNAVAILABLE");
		public static readonly FbType BusyTentative = new FbType("BUSY-TENTATIVE");

		private string value;

		public FbType(string value) : base("FBTYPE")
		{
			this.value = value;
		}

		public static implicit operator FbType(string value)
		{
			return value != null ? new FbType(value) : null;
		}

		public static implicit operator string(FbType fbType)
		{
			return fbType != null ? fbType.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
