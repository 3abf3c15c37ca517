/*
 * Wraps a LANGUAGE parameter string that has no fixed set of values. Any string converts into a
 * new instance, null converts to null, and Value returns the string unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Language(string value) : Parameter("LANGUAGE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Language?(string? value) => value is null ? null : new Language(value);

	[return: NotNullIfNotNull(nameof(language))]
	public static implicit operator string?(Language? language) => language?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
