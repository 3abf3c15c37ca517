/*
 * Parameter named CUTYPE holding a free string value, with predefined instances for common
 * calendar user types and implicit string conversions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class CuType : Parameter
	{
		public static readonly CuType Individual = new CuType("INDIVIDUAL");
		public static readonly CuType Group = new CuType("GROUP");
		public static readonly CuType Resource = new CuType("RESOURCE");
		public static readonly CuType Room = new CuType("ROOM");
		public static readonly CuType Unknown = new CuType("UNKNOWN");

		private string value;

		public CuType(string value) : base("CUTYPE")
		{
			this.value = value;
		}

		/// <summary>
		/// Each conversion builds a new instance; it never returns one of the predefined fields.
		/// </summary>
		public static implicit operator CuType(string value)
		{
			return value != null ? new CuType(value) : null;
		}

		public static implicit operator string(CuType cuType)
		{
			return cuType != null ? cuType.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
