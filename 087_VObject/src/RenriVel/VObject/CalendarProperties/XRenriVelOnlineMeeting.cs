using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

/// <summary>
/// URL property named X-RENRIVEL-ONLINE-MEETING. Unlike XIceWarpMeetingUrl, its typed
/// constructors take a Uri rather than a string.
/// </summary>
public class XRenriVelOnlineMeeting : UrlProperty
{
	internal const string PropertyName = "X-RENRIVEL-ONLINE-MEETING";

	public XRenriVelOnlineMeeting(Uri value)
		: base(PropertyName, value)
	{
	}

	public XRenriVelOnlineMeeting(ParameterCollection parameters, Uri value)
		: base(PropertyName, parameters, value)
	{
	}

	public XRenriVelOnlineMeeting(ParameterCollection parameters, Value value)
		: base(PropertyName, parameters, value)
	{
	}

	public override Property Clone() => new XRenriVelOnlineMeeting(new(Parameters), Value);
}
