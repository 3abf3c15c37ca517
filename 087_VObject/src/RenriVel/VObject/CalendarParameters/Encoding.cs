/*
 * Holds the ENCODING parameter as a plain string, with static instances for three common
 * encodings.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Encoding(string value) : Parameter("ENCODING")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly Encoding EightBit = new("8BIT");
	public static readonly Encoding Base64 = new("BASE64");
	public static readonly Encoding QuotedPrintable = new("quoted-printable");

	/// <summary>
	/// Any string, known or not, becomes a new Encoding; null stays null, and the reverse
	/// conversion returns Value unchanged.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator Encoding?(string? value) => value is null ? null : new Encoding(value);

	[return: NotNullIfNotNull(nameof(encoding))]
	public static implicit operator string?(Encoding? encoding) => encoding?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
