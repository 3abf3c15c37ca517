/*
 * Text property for the extension named by PropertyName. Its constructors pass that name with
 * either a raw string or a parsed Value, and Clone rebuilds the property with a new
 * ParameterCollection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XIceWarpMeeting : TextProperty
{
	internal const string PropertyName = "X-ICEWARP-MEETING";

	public XIceWarpMeeting(string value)
		: base(PropertyName, value)
	{
	}

	public XIceWarpMeeting(ParameterCollection parameters, string value)
		: base(PropertyName, parameters, value)
	{
	}

	public XIceWarpMeeting(ParameterCollection parameters, Value value)
		: base(PropertyName, parameters, value)
	{
	}

	public override Property Clone() => new XIceWarpMeeting(new(Parameters), Value);
}
