/*
 * Text property for the extension named by PropertyName, built from either a string or a parsed
 * Value.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XIceWarpMeetingAutoMeetingRecording : TextProperty
{
	internal const string PropertyName = "X-ICEWARP-AUTO-MEETING-RECORDING";

	public XIceWarpMeetingAutoMeetingRecording(string value)
		: base(PropertyName, value)
	{
	}

	public XIceWarpMeetingAutoMeetingRecording(ParameterCollection parameters, string value)
		: base(PropertyName, parameters, value)
	{
	}

	public XIceWarpMeetingAutoMeetingRecording(ParameterCollection parameters, Value value)
		: base(PropertyName, parameters, value)
	{
	}

	/// <summary>
	/// Gives the clone its own ParameterCollection built from Parameters and passes along the
	/// current Value.
	/// </summary>
	public override Property Clone() => new XIceWarpMeetingAutoMeetingRecording(new(Parameters), Value);
}
