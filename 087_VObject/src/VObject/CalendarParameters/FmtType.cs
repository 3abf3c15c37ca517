/*
 * Parameter named FMTTYPE carrying an unchecked string value, with implicit string conversions in
 * both directions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class FmtType : Parameter
	{
		private string value;

		public FmtType(string value) : base("FMTTYPE")
		{
			this.value = value;
		}

		public static implicit operator FmtType(string value)
		{
			return value != null ? new FmtType(value) : null;
		}

		public static implicit operator string(FmtType fmtType)
		{
			return fmtType != null ? fmtType.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
