/*
 * Parameter named ROLE holding a role string, with four predefined instances and implicit string
 * conversions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class Role : Parameter
	{
		public static readonly Role Chair = new Role("CHAIR");
		public static readonly Role ReqiredParticipant = new Role("REQ-PARTICIPANT");
		public static readonly Role OptionalParticipant = new Role("OPT-PARTICIPANT");
		public static readonly Role NonParticipant = new Role("NON-PARTICIPANT");
		
		private string value;

		public Role(string value) : base("ROLE")
		{
			this.value = value;
		}

		/// <summary>
		/// Builds a fresh instance for any non-null string without checking it against the
		/// predefined values.
		/// </summary>
		public static implicit operator Role(string value)
		{
			return value != null ? new Role(value) : null;
		}

		public static implicit operator string(Role role)
		{
			return role != null ? role.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
