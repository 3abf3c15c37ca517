/*
 * Text property for the extension named by PropertyName, built from either a string or a parsed
 * Value.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

public class XIceWarpMeetingAutoMeetingLobby : TextProperty
{
	internal const string PropertyName = "X-ICEWARP-AUTO-MEETING-LOBBY";

	public XIceWarpMeetingAutoMeetingLobby(string value)
		: base(PropertyName, value)
	{
	}

	public XIceWarpMeetingAutoMeetingLobby(ParameterCollection parameters, string value)
		: base(PropertyName, parameters, value)
	{
	}

	public XIceWarpMeetingAutoMeetingLobby(ParameterCollection parameters, Value value)
		: base(PropertyName, parameters, value)
	{
	}

	/// <summary>
	/// Gives the clone its own ParameterCollection built from Parameters and reuses the current
	/// Value.
	/// </summary>
	public override Property Clone() => new XIceWarpMeetingAutoMeetingLobby(new(Parameters), Value);
}
