/*
 * Parameter named PARTSTAT holding a participation status string, with seven predefined instances
 * and implicit string conversions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class PartStat : Parameter
	{
		public static readonly PartStat NeedsAction = new PartStat("NEEDS-ACTION");
		public static readonly PartStat Accepted = new PartStat("ACCEPTED");
		public static readonly PartStat Declined = new PartStat("DECLINED");
		public static readonly PartStat Tentative = new PartStat("TENTATIVE");
		public static readonly PartStat Delegated = new PartStat("DELEGATED");
		public static readonly PartStat Completed = new PartStat("COMPLETED");
		public static readonly PartStat InProcess = new PartStat("IN-PROCESS");

		private string value;

		public PartStat(string value) : base("PARTSTAT")
		{
			this.value = value;
		}

		/// <summary>
		/// The constructor accepts any string, not only the predefined values, and conversion from
		/// a string builds a new instance each time.
		/// </summary>
		public static implicit operator PartStat(string value)
		{
			return value != null ? new PartStat(value) : null;
		}

		public static implicit operator string(PartStat partStat)
		{
			return partStat != null ? partStat.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
