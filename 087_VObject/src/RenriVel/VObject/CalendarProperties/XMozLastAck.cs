/*
 * UTC date-time extension property named X-MOZ-LASTACK; the name literal is repeated in all three
 * constructors, so a rename must change each one.
 */
using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XMozLastAck : UtcDateTimeProperty
{
	public XMozLastAck(DateTime dateTime)
		: base("X-MOZ-LASTACK", dateTime)
	{
	}

	public XMozLastAck(ParameterCollection parameters, DateTime dateTime)
		: base("X-MOZ-LASTACK", parameters, dateTime)
	{
	}

	public XMozLastAck(ParameterCollection parameters, Value value)
		: base("X-MOZ-LASTACK", parameters, value)
	{
	}

	public override Property Clone() => new XMozLastAck(new(Parameters), Value);
}
