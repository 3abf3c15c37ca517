/*
 * Holds a PARTSTAT parameter as a string, with static instances for the seven participation
 * states.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class PartStat(string value) : Parameter("PARTSTAT")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly PartStat NeedsAction = new("NEEDS-ACTION");
	public static readonly PartStat Accepted = new("ACCEPTED");
	public static readonly PartStat Declined = new("DECLINED");
	public static readonly PartStat Tentative = new("TENTATIVE");
	public static readonly PartStat Delegated = new("DELEGATED");
	public static readonly PartStat Completed = new("COMPLETED");
	public static readonly PartStat InProcess = new("IN-PROCESS");

	/// <summary>
	/// Does no validation: a string outside the seven listed states still produces a PartStat, and
	/// each call allocates a new object instead of reusing a static one.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator PartStat?(string? value) => value is null ? null : new PartStat(value);

	[return: NotNullIfNotNull(nameof(partStat))]
	public static implicit operator string?(PartStat? partStat) => partStat?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
