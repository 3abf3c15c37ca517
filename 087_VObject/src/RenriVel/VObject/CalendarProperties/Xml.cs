/*
 * Text property named XML, built from a string or a parsed Value; Clone passes a new
 * ParameterCollection built from the current one.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class Xml : TextProperty
{
	public Xml(string value)
		: base("XML", value)
	{
	}

	public Xml(ParameterCollection parameters, string value)
		: base("XML", parameters, value)
	{
	}

	public Xml(ParameterCollection parameters, Value value)
		: base("XML", parameters, value)
	{
	}

	public override Property Clone() => new Xml(new(Parameters), Value);
}
