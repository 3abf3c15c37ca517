/*
 * Plain data classes that System.Text.Json maps to and from GoToMeeting JSON. MeetingRequest is
 * the outgoing body, written with lowercase property names. Error, Fault, MeetingResponse and User
 * are read back, and Error nests the service's faultstring inside its Fault object.
 */
using System.Text.Json.Serialization;

#nullable disable

namespace RenriVel.Protocols.OnlineMeeting.GoToMeeting.Objects;

internal class Error
{
	public string Message
	{
		get;
		set;
	}

	[JsonPropertyName("fault")]
	public Fault Fault
	{
		get;
		set;
	}
}

internal class Fault
{
	[JsonPropertyName("faultstring")]
	public string FaultString
	{
		get;
		set;
	}
}

/// <summary>
/// Fields left unset keep their defaults: an empty subject and timezone key, VoIP call info and a
/// scheduled meeting type.
/// </summary>
internal class MeetingRequest
{
	[JsonPropertyName("subject")]
	public string Subject
	{
		get;
		set;
	} = string.Empty;

	[JsonPropertyName("starttime")]
	public DateTime StartTime
	{
		get;
		set;
	}

	[JsonPropertyName("endtime")]
	public DateTime EndTime
	{
		get;
		set;
	}

	[JsonPropertyName("passwordrequired")]
	public bool PasswordRequired
	{
		get;
		set;
	}

	[JsonPropertyName("conferencecallinfo")]
	public string ConferenceCallInfo
	{
		get;
		set;
	} = "VoIP";

	[JsonPropertyName("timezonekey")]
	public string TimezoneKey
	{
		get;
		set;
	} = string.Empty;

	[JsonPropertyName("meetingtype")]
	public string MeetingType
	{
		get;
		set;
	} = "scheduled";
}

internal class MeetingResponse
{
	public string ConferenceCallInfo
	{
		get;
		set;
	}

	public string JoinUrl
	{
		get;
		set;
	}

	public long MeetingId
	{
		get;
		set;
	}
}

internal class User
{
	public string DisplayName
	{
		get;
		set;
	}

	public string UserName
	{
		get;
		set;
	}
}
