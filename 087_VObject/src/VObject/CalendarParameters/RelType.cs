/*
 * Parameter named RELTYPE holding a relationship-type string, with PARENT, CHILD and SIBLING
 * predefined and implicit string conversions that map null to null. Any other string is stored as
 * given.
 */
namespace VObject.CalendarParameters
{
	public class RelType : Parameter
	{
		public static readonly RelType Parent = new RelType("PARENT");
		public static readonly RelType Child = new RelType("CHILD");
		public static readonly RelType Sibling = new RelType("SIBLING");

		private string value;

		public RelType(string value) : base("RELTYPE")
		{
			this.value = value;
		}

		public static implicit operator RelType(string value)
		{
			return value != null ? new RelType(value) : null;
		}

		public static implicit operator string(RelType relType)
		{
			return relType != null ? relType.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
