/*
 * UTC date-time extension property named X-MOZ-SNOOZE-TIME; the name literal is repeated in all
 * three constructors, so a rename must change each one.
 */
using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XMozSnoozeTime : UtcDateTimeProperty
{
	public XMozSnoozeTime(DateTime dateTime)
		: base("X-MOZ-SNOOZE-TIME", dateTime)
	{
	}

	public XMozSnoozeTime(ParameterCollection parameters, DateTime dateTime)
		: base("X-MOZ-SNOOZE-TIME", parameters, dateTime)
	{
	}

	public XMozSnoozeTime(ParameterCollection parameters, Value value)
		: base("X-MOZ-SNOOZE-TIME", parameters, value)
	{
	}

	public override Property Clone() => new XMozSnoozeTime(new(Parameters), Value);
}
