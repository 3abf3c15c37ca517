/*
 * URL-typed extension property under PropertyName that accepts a string or a parsed Value; Clone
 * builds a new ParameterCollection and reuses the current Value.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XIceWarpMeetingUrl : UrlProperty
{
	internal const string PropertyName = "X-ICEWARP-MEETING-URL";

	public XIceWarpMeetingUrl(string value)
		: base(PropertyName, value)
	{
	}

	public XIceWarpMeetingUrl(ParameterCollection parameters, string value)
		: base(PropertyName, parameters, value)
	{
	}

	public XIceWarpMeetingUrl(ParameterCollection parameters, Value value)
		: base(PropertyName, parameters, value)
	{
	}

	public override Property Clone() => new XIceWarpMeetingUrl(new(Parameters), Value);
}
