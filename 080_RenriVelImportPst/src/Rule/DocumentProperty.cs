namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule document property
/// </summary>
public class DocumentProperty
{
	/// <summary>
	/// The field identifer
	/// </summary>
	public string? Field { get; set; }

	/// <summary>
	/// The property tag
	/// </summary>
	public uint Tag { get; set; }

	/// <summary>
	/// String match type
	/// </summary>
	public uint StringMatchType { get; set; }

	/// <summary>
	/// String value
	/// </summary>
	public string? StringValue { get; set; }

	/// <summary>
	/// Number match type
	/// </summary>
	public uint NumberMatchType { get; set; }

	/// <summary>
	/// Number value 1
	/// </summary>
	public int NumberValue1 { get; set; }

	/// <summary>
	/// Number value 2
	/// </summary>
	public int NumberValue2 { get; set; }

	/// <summary>
	/// Boolean match type
	/// </summary>
	public uint BooleanMatchType { get; set; }

	/// <summary>
	/// Date match type
	/// </summary>
	public uint DateMatchType { get; set; }

	/// <summary>
	/// The date's raw binary value
	/// </summary>
	public byte[]? DateValue { get; set; }
}
