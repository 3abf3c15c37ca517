/*
 * Holds an FBTYPE parameter as a string, with static instances for free and three busy kinds.
 * Implicit conversions turn strings into new instances and back, keeping null as null.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class FbType(string value) : Parameter("FBTYPE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly FbType Free = new("FREE");
	public static readonly FbType Busy = new("BUSY");
	public static readonly FbType BusyUnavailable = new("BUSY-UNAVAILABLE");
	public static readonly FbType BusyTentative = new("BUSY-TENTATIVE");

	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator FbType?(string? value) => value is null ? null : new FbType(value);

	[return: NotNullIfNotNull(nameof(fbType))]
	public static implicit operator string?(FbType? fbType) => fbType?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
