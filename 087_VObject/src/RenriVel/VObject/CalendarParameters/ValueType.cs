/*
 * Holds the VALUE parameter that names a property's data type, with a static instance for each of
 * fourteen type names.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

/// <summary>
/// Unlike the other parameters here, this class defines no implicit conversions, so any other type
/// name needs the constructor.
/// </summary>
public class ValueType(string value) : Parameter("VALUE")
{
	#region Fields
	private readonly string value = value;
	#endregion

	/// <summary>
	/// Each field is a single shared instance created when the type is initialised; Value returns
	/// the name exactly as listed.
	/// </summary>
	public static readonly ValueType Binary = new("BINARY");
	public static readonly ValueType Boolean = new("BOOLEAN");
	public static readonly ValueType CalAddress = new("CAL-ADDRESS");
	public static readonly ValueType Date = new("DATE");
	public static readonly ValueType DateTime = new("DATE-TIME");
	public static readonly ValueType Duration = new("DURATION");
	public static readonly ValueType Float = new("FLOAT");
	public static readonly ValueType Integer = new("INTEGER");
	public static readonly ValueType Period = new("PERIOD");
	public static readonly ValueType Recur = new("RECUR");
	public static readonly ValueType Text = new("TEXT");
	public static readonly ValueType Time = new("TIME");
	public static readonly ValueType Uri = new("URI");
	public static readonly ValueType UtcOffset = new("UTC-OFFSET");

	#region Properties
	public override string Value => value;
	#endregion
}
