using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

/// <summary>
/// CN parameter holding the text as given. The implicit conversions map null to null rather than to
/// an empty Cn.
/// </summary>
public class Cn(string value) : Parameter("CN")
{
	/// <summary>
	/// Lets other code look up CN by name without repeating the literal.
	/// </summary>
	internal const string PropertyName = "CN";

	#region Fields
	private readonly string value = value;
	#endregion

	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Cn?(string? value) => value is null ? null : new Cn(value);

	[return: NotNullIfNotNull(nameof(cn))]
	public static implicit operator string?(Cn? cn) => cn?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
