/*
 * Holds a RELATED parameter string, with START and END predefined; conversions to and from string
 * create new instances and pass null through.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Related(string value) : Parameter("RELATED")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly Related Start = new("START");
	public static readonly Related End = new("END");

	/// <summary>
	/// An unlisted string, for example one in lowercase, is kept exactly as written.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Related?(string? value) => value is null ? null : new Related(value);

	[return: NotNullIfNotNull(nameof(related))]
	public static implicit operator string?(Related? related) => related?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
