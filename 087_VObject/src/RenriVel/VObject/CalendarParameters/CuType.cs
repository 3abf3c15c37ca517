/*
 * Carries a CUTYPE parameter value as a free string, with static instances for the common values.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class CuType(string value) : Parameter("CUTYPE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly CuType Individual = new("INDIVIDUAL");
	public static readonly CuType Group = new("GROUP");
	public static readonly CuType Resource = new("RESOURCE");
	public static readonly CuType Room = new("ROOM");
	public static readonly CuType Unknown = new("UNKNOWN");

	/// <summary>
	/// Builds a new instance for any string, including unlisted ones, so the result is never the
	/// same object as a static field such as Group.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator CuType?(string? value) => value is null ? null : new CuType(value);

	[return: NotNullIfNotNull(nameof(cuType))]
	public static implicit operator string?(CuType? cuType) => cuType?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
