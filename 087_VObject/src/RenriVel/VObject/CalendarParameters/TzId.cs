using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class TzId(string value) : Parameter("TZID")
{
	/// <summary>
	/// Lets other code look up TZID by name without repeating the literal.
	/// </summary>
	internal const string PropertyName = "TZID";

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
