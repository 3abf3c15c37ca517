namespace RenriVel.VObject;

/// <summary>
/// RFC 5545 and RFC 6350 texts take many property values and are comprised of various values, known as "value types".
/// </summary>
public abstract class Value
{
	/// <summary>
	/// Only subclasses create values.
	/// </summary>
	protected Value()
	{
	}
}
