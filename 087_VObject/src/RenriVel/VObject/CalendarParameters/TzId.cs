using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class TzId(string value) : Parameter("TZID")
{
	#region Fields
	private readonly string value = value;
	#endregion

	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator TzId?(string? value) => value is null ? null : new TzId(value);

	[return: NotNullIfNotNull(nameof(tzId))]
	public static implicit operator string?(TzId? tzId) => tzId?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
