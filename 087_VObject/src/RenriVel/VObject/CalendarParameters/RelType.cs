/*
 * Holds a RELTYPE parameter string, with parent, child and sibling instances predefined.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class RelType(string value) : Parameter("RELTYPE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	public static readonly RelType Parent = new("PARENT");
	public static readonly RelType Child = new("CHILD");
	public static readonly RelType Sibling = new("SIBLING");

	/// <summary>
	/// Any other string still converts into a new RelType instead of failing; a null string gives a
	/// null result.
	/// </summary>
	[return: NotNullIfNotNull(nameof(value))]
	public static implicit operator RelType?(string? value) => value is null ? null : new RelType(value);

	[return: NotNullIfNotNull(nameof(relType))]
	public static implicit operator string?(RelType? relType) => relType?.Value;

	#region Properties
	public override string Value => value;
	#endregion
}
