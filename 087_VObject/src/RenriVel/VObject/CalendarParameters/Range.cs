/*
 * Holds a RANGE parameter string; THISANDFUTURE is the only predefined instance, but the string
 * conversion accepts any value and maps null to null.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Range(string value) : Parameter("RANGE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly Range ThisAndFuture = new("THISANDFUTURE");

	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Range?(string? value) => value is null ? null : new Range(value);

	[return: NotNullIfNotNull(nameof(range))]
	public static implicit operator string?(Range? range) => range?.Value;

	#region Properties
	/// <summary>
	/// Returns the stored string unchanged.
	/// </summary>
	public override string Value => value;
	#endregion
}
